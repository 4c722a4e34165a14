/// <summary>
/// Melee unit that sets its ID, runs base initialization, then scales to 1.3.
/// </summary>
public class Rouser: Melee
{
    public Rouser()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Rouser;



        base.Init();

        SetScale (1.3f);


    }


}
