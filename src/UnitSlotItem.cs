using UnityEngine;

public class UnitSlotItem : MonoBehaviour {
	public UnitID unitID;
	public UISprite portrait;

	public GameObject background;

	// 선택된 border
	public GameObject selectBorder;

	// 선택된것인가?
	public bool isSelected;

	// 슬롯이 닫혀 있는 경우 sprite
	public GameObject close;

	// 내가 몇번째 slot인지 저장
	public int index;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
		// Reapplies the stored state so the border matches after the object is reactivated.
		SetSelected(isSelected);
	}

	public void SetPortrait(string s) {
		portrait.spriteName = s;
	}

	public void SetSelected(bool selected) {
		isSelected = selected;
		selectBorder.SetActive(isSelected);

		// 선택된게 있는 경우에만 갱신한다 
		if(selected) {
			for(int i=0; i<SingletonMono<UIManager>.Instance.unitItems.Count; i++) {
				SingletonMono<UIManager>.Instance.unitItems[i].UpdateItem();
			}
		}
	}

	public void OnClickSlot() {
		// 열린 슬롯이 아니면 수정할수 없다 
		if(Singleton<DataManager>.Instance.GetCharacterSlotData(index).isOpen == false) {
			return;
		}
		
		// 모든 슬롯의 선택상태를 false로 바꾸고 
		SingletonMono<UnitPopup>.Instance.DoUnselectedSlotItems(this);

		// 나의 선택 상태를 바꿔준다
		SetSelected(true);
	}

	public void SetEnable(bool enable) {
		background.SetActive(enable);
		portrait.gameObject.SetActive(enable);
	}

	public void SetOpen(bool open) {
		close.SetActive(!open);
	}

}
