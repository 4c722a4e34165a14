/*
 * Melee unit that writes a 0.85 x and y transform scale, keeping z at 1, directly before base
 * initialization.
 */
using UnityEngine;

public class Thunderguard : Melee
{
    public Thunderguard()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Thunderguard;
        transform.localScale = new Vector3(0.85f, 0.85f, 1);
        base.Init();
    }
}
