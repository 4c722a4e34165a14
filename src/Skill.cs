/*
 * Holds one skill's settings and cooldown state, and turns them into a bullet description.
 * UseSkill hands the skill to DataManager in PvP mode or for ally units; for other units it only
 * clears readiness and the cooldown sum. GetBulletInfo copies the visual and damage settings into
 * a new BulletInfo.
 */
using UnityEngine;

public class Skill {
    public SkillType skillType;
    public float coolTime = 25f;
    public string aniName;
    public bool hasFinishAni;
    public string finishAniName;
    public bool canRotate;
    public bool hasAttackSE = true;

    public BulletType bulletType;
    /// <summary>
    /// Cleared to 0, with readyToUse set false, when a non-ally unit uses the skill outside PvP
    /// mode.
    /// </summary>
    public float sumCoolTime;
    public float startDelayTime;
    public int value;
    public bool hasAttackS;
    public bool readyToUse;
    public float finishTime;
    public float affectRange;
    public float initAngleY;
    public float initAngle = -90;
    public int targetDamage;
    public Vector3 initPos = Vector3.zero;
    public Vector3 initRotate = Vector3.zero;
    public int inRangeTargetDamage;
    public bool realTimeRotate;
    public bool destroyWhenTargetDead;
    public FactorValueType factorValueType = FactorValueType.Attack;
    public bool needMoveToUseSkill;
    public float stayDelayForUseSkill;
    public Vector3 initScale = Vector3.zero;
    public SkillValueType valueType;

    public Skill finishEffect;
    public string readyTime;
    public string attackMotion = "SE1";

    /// <summary>
    /// The isAlly flag reaches DataManager only in PvP mode; the ally branch calls without it. The
    /// skill parameter is what gets passed on, not this instance.
    /// </summary>
    public void UseSkill(Unit unit, Skill skill, bool isAlly = true) {
        if (SingletonMono<GameManager>.Instance.isPvPMode) {
            Singleton<DataManager>.Instance.UseSkill(unit, skill, isAlly);
        }
        else if (unit.unitTeam == UnitTeam.Ally) {
            Singleton<DataManager>.Instance.UseSkill(unit, skill);
        }
        else {
            readyToUse = false;
            sumCoolTime = 0;
        }
    }

    public BulletInfo GetBulletInfo() {
        // targetDamage and inRangeTargetDamage are renamed to value and inRangeTargetValue here,
        // and the prefab type is fixed to Effect.
        BulletInfo info = new BulletInfo{
            gpt = GamePrefabType.Effect,
            ani = aniName,
            canRotate = canRotate,
            initAngle = initAngle,
            bt = bulletType,
            finishTime = finishTime,
            skillType = skillType,
            affectRange = affectRange,
            initPos = initPos,
            initRotate = initRotate,
            value = targetDamage,
            inRangeTargetValue = inRangeTargetDamage,
            realTimeRotate = realTimeRotate,
            destroyWhenTargetDead = destroyWhenTargetDead,
            startDelayTime = startDelayTime,
            initAngleY = initAngleY,
            initScale = initScale,
            valueType = valueType,
            factorValueType = factorValueType
        };
        return info;
    }
}
