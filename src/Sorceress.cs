/// <summary>
/// Mage that plays a magic-missile sound after each base attack and fires a fireball-animation
/// projectile.
/// </summary>
public class Sorceress: Mage
{
    public Sorceress()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Sorceress;

        base.Init();

    }

    protected override void ProcessAttack()
    {
        base.ProcessAttack();
        SoundManager.instance.playSound("magicmissile",1f);
    }

    /// <summary>
    /// Uses the fireball and fireball-end animation names instead of a prefab type, with speed 10
    /// and rotation, flying to its goal from the current position.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

        bi.ani = "Fireball";
        bi.finishAni = "FireballEnd";
        bi.canRotate = true;
        bi.speed = 10f;
        bi.bt = BulletType.FlyToGoal;
        bi.initPos = GetCurPos();

        return bi;
    }
}
