/// <summary>
/// Healer mage at 1.2 scale whose projectile is a slow, non-rotating light ball with a limited
/// flight distance.
/// </summary>
public class Whitecleric: Mage
{
    public Whitecleric()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Whitecleric;
        SetScale (1.2f);
        unitType = UnitType.Healer;

        base.Init();

    }

    /// <summary>
    /// Speed is 3.5 and the maximum fly distance is 5, set on a new description on each call, with
    /// the holy-flash skill as the finish effect.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

        bi.gpt = GamePrefabType.CFX3_LightBall_A;
        bi.canRotate =  false;
        bi.speed = 3.5f;
        bi.bt = BulletType.FlyToGoal;
        bi.initPos = GetCurPos();
        bi.maxFlyDistance = 5;
        bi.finishEffect = SkillManager.GetSkill(SkillType.HolyFlash);

        return bi;
    }

}
