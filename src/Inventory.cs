/*
 * Runs the grid-based item inventory UI. It builds slot rows from saved user data, places and
 * stacks items, and drives the action buttons for the selected item. Every query walks the grid in
 * row-major order: each row is found as "ItemSlotRow"+i under inventoryGrid and each slot as
 * "Slot"+j within it, so those names must agree with the row and column counts from DataManager.
 * UpdateMenuButton records the selected item and its caller, and the equip, upgrade, extract,
 * delete and open handlers later act on that record. Each confirmation popup is wired by adding a
 * handler to a static event just before showing it, and the handler removes itself first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : SingletonMono<Inventory> {
	public GameObject inventoryGrid;
	public GameObject expandButton;
	public UILabel expandTitle;
	public UILabel expandAmount;
	public InventoryItemSlot selectedSlot;
	/// <summary>
	/// Item the action buttons act on, set by UpdateMenuButton and read by the upgrade and extract
	/// flows.
	/// </summary>
	ItemInfo selectedItemInfo;
	public UIButton upgradeButton;
	public UIButton equipButton;
	public UIButton extractMagicButton;
	public UIButton deleteButton;
	public UIButton openButton;
	
	/// <summary>
	/// Rows that exist before any expansion; GetSlotRowCount adds the saved expansion count to
	/// this.
	/// </summary>
	int defaultRowCount = 3;
	/// <summary>
	/// Judging by the casts, this holds either an InventoryItemSlot or a CharInventoryItem. The
	/// upgrade and extract handlers use its type to decide whether to act on an inventory slot or
	/// on the character's equipment slot.
	/// </summary>
	object updateMenuCaller; // Who calls update menu button?
	/// <summary>
	/// Carries the essence count from ShowExtractResult to the completion handler, which turns it
	/// into items.
	/// </summary>
	public int extractedEssenceCount;
	// 언어설정
	public UILabel upgradeTitle;
	public UILabel equipTitle;
	public UILabel extractTitle;
	public UILabel deleteTitle;
	public UILabel openTitle;

	/// <summary>
	/// Set at the end of Init; until then GetEncodeData returns an empty string.
	/// </summary>
	bool isInited;
	/// <summary>
	/// Counts rows created by AddSlotRow and is used only to number new row names after the default
	/// rows.
	/// </summary>
	int addSlotCount;
	/// <summary>
	/// gainAsset and gainAmount are captured in OnClickOpen and paid out in OnConfirmOpenEvent.
	/// </summary>
	public AssetType gainAsset;
	public int gainAmount;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clears the selection and disables the action buttons, leaving the menu with nothing
	/// selected.
	/// </summary>
	public void SetEnable() {
		SetButtonsDisable();
		SetUnselectSlots();
		selectedSlot = null;
		updateMenuCaller = null;
	}

	/// <summary>
	/// Rows must be added before items so the saved items have slots to land in. Items are added in
	/// saved-list order, so stackable ones merge into earlier stacks with the same ID.
	/// </summary>
	public void Init() {
		// 언어설정
		this.expandTitle.text = Locale.Text("Expand Slot:");
		// Only Korean and English get a repositioned title; other languages keep the prefab's
		// position and size.
		if (DataManager.language == SystemLanguage.Korean) {
			this.expandTitle.transform.localPosition = new Vector3(6.5f, 0.34f, 0.0f);
			this.expandTitle.fontSize = 13;
		}
		else if (DataManager.language == SystemLanguage.English) {
			this.expandTitle.transform.localPosition = new Vector3(6.5f, 1.08f, 0.0f);
			this.expandTitle.fontSize = 13;
		}
		expandAmount.text = GetJewelAmountForSlotExpand().ToString();
		
		upgradeTitle.text = Locale.Text("Upgrade Item");
		equipTitle.text = Locale.Text("Equip");
		extractTitle.text = Locale.Text("Extract Magic");
		deleteTitle.text = Locale.Text("Delete");
		openTitle.text = Locale.Text("Open");

		// Recreates one row per saved expansion.
		for (int i = 0; i < Singleton<DataManager>.Instance.userData.expandInventoryRow; i++) {
			AddSlotRow();
		}

		for (int i = 0; i < Singleton<DataManager>.Instance.userData.gameInventoryDataList.Count; i++) {
			ItemInfo item = Singleton<DataManager>.Instance.userData.gameInventoryDataList[i];
			AddItem(item);
		}
		
		isInited = true;
	}

	/// <summary>
	/// Creates one row and repositions the grid. The row-limit check uses GetSlotRowCount, which
	/// reads the saved expansion count. DoExpand raises that count before calling here, so
	/// expanding to the tenth row removes the expand button.
	/// </summary>
	void AddSlotRow() {
		if (GetSlotRowCount() >= 10) {
			GameObject.DestroyObject(expandButton);
		}

		// Refreshes the price label so it shows the cost of the next expansion.
		expandAmount.text = GetJewelAmountForSlotExpand().ToString();
		
		UIGrid grid = inventoryGrid.GetComponent<UIGrid>();
		GameObject itemSlotRow = Util.CreateGameObject(GamePrefabType.UI, "ItemSlotRow");
		itemSlotRow.transform.parent = inventoryGrid.transform;
		itemSlotRow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemSlotRow.transform.localPosition = Vector3.zero;
		// With defaultRowCount 3, the first added row is named ItemSlotRow3, then ItemSlotRow4,
		// matching the names the grid lookups build from the row index.
		itemSlotRow.name = "ItemSlotRow" + (defaultRowCount + addSlotCount);
		addSlotCount++;
		grid.Reposition();
	}

	public void AddItem(ItemInfo item) {
		SetItem(item);
	}
	
	/// <summary>
	/// Stacks onto the first matching stack with room, otherwise uses the first empty slot. When
	/// neither exists, the item is not placed anywhere.
	/// </summary>
	void SetItem(ItemInfo item) {
		InventoryItemSlot sameItemSlot = GetItemSlot(item);
		if (sameItemSlot == null) {
			InventoryItemSlot emptyItemSlot = GetEmptyItemSlot();
			if (emptyItemSlot != null) {
				emptyItemSlot.SetItem(item);
			}
		}
		else {
			sameItemSlot.IncreaseItem();
		}
	}

	// 아이템 슬롯
	InventoryItemSlot GetItemSlot(ItemInfo item) {
		// Non-stackable items never merge, so callers fall through to an empty slot.
		if (!item.canStack) {
			return null;
		}

		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				if (itemSlotComp.GetItem() == null) {
					continue;
				}
				// Returns the first slot holding the same item ID that is not yet at its max
				// count; full stacks are skipped.
				if ((itemSlotComp.GetItem().itemID == item.itemID) && !itemSlotComp.GetItem().IsMaxCount()) {
					return itemSlotComp;
				}
			}
		}

		return null;
	}

	// 빈 슬롯
	InventoryItemSlot GetEmptyItemSlot(List<InventoryItemSlot> excludeSlots = null) {
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				bool ignoreCheck = false;
				if (excludeSlots != null) {
					for (int k = 0; k < excludeSlots.Count; k++) {
						if (excludeSlots[k] == itemSlotComp) {
							ignoreCheck = true;
							break;
						}
					}
				}

				if (ignoreCheck) {
					continue;
				}
				
				if (itemSlotComp.IsEmpty()) {
					return itemSlotComp;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sums the counts of every slot holding itemID, giving zero when none do.
	/// </summary>
	public int GetItemCount(ItemID itemID) {
		int retVal = 0;
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				if (itemSlotComp.IsEmpty()) {
					continue;
				}
				if (itemSlotComp.GetItem().itemID != itemID) {
					continue;
				}
				retVal += itemSlotComp.GetItem().GetCount();
			}
		}
		return retVal;
	}

	/// <summary>
	/// Produces "id,level," for each occupied slot in row-major order. For example, items with ID 5
	/// level 2 and ID 7 level 0 give "5,2,7,0,". Stack counts are not included.
	/// </summary>
	public string GetEncodeData() {
		string encodeStr = string.Empty;
		if (!this.isInited) {
			return encodeStr;
		}

		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				if (itemSlotComp.IsEmpty()) {
					continue;
				}

				ItemInfo item = itemSlotComp.GetItem();
				int itemID = (int)item.itemID;
				int itemLevel = item.GetLevel();
				encodeStr += itemID + "," + itemLevel + ",";
			}
		}

		return encodeStr;
	}

	/// <summary>
	/// Takes amount from matching slots in row-major order. Consume's return value is fed back as
	/// the amount still to take. A slot whose count reaches zero is emptied, and the walk stops
	/// once nothing remains. If the matching stacks hold less than amount, the loop ends with the
	/// rest untaken and nothing is reported.
	/// </summary>
	public void ConsumeItem(ItemID itemID, int amount) {
		int remain = amount;
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				if (itemSlotComp.IsEmpty()) {
					continue;
				}
				if (itemSlotComp.GetItem().itemID != itemID) {
					continue;
				}
				remain = itemSlotComp.GetItem().Consume(remain);

				if (itemSlotComp.GetItem().GetCount() == 0) {
					itemSlotComp.SetEmpty(true);
				}

				if (remain == 0) {
					return;
				}
			}
		}
	}

	/// <summary>
	/// Clears all highlights and darkens every equipment slot of the open character, then marks
	/// this slot as the selection.
	/// </summary>
	public void SetSelectSlot(InventoryItemSlot item) {
		SetUnselectSlots();
		InventoryCharacter invChar = SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter();
		if (invChar != null) {
			invChar.SetUnsuitableItems();
		}
		item.SetSelect(true);
		selectedSlot = item;
	}

	void SetUnselectSlots() {
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				itemSlotComp.SetSelect(false);
			}
		}
	}

	/// <summary>
	/// Unlike SetUnselectSlots, this only touches the remembered slot.
	/// </summary>
	public void SetUnselectSlot() {
		if (selectedSlot != null) {
			selectedSlot.SetSelect(false);
			selectedSlot = null;
		}
	}

	/// <summary>
	/// Darkens every occupied slot that is not an equipment item of equipmentType, or that the
	/// character cannot equip. Empty slots keep their current state.
	/// </summary>
	public void SetSuitableItems(CharacterData characterData, EquipmentType equipmentType) {
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				if (itemSlotComp.IsEmpty()) {
					continue;
				}
				// 아이템에 따라서 착용 가능 여부를 판단, 검은박스씌우기
				if (itemSlotComp.GetItem().itemType != ItemType.Equipment) {
					itemSlotComp.SetSuitable(false);
					continue;
				}
				if (itemSlotComp.GetItem().equipmentType != equipmentType) {
					itemSlotComp.SetSuitable(false);
					continue;
				}
				bool isEquipable = itemSlotComp.GetItem().CanEquip(characterData);
				itemSlotComp.SetSuitable(isEquipable);
			}
		}
	}

	/// <summary>
	/// Undoes the darkening on every slot.
	/// </summary>
	public void SetSuitableItems() {
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				itemSlotComp.SetSuitable(true);
			}
		}
	}

	/// <summary>
	/// Three default rows plus saved expansions; multiplied by the column count this gives
	/// GetSlotsCount.
	/// </summary>
	int GetSlotRowCount() {
		return defaultRowCount + Singleton<DataManager>.Instance.userData.expandInventoryRow;
	}

	int GetSlotsCount() {
		return GetSlotRowCount() * Singleton<DataManager>.Instance.userData.gameInventoryColCount;
	}

	/// <summary>
	/// Picks where an incoming item would go without placing it. Only the first matching stack with
	/// room is tested. If that stack can't take amount more, an empty slot not in excludeSlots is
	/// returned instead, or null if there is none.
	/// </summary>
	public InventoryItemSlot GetAddItemSlot(ItemID itemID, int amount, List<InventoryItemSlot> excludeSlots) {
		ItemInfo item = Singleton<ItemData>.Instance.GetItem(itemID);
		InventoryItemSlot sameItemSlot = GetItemSlot(item);
		if (sameItemSlot == null) {
			return GetEmptyItemSlot(excludeSlots);
		}
		else {
			if (sameItemSlot.GetItem().CanIncreaseItem(amount)) {
				return sameItemSlot;
			}
			else {
				return GetEmptyItemSlot(excludeSlots);
			}
		}
	}

	void UpdateSlots() {
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
			}
		}
	}

	/// <summary>
	/// OnClosePopupEvent removes this subscription when the purchase popup closes, so repeated
	/// clicks don't pile up handlers.
	/// </summary>
	public void OnClickExpand() {
		PurchasePopup2.closePopupEvent += OnClosePopupEvent;
		SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
	}

	/// <summary>
	/// The saved row count is raised before AddSlotRow so that its price label and row-limit check
	/// see the new count.
	/// </summary>
	public void DoExpand() {
		Singleton<DataManager>.Instance.userData.ExpandInventoryRow();
		AddSlotRow();
	}

	void OnClosePopupEvent() {
		PurchasePopup2.closePopupEvent -= OnClosePopupEvent;
	}

	/// <summary>
	/// Price depends on rows already bought: 0→100, 1→300, 2→500, 3→1000, 4→2000, and 3000 from the
	/// fifth expansion on.
	/// </summary>
	public int GetJewelAmountForSlotExpand() {
		if (Singleton<DataManager>.Instance.userData.expandInventoryRow == 0) {
			return 100;
		} else if (Singleton<DataManager>.Instance.userData.expandInventoryRow == 1) {
			return 300;
		} else if (Singleton<DataManager>.Instance.userData.expandInventoryRow == 2) {
			return 500;
		} else if (Singleton<DataManager>.Instance.userData.expandInventoryRow == 3) {
			return 1000;
		} else if (Singleton<DataManager>.Instance.userData.expandInventoryRow == 4) {
			return 2000;
		} else {
			return 3000;
		}
	}

	/// <summary>
	/// Each DoSort pass moves at most one item, so running it once per slot is enough to compact
	/// the whole grid; a 3-row, 5-column grid runs 15 passes.
	/// </summary>
	public void OnClickSort() {
		for (int i = 0; i < GetSlotsCount(); i++) {
			DoSort();
		}
	}

	/// <summary>
	/// Resets selection, buttons, highlights and tooltip. It then moves the first item found after
	/// the earliest empty slot into that empty slot and returns. Items keep their relative order;
	/// for example, [A, empty, empty, B] becomes [A, B, empty, empty] after one pass.
	/// </summary>
	void DoSort() {
		SetUnselectSlots();
		SetButtonsDisable();
		SetSuitableItems();
		SingletonMono<ItemTooltip>.Instance.DisappearTooltip();
		if (SingletonMono<PopupCharacter>.Instance.IsOpen()) {
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetUnselectItems();
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetSuitableItems();
		}

		InventoryItemSlot emptySlot = null;
		for (int i = 0; i < GetSlotRowCount(); i++) {
			GameObject itemSlotRow = inventoryGrid.transform.Find("ItemSlotRow" + i).gameObject;
			for (int j = 0; j < Singleton<DataManager>.Instance.userData.gameInventoryColCount; j++) {
				GameObject itemSlot = itemSlotRow.transform.Find("Slot" + j).gameObject;
				InventoryItemSlot itemSlotComp = itemSlot.GetComponent<InventoryItemSlot>();
				if (emptySlot != null) {
					if (!itemSlotComp.IsEmpty()) {
						emptySlot.SetItem(itemSlotComp.GetItem());
						itemSlotComp.SetEmpty(true);
						return;
					}
				}
				else {
					if (itemSlotComp.IsEmpty()) {
						emptySlot = itemSlotComp;
					}
				}
			}
		}
	}

	/// <summary>
	/// Swaps the selected item onto the current character. The character returns what it had
	/// equipped in that slot, and that goes back into the selected inventory slot. When the
	/// returned item is empty, the slot becomes empty and the selection is dropped. Needs
	/// selectedSlot and a current character.
	/// </summary>
	public void OnclickEquip() {
		ItemInfo emptyItemInfo = SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetItem(selectedSlot.GetItem());
		selectedSlot.SetItem(emptyItemInfo);
		if (emptyItemInfo.itemID == ItemID.None) {
			selectedSlot = null;
		}
		SetUnselectSlots();
		SetButtonsDisable();
		SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetSuitableItems();
	}

	/// <summary>
	/// Uses the item recorded by UpdateMenuButton, which may come from an inventory slot or from an
	/// equipped slot.
	/// </summary>
	public void OnclickUpgrade() {
		PopupUpgrade.confirmPopupEvent += OnConfirmUpgrade;
		SingletonMono<PopupUpgrade>.Instance.Open(selectedItemInfo);
	}

	void OnConfirmUpgrade(bool confirm) {
		PopupUpgrade.confirmPopupEvent -= OnConfirmUpgrade;
		if (confirm) {
			SingletonMono<PopupDoUpgrade>.Instance.Show(selectedItemInfo);
		}
	}

	/// <summary>
	/// After the upgrade popup reports success, applies the upgrade to whichever slot opened the
	/// menu.
	/// </summary>
	public void SetItemUpgrade() {
		if (SingletonMono<PopupUpgrade>.Instance.upgradeSuccess) {
			if (updateMenuCaller is InventoryItemSlot) {
				((InventoryItemSlot)updateMenuCaller).DoUpgrade();
			}
			else {
				((CharInventoryItem)updateMenuCaller).DoUpgrade();
			}
		}
	}

	public void OnClickMagicExtract() {
		ConfirmPopup.confirmPopupEvent += OnConfirmExtractEvent;
		SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.MagicExtract);
	}

	/// <summary>
	/// A confirmed extraction disables the buttons and shows the result after 0.5 seconds. Invoke
	/// looks the method up by name, so renaming ShowExtractResult would stop it from running.
	/// </summary>
	void OnConfirmExtractEvent(bool confirm) {
		ConfirmPopup.confirmPopupEvent -= OnConfirmExtractEvent;
		if (confirm) {
			SetButtonsDisable();
			ConfirmPopup.confirmPopupEvent -= OnConfirmExtractEvent;
			Invoke("ShowExtractResult", 0.5f);
		}
	}

	void ShowExtractResult () {
		// The count is read before the source slot is emptied.
		extractedEssenceCount = selectedItemInfo.GetExtractCount();
		if (updateMenuCaller is InventoryItemSlot) {
			selectedSlot.SetEmpty(true);
			SetUnselectSlots();
		}
		else {
			SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetEmpty((CharInventoryItem)updateMenuCaller);
		}
		SingletonMono<ItemTooltip>.Instance.DisappearTooltip();

		ConfirmPopup.confirmPopupEvent += OnConfirmExtractCompleteEvent;
		SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.MagicExtractComplete);
	}
	
	/// <summary>
	/// Items are granted whatever the confirm value is.
	/// </summary>
	void OnConfirmExtractCompleteEvent(bool confirm) {
		ConfirmPopup.confirmPopupEvent -= OnConfirmExtractCompleteEvent;
		List<ItemInfo> retItems = Singleton<ItemData>.Instance.GetMagicExtractedItem(extractedEssenceCount);
		for (int i = 0; i < retItems.Count; i++) {
			AddItem(retItems[i]);
		}
	}

	public void OnClickDelete() {
		ConfirmPopup.confirmPopupEvent += OnConfirmDeleteEvent;
		SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.ItemDelete);
	}

	/// <summary>
	/// On confirm the selected slot is emptied outright, whatever its count.
	/// </summary>
	void OnConfirmDeleteEvent(bool confirm) {
		ConfirmPopup.confirmPopupEvent -= OnConfirmDeleteEvent;
		if (confirm) {
			selectedSlot.SetEmpty(true);
			SetUnselectSlots();
			SetButtonsDisable();
		}
	}

	/// <summary>
	/// Reward type and amount are read while the item is still in the slot, and are paid only if
	/// the player confirms.
	/// </summary>
	public void OnClickOpen() {
		gainAsset = selectedSlot.GetItem().GetGainAssetType();
		gainAmount = selectedSlot.GetItem().GetGainAmount(gainAsset);
		
		ConfirmPopup.confirmPopupEvent += OnConfirmOpenEvent;
		SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.ItemOpen);
	}

	void OnConfirmOpenEvent(bool confirm) {
		ConfirmPopup.confirmPopupEvent -= OnConfirmOpenEvent;
		if (confirm) {
			Singleton<DataManager>.Instance.IncreaseAsset(gainAsset, gainAmount, AssetGainReason.ChestOpen);
			selectedSlot.SetEmpty(true);
			SetUnselectSlots();
			SetButtonsDisable();
		}
	}

	/// <summary>
	/// Equip is enabled only when the character popup has a current character that can equip the
	/// item and the caller is not an equipped slot. Extract, delete and open are hidden, then one
	/// is shown by item type: equipment gets extract, plus upgrade when CanUpgrade allows;
	/// materials get delete; anything else gets open. A None item disables everything.
	/// </summary>
	public void UpdateMenuButton(object caller, ItemInfo itemInfo) {
		updateMenuCaller = caller;
		selectedItemInfo = itemInfo;
		if (itemInfo.itemID != ItemID.None) {
			CharacterData currentCharacterData = SingletonMono<PopupCharacter>.Instance.GetCurrentCharacterData();
			if (currentCharacterData != null) {
				if (itemInfo.CanEquip(currentCharacterData)) {
					if (caller is CharInventoryItem) {
						equipButton.isEnabled = false;
					}
					else {
						equipButton.isEnabled = true;
					}
				} else {
					equipButton.isEnabled = false;
				}
			}
			else {
				equipButton.isEnabled = false;
			}
		
			extractMagicButton.gameObject.SetActive(false);
			deleteButton.gameObject.SetActive(false);
			openButton.gameObject.SetActive(false);
			extractMagicButton.isEnabled = false;
			deleteButton.isEnabled = false;
			openButton.isEnabled = false;
			if (itemInfo.itemType == ItemType.Equipment) {
				upgradeButton.isEnabled = itemInfo.CanUpgrade();
				extractMagicButton.gameObject.SetActive(true);
				extractMagicButton.isEnabled = true;
			}
			else {
				upgradeButton.isEnabled = false;
				extractMagicButton.isEnabled = false;
				if (itemInfo.itemType == ItemType.Material) {
					deleteButton.gameObject.SetActive(true);
					deleteButton.isEnabled = true;
				}
				else {
					openButton.gameObject.SetActive(true);
					openButton.isEnabled = true;
				}
			}
		} else {
			SetButtonsDisable();
		}
	}

	/// <summary>
	/// Disables without hiding, so buttons shown by UpdateMenuButton stay visible but inactive.
	/// </summary>
	public void SetButtonsDisable() {
		equipButton.isEnabled = false;
		upgradeButton.isEnabled = false;
		extractMagicButton.isEnabled = false;
		deleteButton.isEnabled = false;
		openButton.isEnabled = false;
	}

	public void ResetButtons() {
		equipButton.isEnabled = false;
	}

	public void OnClickOpenCharacter() {
		if (SingletonMono<PopupCharacter>.Instance.IsOpen()) {
			SingletonMono<PopupCharacter>.Instance.Close();
		} else {
			SingletonMono<PopupCharacter>.Instance.Open();
		}
	}
}
