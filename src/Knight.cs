/*
 * Melee unit that only sets its ID before base initialization.
 */
using UnityEngine;

public class Knight: Melee
{
    public Knight()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Knight;
        base.Init();



    }


}
