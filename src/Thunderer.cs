/*
 * Melee unit that sets its transform scale to 0.85 on x and y, with z at 1, before base
 * initialization.
 */
using UnityEngine;

public class Thunderer: Melee
{
    public Thunderer()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Thunderer;
        transform.localScale = new Vector3(0.85f,0.85f,1);
        base.Init();
    }
}
