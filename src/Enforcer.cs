/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class Enforcer: Melee
{
    public Enforcer()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Enforcer;
        base.Init();
    }
}
