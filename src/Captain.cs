/// <summary>
/// Melee unit that sets its ID, runs base initialization, then scales to 1.3.
/// </summary>
public class Captain: Melee
{
    public Captain()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Captain;
        base.Init();
        SetScale (1.3f);

    }

}
