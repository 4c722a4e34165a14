/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class Avenger: Melee
{
    public Avenger()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Avenger;
        base.Init();

    }

}
