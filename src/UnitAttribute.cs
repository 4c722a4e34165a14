/// <summary>
/// Unit's side; SetUnitAttribute maps Ally to the ally team, Enemy to the enemy team.
/// </summary>
public enum UnitAttribute
{
    Ally,
    Enemy
}
