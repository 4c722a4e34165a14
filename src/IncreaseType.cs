/// <summary>
/// How a StatAddInfo applies its stat, either as statValue or as statFactor.
/// </summary>
public enum IncreaseType
{
    Add,
    Factor
}
