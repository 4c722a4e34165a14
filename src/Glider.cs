/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Glider: Melee
{
    public Glider()
    {

    }

    public override void Init()
    {
        unitID = UnitID.GLIDER;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
