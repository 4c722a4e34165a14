/// <summary>
/// Mage that sets its ID and a 1.1 scale before base initialization, and describes its own
/// projectile.
/// </summary>
public class Redmage: Mage
{
    public Redmage()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Redmage;
        SetScale (1.1f);

        base.Init();

    }

    /// <summary>
    /// Builds a new description on each call: a rotating fireball flash that flies to its goal at
    /// speed 10, with a fireball explosion skill as its finish effect.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

        bi.gpt = GamePrefabType.FireballFlash;
        bi.finishEffect = SkillManager.GetSkill(SkillType.FireballExplosion);
        bi.canRotate = true;
        bi.speed = 10f;
        bi.bt = BulletType.FlyToGoal;
        bi.initPos = GetCurPos();

        return bi;
    }
}
