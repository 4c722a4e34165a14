/*
 * Tracks live combat texts and nudges overlapping ones apart each frame. AddCombatText stamps each
 * text with an increasing index, and Update checks every pair under the same parent, moving the
 * lower-indexed one upward by three units per second of game delta time while they are under 0.3
 * apart. Clear destroys the tracked objects and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatTextManager : SingletonMono<CombatTextManager>
{
	List<CombatText> combatTextList = new List<CombatText>();
	int index = 0;
	float distance;
	Vector2 pushPos = Vector2.zero;
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		for (int i = 0; i < combatTextList.Count; i++)
		{
			CombatText a1 = combatTextList[i];
			if (a1 == null)
			{
				continue;
			}
			for (int j = 0; j < combatTextList.Count; j++)
			{
				CombatText a2 = combatTextList[j];
				if (a2 == null)
				{
					continue;
				}
				if (a1 == a2)
				{
					continue;
				}
				// Only the older text of a pair moves, so each pair is handled once and the newer
				// text stays put.
				if (a1.index >= a2.index)
				{
					continue;
				}
				if (a1.transform.parent != a2.transform.parent)
				{
					continue;
				}
				distance = Vector2.Distance(a1.GetCurPos(), a2.GetCurPos());
				if (distance < 0.3f)
				{
					pushPos = a1.GetCurLocalPos() + Vector2.up * GameManager.GetDeltaTime() * 3;
					a1.SetCurPos(pushPos);
				}
			}
		}
	}

	public void Clear()
	{
		if (combatTextList == null)
		{
			return;
		}
		for (int i = 0; i < combatTextList.Count; i++)
		{
			if (combatTextList[i] != null)
			{
				Destroy(combatTextList[i].gameObject);
			}
		}
		combatTextList.Clear();
	}

	public void AddCombatText(CombatText ct)
	{
		if (index >= int.MaxValue - 1)
		{
			index = 0;
		}
		ct.index = index++;
		combatTextList.Add(ct);
	}

	public void RemoveCombatText(CombatText ct)
	{
		combatTextList.Remove(ct);
	}
}
