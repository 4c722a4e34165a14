/*
 * Builds skill definitions and decides which skills each unit carries. GetSkill turns a SkillType
 * into a new Skill with its timing, placement, bullet and effect fields filled in by one if/else
 * chain. GetSkillList picks SkillTypes from a unit's class and type, with a random pick for one
 * unit type. It can then cut the list down to the first few entries based on GameManager's current
 * stage. Every type GetSkillList can return has its own branch in GetSkill, and neither static
 * method reads instance state, so the empty Start and Update do not affect them.
 */
using UnityEngine;
using System.Collections.Generic;
//스킬

//유닛마다 보유한 스킬리스트, 스킬정보

public class SkillManager : SingletonMono<SkillManager> {

    /// <summary>
    /// Empty constructor; both lookups below are static, so they need no setup on the instance.
    /// </summary>
    public SkillManager() {
    }

   
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Builds a fresh Skill on every call, so a caller may change the result without touching any
    /// other unit's copy. A type with no branch gets back a Skill holding only its constructor
    /// defaults; in that case even skillType is not set to the requested value.
    /// </summary>
    public static Skill GetSkill(SkillType skillType) {


        Skill skill = new Skill();

        // FireBreath, Fire30 and Fire31 share cooldown, range, rotation and move-to-use settings.
        // FireBreath lasts 2 s and starts at 90 degrees on Y; the other two last 0.7 s and start
        // at 45.
        if(skillType == SkillType.FireBreath) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.canRotate = true;
            skill.coolTime = 15f;
            skill.finishTime = 2f;
            skill.affectRange = 0.5f;
            skill.realTimeRotate = true;
            skill.destroyWhenTargetDead = true;
            skill.initAngleY = 90;

            // The move-to-use flag and its stay delay come as a pair in every branch that sets
            // them: 1.5 s here, 0.8 s for BloodEffect1Flash, and 0.5 s for the two SE2 skills.
            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 1.5f;


           
        }else if(skillType == SkillType.Fire30) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.canRotate = true;
            skill.coolTime = 15f;
            skill.finishTime = 0.7f;
            skill.affectRange = 0.5f;
            skill.realTimeRotate = true;
            skill.destroyWhenTargetDead = true;
            skill.initAngleY = 45;

            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 1.5f;



        }else if(skillType == SkillType.Fire31) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.canRotate = true;
            skill.coolTime = 15f;
            skill.finishTime = 0.7f;
            skill.affectRange = 0.5f;
            skill.realTimeRotate = true;
            skill.destroyWhenTargetDead = true;
            skill.initAngleY = 45;

            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 1.5f;

            
        }else if(skillType == SkillType.HolyDefenseBase) {

            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            // Non-uniform scale, narrowed on X only; ShieldSphere and GroundImpact use a different
            // shape (1.2, 1, 1.3).
            skill.initScale = new Vector3(0.66f, 1.0f, 1.0f);
            skill.destroyWhenTargetDead = true;
            skill.finishTime = 10f;
            skill.coolTime = 50f;

            // At 50 s, this buff has the longest cooldown in the table. Its 10 s finishTime sets
            // how long the damage-reduce effect runs.
            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.DamageReduce;

        }else if(skillType == SkillType.ShieldSphere) {

            // ShieldSphere sets no finishTime, so its duration stays at whatever Skill's default
            // is.
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.destroyWhenTargetDead = true;
            skill.initScale = new Vector3(1.2f, 1.0f, 1.3f);
            skill.coolTime = 40f;

            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Unbeatable;

        }else if (skillType == SkillType.GroundImpact) {

            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initScale = new Vector3(1.2f, 1.0f, 1.3f);
            skill.coolTime = 25f;

            skill.finishTime = 0.2f;

            // Motion names are plain strings: "SE" here and for Flare26, "SE2" for HitEffect4Flash
            // and LightningExplosion; a typo would not be caught by the compiler.
            skill.attackMotion = "SE";

        }else if (skillType == SkillType.BlackHole) {

            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.coolTime = 15f;
            skill.finishTime = 2f;


        }else if(skillType == SkillType.DeathExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.coolTime = 35f;
            skill.finishTime = 0.2f;

            skill.affectRange = 1f;


        }else if(skillType == SkillType.Blind) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.coolTime = 30f;
            skill.initPos = new Vector3(0f, 0.52f, 0f);
            skill.initScale = new Vector3(1f, 1f, 1f);

            skill.valueType = SkillValueType.Debuff;
            skill.factorValueType = FactorValueType.Abnormal;

        }else if(skillType == SkillType.Virtical17) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, -0.33f, 0f);
            skill.finishTime = 0.5f;
            skill.affectRange = 1f;
            skill.coolTime = 20f;

        }else if(skillType == SkillType.HeailngRitual) {
            // The only Heal entry; it pairs the Heal value type with the Attack factor rather than
            // a defensive one.
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, -0.73f, 0f);
            skill.initRotate = new Vector3(45f, -1.92f, 1f);
            skill.finishTime = 0.5f;
            skill.coolTime = 20f;
            skill.valueType = SkillValueType.Heal;
            skill.factorValueType = FactorValueType.Attack;


        }else if(skillType == SkillType.FireRain) {

            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 1.5f;
            skill.affectRange = 1f;
            skill.coolTime = 30f;
            // Spawns high above the origin (Y 9.36) and tilted, so the effect falls onto the
            // target area.
            skill.initPos = new Vector3(-0.27f, 9.36f, 0f);
            skill.initRotate = new Vector3(62.7f, 2.2f, 15.9f);

        }else if(skillType == SkillType.Multishot) {



            // Sets only skillType and coolTime; bulletType, finishTime and range keep Skill's
            // defaults.
            skill.skillType = skillType;
            skill.coolTime = 30f;

           
           

        }else if(skillType == SkillType.LightningBolt) {

            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, 1.54f, 0f);
            skill.finishTime = 0.5f;
            skill.affectRange = 1f;

            skill.coolTime = 25f;


        }else if (skillType == SkillType.HelixHealing) {

            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.initPos = new Vector3(0f, -1.52f, 0f);
            skill.finishTime = 0.5f;
            // At 8 s, this has the shortest cooldown of the mage and healer skills; only Trail1 (3
            // s) and the two SE2 skills (7 s) are lower.
            skill.coolTime = 8f;
        
        }else if(skillType == SkillType.BloodEffect1Flash) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            // At 0.02 s, this is the shortest finishTime in the table, effectively a single-frame
            // flash.
            skill.finishTime = 0.02f;
            skill.coolTime = 10f;

            skill.needMoveToUseSkill = true;
            skill.stayDelayForUseSkill = 0.8f;

        }else if(skillType == SkillType.CFX3_LightBall_A) {
            skill.skillType = skillType;
            // FlyToGoal entries mostly set no initPos, unlike the Direct ones that place their
            // effect relative to the unit.
            skill.bulletType = BulletType.FlyToGoal;
            
            skill.finishTime = 0.5f;
            skill.coolTime = 10f;

        }else if(skillType == SkillType.CFX3_IceBall_A) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;

            skill.affectRange = 1f;
            skill.finishTime = 0.5f;
            skill.coolTime = 10f;
        }else if(skillType == SkillType.ArcaneFlash ||
                skillType == SkillType.ArcaneFlash2) {

            // Both ArcaneFlash variants share one branch, and skillType is copied from the
            // argument, so ArcaneFlash2 still comes back labelled as ArcaneFlash2.
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;

            skill.finishTime = 0.5f;
            skill.coolTime = 12f;


        }else if (skillType == SkillType.Trail1) {


            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
           
            skill.coolTime = 3f;
        }else if(skillType == SkillType.HitEffect4Flash) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.needMoveToUseSkill = true;
            skill.attackMotion = "SE2";
            skill.stayDelayForUseSkill = 0.5f;
            skill.coolTime = 7f;
            // This is the only branch that sets value.
            skill.value = -1; //박스에서 적용한 데미지 그대로의 값으로

        }else if (skillType == SkillType.LightningExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.needMoveToUseSkill = true;
            skill.attackMotion = "SE2";
            skill.stayDelayForUseSkill = 0.5f;
            skill.coolTime = 7f;

        }else if(skillType == SkillType.VisionBuff) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 5f;
            skill.coolTime = 40f;

            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Critical;


        }else if(skillType == SkillType.FireExplosion) {
            // These explosion entries set only bulletType and a 3 s finishTime, with no cooldown,
            // and GetSkillList never returns any of them.
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if(skillType == SkillType.ArcaneFlashExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if(skillType == SkillType.IceExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if (skillType == SkillType.GreenFireExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if (skillType == SkillType.RainbowExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if(skillType == SkillType.FireballExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if(skillType == SkillType.LightningFlashExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if(skillType == SkillType.LightningFlash) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.affectRange = 1f;

            skill.coolTime = 35f;
        }else if(skillType == SkillType.BigFireBall) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;

            skill.affectRange = 1f;
            skill.coolTime = 23f;

        }else if(skillType == SkillType.BigFireBallExplosion) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;
        }else if(skillType == SkillType.ExplosionArrow) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.FlyToGoal;
            skill.coolTime = 10f;



        }else if(skillType == SkillType.DieEffect || skillType == SkillType.DieEffect2) {
            // Both die effects share one branch and keep their own type through the parameter
            // copy.
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 1f;
        }else if(skillType == SkillType.HolyFlash) {

            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            skill.finishTime = 3f;

            skill.coolTime = 7f;


        }else if(skillType == SkillType.Flare26) {
            skill.skillType = skillType;
            skill.bulletType = BulletType.Direct;
            // Defence buff; with GroundImpact, one of only two entries that use the "SE" motion.
            skill.finishTime = 10f;
            skill.coolTime = 30f;

            skill.valueType = SkillValueType.Buff;
            skill.factorValueType = FactorValueType.Defence;
            skill.attackMotion = "SE";


        }


        return skill;

    }

    /// <summary>
    /// Class is checked first, then type. The order of the Add calls matters, because the stage
    /// trim at the end keeps only a prefix of the list.
    /// </summary>
    public static List<SkillType> GetSkillList(UnitClass unitClass, UnitType unitType, bool applyStageLevel = false) {

        List<SkillType> skillList = new List<SkillType>();

        if(unitClass == UnitClass.None) {

            // A classless Monster gets no skills at all.
            if (unitType == UnitType.Monster) {


            }else {

                if(unitType == UnitType.DrakeMeleeDealer) {

                    // Random.Range with int bounds excludes the upper bound, so random is 0, 1 or
                    // 2 with equal odds: one third each for Fire30, Fire31 and FireBreath.
                    int random = Random.Range(0, 3);
                    if(random == 0) {
                        skillList.Add(SkillType.Fire30);
                    }else if(random == 1) {
                        skillList.Add(SkillType.Fire31);
                    }else {
                        skillList.Add(SkillType.FireBreath);
                    }

                }

                // Every classless non-Monster unit gets these three. A DrakeMeleeDealer ends up
                // with five skills, with its fire skill first.
                skillList.Add(SkillType.LightningExplosion);
                skillList.Add(SkillType.BloodEffect1Flash);
                skillList.Add(SkillType.HitEffect4Flash);


                // Tankers get the Flare26 defence buff; every other classless type gets
                // GroundImpact instead.
                if(unitType == UnitType.Tanker) {
                    skillList.Add(SkillType.Flare26);
                }else {
                    skillList.Add(SkillType.GroundImpact);
                }

            }
          


        }else if(unitClass == UnitClass.Mage) {


            // Monster and Buffer mages share one loadout. A mage of a type not matched by any
            // branch here gets an empty list.
            if(unitType ==UnitType.Monster || unitType == UnitType.Buffer) {

                skillList.Add(SkillType.LightningBolt);
                skillList.Add(SkillType.Virtical17);

                skillList.Add(SkillType.LightningFlash);
                skillList.Add(SkillType.BigFireBall);



            }else if(unitType == UnitType.DarkMageDealer) {


                skillList.Add(SkillType.BlackHole);
                skillList.Add(SkillType.DeathExplosion);

                skillList.Add(SkillType.BigFireBall);
                skillList.Add(SkillType.Blind);



            }else if(unitType == UnitType.Healer) {


                // Healer order puts the attacking ArcaneFlash first, so at low stages a healer has
                // only that skill.
                skillList.Add(SkillType.ArcaneFlash);
                skillList.Add(SkillType.HeailngRitual);
                skillList.Add(SkillType.HolyDefenseBase);
                skillList.Add(SkillType.ShieldSphere);



            }







        }else if(unitClass == UnitClass.Range) {

            // Range units ignore unitType and always get these four, in this order.
            skillList.Add(SkillType.Multishot);

            skillList.Add(SkillType.FireExplosion);
            skillList.Add(SkillType.FireRain);
            skillList.Add(SkillType.VisionBuff);

        }


        // Trimming happens only when asked and only below stage 100; from stage 100 on, the full
        // list is returned.
        if(applyStageLevel && SingletonMono<GameManager>.Instance.stage < 100) {

            //1~100
            int applyCount = Mathf.Clamp(Mathf.CeilToInt(SingletonMono<GameManager>.Instance.stage / 20f), 1, skillList.Count);

            // Keeps the first applyCount skills, so one skill unlocks per 20 stages. For stage 45:
            // 45 / 20f = 2.25, ceiling 3, so three skills. For stage 99: ceiling of 4.95 is 5,
            // clamped down to the list's size. Dividing by 20f forces float division, which the
            // ceiling needs.
            skillList = skillList.GetRange(0, applyCount);



        }

        // When applyStageLevel is false, the untrimmed list is returned, and a new list is built
        // on every call.
        return skillList;
        
    }
   
}
