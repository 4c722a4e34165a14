// One stat that an item adds: a flat value (Add) or a factor per level (Factor).
[System.Serializable]
public class StatAddInfo
{
    public StatType statType;
    public IncreaseType increaseType = IncreaseType.Factor;
    public float statFactor;
    public int statValue;
}
