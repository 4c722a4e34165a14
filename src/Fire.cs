/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Fire: Melee
{
    public Fire()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Fire;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
