/// <summary>
/// Melee unit that sets its ID, runs base initialization, then scales to 1.3.
/// </summary>
public class Impaler: Melee
{
    public Impaler()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Impaler;


        base.Init();

        SetScale (1.3f);


    }


}
