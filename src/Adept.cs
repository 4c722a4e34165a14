/*
 * Makes a Mage variant that sets its own unit ID, is drawn 1.3 times larger, plays a sound after
 * each attack and fires a rotating ice missile from its current position.
 */
using UnityEngine;

public class Adept : Mage {
    public Adept() {
    }

    public override void Init() {
        // Assigned before base.Init so the inherited setup already sees this unit's ID.
        unitID = UnitID.ADEPT;
        base.Init();
        SetScale(1.3f);
    }

    protected override void ProcessAttack() {
        base.ProcessAttack();
        SoundManager.instance.playSound("magicmissile");
    }

    protected override BulletInfo GetBulletInfo() {
        return new BulletInfo() {
            ani = "IceMissleN",
            finishAni = "IceMissleEnd",
            canRotate = true,
            speed = 10.0f,
            bt = BulletType.FlyToGoal,
            initPos = GetCurPos(),
        };
    }
}
