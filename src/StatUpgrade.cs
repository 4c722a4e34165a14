// Index of UIManager.statUpgradeButtons. Power is the Attack button (Attack or SpellPower by class),
// Special the Defence button (Defence, Haste or Cooltime by class).
public enum StatUpgrade
{
    Attack = 0,
    Power = 0,
    Vitility = 1,
    Defence = 2,
    Special = 2,
    Evade = 3,
    Critical = 4,
    Regen = 5
}
