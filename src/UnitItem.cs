/*
 * Drives one row of the hire-and-assign list. SetItem binds a CharacterData, registers the row in
 * UIManager.unitItems and fills its labels. UpdateButton then shows either a hire button or an
 * assign button, titled by whether an open slot already holds this unit. Assigning writes the unit
 * into the slot at UnitPopup.selectIndex, asking for confirmation first when that slot is
 * occupied. Hiring spends jewels equal to the amount label, or opens the store popup when the
 * player cannot afford it.
 */
using UnityEngine;

public class UnitItem : MonoBehaviour {

	// 유닛 사진,스킬 아이콘 등 
	public UISprite portrait;
	public UISprite unitIcon1;
	public UISprite unitIcon2;

	public GameObject purchaseButton;
	public GameObject setFormationButton;


	// 구매당 필요한 금액
	public UILabel amount;

	// 유닛 이름과 클래스(직업)과 전투력
	public UILabel unitName;
	public UILabel unitClass;
	public UILabel bonusAttackPower;
	public UILabel totalAttackPower;

	// 유닛 타입
	public CharacterData characterData;

	public UILabel itemTitle;

	public UILabel purchaseTitle;

	// Use this for initialization
	void Start () {
		// onClick 에  OnClickSetFormation를 연결 
		Util.AddClickEvent(setFormationButton, "OnClickSetFormation");
		// onClick 에  OnClickPurchase 연결 
		Util.AddClickEvent(purchaseButton, "OnClickPurchase");
		purchaseTitle.text = Locale.Text("Hire") + ":";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	public void OnClickSetFormation() {
		// The mode is read back from the title that UpdateButton wrote, so both must use the same
		// Locale keys.
		if(itemTitle.text == Locale.Text("Unassign Unit")) {
			SingletonMono<UnitPopup>.Instance.SetEmpty(characterData.unitID);
		} else {
			SetFormation(true);
		}
	}

	// 셋팅할때 confirm 팝업도 함께 체크하고 확인이면 reset하겠다고 보낸다 
	public void SetFormation(bool check) {
		// Unit Slot 데이타를 가져온다
		int selectIndex = SingletonMono<UnitPopup>.Instance.selectIndex;
		SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(selectIndex);


		// 확인 중이거나 (확인완료하면 맨처음에 기존값을 0으로 저장하였으니 아래가 실행된다)
		// 할당된 유닛이 없으면 바로 셋해준다
		// (needToRestart가 false일때는 내부적으로 게임을 재시작 하지 않는다)
		// 결과적으로 내부적으로 처리만 해준다
		if(slotData.allocatedUnitID == UnitID.NONE || check == false || SingletonMono<UnitPopup>.Instance.needToRestart == true) {
			slotData.SetAllocateUnitID(characterData.unitID);
			UpdateButton();

			// A unit is spawned and the character buttons refreshed only when an empty slot is
			// filled with no restart pending; otherwise the restart in UnitPopup.OnClickClose
			// resets the battle.
			if(!(check == false || SingletonMono<UnitPopup>.Instance.needToRestart == true)) {
				SingletonMono<UnitManager>.Instance.CreateUnit(characterData.unitID, UnitAttribute.Ally, characterData.unitType);
				SingletonMono<UIManager>.Instance.UpdateCharacterButtons();
			}
			SingletonMono<UnitPopup>.Instance.UpdateSlots();
		} else {
			// The handler removes itself on the first answer, so each prompt gets one callback.
			ConfirmPopup.confirmPopupEvent += OnConfirmPopupEvent;
			SingletonMono<UnitPopup>.Instance.SetFocus(false);
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.AllocateUnit);
		}


		SingletonMono<UnitPopup>.Instance.needReposition = true;
	}

	// 유닛을 다른놈으로 변경하겠다는 confirm 팝업의 결과값이 왔다.
	private void OnConfirmPopupEvent(bool confirm) { 
		ConfirmPopup.confirmPopupEvent -= OnConfirmPopupEvent;

		if(confirm) {
			// Setting needToRestart before the call makes SetFormation(false) take the direct
			// branch and leaves the unit change to the restart when the popup closes.
			SingletonMono<UnitPopup>.Instance.needToRestart = true;
			SetFormation(false);
		}
	}

		


	public void OnClickPurchase() {
		SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
	}

	public void DoPurchase() {
			if(Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, GetNeedAmount())) {
			Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount());
			characterData.purchased = true;
			UpdateItem();
			UpdateButton();
		} else {
			// When jewels are short, the store popup's answer arrives in OnStoreConfirmPopupEvent,
			// which unsubscribes itself.
			PurchasePopup3.confirmPopupEvent += OnStoreConfirmPopupEvent;
			SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase3);
		}
	}

	private void OnStoreConfirmPopupEvent(bool confirm) {
		PurchasePopup3.confirmPopupEvent -= OnStoreConfirmPopupEvent;

		if(confirm) {
			// Passing false closes the unit popup without selecting a character button or opening
			// the stat menu.
			SingletonMono<UnitPopup>.Instance.OnClickClose(false);
		}
	}
	
	
 	public int GetNeedAmount() {
		// The price comes from the label text; int.Parse throws if that text is not a plain
		// integer.
		return int.Parse(amount.text);
	}


	public void SetItem(CharacterData data) {
		characterData = data;
		SingletonMono<UIManager>.Instance.unitItems.Add(this);

		portrait.spriteName = data.unitPortrait;
		unitIcon1.spriteName = data.unitIcon1;
		unitIcon2.spriteName = data.unitIcon2;
		unitName.text = data.unitName;
		unitClass.text = data.unitClassName + "(" + data.unitTypeName + ")";
		UpdateItem();
	}


	public void UpdateItem() {
		
		if(characterData.purchased) {
			bonusAttackPower.gameObject.SetActive(true);
			totalAttackPower.gameObject.SetActive(true);
			bonusAttackPower.text = Locale.Text("Power") + ":" + characterData.GetTotalBattlePowerString();
			totalAttackPower.text = Locale.Text("Bonus Power") + ":" + characterData.GetBonusBattlePowerString();
		} else {
			bonusAttackPower.gameObject.SetActive(false);
			totalAttackPower.gameObject.SetActive(false);
		}
	}


	public void UpdateButton() {
		purchaseButton.SetActive(false);
		setFormationButton.SetActive(false);

		if(characterData.purchased == false) {
			purchaseButton.SetActive(true);
		} else {
			setFormationButton.SetActive(true);
			bool showSetFormationButton = true;
			// Scans the open slots; finding this unit in one switches the title to Unassign, which
			// OnClickSetFormation then treats as a release.
			for(int i=0; i<Global.MAX_CHARACTER_SLOT; i++) {
				// 대상 캐릭터가 할당된 slot을 찾는다 
				SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(i);
				
				if(slotData.isOpen == false)
					continue;
				
				// 없으면 넘어간다
				if(slotData.allocatedUnitID == UnitID.NONE)
					continue;

				if(slotData.allocatedUnitID == characterData.unitID) {
					showSetFormationButton = false;
					break;
				}
			}


			if(showSetFormationButton == false) {
				itemTitle.text = Locale.Text("Unassign Unit");
			} else {
				itemTitle.text = Locale.Text("Assign Unit");
			}
		}
	}
}
