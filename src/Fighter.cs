/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Fighter: Melee
{
    public Fighter()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Fighter;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();
    }
}
