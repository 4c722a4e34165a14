/*
 * One inventory cell that shows an item's sprite and count and passes clicks to the shared
 * Inventory, PopupCharacter and ItemTooltip singletons. SetItem picks the empty or filled state
 * through SetEmpty. Emptying a slot also refreshes the open character popup and hides the tooltip.
 */
using UnityEngine;

public class InventoryItemSlot : MonoBehaviour {
	
	public	GameObject		slotBox;
	public	GameObject		slotItem;
	public	UISprite		itemSprite;
	public	UISprite		slotBoxSprite;
	public	UIButton		slotBoxButton;
	public	GameObject		itemCount;
	public	UILabel			itemCountLabel;
	public	GameObject		selectBorder;
	public	GameObject		suitable;
	
	private bool			isEmpty = true;
	private ItemInfo		itemInfo;
	private UIDragScrollView scroll;
	
	
	public int				slotIndex;
	
	// Use this for initialization
	void Start () {
		// The drag-scroll component is attached at runtime so that a drag starting on the slot
		// scrolls the inventory view; the scene path must exist when Start runs.
		scroll = slotBox.AddComponent<UIDragScrollView>();
		scroll.scrollView = GameObject.Find("/UI Root/InventoryView").GetComponent<UIScrollView>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetItem( ItemInfo item ){
		itemInfo = item;
		
		// An item with ID None is still stored in itemInfo, but GetItem returns null while the
		// slot is empty.
		if( item.itemID == ItemID.None ){
			SetEmpty( true );

			return;
		}
		
		SetEmpty( false );
		
		itemSprite.spriteName = item.sprite;
		
		// The count badge is hidden only for a level-1 weapon. The label below is still written,
		// so it is current when DoUpgrade shows the badge later.
		if( item.itemType==ItemType.Weapon && item.level == 1 ){
			itemCount.SetActive( false );
		}else{
			itemCount.SetActive( true );
		}
		itemCountLabel.text = item.GetItemCount().ToString();
	}
	
	public ItemInfo GetItem(){
		if( IsEmpty() ){
			return null;
		}
		return itemInfo;
	}
	
	public void DoUpgrade(){
		itemInfo.DoUpgrade();
		itemCountLabel.text = itemInfo.GetItemCount().ToString();
		// After an upgrade the badge is forced visible, including for a level-1 weapon whose badge
		// SetItem had hidden.
		itemCount.SetActive( true );
		
		ItemTooltip.Instance.ShowTooltip( transform.position, itemInfo, this );
	}
	
	public void IncreaseItem(){
		itemInfo.IncreaseItemCount();
		itemCountLabel.text = itemInfo.GetItemCount().ToString();
	}
	
	// 빈 슬롯 여부
	public bool IsEmpty(){
		return isEmpty;
	}
	
	// 빈 슬롯으로 설정
	public void SetEmpty( bool empty ){
		isEmpty = empty;
		
		// SetEmpty calls PopupCharacter.IsOpen, so PopupCharacter.Init must have run before any
		// slot is emptied.
		if( isEmpty ){
			// 빈셀이 되었을 때
			if( PopupCharacter.Instance.IsOpen() ){
				// 캐릭터 창이 열려있으면
				PopupCharacter.Instance.GetCurrentInventoryCharacter().SetSuitableItems();
			}
			
			ItemTooltip.Instance.DisappearTooltip();
			
			itemCount.SetActive( false );
			slotBox.SetActive( false );
			slotItem.SetActive( false );

		}else{
			slotBox.SetActive( true );
			slotItem.SetActive( true );
		}
	}
	
	public void OnClickItem(){
		Inventory.Instance.SetSuitableItems();
		Inventory.Instance.SetSelectSlot( this );
		Inventory.Instance.UpdateMenuButton( this, itemInfo );
		
		if( PopupCharacter.Instance.IsOpen() ){
			PopupCharacter.Instance.GetCurrentInventoryCharacter().SetUnselectItems();
			PopupCharacter.Instance.GetCurrentInventoryCharacter().SelectSuitableItem( itemInfo );
		}
		
		ItemTooltip.Instance.ShowTooltip( transform.position, itemInfo, this );
	}
	
	public void SetSelect( bool select ){
		if( select ){
			selectBorder.SetActive( true );
		}else{
			selectBorder.SetActive( false );
		}	
	}
	
	public void SetSuitable( bool isSuitable ){
		if( isSuitable ){
			// The suitable object works inversely: it is shown when the item is not suitable and
			// hidden when it is.
			suitable.SetActive( false );	
		}else{
			suitable.SetActive( true );
		}
	}
}
