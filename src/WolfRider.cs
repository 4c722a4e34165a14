/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class WolfRider: Melee
{
    public WolfRider()
    {

    }

    public override void Init()
    {
        unitID = UnitID.WolfRider;
      

        base.Init();
      

    }


}
