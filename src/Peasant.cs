/// <summary>
/// Melee unit that sets its ID, runs base initialization, then scales to 1.3.
/// </summary>
public class Peasant: Melee
{
    public Peasant()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Peasant;

        base.Init();
        SetScale (1.3f);
    }


}
