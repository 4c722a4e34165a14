/// <summary>
/// The three currencies a player holds, read and changed through DataManager.
/// </summary>
public enum AssetType
{
    Gold,
    Jewel,
    Heart
}
