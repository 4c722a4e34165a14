/*
 * Turns BulletInfo requests into live Bullet objects. Damage and heal values are first scaled by
 * the attacker's stats, and buffs or debuffs are applied to the target when the request arrives.
 * Requests with a positive start delay wait in a shared list that a coroutine, launched in Start,
 * advances every frame. All other requests spawn at once under the given parent or the bullet
 * container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletManager : SingletonMono<BulletManager>
{
    public GameObject bulletContainer;

    List<BulletInfo> hasStartDelayBulletList = new List<BulletInfo>();

    // Use this for initialization
    void Start()
    {
        StartCoroutine(coStartDelaySkillProcess());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CreateBullet(BulletInfo bi)
    {
        // Only positive damage is scaled. For example, with the Attack factor, a value of 1.5 and
        // a GetAttack(true) result of 40 becomes 60.
        if (bi.valueType == SkillValueType.Dmg && bi.value > 0f)
        {
            //마스터가 공격력 비례 방어력 비례 hp 비례 색일경우 마스터에게
            if (bi.factorValueType == FactorValueType.Attack)
            {
                bi.value = bi.attacker.GetAttack(true) * bi.value;
            }
            else if (bi.factorValueType == FactorValueType.Defence)
            {
                bi.value = bi.attacker.GetDefence(true) * bi.value;
            }
            else if (bi.factorValueType == FactorValueType.HP)
            {
                bi.value = bi.attacker.maxHp * bi.value;
            }
        }
        else if (bi.valueType == SkillValueType.Buff)
        {
            // Buffs and debuffs are applied here, before any start delay elapses.
            bi.target.SetBuff(bi.factorValueType, bi.finishTime, bi.value);
        }
        else if (bi.valueType == SkillValueType.Debuff)
        {
            bi.target.SetBuff(bi.factorValueType, bi.finishTime, bi.value);
        }
        else if (bi.valueType == SkillValueType.Heal)
        {
            bi.value = bi.attacker.GetAttack(true) * bi.value;
        }

        if (bi.startDelayTime > 0f)
        {
            hasStartDelayBulletList.Add(bi);
        }
        else
        {
            StartBullet(bi);
        }
    }

    void StartBullet(BulletInfo bi)
    {
        GameObject go = Util.CreateGameObject(bi.gpt, bi.skillType.ToString());
        if (bi.parentTransform != null)
        {
            go.transform.parent = bi.parentTransform;
        }
        else
        {
            go.transform.parent = bulletContainer.transform;
        }
        Bullet b = go.AddComponent<Bullet>();
        b.SetBullet(bi);
    }


    IEnumerator coStartDelaySkillProcess()
    {
        while (true)
        {
            yield return null; //세트 딜레이 한 프레임 쉼
            // Iterating backwards lets entries be removed without skipping the next one.
            for (int i = hasStartDelayBulletList.Count - 1; i >= 0; i--)
            {
                BulletInfo bi = hasStartDelayBulletList[i];
                // Each pass adds one delta before checking. With a 0.5 delay and 0.2 per frame,
                // the sum reaches 0.6 on the third pass and the bullet spawns on the fourth.
                if (bi.sumTimeForStartDelay < bi.startDelayTime)
                {
                    bi.sumTimeForStartDelay += GameManager.GetDeltaTime();
                }
                else
                {
                    hasStartDelayBulletList.Remove(bi);
                    StartBullet(bi);
                }
            }
        }
    }
}
