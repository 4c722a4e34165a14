/*
 * Runs one combatant each frame: UnitManager calls DoUpdate, which ticks buffs, skill cool times
 * and regen, then either carries on an attack in progress or finds a target, walks to it and
 * starts an attack once in range and off delay. SetUnitData fills the stats from a hero's
 * CharacterData for an ally or PvP opponent, else from the current stage's level values. An attack
 * runs StartAttack, DoProcessAttack and FinishAttack, with isAttacking and attackProcessed making
 * its hit land once: from the clip's "attack" frame event, from a timer without animator, or at
 * the end at the latest. Damage and heals come in through OnBeHit, which calls Die at zero HP.
 * Init binds the animator callbacks and sets starting HP, so it runs after the team is set and
 * before DoUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Base of every hero and enemy: stats, target, move, attack, skills, damage, buffs, death and revive.
public class Unit : MonoBehaviour
{
    public UnitID unitID;
    public UnitType unitType = UnitType.Dealer;
    public UnitTeam unitTeam;
    public UnitAttribute unitAttribute;
    public int unitIndex;
    /// <summary>
    /// Also the ceiling for heals and regen; SetUnitData reads its previous value to carry the
    /// damage taken across a stat change.
    /// </summary>
    public int maxHp;

    protected IEnumerator ieStartAttack;
    /// <summary>
    /// While true, DoUpdate stops after the timers, so the unit neither moves nor retargets; in
    /// this class only StopCoStartAttack clears it.
    /// </summary>
    protected bool startedAttackMotion;
    protected Skill currentUseSkill;
    protected Unit selectedTarget;
    /// <summary>
    /// Whether a hit plays the hit clip: off during an attack so the attack clip is not cut, and
    /// after death so the die clip stays.
    /// </summary>
    protected bool onBeHitAni = true;

    const float MELEE_RANGE = 1f;
    /// <summary>
    /// Attack range of every unit that is not Melee.
    /// </summary>
    const float RANGE = 3f;
    const float MOVE_SPEED = 1f;
    const float ATTACK_TIME = 0.5f;     // an attack without animator: hit midway, done at the end
    /// <summary>
    /// Applied to the raw damage before defence, so a critical doubles the hit.
    /// </summary>
    const float CRITICAL_FACTOR = 2f;
    /// <summary>
    /// Chance, per stage enemy killed outside PvP, to spawn a drop: one in ten.
    /// </summary>
    const float DROP_ITEM_RATE = 0.1f;
    const float ENEMY_POWER = 0.5f;     // a stage enemy has half the attack and HP of a hero at the stage's level

    tk2dSpriteAnimator animator;
    CharacterData charData;     // the hero of an ally or of a PvP opponent; null for a stage enemy
    List<Skill> stageSkills = new List<Skill>();    // a stage enemy's skills, cooled down here
    /// <summary>
    /// Both dictionaries share keys and lose them together; buffTimes alone decides whether a buff
    /// is active.
    /// </summary>
    Dictionary<FactorValueType, float> buffValues = new Dictionary<FactorValueType, float>();
    Dictionary<FactorValueType, float> buffTimes = new Dictionary<FactorValueType, float>();

    Unit curTarget;
    /// <summary>
    /// Seconds left of a provocation; ticks down in UpdateBuffs.
    /// </summary>
    float selectedTargetTime;
    int curHp, attack, defence, regen;
    float haste, evade, critical, cooltime;     // percents
    /// <summary>
    /// attackDelay is the time until the next attack may start and falls every frame, even while
    /// walking; attackTime runs inside an attack without animator; regenTime gathers up to a second
    /// between regen ticks.
    /// </summary>
    float attackDelay, attackTime, regenTime;
    bool isAttacking, attackProcessed;
    /// <summary>
    /// False after SetEnable(false); such a unit skips DoUpdate and is not alive, though its HP may
    /// be above 0.
    /// </summary>
    bool isEnable = true;
    /// <summary>
    /// Clip name without the unitID prefix; reset to empty when a hit clip ends so idle or walk can
    /// play again.
    /// </summary>
    string curAni = string.Empty;

    public virtual void Init()
    {
        animator = GetComponentInChildren<tk2dSpriteAnimator>();
        if (animator != null)
        {
            animator.AnimationEventTriggered = OnAnimationEvent;
            animator.AnimationCompleted = OnAnimationCompleted;
        }

        SetUnitData();
        // On the first call curHp is still 0, so SetUnitData counted the unit as dead and skipped
        // its HP carry-over; the unit starts at full HP here.
        curHp = maxHp;

        if (charData == null)
        {
            // SkillManager keeps the melee skills under UnitClass.None
            UnitClass unitClass = UnitManager.GetUnitClass(this);
            List<SkillType> types = SkillManager.GetSkillList(unitClass == UnitClass.Melee ? UnitClass.None : unitClass, unitType, true);
            for (int i = 0; i < types.Count; i++)
            {
                stageSkills.Add(SkillManager.GetSkill(types[i]));
            }
        }
        else
        {
            List<SkillDataInfo> list = GetSkillDataList();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].SetCoolTimeHalf();
            }
        }

        PlayAni("idle");
    }

    public void SetUnitAttribute(UnitAttribute unitAttribute)
    {
        this.unitAttribute = unitAttribute;
        // SetUnitData reads unitTeam, so this must come before Init for an ally to load its hero;
        // any value but Ally gives the enemy team.
        unitTeam = unitAttribute == UnitAttribute.Ally ? UnitTeam.Ally : UnitTeam.Enemy;
    }

    // Stats of the hero (level, upgrades, items) or, for a stage enemy, of the stage; keeps the damage taken.
    public void SetUnitData()
    {
        int prevMaxHp = maxHp;
        // A Mage's attack stat is its spell power; every other unit uses Attack.
        StatType power = this is Mage ? StatType.SpellPower : StatType.Attack;

        // A stage enemy sets no charData here, so it stays null and the else branch below gives it
        // stage stats.
        if (unitTeam == UnitTeam.Ally)
        {
            charData = Singleton<DataManager>.Instance.GetCharacterData(unitID, true);
        }
        else if (SingletonMono<GameManager>.Instance.isPvPMode)
        {
            charData = Singleton<DataManager>.Instance.GetOpponentCharacterData(unitID);
        }

        if (charData != null)
        {
            attack = DataManager.GetStatValue(power, charData, true);
            maxHp = DataManager.GetStatValue(StatType.Vitility, charData, true);
            defence = DataManager.GetStatValue(StatType.Defence, charData, true);
            regen = DataManager.GetStatValue(StatType.Regen, charData, true);
            haste = DataManager.GetStatValueFloat(StatType.Haste, charData);
            evade = DataManager.GetStatValueFloat(StatType.Evade, charData);
            critical = DataManager.GetStatValueFloat(StatType.Critical, charData);
            cooltime = DataManager.GetStatValueFloat(StatType.Cooltime, charData);

            if (unitTeam == UnitTeam.Ally)
            {
                charData.allocatedUnit = this;
            }
        }
        else
        {
            int level = SingletonMono<GameManager>.Instance.stage;
            // Halved and rounded, with a floor of 1: a level value of 30 gives 15, while 1 gives
            // 0.5, which RoundToInt rounds to 0, so the floor lifts it to 1.
            attack = Mathf.Max(1, Mathf.RoundToInt(DataManager.GetLevelValue(power, level) * ENEMY_POWER));
            maxHp = Mathf.Max(1, Mathf.RoundToInt(DataManager.GetLevelValue(StatType.Vitility, level) * ENEMY_POWER));
            // Defence and the percent stats are not halved; regen is never set for a stage enemy,
            // so it stays 0.
            defence = DataManager.GetLevelValue(StatType.Defence, level);
            haste = DataManager.GetLevelValueFloat(StatType.Haste, level);
            evade = DataManager.GetLevelValueFloat(StatType.Evade, level);
            critical = DataManager.GetLevelValueFloat(StatType.Critical, level);
            cooltime = DataManager.GetLevelValueFloat(StatType.Cooltime, level);
        }

        if (IsAlive())
        {
            // Keeps the damage taken: maxHp 100 to 120 with curHp 70 gives 90; maxHp 100 to 80
            // with curHp 10 gives -10, clamped to 1, so a stat drop never kills.
            curHp = Mathf.Clamp(curHp + maxHp - prevMaxHp, 1, maxHp);
        }
    }

    public void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 1f);
    }

    public void SetEnable(bool enable)
    {
        isEnable = enable;
        gameObject.SetActive(enable);
    }

    // Called by UnitManager every frame.
    public void DoUpdate()
    {
        float deltaTime = GameManager.GetDeltaTime();
        if (animator != null)
        {
            // A zero delta time stops the sprite clips as well as the logic below.
            if (deltaTime == 0f)
            {
                animator.Pause();
            }
            else
            {
                animator.Resume();
            }
        }

        if (deltaTime == 0f || !isEnable || IsDie())
        {
            return;
        }

        // Timers tick before the attack and move steps, and not at all while paused, disabled or
        // dead.
        UpdateBuffs(deltaTime);
        UpdateSkills(deltaTime);
        UpdateRegen(deltaTime);
        attackDelay -= deltaTime;

        // With an animator the hit and the end come from clip events; without one a timer does it:
        // with ATTACK_TIME 0.5 the hit lands at 0.25 s and the attack ends at 0.5 s, both in one
        // frame if a delta jumps past 0.5.
        if (isAttacking)
        {
            if (animator == null)
            {
                attackTime += deltaTime;
                if (attackTime >= ATTACK_TIME * 0.5f && !attackProcessed)
                {
                    DoProcessAttack();
                }
                if (attackTime >= ATTACK_TIME)
                {
                    FinishAttack();
                }
            }
            // No moving or retargeting until the attack has finished.
            return;
        }

        if (startedAttackMotion)
        {
            return;
        }

        Unit target = SearchTarget();
        if (target == null)
        {
            PlayAni("idle");
            return;
        }

        float distance = Util.Distance(this, target);
        float range = this is Melee ? MELEE_RANGE : RANGE;
        if (distance > range)
        {
            Vector2 direction = (target.GetCurPos() - GetCurPos()).normalized;
            // The step is capped to stop exactly at range: distance 3.5 to a ranged unit's target,
            // range 3, a 1 s frame gives min(1, 0.5) = 0.5.
            transform.position = GetCurPos() + direction * Mathf.Min(MOVE_SPEED * deltaTime, distance - range);
            PlayAni("walk");
        }
        else if (attackDelay <= 0f)
        {
            // An attack starts only in range and once the delay is spent; otherwise the unit waits
            // idle.
            StartAttack();
        }
        else
        {
            PlayAni("idle");
        }
    }

    // A provoked target first, then the current one while it lives, else the nearest enemy.
    Unit SearchTarget()
    {
        // A provocation ends when its time runs out or the provoker dies.
        if (selectedTarget != null && (selectedTarget.IsDie() || selectedTargetTime <= 0f))
        {
            selectedTarget = null;
        }
        if (selectedTarget != null)
        {
            curTarget = selectedTarget;
        }
        else if (curTarget == null || !curTarget.IsAlive() || curTarget.unitTeam == unitTeam || SingletonMono<UnitManager>.Instance.CanSearchEnemy(this))
        {
            // Reached when the current target is null, dead, disabled or on this unit's team, or
            // when UnitManager asks for a new search; a null result makes DoUpdate idle.
            curTarget = SingletonMono<UnitManager>.Instance.GetNearestEnemy(this, null);
        }
        return curTarget;
    }

    public Unit GetCurTarget()
    {
        return curTarget;
    }

    public void SetCurTarget(Unit target)
    {
        curTarget = target;
    }

    // Provocation: attack this unit for the given seconds.
    public void SetSelectedTarget(Unit target, float duration)
    {
        selectedTarget = target;
        selectedTargetTime = duration;
    }

    void StartAttack()
    {
        isAttacking = true;
        attackProcessed = false;
        // Hits during the swing take HP but do not play the hit clip.
        onBeHitAni = false;
        attackTime = 0f;
        // Set at the start, so the interval runs from start to start.
        attackDelay = GetAttackInterval();
        OnStartAttack();
    }

    // A skill cast plays the attack clip of the skill's motion (Skill.attackMotion: SE, SE1, SE2).
    protected virtual void OnStartAttack()
    {
        Skill skill = GetUseableSkill();
        // Only picks the clip; the skill is not marked used here. restart replays the clip even
        // when the last attack used the same one.
        PlayAni(skill == null ? "attack" : "attack" + skill.attackMotion, true);
    }

    void DoProcessAttack()
    {
        // Set before the call, so the frame event, the timer and FinishAttack together hit once
        // per attack.
        attackProcessed = true;
        // A swing whose target was lost, or whose attacker died or was disabled, still counts as
        // processed but deals nothing.
        if (GetCurTarget() != null && IsAlive())
        {
            ProcessAttack();
        }
    }

    // The hit itself; Melee, Range and Mage deal it.
    protected virtual void ProcessAttack()
    {
    }

    void FinishAttack()
    {
        // A clip that ended without an "attack" frame event still lands its hit here.
        if (!attackProcessed)
        {
            DoProcessAttack();
        }
        isAttacking = false;
        onBeHitAni = IsAlive();
        OnFinishAttack();
    }

    protected virtual void OnFinishAttack()
    {
        currentUseSkill = null;
        if (IsAlive())
        {
            PlayAni("idle");
        }
    }

    /// <summary>
    /// Ends an attack at once without its hit; Die and DoRevive call it so no swing carries across.
    /// </summary>
    public void StopCoStartAttack()
    {
        if (ieStartAttack != null)
        {
            StopCoroutine(ieStartAttack);
            ieStartAttack = null;
        }
        startedAttackMotion = false;
        if (isAttacking)
        {
            isAttacking = false;
            onBeHitAni = IsAlive();
            OnFinishAttack();
        }
    }

    void OnAnimationEvent(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
    {
        // Only frames whose event info is "attack" trigger the hit, and only the first in an
        // attack.
        if (isAttacking && !attackProcessed && clip.GetFrame(frameNum).eventInfo == "attack")
        {
            DoProcessAttack();
        }
    }

    void OnAnimationCompleted(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
    {
        if (isAttacking && curAni.StartsWith("attack"))
        {
            FinishAttack();
        }
        else if (curAni == "hit")
        {
            // Clearing curAni lifts the block on idle and walk in PlayAni.
            curAni = string.Empty;
        }
    }

    // The unit's clips are named <UnitID>_idle, _walk, _attack (_attackSE1... for a skill), _hit, _die.
    // A hit clip plays to its end before idle or walk take over.
    void PlayAni(string ani, bool restart = false)
    {
        // Returns without an animator, for the clip already playing so looping clips don't restart
        // each frame, and for idle or walk while a hit clip runs, all unless restart is set.
        if (animator == null || (ani == curAni && !restart) || (curAni == "hit" && (ani == "idle" || ani == "walk") && !restart))
        {
            return;
        }
        curAni = ani;
        animator.Play(unitID + "_" + ani);
    }

    protected void PlayAttackSound()
    {
        if (this is Melee)
        {
            SoundManager.instance.playSound(unitType == UnitType.DrakeMeleeDealer ? "claws" : "sword-1");
        }
        else if (unitType == UnitType.Healer)
        {
            SoundManager.instance.playSound("heal");
        }
        else
        {
            SoundManager.instance.playSound("magic-missile-2");
        }
    }

    protected virtual BulletInfo GetBulletInfo()
    {
        return new BulletInfo() { initPos = GetCurPos() };
    }

    // Haste is the attack speed bonus in percent.
    float GetAttackInterval()
    {
        // 1.5 s between attacks at haste 0; haste 50 gives 1.0 s and haste 200 gives 0.5 s.
        return 1.5f / (1f + haste / 100f);
    }

    // ---- Skills: a hero's SkillDataInfo (learned ones), or a stage enemy's Skill list.

    List<SkillDataInfo> GetSkillDataList()
    {
        // Built anew on each call; only skills above level 0 count, and a stage enemy gets an
        // empty list.
        List<SkillDataInfo> list = new List<SkillDataInfo>();
        if (charData != null)
        {
            for (int i = 0; i < charData.skillDataList.Count; i++)
            {
                if (charData.skillDataList[i].level > 0)
                {
                    list.Add(charData.skillDataList[i]);
                }
            }
        }
        return list;
    }

    void UpdateSkills(float deltaTime)
    {
        // The cooltime percent shortens cool times down to a tenth: cooltime 30 gives a rate of
        // 0.7, cooltime 90 or more gives 0.1.
        float coolTimeRate = Mathf.Max(0.1f, 1f - cooltime / 100f);
        List<SkillDataInfo> list = GetSkillDataList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].UpdateCoolTime(deltaTime, coolTimeRate);
        }

        for (int i = 0; i < stageSkills.Count; i++)
        {
            Skill skill = stageSkills[i];
            if (!skill.readyToUse)
            {
                // A skill with coolTime 10 at a rate of 0.7 is ready after 7 s; readyToUse is not
                // cleared here.
                skill.sumCoolTime += deltaTime;
                skill.readyToUse = skill.sumCoolTime >= skill.coolTime * coolTimeRate;
            }
        }
    }

    // The skill to cast with the next attack: ready and reserved (auto cast or the player's tap).
    public Skill GetUseableSkill()
    {
        List<SkillDataInfo> list = GetSkillDataList();
        for (int i = 0; i < list.Count; i++)
        {
            // Hero skills come first, in list order, and a ready one is cast only if reserved; a
            // stage enemy's skill needs only to be ready.
            if (list[i].CanUseSkill() && list[i].isReservedCasting)
            {
                return list[i].GetSkill();
            }
        }

        for (int i = 0; i < stageSkills.Count; i++)
        {
            if (stageSkills[i].readyToUse)
            {
                return stageSkills[i];
            }
        }
        return null;
    }

    public bool IsSkillMotion()
    {
        return GetUseableSkill() != null;
    }

    public void UseSkill(Skill skill)
    {
        currentUseSkill = skill;
        skill.UseSkill(this, skill, unitTeam == UnitTeam.Ally);
    }

    public float GetSkillValue(SkillType skillType)
    {
        List<SkillDataInfo> list = GetSkillDataList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].skillType == skillType)
            {
                return list[i].detailInfo.value;
            }
        }

        // a stage enemy's skill grows a level every 20 stages
        SkillDataInfo info = new SkillDataInfo();
        info.skillType = skillType;
        // Integer division: stage 19 gives level 0, stage 45 gives level 2.
        info.level = SingletonMono<GameManager>.Instance.stage / 20;
        info.UpdateSkillDetailInfo();
        return info.detailInfo.value;
    }

    // ---- Buffs and debuffs (SkillValueType Buff/Debuff through BulletManager).

    public void SetBuff(FactorValueType factorValueType, float duration, float value)
    {
        // A buff of the same type replaces the old value and restarts its time; buffs don't stack.
        buffValues[factorValueType] = value;
        buffTimes[factorValueType] = duration;
    }

    bool HasBuff(FactorValueType factorValueType)
    {
        return buffTimes.ContainsKey(factorValueType);
    }

    float GetBuffValue(FactorValueType factorValueType)
    {
        // An absent buff gives 0, so the multipliers below become 1.
        return HasBuff(factorValueType) ? buffValues[factorValueType] : 0f;
    }

    void UpdateBuffs(float deltaTime)
    {
        selectedTargetTime -= deltaTime;
        // The keys are copied because a Dictionary can't be changed while it is enumerated.
        List<FactorValueType> keys = new List<FactorValueType>(buffTimes.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            buffTimes[keys[i]] -= deltaTime;
            if (buffTimes[keys[i]] <= 0f)
            {
                buffTimes.Remove(keys[i]);
                buffValues.Remove(keys[i]);
            }
        }
    }

    void UpdateRegen(float deltaTime)
    {
        regenTime += deltaTime;
        if (regenTime >= 1f)
        {
            // Subtracting keeps the leftover; at most one tick per frame, so after a 2.5 s frame
            // the next frames tick again. Regen shows no combat text.
            regenTime -= 1f;
            curHp = Mathf.Min(curHp + regen, maxHp);
        }
    }

    // ---- Stats

    public int GetAttack(bool applyBuff = false)
    {
        // The Attack buff is a fraction: 0.2 turns attack 50 into 60.
        return applyBuff ? Mathf.RoundToInt(attack * (1f + GetBuffValue(FactorValueType.Attack))) : attack;
    }

    public int GetDefence(bool applyBuff = false)
    {
        return applyBuff ? Mathf.RoundToInt(defence * (1f + GetBuffValue(FactorValueType.Defence))) : defence;
    }

    float GetCritical()
    {
        return critical * (1f + GetBuffValue(FactorValueType.Critical));
    }

    public int GetCurHP()
    {
        return curHp;
    }

    public Vector2 GetCurPos()
    {
        return transform.position;
    }

    public void SetCurPos(Vector3 pos)
    {
        transform.position = pos;
    }

    // ---- Damage, heal and death

    // damage 0: the attacker's own attack; below 0: nothing (a trail without damage). Same team: a heal.
    public virtual void OnBeHit(Unit attacker, int damage = 0, bool ignoreCritical = false)
    {
        // A dead target, negative damage or a null attacker changes nothing.
        if (IsDie() || damage < 0 || attacker == null)
        {
            return;
        }
        if (damage == 0)
        {
            damage = attacker.GetAttack(true);
        }

        if (attacker.unitTeam == unitTeam)
        {
            // A heal is capped at the missing HP and skips evade, defence and critical; at full HP
            // nothing shows.
            int heal = Mathf.Min(damage, maxHp - curHp);
            curHp += heal;
            if (heal > 0)
            {
                ShowCombatText(heal, false, CombatTextType.Heal);
            }
            return;
        }

        // An Unbeatable buff blocks all damage, with no text.
        if (HasBuff(FactorValueType.Unbeatable))
        {
            return;
        }
        // An attacker under Abnormal always misses, shown as an evade; ignoreCritical skips the
        // evade roll as well as the critical one.
        if (!ignoreCritical && (attacker.HasBuff(FactorValueType.Abnormal) || Random.Range(0f, 100f) < evade))
        {
            ShowCombatText(0, false, CombatTextType.Evade);
            return;
        }

        bool isCritical = !ignoreCritical && Random.Range(0f, 100f) < attacker.GetCritical();
        float value = isCritical ? damage * CRITICAL_FACTOR : damage;
        // Damage 100 as a critical is 200; defence 50 gives 200 * 100 / 150 = 133.3; DamageReduce
        // is a percent, so 25 gives 100. Clamp01 caps the reduction at 100%, and the Max below
        // keeps at least 1 damage.
        value = value * 100f / (100f + GetDefence(true));
        value = value * (1f - Mathf.Clamp01(GetBuffValue(FactorValueType.DamageReduce) / 100f));
        int finalDamage = Mathf.Max(1, Mathf.RoundToInt(value));

        if (onBeHitAni)
        {
            PlayAni("hit", true);
        }
        curHp = Mathf.Max(0, curHp - finalDamage);
        ShowCombatText(finalDamage, isCritical, CombatTextType.Damage);

        // Die runs once, since the IsDie check at the top returns for any later hit.
        if (curHp == 0)
        {
            Die();
        }
    }

    void ShowCombatText(int value, bool isCritical, CombatTextType combatTextType)
    {
        GameObject go = Util.CreateGameObject(GamePrefabType.Effect, "CombatText");
        go.transform.parent = transform;
        go.GetComponent<CombatText>().ShowCombatText(value, isCritical, combatTextType);
    }

    void Die()
    {
        // curHp stays 0, so DoUpdate skips this unit until DoRevive.
        StopCoStartAttack();
        onBeHitAni = false;
        curTarget = null;
        selectedTarget = null;
        PlayAni("die");
        SingletonMono<EffectManager>.Instance.CreateEffect(GetCurPos(), "DieEffect");

        // Allies and PvP units give no reward.
        if (unitTeam != UnitTeam.Enemy || SingletonMono<GameManager>.Instance.isPvPMode)
        {
            return;
        }

        // a stage enemy pays gold, counts for the daily quest and sometimes drops an item
        int gold = 10 + SingletonMono<GameManager>.Instance.stage * 5;
        // Stage 10 gives 10 + 50 = 60 gold.
        Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Gold, gold, AssetGainReason.KillEnemy);

        GameObject getGold = Util.CreateGameObject(GamePrefabType.Effect, "GetGold");
        getGold.transform.position = GetCurPos();
        getGold.GetComponent<GetGold>().StartAni();

        SingletonMono<DailyQuest>.Instance.IncreaseKillCount();

        if (Random.value < DROP_ITEM_RATE)
        {
            GameObject dropItem = Util.CreateGameObject(GamePrefabType.Effect, "DropItem");
            dropItem.transform.position = GetCurPos();
            // The DropItem component is added if the prefab lacks one.
            if (dropItem.GetComponent<DropItem>() == null)
            {
                dropItem.AddComponent<DropItem>();
            }
        }
    }

    public bool IsDie()
    {
        return curHp <= 0;
    }

    public bool IsDead()
    {
        return IsDie();
    }

    public bool IsAlive()
    {
        // A disabled unit with HP left is neither dead nor alive.
        return !IsDie() && isEnable;
    }

    public void DoRevive(Vector3 pos)
    {
        StopCoStartAttack();
        SetCurPos(pos);
        // Back to full HP with provocation and buffs cleared; attackDelay keeps its value.
        curHp = maxHp;
        onBeHitAni = true;
        curTarget = null;
        selectedTarget = null;
        buffTimes.Clear();
        buffValues.Clear();
        SingletonMono<EffectManager>.Instance.CreateEffect(transform, EffectType.Revive);
        PlayAni("idle", true);
    }
}
