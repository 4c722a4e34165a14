/// <summary>
/// Mage that sets its ID and a 1.1 scale before base initialization, and describes its own
/// projectile.
/// </summary>
public class Greatmagef: Mage
{
    public Greatmagef()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Greatmagef;
        SetScale (1.1f);

        base.Init();

    }

    /// <summary>
    /// Builds a new description on each call: a rotating rainbow ball that flies to its goal at
    /// speed 10, with a rainbow explosion skill as its finish effect.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

        bi.gpt = GamePrefabType.RainbowBall;
        bi.finishEffect = SkillManager.GetSkill(SkillType.RainbowExplosion);
        bi.canRotate = true;
        bi.speed = 10f;
        bi.bt = BulletType.FlyToGoal;
        bi.initPos = GetCurPos();

        return bi;
    }
}
