/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Inferno: Melee
{
    public Inferno()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Inferno;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
