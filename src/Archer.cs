/*
 * Ranged unit that sets its ID and a 1.3 scale, then runs base initialization.
 */
using System;


public class Archer: Range
{
    public Archer()
    {

    }

    public override void Init()
    {
        unitID = UnitID.ARCHER;
        SetScale (1.3f);
        base.Init();

    }



}
