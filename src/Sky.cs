/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Sky: Melee
{
    public Sky()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Sky;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
