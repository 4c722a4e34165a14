/*
 * Runs a one-shot prize wheel. DoSpin locks input and starts coDoSpin, which picks a weighted
 * jewel prize, turns the wheel along spinCurve each frame, stores the prize in jewel and then
 * swaps the spin button for the reward button. GetReward grants jewel and calls Close, which hides
 * the popup and clears startSpin so the wheel can spin again.
 */
using UnityEngine;
using System.Collections;

public class SpinGame : SingletonMono<SpinGame> {
	public AnimationCurve spinCurve;
	public GameObject spin;
	bool startSpin = false;
	public UIButton btnSpin;
	public GameObject btnReward;
	public UILabel amount;
	public UILabel rewardTitle;
	public UILabel spinTitle;

	// jewel amount
	public int jewel = 5;

	// Use this for initialization
	void Start () {
		spinTitle.text = Locale.Text("Spin!");
		rewardTitle.text = Locale.Text("Get Jewel:");
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void DoSpin() {
		// startSpin blocks a second coroutine until Close resets it.
		if(!startSpin) {
			Singleton<DataManager>.Instance.userData.SetNeedToSave();
			btnSpin.isEnabled = false;
			startSpin = true;
			StartCoroutine(coDoSpin());
		}	
	}

	IEnumerator coDoSpin() {
		float sumTime = 0;
		float seed = Random.Range(0,1f);
		int index = 0;
		int jewel = 5;

		// These thresholds on one roll give odds of 1.5%, 1.5%, 2%, 2%, 8%, 15% and 20%; the
		// remaining 50% keeps index 0 and 5 jewels.
		if(seed < 0.015f) {
			index = 1;
			jewel = 40;
		} else if(seed < 0.03f) {
			index = 7;
			jewel = 35;
		} else if(seed < 0.05f) {
			index = 11;
			jewel = 30;
		} else if(seed < 0.07f) {
			index = 5;
			jewel = 25;
		} else if(seed < 0.15f) {
			index = 14;
			jewel = 20;
		} else if(seed < 0.3f) {
			index = 9;
			jewel = 15;			
		} else if(seed < 0.5f) {
			index = 3;
			jewel = 10;			
		}
	
		// Duration grows with index, e.g. index 14 gives 5 + 0.56 = 5.56 seconds, while index 0
		// instead gets a random 4.93 to 4.98.
		float duration = 5 + 0.04f * index;

		if(index == 0) {
			duration = Random.Range(4.93f, 4.98f);
		}
		while(true) {
			sumTime += Time.deltaTime;
			float progress = sumTime / duration;
			float val = spinCurve.Evaluate(progress);
			float angle = 360 * val / duration * 40;

			if(angle > 180) {
				angle = angle - 360;
			}

			if(sumTime < duration) {
				Quaternion rotation = Quaternion.identity;
				rotation.eulerAngles = new Vector3(0, 0, angle);
				spin.transform.rotation = rotation;
			} else {
				// The payout is five times the rolled value, e.g. 40 becomes 200, and it is stored
				// in the field that GetReward reads.
				this.jewel = jewel * 5;	

				btnReward.SetActive(true);
				btnSpin.gameObject.SetActive(false);
				amount.text = this.jewel.ToString();
				yield break;
			}
			yield return null;
		}
	}

	public void GetReward() {
		Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, jewel, AssetGainReason.DailyReward);
		Close();
	}

	public void Close() {
		SingletonMono<GameTooltip>.Instance.Init();
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSpin/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0);

		btnReward.SetActive(false);
		btnSpin.gameObject.SetActive(true);
		btnSpin.isEnabled = true;
		startSpin = false;
	}
}
