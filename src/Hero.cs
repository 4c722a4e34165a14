/// <summary>
/// Melee unit that sets its ID, then runs base initialization.
/// </summary>
public class Hero: Melee
{
    public Hero()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Sergeant;


        base.Init();

    }


}
