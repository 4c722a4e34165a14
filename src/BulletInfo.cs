/*
 * Plain settings object describing one bullet: who fires it at whom, where it starts and aims, how
 * it moves and is scaled, what animations it plays and the skill value it carries; each field
 * starts from the default shown.
 */
using UnityEngine;

public class BulletInfo {
	public GamePrefabType gpt = GamePrefabType.Bullet;
	public string ani = string.Empty;
	public Vector2 initPos = Vector2.zero;
	public Vector3 initRotate = Vector3.zero;
	public BulletType bt;
	public Unit attacker;
	public Unit target;
	public Vector2 goalPos = Vector2.zero;
	public bool canRotate = false;
	public string finishAni = string.Empty;
	public SkillType skillType;
	public float finishTime = 0;
	public float speed = 1;
	public float initAngle = 90;
	public float maxFlyDistance = 20;
	public Vector2 flyDirection = Vector2.zero;
	public float affectRange = 0;
	public Transform parentTransform;

	/// <summary>
	/// Skill amount carried by the bullet, applied according to valueType and factorValueType
	/// below.
	/// </summary>
	public float value = 0;
	public SkillValueType valueType = SkillValueType.Add;
	public FactorValueType factorValueType = FactorValueType.Attack;

	// 범위안에 타겟을 최대 지정할 숫자
	public float inRangeTargetValue = 0;

	public Vector3 initScale = Vector3.zero;

	public bool realTimeRotate = false;

	public bool destroyWhenTargetDead = false;

	public float startDelayTime = 0;
	public float sumTimeForStartDelay = 0;

	public float initAngleY = 0;

	public Skill finishEffect = null;
}
