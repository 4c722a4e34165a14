/// <summary>
/// Healer mage that scales to 1.3 after base initialization and fires a slow, non-rotating light
/// ball.
/// </summary>
public class Whitemage: Mage
{
    public Whitemage()
    {

    }

    public override void Init()
    {

        unitID = UnitID.Whitemage;

        unitType = UnitType.Healer;

        base.Init();
        SetScale (1.3f);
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
