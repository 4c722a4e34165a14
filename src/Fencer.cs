/// <summary>
/// Melee unit that sets its ID, runs base initialization, then scales to 1.3.
/// </summary>
public class Fencer: Melee
{
    public Fencer()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Fencer;
        base.Init();
        SetScale (1.3f);
    }


}
