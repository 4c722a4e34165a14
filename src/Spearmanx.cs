/// <summary>
/// Melee unit that sets its ID and a 1.3 scale before base initialization.
/// </summary>
public class Spearmanx: Melee
{
    public Spearmanx()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Spearmanx;
        SetScale(1.3f);

        base.Init();
    }


}
