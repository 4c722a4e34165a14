// Also the index of a hero's upgrade levels (DataManager.GetUpgradeLevel((int)type)).
public enum StatType
{
    Attack,
    SpellPower,
    Vitility,
    Defence,
    Evade,
    Regen,
    Critical,
    Haste,
    Cooltime
}
