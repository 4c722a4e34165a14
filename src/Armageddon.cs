/// <summary>
/// Melee unit typed as a drake melee dealer, set before base initialization.
/// </summary>
public class Armageddon: Melee
{
    public Armageddon()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Armageddon;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
