/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Warrior: Melee
{
    public Warrior()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Warrior;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
