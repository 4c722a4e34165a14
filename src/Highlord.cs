/// <summary>
/// Melee unit that only sets its ID before base initialization.
/// </summary>
public class Highlord: Melee
{
    public Highlord()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Highlord;


        base.Init();

    }


}
