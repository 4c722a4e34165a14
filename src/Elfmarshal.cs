/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class Elfmarshal: Melee
{
    public Elfmarshal()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Elfmarshal;
        base.Init();

    }


}
