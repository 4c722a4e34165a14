/// <summary>
/// Melee unit that sets its ID and a 1.3 scale before base initialization.
/// </summary>
public class Elflord: Melee
{
    public Elflord()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Elflord;
       SetScale (1.3f);
        base.Init();

    }


}
