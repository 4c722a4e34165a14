using UnityEngine;

public class UpgradeButton : MonoBehaviour {
	public StatType upgradeType;
	public UILabel title;
	public UILabel level;
	public UILabel detail;

	// 화폐 단위
	public AssetType needAssetType;
	/// <summary>
	/// Its text holds the cost written by UpdateLabel from the current level, and GetNeedAmount
	/// parses it back, so the label doubles as the stored price.
	/// </summary>
	public UILabel needAssetAmount;
	public UISprite icon;

	// 이벤트를 컨트롤하기 위한 객체
	UIButton button;

	/// <summary>
	/// Optional label; UpdateLabel sets it only when one is assigned.
	/// </summary>
	public UILabel upgradeLabel;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshes start only after game data has loaded. They then run on every 30th frame and
		// only once UpdateLabel has fetched the button, so UpdateAttackLabel never runs before the
		// first full label setup.
		if(SingletonMono<GameManager>.Instance.loadDataComplete == false)
			return;
		
		if(Time.frameCount % 30 != 0)
			return;
		
		if(button == null)
			return;
		
		UpdateAttackLabel();
	}



	public int GetNeedAmount() {
		// int.Parse throws if the label does not yet hold a plain integer, for example before
		// UpdateLabel has written the cost.
		return int.Parse(needAssetAmount.text);
	}


	/// <summary>
	/// Returns a localized display name for the stat; any stat type not listed yields an empty
	/// string.
	/// </summary>
	private string GetUpgradeTypeTitle() {
		switch(upgradeType) {
		case StatType.Attack:
			return Locale.Text("Attack");
		case StatType.SpellPower:
			return Locale.Text("Spell Power");
		case StatType.Vitility:
			return Locale.Text("Stamina");
		case StatType.Defence:
			return Locale.Text("Defence");
		case StatType.Evade:
			return Locale.Text("Evade");
		case StatType.Critical:
			return Locale.Text("Critical");
		case StatType.Regen:
			return Locale.Text("HP Regen");
		case StatType.Haste:
			return Locale.Text("Attack Speed");
		case StatType.Cooltime:
			return Locale.Text("Skill CoolTime");
		}

		return string.Empty;
	}


	/// <summary>
	/// Returns the sprite name for the icon. Attack picks its sprite by the character's unit class,
	/// Melee or otherwise; without character data the result is empty.
	/// </summary>
	private string GetUpgradeTypeIcon() {

		// 해당 캐릭터가 없는경우 바로 빠져나간다 
		if(Singleton<DataManager>.Instance.GetCharacterData() == null) {
			return string.Empty;
		}

		switch(upgradeType) {
		case StatType.Attack:
			if(Singleton<DataManager>.Instance.GetCharacterData().unitClass == UnitClass.Melee)
				return "Heavy Sword1_4";
			else
				return "Windshot";
		case StatType.SpellPower:
			return "Wand2_4";
		case StatType.Vitility:
			return "Heavy Armor_4";
		case StatType.Defence:
			return "Shield2_4";
		case StatType.Evade:
			return "Heavy Boots_4";
		case StatType.Critical:
			return "Heavy Belt_4";
		case StatType.Regen:
			return "herbs2_64";
		case StatType.Haste:
			return "Leather Glove_4";
		case StatType.Cooltime:
			return "Book_00";
		}
		
		return string.Empty;
	}

	
	public void UpdateIcon() {
		icon.spriteName = GetUpgradeTypeIcon();
	}

	public void UpdateLabel(bool check = true) {
		// The button is fetched on each call, and Update stays idle until this has run once.
		button = gameObject.GetComponent<UIButton>();

		if(upgradeLabel != null)
			upgradeLabel.text = Locale.Text("Upgrade") + ":";
	
		// When check is false, callers can fill the labels without a selected character.
		if(check && SingletonMono<UnitManager>.Instance.GetSelectedCharacter() == null)
			return;


		// The stored upgrade level is shifted by one for display: a stored 0 shows "Level:1" and
		// compares the values of levels 1 and 2.
		int beforeLevel = Singleton<DataManager>.Instance.GetUpgradeLevel((int)upgradeType) + 1;
		int currentLevel = beforeLevel+1;
		
		if(upgradeType == StatType.Evade || upgradeType == StatType.Critical || upgradeType == StatType.Haste || upgradeType == StatType.Cooltime) {
			float beforeValue = DataManager.GetLevelValueFloat(upgradeType, beforeLevel);
			float currentValue = DataManager.GetLevelValueFloat(upgradeType, currentLevel);
			float changedValue = currentValue - beforeValue;

			// Percentage stats are capped. Once the next level's value reaches GetMaxValue, the
			// button is disabled and only the cap is shown.
			if(currentValue >= DataManager.GetMaxValue(upgradeType)) {
				title.text = GetUpgradeTypeTitle();
				detail.text = "" + DataManager.GetMaxValue(upgradeType) + "%";
				button.isEnabled = false;
			} else {
				button.isEnabled = true;

				if(upgradeType == StatType.Cooltime) {
					// Cooldown is shown as a reduction, so both the gain and the new value carry a
					// minus sign.
					title.text = GetUpgradeTypeTitle() + " -" + Util.ToString(changedValue) + "%";
					detail.text = Locale.Text("Now") + ":" + Util.ToString(beforeValue) + "%-> -" + Util.ToString(currentValue) + "%";
				} else {
					title.text = GetUpgradeTypeTitle() + " +" + Util.ToString(changedValue) + "%";
					detail.text = Locale.Text("Now") + ":" + Util.ToString(beforeValue) + "%-> " + Util.ToString(currentValue) + "%";
				}
			}
		}
		else {
			// Integer stats have no cap here, so their button is always enabled.
			button.isEnabled = true;
			int beforeValue = DataManager.GetLevelValue(upgradeType, beforeLevel);
			int currentValue = DataManager.GetLevelValue(upgradeType, currentLevel);
			int changedValue = currentValue - beforeValue;
			title.text = GetUpgradeTypeTitle() + " +" + changedValue.ToString();

			// characterdata가 없는 상태
			if(Singleton<DataManager>.Instance.GetCharacterData() == null) {
				// Returning here leaves the level and cost labels as they were, so GetNeedAmount
				// may read an older price.
				return;
			}

			// 보여지는 캐릭터의 타입을 구한다
			UnitType unitType = UnitType.Dealer;
			// A character with no allocated unit is treated as a Dealer.
			if(Singleton<DataManager>.Instance.GetCharacterData() != null && Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit != null) {
				unitType = Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit.unitType;
			} 

			// 탱커야??
			if(unitType == UnitType.Tanker) {
				// vitality는 2배를 더해주고 나머지 기능은 1배를 더해준다
				if(upgradeType == StatType.Vitility) {
					// A Tanker's Vitality shows twice bonusAttackPower as its bonus. The Tanker's
					// Attack and Spell Power show no bonus, unlike other unit types.
					detail.text = Locale.Text("Now") + ":" + beforeValue.ToString() + " (+" + Singleton<DataManager>.Instance.GetCharacterData().bonusAttackPower*2 + ")-> " + currentValue.ToString();
				} else {
					detail.text = Locale.Text("Now") + ":" + beforeValue.ToString() + "-> " + currentValue.ToString();
				}

			} else if(upgradeType == StatType.Attack || upgradeType == StatType.SpellPower) {
				// 탱커가 아니면 1배를 더해준다
				detail.text = Locale.Text("Now") + ":" + beforeValue.ToString() + " (+" + Singleton<DataManager>.Instance.GetCharacterData().bonusAttackPower + ")-> " + currentValue.ToString();
			} else {
				detail.text = Locale.Text("Now") + ":" + beforeValue.ToString() + "-> " + currentValue.ToString();
			}
		}
		
		level.text = Locale.Text("Level") + ":" + beforeLevel.ToString();
		needAssetAmount.text = "" + DataManager.GetNeedAssetAmount(upgradeType, beforeLevel);
	}

	
	/// <summary>
	/// Repeats the Attack and Spell Power part of UpdateLabel so that changes in bonusAttackPower
	/// appear on screen. A Tanker's detail text is left as UpdateLabel set it.
	/// </summary>
	void UpdateAttackLabel() {

		if(upgradeType == StatType.Attack || upgradeType == StatType.SpellPower) {
			int beforeLevel = Singleton<DataManager>.Instance.GetUpgradeLevel((int)upgradeType) + 1;
			int currentLevel = beforeLevel+1;
			int beforeValue = DataManager.GetLevelValue(upgradeType, beforeLevel);
			int currentValue = DataManager.GetLevelValue(upgradeType, currentLevel);
			int changedValue = currentValue - beforeValue;
			title.text = GetUpgradeTypeTitle() + " +" + changedValue.ToString();
			
			// characterdata가 없는 상태
			if(Singleton<DataManager>.Instance.GetCharacterData() == null) {
				return;
			}
			
			// 보여지는 캐릭터의 타입을 구한다
			UnitType unitType = UnitType.Dealer;
			if(Singleton<DataManager>.Instance.GetCharacterData() != null && Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit != null) {
				unitType = Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit.unitType;
			} 
			
			// 탱커가 아니면 1배를 더해준다
			if(unitType != UnitType.Tanker) {
				detail.text = Locale.Text("Now") + ":" + beforeValue.ToString() + " (+" + Singleton<DataManager>.Instance.GetCharacterData().bonusAttackPower + ")-> " + currentValue.ToString();
			}
		}
	}

	public void OnClickUpgrade(bool paid = false) {
			int beforeLevel = Singleton<DataManager>.Instance.GetUpgradeLevel((int)upgradeType) + 1;
			// The price is computed from the same shifted level as the cost label. For example, a
			// stored level of 3 asks for the amount for level 4.
			int needMoneyAmount = DataManager.GetNeedAssetAmount(upgradeType, beforeLevel);

			// When paid is true, the gold check and charge are skipped. Otherwise, lacking gold
			// opens the Purchase2 popup with this button and leaves the level unchanged.
			if(paid == false) {
				if(!Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Gold, needMoneyAmount)) {
					SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
					return;
				} else {
					Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Gold, needMoneyAmount);
				}
			}

			// 레벨이 올라감을 저장한다.
			Singleton<DataManager>.Instance.IncreaseUpgradeLevel(upgradeType);

			// 게임의 세이브를 요청한다.
			Singleton<DataManager>.Instance.userData.UpdateData();
			// Labels are rebuilt after the level rises, so they show the next step; the save
			// follows the refresh.
			UpdateLabel();
		Singleton<DataManager>.Instance.SaveToPrefab();
		}
}
