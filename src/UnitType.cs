/// <summary>
/// Unit roles; PlayAttackSound picks sounds by DrakeMeleeDealer and Healer.
/// </summary>
public enum UnitType
{
    Dealer,
    Tanker,
    Healer,
    Buffer,
    DrakeMeleeDealer,
    DarkMageDealer,
    Monster
}
