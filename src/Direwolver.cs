/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class Direwolver: Melee
{
    public Direwolver()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Direwolver;


        base.Init();

    }


}
