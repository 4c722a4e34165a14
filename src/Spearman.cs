/// <summary>
/// Melee unit that sets its ID, runs base initialization, then scales to 1.5.
/// </summary>
public class Spearman: Melee
{
    public Spearman()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Spearman;


        base.Init();
        SetScale (1.5f);


    }


}
