/// <summary>
/// Four item qualities, Normal through Legend, valued 0 to 3.
/// </summary>
public enum ItemQuality
{
    Normal,
    Rare,
    Epic,
    Legend
}
