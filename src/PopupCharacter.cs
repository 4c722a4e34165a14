/*
 * The character equipment popup lays out one InventoryCharacter per purchased character in a
 * horizontal strip. The prev/next buttons or swipes move selectedIndex and slide the strip to it.
 * Inventory slots query IsOpen and the current character to sync item highlighting. Init must run
 * before IsOpen or Open, since both use the objects it looks up. Each Open pairs with Close, which
 * unsubscribes the swipe handler and resets the index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCharacter : SingletonMono<PopupCharacter> {
	private GameObject				popupCharacter;
	private GameObject				characterContainer;
	private List<InventoryCharacter>inventoryCharacterList=new List<InventoryCharacter>();
	private UIButton					btnPrev;
	private UIButton					btnNext;
	/// <summary>
	/// A value of -1 means there is no current character, and both getters then return null.
	/// </summary>
	private int							selectedIndex=-1; // 선택한 케릭터 인덱스
	
	public	AnimationCurve			animationCurve;	

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		// Every 30th frame, the UI layer is reapplied to the popup's transform through
		// Util.SetLayer.
		if( Time.frameCount % 30 != 0 ){
			return;
		}
		Util.SetLayer( GameObject.Find("/UI Root/Popup/PopupCharacter").transform, LayerType.UI );
	}
	
	public void Init(){
		popupCharacter = GameObject.Find("/UI Root/Popup/PopupCharacter");
		
		characterContainer = popupCharacter.transform.Find("Popup/Characters").gameObject;
		btnPrev = popupCharacter.transform.Find("Popup/BtnPrev").gameObject.GetComponent<UIButton>();
		btnNext = popupCharacter.transform.Find("Popup/BtnNext").gameObject.GetComponent<UIButton>();
	}
	
	public bool IsOpen(){
		return popupCharacter.activeSelf;
	}
	
	public void Open(){
		// This guard also keeps the swipe handler from being subscribed twice.
		if( IsOpen() ){
			return;
		}
		ItemTooltip.Instance.DisappearTooltip();
		
		inventoryCharacterList.Clear();
		
		GameObject obj = GameObject.Find("/UI Root/Popup/PopupCharacter/Popup");
		UIManager.Instance.PopupAnimation( obj, PopupAnimationType.Open, true );
		
		Util.DestroyChild( characterContainer, false );
		List<CharacterData> list = Singleton<DataManager>.Instance.GetPurchasedCharacterList();
		GameObject firstObj = null;
		for( int i=0; i<list.Count; i++ ){
			CharacterData cd = list[i];
			GameObject char_obj = Util.CreateGameObject( GamePrefabType.UI, "InventoryCharacter" );
			char_obj.name = "InventoryCharacter"+i;
			char_obj.transform.parent = characterContainer.transform;
			char_obj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			
			// Only the first object is placed directly. Each later one is anchored to it with a
			// left offset of 341*i*2, for example 682 for the second and 1364 for the third, so
			// moving the first one moves the strip.
			if( i==0 ){
				firstObj = char_obj;
			}else{
				UIWidget widget = char_obj.AddComponent<UIWidget>();
				widget.SetAnchor( firstObj.transform );
				widget.leftAnchor.SetHorizontal( firstObj.transform, 341 * i * 2 );
			}
			
			InventoryCharacter inventoryCharacter = char_obj.GetComponent<InventoryCharacter>();
			inventoryCharacter.SetCharacterData( cd );
			
			// 선택된 인덱스를 구한다
			if( Singleton<DataManager>.Instance.GetSelectedCharacterData() == cd ){
				selectedIndex = i;
			}
			
			inventoryCharacterList.Add( inventoryCharacter );
		}	
		
		// Element 0 is read here, so Open needs at least one purchased character. A selected index
		// of 2 places the strip at x = -682.
		inventoryCharacterList[0].transform.localPosition = new Vector3( -selectedIndex*341, 0, 0 );
		ButtonUpdate();
		
		GetCurrentInventoryCharacter().SetSuitableItems();
		GetCurrentInventoryCharacter().SetUnselectItems();
		
		DeviceManager.wipeEvent += DeviceManager_wipeEvent;
	}

	/// <summary>
	/// A left swipe goes to the previous character, and a right swipe goes to the next one.
	/// </summary>
	void DeviceManager_wipeEvent(SwipeDirection direction){
		if( direction == SwipeDirection.Left ){
			OnClickPrevCharacter();
		}else if( direction == SwipeDirection.Right ){
			OnClickNextCharacter();	
		}
	}
	
	public void OnClickPrevCharacter(){
		
		if( selectedIndex > 0 ){
			selectedIndex--;
			ButtonUpdate();
		}
	}
	
	public void OnClickNextCharacter(){
		if( selectedIndex+1 < inventoryCharacterList.Count ){
			selectedIndex++;
			ButtonUpdate();
		}
	}
	
	
	void ButtonUpdate(){
		btnPrev.gameObject.SetActive( false );
		btnNext.gameObject.SetActive( false );
		Inventory.Instance.SetSuitableItems();
		Inventory.Instance.SetButtonsDisable();
		GetCurrentInventoryCharacter().SetUnselectItems();
		
		// When an inventory slot is selected, the new character highlights where that item fits;
		// otherwise it marks its suitable items.
		if( Inventory.Instance.selectedSlot != null ){
			GetCurrentInventoryCharacter().SelectSuitableItem( Inventory.Instance.selectedSlot.GetItem() );
		}else{
			GetCurrentInventoryCharacter().SetSuitableItems();
		}
		
		// Only the entry at selectedIndex is acted on. With three characters, index 0 shows only
		// Next and index 2 shows only Prev.
		for( int i=0; i<inventoryCharacterList.Count; i++ ){
			if( i == selectedIndex ){
				if( i > 0 ){
					btnPrev.gameObject.SetActive( true );
				}
				if( i < inventoryCharacterList.Count-1 ){
					btnNext.gameObject.SetActive( true );
				}
				
				StartCoroutine( coShowCharacter() );
			}
		}
	}
	
	IEnumerator coShowCharacter(){
		Vector3 destPos = new Vector3( -selectedIndex*341, 0, 0 );
		GameObject pivot = inventoryCharacterList[0].gameObject;
		// The first object tweens over 0.4 seconds, and the anchored rest follow it.
		TweenPosition tween = TweenPosition.Begin( pivot, 0.4f, destPos );
		tween.animationCurve = animationCurve;
		
		yield return null;
	}
	
	public CharacterData GetCurrentCharacterData(){
		if( selectedIndex == -1 ){
			return null;
		}
		
		if( selectedIndex > inventoryCharacterList.Count-1 ){
			return null;
		}
		
		return inventoryCharacterList[selectedIndex].GetCharacterData();
	}
	
	public InventoryCharacter GetCurrentInventoryCharacter(){
		if( selectedIndex == -1 ){
			return null;
		}
		
		if( selectedIndex > inventoryCharacterList.Count-1 ){
			return null;
		}
		
		return inventoryCharacterList[selectedIndex];
	}
	
	public void Close(){
		Inventory.Instance.ResetButtons();
		UnitManager.Instance.UpdateUnitsData();
		ItemTooltip.Instance.DisappearTooltip();
		Inventory.Instance.SetSuitableItems();
		GameManager.Instance.SetPausePlayBattle( false );
		// With the index back at -1, the getters return null while the popup is closed, and the
		// next Open recomputes it.
		selectedIndex = -1;
		DeviceManager.wipeEvent -= DeviceManager_wipeEvent;
		
		GameObject obj = GameObject.Find("/UI Root/Popup/PopupCharacter/Popup");
		UIManager.Instance.PopupAnimation( obj, PopupAnimationType.Close, true );
	}
}
