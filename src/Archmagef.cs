/// <summary>
/// Mage that sets its ID and a 1.1 scale before base initialization, and describes its own
/// projectile.
/// </summary>
public class Archmagef: Mage
{
    public Archmagef()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Archmagef;
        SetScale (1.1f);

        base.Init();

    }

    /// <summary>
    /// Builds a new description on each call: a rotating green-fire projectile that flies to its
    /// goal at speed 10, with a green-fire explosion skill as its finish effect.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

        bi.gpt = GamePrefabType.GreenfireFlash;
        bi.finishEffect = SkillManager.GetSkill(SkillType.GreenFireExplosion);
        bi.canRotate = true;
        bi.speed = 10f;
        bi.bt = BulletType.FlyToGoal;
        bi.initPos = GetCurPos();

        return bi;
    }
}
