/// <summary>
/// Dark mage damage dealer at 1.2 scale whose attacks fire a rotating arcane-flash projectile.
/// </summary>
public class Necromancer: Mage
{
    public Necromancer()
    {

    }

    public override void Init()
    {
        unitID = UnitID.Necromancer;
        unitType = UnitType.DarkMageDealer;
        SetScale (1.2f);

        base.Init();

    }

    /// <summary>
    /// Builds a new description on each call: speed 10, flying to its goal from the unit's current
    /// position, with an arcane-flash explosion skill as its finish effect.
    /// </summary>
    protected override BulletInfo GetBulletInfo()
    {
        BulletInfo bi = new BulletInfo();

         bi.gpt = GamePrefabType.ArcaneFlash2;
         bi.finishEffect = SkillManager.GetSkill(SkillType.ArcaneFlashExplosion);
         bi.canRotate =  true;
         bi.speed = 10f;
         bi.bt = BulletType.FlyToGoal;
         bi.initPos = GetCurPos();

        return bi;
    }


}
