/// <summary>
/// Melee unit typed as a drake melee dealer before base initialization.
/// </summary>
public class Flameheart: Melee
{
    public Flameheart()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Flameheart;
        unitType = UnitType.DrakeMeleeDealer;
        base.Init();

    }
}
