/// <summary>
/// Keys for dictionary strings, numbered from 0 in the order declared.
/// </summary>
public enum DictStringType
{
    PvPInfo,
    Restart,
    BuyNotEnoughGold,
    BuyNotEnoughHeart,
    PvPDelay
}
