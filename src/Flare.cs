/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Flare: Melee
{
    public Flare()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Flare;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
