/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class Pillager: Melee
{
    public Pillager()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Pillager;


        base.Init();



    }


}
