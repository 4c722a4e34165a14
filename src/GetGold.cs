using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetGold : MonoBehaviour {
	/// <summary>
	/// Indexed with Random.Range(0, 6), whose upper bound is exclusive, so this array needs at
	/// least six curves.
	/// </summary>
	public AnimationCurve[] animationCurve;

	/// <summary>
	/// Parallel to goldStartPos: entry i of each list belongs to the same child coin.
	/// </summary>
	List<GameObject> goldList = new List<GameObject>();
	List<Vector3> goldStartPos = new List<Vector3>();

	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Records each child's resting local position, then hides it at the origin so coDoAni can
	/// burst it back out.
	/// </summary>
	public void StartAni() {
		foreach (Transform child in transform) {
			this.goldList.Add(child.gameObject);
			this.goldStartPos.Add(child.gameObject.transform.localPosition);
			child.gameObject.transform.localPosition = Vector3.zero;
			child.gameObject.SetActive(false);
		}

		StartCoroutine(this.coDoAni());
	}

	IEnumerator coDoAni() {
		yield return null;
		SoundManager.instance.playSound("gold2", 1.0f);

		yield return new WaitForSeconds(0.1f);

		SoundManager.instance.playSound("gold2", 1.0f);
		// Coins fly from the origin to their recorded positions over 0.2 seconds.
		for (int i = 0; i < this.goldList.Count; i++) {
			this.goldList[i].gameObject.SetActive(true);

			TweenPosition tween = TweenPosition.Begin(this.goldList[i], 0.2f, this.goldStartPos[i]);
			tween.animationCurve = this.animationCurve[Random.Range(0, 6)];
		}

		yield return new WaitForSeconds(0.3f);

		GameObject destGold = GameObject.Find("/GameManager/Asset/Gold");
		// Computed once from the first coin and reused for all, so at least one child is required.
		Vector3 destPos = this.goldList[0].transform.InverseTransformPoint(destGold.transform.position);

		for (int i = 0; i < this.goldList.Count; i++) {
			TweenPosition tween = TweenPosition.Begin(this.goldList[i], 0.7f, destPos);
			tween.animationCurve = this.animationCurve[Random.Range(0, 6)];
		}

		for (int i = 0; i < 2; i++) {
			yield return new WaitForSeconds(0.08f);
			SoundManager.instance.playSound("gold", 1.0f);
		}

		// Matches the 0.7-second flight so coins are hidden only after arriving.
		yield return new WaitForSeconds(0.7f);
		
		for (int i = 0; i < this.goldList.Count; i++) {
			goldList[i].SetActive(false);
		}

		Destroy(this.gameObject);
	}

}
