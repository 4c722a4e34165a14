using UnityEngine;

// 고용 및 편성 popup
public class UnitPopup : SingletonMono<UnitPopup> {
	// 편집중인 slot 번째
	public int selectIndex = 0;

	// 편집중인 slot 번째아이템
	public UnitSlotItem[] slotItems;

	public GameObject popup;

	public bool needToRestart;

	public bool needReposition;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	// 유닛 구매에서 편성보기로 넘어왔을때 처리할 클로즈 팝업
	void OnClosePopupEvent () {
		// 이벤트 리스너 제거한다
		PurchasePopup2.closePopupEvent -= OnClosePopupEvent;

		// 포커싱 해준다
		SetFocus(true);
		
		// slot을 갱신한다.
		UpdateSlots();

		// 비어있었던 슬롯이었다면 선택을 활성화해준다 
		if(emptyIndex != -1 && Singleton<DataManager>.Instance.GetCharacterSlotData(emptyIndex).isOpen) {
			// Restores the selection on the slot emptied before the purchase popup opened, but
			// only if that slot is now open.
			DoUnselectedSlotItems(slotItems[emptyIndex]);
		 	slotItems[emptyIndex].SetSelected(true);
		}
		emptyIndex = -1;
	}

	//================유닛 강제 편성 해제=================//
	int emptyIndex = -1;
	void OnLongTouchEvent(Vector2 touchPos) {
		// UI 타겟을 구한다.
		Camera cam = SingletonMono<UIManager>.Instance.uiCamera.GetComponent<Camera>();
		int index = -1;
		Ray inputRay = cam.ScreenPointToRay(touchPos);
		RaycastHit[] hits = Physics.RaycastAll(inputRay);

		for(int i=0; i<hits.Length; i++){
			// 타겟을 구한다
			UIDragScrollView check = hits[i].transform.GetComponent<UIDragScrollView>();
			// slot을 찾았다 Portrait
			if(check != null) {
				string name = hits[i].transform.name;
				// The slot index is the last character of the hit object's name, so only indices 0
				// to 9 work, and a non-digit makes int.Parse throw. If several hits qualify, the
				// last one wins.
				index = int.Parse(name.Substring(name.Length-1, 1));
			}
		}

		if(index != -1)
			SetEmpty(index);
	}

	public void SetEmpty(UnitID unitID) {
		for(int i=0; i<Global.MAX_CHARACTER_SLOT; i++) {
			// 대상 캐릭터가 할당된 slot을 찾는다 
			SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(i);
			
			// 할당한 캐릭터가 맞으면 비워준다
			if(slotData.allocatedUnitID == unitID) {
				// Only the first matching slot is cleared. Passing UnitID.NONE matches the first
				// empty slot.
				SetEmpty(i);
				break;
			}
		}
	}


	public void SetEmpty(int index) {
		
		// Stored before any check because OnConfirmPopupEvent and OnClosePopupEvent read it later.
		// For an open slot that is already empty, nothing else happens and it stays set.
		emptyIndex = index;
		
		// 슬롯이 열려 있으면
		if(Singleton<DataManager>.Instance.GetCharacterSlotData(index).isOpen) {
			// 만약 기존의 슬롯이 비어있었다면 언어도단이다. (이벤트는 발생하지 않는다)
			if(Singleton<DataManager>.Instance.GetCharacterSlotData(emptyIndex).allocatedUnitID != UnitID.NONE) {
				if(needToRestart == false) {
					ConfirmPopup.confirmPopupEvent += OnConfirmPopupEvent;
					SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.UnallocateUnit);
				} else {
					// With a restart already pending, the confirm is skipped and the slot is
					// cleared immediately.
					OnConfirmPopupEvent(true);
				}
			}

		} 
		// 슬롯이 닫혀 있으면 팝업을 띄운다
		else {
			CharacterButton characterButton = SingletonMono<UIManager>.Instance.characterButtons[index];
			SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, characterButton);

			// 팝업이 닫힐때 이벤트를 걸어준다
			PurchasePopup2.closePopupEvent -= OnClosePopupEvent;
			PurchasePopup2.closePopupEvent += OnClosePopupEvent;
		}
	}

	private void OnConfirmPopupEvent(bool confirm) { 
		ConfirmPopup.confirmPopupEvent -= OnConfirmPopupEvent;

		if(confirm) {
				// selectIndex is set before DoUnselectedSlotItems so the same slot is re-selected
				// after UpdateSlots redraws.
				selectIndex = emptyIndex;
				DoUnselectedSlotItems(slotItems[selectIndex]);
				Singleton<DataManager>.Instance.GetCharacterSlotData(emptyIndex).allocatedUnitID = UnitID.NONE;
				UpdateSlots();
				slotItems[selectIndex].SetSelected(true);
				 // Clearing a slot always forces a battle reset when the popup closes.
				 SingletonMono<UnitPopup>.Instance.needToRestart = true;
				emptyIndex = -1;
		}
		// Runs on cancel too, so the battle stays paused while the popup is open.
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
	}

	public void SetFocus(bool focus) {
		if(focus) {
			// 레이어 포커싱 변경 
			SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
			Util.SetLayer(popup.transform, LayerType.Popup);
			// 플레이는 멈춘다
			SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
		} else {
			// Only the layer changes here. Unpausing happens in OnClickClose.
			Util.SetLayer(popup.transform, LayerType.UI);

		} 
	}


	public void UpdateSlots() {
		for(int i=0; i<Global.MAX_CHARACTER_SLOT; i++) {
			SlotData slotData = Singleton<DataManager>.Instance.GetCharacterSlotData(i);
			if(slotData.isOpen == false){
				slotItems[i].SetOpen(false);
			} else {
				slotItems[i].SetOpen(true);

				if(slotData.allocatedUnitID == UnitID.NONE) {
					slotItems[i].SetEnable(false);
				} else {
					slotItems[i].SetEnable(true);
					slotItems[i].SetPortrait(Singleton<DataManager>.Instance.GetCharacterData(slotData.allocatedUnitID).unitPortrait);
				}
			}
		}

		UpdateUnitItems();
	}


	public void UpdateUnitItems() {
		for(int i=0; i< SingletonMono<UIManager>.Instance.unitItems.Count; i++) {
			SingletonMono<UIManager>.Instance.unitItems[i].UpdateButton();
		}
	}


	public void ShowPopup(int index = -1) {
		if(SingletonMono<PopupCharacter>.Instance.IsOpen()) 
			return;

		popup.SetActive(true);
		GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupUnit/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popupObj, PopupAnimationType.Open, 0.05f);		

		// purchase device backbutton 이벤트를 걸어준다
		PurchasePopup2.closePopupEvent += OnClosePopupEvent;
		PurchasePopup3.closePopupEvent += OnClosePopupEvent;
		ConfirmPopup.closePopupEvent += OnClosePopupEvent;

		// 롱터치 이벤트를 걸어준다
		DeviceManager.longTouchEvent += OnLongTouchEvent;

		// 갱신한다.
		UpdateSlots();

		// 포커싱 해준다
		SetFocus(true);
		
		// 비활성화를 해준다 
		DoUnselectedSlotItems(null);

		// 팝업이 열릴때 입력파라메터로 index를 보내면 그걸로 선택 아니면 
		if(index == -1) {
			// 캐릭터 버튼 중 선택된 캐릭터가 있으면 그것을 선택해준다 
			selectIndex = SingletonMono<UIManager>.Instance.GetSelectedCharacterButtonIndex();
		} else {
			selectIndex = index;
		}

		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);

		slotItems[selectIndex].SetSelected(true);
	}


	// 모든 slot 연출을 멈춘다
	public void DoUnselectedSlotItems(UnitSlotItem item) {
		for(int i=0; i<Global.MAX_CHARACTER_SLOT; i++) {
			slotItems[i].SetSelected(false);

			// Passing null clears every selection and leaves selectIndex unchanged.
			if(slotItems[i] == item)
				selectIndex = i;
		}

		// UnitItem들도 다 갱신해준다 
		UpdateUnitItems();
	}


	
	private void OnCloseConfirm() {
		ConfirmPopup.closePopupEvent -= OnCloseConfirm;

		// back key focus	
		SetFocus(true);
	}


	// 확인을 누르면 
	//   - 게임을 재시작하라고 flag를 걸어놓고
	//   - allocate된 캐릭터가 있으면 선택버튼에 들어간다
	//   - allocate캐릭터가 없으면 스탯 변경하지 않는다 
	public void OnClickClose(bool selectCharacterButton = true) {

		// Closing is refused while every slot is empty. OnCloseConfirm restores focus afterwards.
		if(Singleton<DataManager>.Instance.CheckAllSlotEmpty()) {
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.CantAllSlotEmpty);
			ConfirmPopup.closePopupEvent += OnCloseConfirm;
			return;
		}
		
		SetFocus(false);


		// 이벤트 리스너 제거한다
		PurchasePopup2.closePopupEvent -= OnClosePopupEvent;
		PurchasePopup3.closePopupEvent -= OnClosePopupEvent;
		ConfirmPopup.closePopupEvent -= OnClosePopupEvent;


		// 롱터치 이벤트 리스너 제거한다
		DeviceManager.longTouchEvent -= OnLongTouchEvent;


		// 포커싱 되어있던 UI 재생
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);

		// 다시 시작하라는 명령이 왔으면
		if (needToRestart == true) {
			// Cleared before DoRestart, so the next close without changes does not reset the
			// battle again.
			needToRestart = false;
			// Battle을 Reset해준다.
			SingletonMono<GameManager>.Instance.DoRestart();
			SingletonMono<UIManager>.Instance.UpdateView();
		} 
		// 새로 갱신할 필요가 없으면 
		else {
			// 원래창에 전투유닛이 할당된 것이 있으면 
			if(selectCharacterButton == true && Singleton<DataManager>.Instance.GetCharacterData(selectIndex).allocatedUnit != null) {
				SingletonMono<UIManager>.Instance.SetSelectCharacterButton(selectIndex);
				SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Stat);
			}

			if(needReposition == true) {
				SingletonMono<UnitManager>.Instance.Reposition();
			}
		}


		// Unit 고용에 대한 데이타 저장 요청
		Singleton<DataManager>.Instance.userData.SetNeedToSave();

		// 전투 유닛 버튼에 대한 정보를 갱신
		SingletonMono<UIManager>.Instance.SetUpdateSelectCharacterButton();

		GameObject popup = GameObject.Find("/UI Root/Popup/PopupUnit/Popup");

		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0);
	}
}
