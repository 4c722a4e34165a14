/// <summary>
/// Three combat text kinds, numbered 0 to 2 in the order declared.
/// </summary>
public enum CombatTextType
{
    Damage,
    Heal,
    Evade
}
