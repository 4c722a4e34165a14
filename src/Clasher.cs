/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class Clasher: Melee
{
    public Clasher()
    {

    }

    public override void Init()
    {
        unitID = UnitID.CLASHER;
        base.Init();
    }
}
