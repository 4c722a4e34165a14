/// <summary>
/// Three bullet kinds, numbered 0 to 2 in the order declared.
/// </summary>
public enum BulletType
{
    Direct,
    FlyToGoal,
    FlyToDirection
}
