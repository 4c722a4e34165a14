/// <summary>
/// Unit classes; Unit.Init asks SkillManager for Melee skills under None.
/// </summary>
public enum UnitClass
{
    None,
    Melee,
    Range,
    Mage
}
