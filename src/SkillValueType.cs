/// <summary>
/// Skill value kinds, numbered 0 to 4 in the order declared.
/// </summary>
public enum SkillValueType
{
    Add,
    Dmg,
    Heal,
    Buff,
    Debuff
}
