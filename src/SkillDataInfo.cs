/*
 * Tracks one skill of a character: its level, cooldown progress, readiness, auto-cast choice and
 * the text shown for it. UpdateCoolTime is called with elapsed time and a rate. It adds the time
 * to detailInfo.sumCoolTime until the scaled cooldown from SkillManager is reached, then marks the
 * skill ready, may reserve a cast, resets the progress and raises readySkillEvent. UseSkill or
 * ResetSkillCooltime clears readiness so the next recharge can start. UpdateSkillDetailInfo fills
 * detailInfo for the skill type and reloads auto-cast from PlayerPrefs, so SetCharData must come
 * first for the stored choice to apply.
 */
using UnityEngine;

public class SkillDataInfo
{
	public int level;
	public SkillType skillType;
	/// <summary>
	/// Set to true only in UpdateCoolTime when the cooldown completes; UseSkill and
	/// ResetSkillCooltime set it back to false.
	/// </summary>
	private bool canUseSkill;
	/// <summary>
	/// While true, UpdateCoolTime returns early, so cooldown progress does not advance.
	/// </summary>
	public bool isReservedCasting;
	/// <summary>
	/// Starts true but is replaced by the stored preference whenever SetAutoCast finds charData
	/// set.
	/// </summary>
	public bool autoCast = true;
	private CharacterData charData;

	public SKillDetailInfo detailInfo = new SKillDetailInfo();

	/// <summary>
	/// Holds the rate from the latest UpdateCoolTime call and is 1 before any call; a base cooldown
	/// of 10 with rate 0.8 gives 8.
	/// </summary>
	private float coolTimeRate = 1f;
	/// <summary>
	/// Set to Util.Now() at the moment the skill becomes ready.
	/// </summary>
	public string readyTime = string.Empty;

	public event ReadySkillEventHandler readySkillEvent;

	public SkillDataInfo ()
	{

	}

	public float GetCoolTime ()
	{
		return SkillManager.GetSkill (skillType).coolTime * coolTimeRate;
	}

	public void SetCoolTimeHalf ()
	{
		// Uses the base cooldown without coolTimeRate; with base 10 and rate 0.5 the scaled
		// cooldown is 5, so progress 5 makes the next UpdateCoolTime mark the skill ready.
		detailInfo.sumCoolTime = SkillManager.GetSkill (skillType).coolTime / 2f;
	}

	public void ResetSkillCooltime ()
	{
		canUseSkill = false;
		SetReservedCasting (false);

		detailInfo.ResetSkillCooltime ();
	}

	public void UseSkill ()
	{
		// sumCoolTime was already zeroed when the skill became ready, so recharge restarts from 0.
		canUseSkill = false;

		SetReservedCasting (false);
	}

	public bool CanUseSkill ()
	{
		return canUseSkill;
	}

	public Skill GetSkill ()
	{
		return SkillManager.GetSkill (skillType);
	}

	public void SetInverseAutoCast ()
	{
		autoCast = !autoCast;

		// The key is unitID joined to the skill type name, the same key SetAutoCast reads; 0
		// stores auto-cast on and 1 stores it off.
		PlayerPrefs.SetInt (charData.unitID + skillType.ToString (), autoCast ? 0 : 1);
	}

	public float GetRemainCoolTime ()
	{
		if (canUseSkill)
			return 0f;

		// Example: cooldown 8 with 3 accumulated leaves 5.
		return GetCoolTime () - detailInfo.sumCoolTime;
	}

	public float GetRemainCoolTimeRatio ()
	{
		if (canUseSkill)
			return 0f;

		// Returns elapsed over cooldown, so 3 of 8 gives 0.375; a ready skill gives 0.
		return detailInfo.sumCoolTime / GetCoolTime ();
	}

	public void UpdateCoolTime (float deltaTime, float coolTimeRate)
	{
		// Stored before the early returns so GetCoolTime uses the latest rate even while the skill
		// is ready or reserved.
		this.coolTimeRate = coolTimeRate;

		if (canUseSkill)
			return;

		if (isReservedCasting)
			return;

		// The call that brings the sum to or past the cooldown only adds time; readiness comes on
		// the next call and any overshoot is dropped by the reset. With cooldown 1 and steps of
		// 0.4, the sums are 0.4, 0.8 and 1.2, and the fourth call makes the skill ready.
		if (detailInfo.sumCoolTime < GetCoolTime ()) {
			detailInfo.sumCoolTime += deltaTime;
		} else {
			canUseSkill = true;

			// A reserved cast also stops further updates until UseSkill or ResetSkillCooltime
			// clears the reservation.
			if (autoCast)
				SetReservedCasting (true);

			detailInfo.sumCoolTime = 0f;

			readyTime = Util.Now ();

			// Raised after every state change so handlers see the skill as ready.
			if (readySkillEvent != null)
				readySkillEvent ();
		}
	}

	public void SetReservedCasting (bool reserved)
	{
		isReservedCasting = reserved;
	}
		

	public void IncreaseLevel ()
	{
		level++;

		// Rebuilds the title, value and cost for the new level.
		UpdateSkillDetailInfo ();
	}

	private int GetLevel ()
	{
		// The shown level is one above the stored one, so level 0 appears as lv1 and the formulas
		// scale with 1.
		return level + 1;
	}

	public void SetCharData (CharacterData charData)
	{
		this.charData = charData;
	}

	private void SetAutoCast ()
	{
		if (charData == null)
			return;

		if (PlayerPrefs.GetInt (charData.unitID + skillType.ToString ()) == 0) {
			autoCast = true;
		} else {
			autoCast = false;
		}
	}

	public void UpdateSkillDetailInfo ()
	{
		// Each case sets value to base plus step times GetLevel. For example Sword Strike at
		// stored level 2 gives 1 + 0.3 × 3 = 1.9, shown as +190%. needAmount uses the stored
		// level. Types with no case keep the detailInfo fields from before.
		switch (skillType) {
		case SkillType.BloodEffect1Flash:
			detailInfo.icon = "0045_swordstrike_64";
			detailInfo.title = Locale.Text ("Sword Strike") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.3f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Attack") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 1);
			break;
		case SkillType.LightningExplosion:
			detailInfo.icon = "Ball Lightning 01";
			detailInfo.title = Locale.Text ("Lightning") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.3f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Attack") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 1);
			break;
		case SkillType.HitEffect4Flash:
			detailInfo.icon = "0046_breakweapon_64";
			detailInfo.title = Locale.Text ("Smash") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.3f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Attack") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 1);
			break;
		case SkillType.GroundImpact:
			detailInfo.icon = "Seismic Slam 01";
			detailInfo.title = Locale.Text ("Ground Impact") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Attack") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.Flare26:
			detailInfo.icon = "0075_human_howl_64";
			detailInfo.title = Locale.Text ("Provocation") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.3f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Defence") + ": " + Locale.Text ("Defence") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 1);
			break;
		case SkillType.LightningBolt:
			detailInfo.icon = "0070_lightning_64";
			detailInfo.title = Locale.Text ("Lightning") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.HeailngRitual:
			detailInfo.icon = "0044_holyhand_64";
			detailInfo.title = Locale.Text ("Team Heal") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Heal") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.Virtical17:
			detailInfo.icon = "0001_starfall_64";
			detailInfo.title = Locale.Text ("Starfall") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.BigFireBall:
			detailInfo.icon = "Meteor 01";
			detailInfo.title = Locale.Text ("Fireball") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.BlackHole:
			detailInfo.icon = "Eclipse";
			detailInfo.title = Locale.Text ("Blackhole") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 1);
			break;
		case SkillType.LightningFlash:
			detailInfo.icon = "Ball Lightning 01";
			detailInfo.title = Locale.Text ("Lightning Ball") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.DeathExplosion:
			detailInfo.icon = "Raise Undead";
			detailInfo.title = Locale.Text ("Corpse Explosion") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.Blind:
			detailInfo.icon = "Force Push 02";
			detailInfo.title = Locale.Text ("Blind") + " lv" + GetLevel ().ToString();
			// The value here is seconds: stored level 0 gives 5 + 1 = 6.
			detailInfo.value = 5f + 1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Debuff") + ": " + Locale.Text ("Duration") + " +" + Mathf.CeilToInt (detailInfo.value) + " " + Locale.Text ("Sec");
			detailInfo.needAmount = GetAmount (level, 1);
			break;
		case SkillType.ArcaneFlash:
			detailInfo.icon = "Ice Barrier";
			detailInfo.title = Locale.Text ("Magical Arrow") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.3f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Spell Power") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount (level, 1);
			break;
		case SkillType.HolyDefenseBase:
			detailInfo.icon = "Coin_03";
			detailInfo.title = Locale.Text ("Holy Defense") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.1f * GetLevel ();
			// Shows the value through Util.ToString as it is, not multiplied by 100, so stored
			// level 0 appears as 1.1 followed by %.
			detailInfo.valueText = Locale.Text ("Team Damage Decrease") + " +" + Util.ToString (detailInfo.value) + "%";
			detailInfo.needAmount = GetAmount (level, 2);
			break;
		case SkillType.ShieldSphere:
			detailInfo.icon = "Divine Aura 02";
			detailInfo.title = Locale.Text ("Divine Shield") + " lv" + GetLevel ().ToString();
			// Seconds again: stored level 0 gives 5.2.
			detailInfo.value = 5f + 0.2f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Divine") + ": " + Locale.Text ("Duration") + " +" + Util.ToString (detailInfo.value) + " " + Locale.Text ("Sec");
			detailInfo.needAmount = GetAmount(level, 1);
			break;
		case SkillType.Multishot:
			detailInfo.icon = "Multishot";
			detailInfo.title = Locale.Text ("Multishot") + " lv" + GetLevel ().ToString();
			detailInfo.value =1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Attack") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount(level, 2);
			break;
		case SkillType.FireRain:
			detailInfo.icon = "Burning Arrow";
			detailInfo.title = Locale.Text ("Burning Arrow") + " lv" + GetLevel ().ToString();
			detailInfo.value =1f + 0.1f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Attack") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount(level, 2);
			break;
		case SkillType.FireExplosion:
			detailInfo.icon = "Windshot";
			detailInfo.title = Locale.Text ("Explosion Arrow") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.3f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Damage") + ": " + Locale.Text ("Attack") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount(level, 1);
			break;
		case SkillType.VisionBuff:
			detailInfo.icon = "Dispel";
			detailInfo.title = Locale.Text ("Critical Buff") + " lv" + GetLevel ().ToString();
			detailInfo.value = 1f + 0.3f * GetLevel ();
			detailInfo.valueText = Locale.Text ("Buff") + ": " + Locale.Text ("Team Critical") + " +" + Mathf.CeilToInt (detailInfo.value * 100f) + "%";
			detailInfo.needAmount = GetAmount(level, 1);
			break;
		}

		// Shows the base cooldown from SkillManager, not one scaled by coolTimeRate.
		detailInfo.coolTime = Locale.Text ("Cool Time") + ": " + Util.ToString (SkillManager.GetSkill (skillType).coolTime) + " " + Locale.Text ("Sec");

		// Reloads the auto-cast preference on every refresh. PlayerPrefs.GetInt returns 0 for a
		// missing key, so a skill with no stored choice auto-casts.
		SetAutoCast ();
	}

	/// <summary>
	/// Level 0 costs 100 × factor; any other level costs level × 30 × factor. With factor 2 this
	/// gives 200 at level 0, 60 at level 1 and 240 at level 4.
	/// </summary>
	private int GetAmount (int level, int factor = 1)
	{
		if (level == 0) {
			return 100 * factor;
		}
		return level * 30 * factor;
	}
}
