/// <summary>
/// Melee unit that sets its ID and a 1.3 scale before base initialization.
/// </summary>
public class Champion: Melee
{
    public Champion()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Champion;
        SetScale (1.3f);
        base.Init();

    }

}
