/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Hurricane: Melee
{
    public Hurricane()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Hurricane;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
