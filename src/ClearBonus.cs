// Index of UIManager.clearBonusTitle.
public enum ClearBonus
{
    Jewel,
    Gold
}
