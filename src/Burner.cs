/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Burner: Melee
{
    public Burner()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Burner;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
