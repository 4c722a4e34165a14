// Index of UIManager's store labels (one per store button).
public enum StoreItemButtonIndex
{
    Jewel0,
    Jewel1,
    Jewel2,
    Jewel3,
    Jewel4,
    Jewel5,
    Jewel6,
    /// <summary>
    /// Pinned to 7, right after Jewel6. Gold0 becomes 11 and Heart0 becomes 13.
    /// </summary>
    Restart0 = 7,
    Restart1,
    Restart2,
    Restart3,
    Gold0,
    Gold1,
    Heart0
}
