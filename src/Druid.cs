/*
 * Buffer-type mage at 1.3 scale that plays a magic-missile sound after each base attack and fires
 * an animated magic-ball projectile.
 */
using System;
using UnityEngine;


public class Druid: Mage
{
    public Druid()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Druid;
        SetScale (1.3f);
        unitType = UnitType.Buffer;
        base.Init();

    }

    protected override void ProcessAttack()
    {
        // The base attack runs first, so the sound plays after it.
        base.ProcessAttack();
        SoundManager.instance.playSound("magicmissile",1f);
    }

    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

        // Animation names are set here in place of a prefab type and a finish skill.
        bi.ani = "Magicball2";
        bi.finishAni = "MagicballEnd";
        bi.canRotate = true;
        bi.speed = 10f;
        bi.bt = BulletType.FlyToGoal;
        bi.initPos = GetCurPos();

        return bi;
    }    

}
