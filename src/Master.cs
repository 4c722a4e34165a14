/// <summary>
/// Melee unit that sets its ID and a 1.3 scale before base initialization.
/// </summary>
public class Master: Melee
{
    public Master()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Master;

        SetScale (1.3f);
        base.Init();
        


    }


}
