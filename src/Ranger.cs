/*
 * Ranged unit at 1.2 scale that adds an elf hit sound when struck and a bow sound after each
 * attack, leaving the rest to the base class.
 */
using System;
using UnityEngine;

public class Ranger: Range
{
    public Ranger()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Ranger;
        SetScale (1.2f);
        base.Init();

    }

    public override void OnBeHit(Unit attacker, int damage = 0, bool ignoreCritical = false)
    {
        // The hit sound plays only when onBeHitAni is set; base hit handling runs in both cases,
        // with the same arguments.
        if (onBeHitAni)
        {
            SoundManager.instance.playSound("elf-hit-1",1f);
        }

        base.OnBeHit(attacker,damage,ignoreCritical);
    }

    protected override void ProcessAttack()
    {
        base.ProcessAttack();
        SoundManager.instance.playSound("bow",1f);
    }
}
