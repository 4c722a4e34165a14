/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Blademaster: Melee
{
    public Blademaster()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Blademaster;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
