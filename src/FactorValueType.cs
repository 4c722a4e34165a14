/// <summary>
/// Factor value kinds, numbered 0 to 6 in the order declared.
/// </summary>
public enum FactorValueType
{
    Attack,
    Defence,
    HP,
    Critical,
    DamageReduce,
    Unbeatable,
    Abnormal
}
