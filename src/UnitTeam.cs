/// <summary>
/// Team of a unit; OnBeHit heals same-team attackers and damages others.
/// </summary>
public enum UnitTeam
{
    Ally,
    Enemy
}
