/*
 * Melee unit that sets its ID, runs base initialization, then scales to 1.3.
 */
using UnityEngine;

public class Sergeant: Melee
{
    public Sergeant()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Sergeant;

        base.Init();

        SetScale(1.3f);
    }
}
