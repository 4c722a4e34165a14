/*
 * Buffer-type mage that scales to 1.4 after base initialization, plays a magic-missile sound after
 * each base attack, and fires an animated magic-ball projectile.
 */
using System;


public class Shaman: Mage
{
    public Shaman()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Shaman;
        unitType = UnitType.Buffer;
        base.Init();
        SetScale (1.4f);
    }

    protected override void ProcessAttack()
    {
        base.ProcessAttack();
        SoundManager.instance.playSound("magicmissile",1f);
    }

    /// <summary>
    /// Uses animation names instead of a prefab type, with speed 10 and rotation, flying to its
    /// goal from the current position.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

        bi.ani = "Magicball2";
        bi.finishAni = "MagicballEnd";
        bi.canRotate = true;
        bi.speed = 10f;
        bi.bt = BulletType.FlyToGoal;
        bi.initPos = GetCurPos();

        return bi;
    }    
 
}
