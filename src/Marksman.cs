/*
 * Ranged unit that sets its ID and a 1.2 scale before base initialization.
 */
using System;


public class Marksman: Range
{
    public Marksman()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Marksman;
        SetScale (1.2f);

        base.Init();

    }


}
