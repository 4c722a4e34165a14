/*
 * Shows one character's portrait, name, stats and equipment slots, and keeps those slots in step
 * with the character's equipped items. SetCharacterData must run first, since every other method
 * reads characterData. Equipment slots are children of slotContainer: child i stands for
 * EquipmentType i+1 and shows characterData.itemInfo[i]. Single slots are found by the name
 * "CharInventory" plus the equipment type. Inventory calls SetItem to swap items in and SetEmpty
 * to clear them, and the selection and suitability methods drive the highlight on these slots.
 */
using UnityEngine;

public class InventoryCharacter : MonoBehaviour {
	CharacterData characterData;
	public UISprite portrait;
	public UILabel name;
	public UILabel infoTitle;
	public UILabel infoValue;
	public UILabel battlePowerTitle;
	public UILabel battlePowerValue;
	public GameObject slotContainer;
	public CharInventoryItem selectedItem;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public CharacterData GetCharacterData() {
		return characterData;
	}

	public void SetCharacterData(CharacterData data) {
		this.characterData = data;
		this.portrait.spriteName = data.unitPortrait;
		this.name.text = data.unitName;
		
		UpdateStatInfo();
		SetInventoryItem();
	}

	/// <summary>
	/// Tankers show the bonus attack line under HP, other units under Atk. The blank line in each
	/// title string lines up with the "(+bonus)" value line, so both strings must change together.
	/// Format index 9 is bonusAtk, and resist is always shown as 0.
	/// </summary>
	public void UpdateStatInfo() {
		this.battlePowerValue.text = characterData.GetBattlePowerString();
		int attack = DataManager.GetStatValue(StatType.Attack, characterData, true);
		int vit = DataManager.GetStatValue(StatType.Vitility, characterData, true);
		int def = DataManager.GetStatValue(StatType.Defence, characterData, true);
		int regen = DataManager.GetStatValue(StatType.Regen, characterData, true);
		float haste = DataManager.GetStatValueFloat(StatType.Haste, characterData);
		float evade = DataManager.GetStatValueFloat(StatType.Evade, characterData);
		float critical = DataManager.GetStatValueFloat(StatType.Critical, characterData);
		float cooltime = DataManager.GetStatValueFloat(StatType.Cooltime, characterData);
		float resist = 0.0f;
		int bonusAtk = characterData.bonusAttackPower;
		if (characterData.unitType == UnitType.Tanker) {
			infoTitle.text = "Atk\r\nHP\r\n\r\nDEF\r\nHaste\r\nEvade\r\nCri\r\nRegen\r\nCool\r\nResist";
			infoValue.text = string.Format("{0}\r\n{1}\r\n(+{9})\r\n{2}\r\n{3:F1}s\r\n{4:F1}%\r\n{5:F1}%\r\n{6}\r\n-{7:F1}%\r\n{8:F1}%", attack, vit, def, haste, evade, critical, regen, cooltime, resist, bonusAtk);
		}
		else {
			infoTitle.text = "Atk\r\n\r\nHP\r\nDEF\r\nHaste\r\nEvade\r\nCri\r\nRegen\r\nCool\r\nResist";
			infoValue.text = string.Format("{0}\r\n(+{9})\r\n{1}\r\n{2}\r\n{3:F1}s\r\n{4:F1}%\r\n{5:F1}%\r\n{6}\r\n-{7:F1}%\r\n{8:F1}%", attack, vit, def, haste, evade, critical, regen, cooltime, resist, bonusAtk);

		}
	}

	/// <summary>
	/// Needs characterData.itemInfo to have at least as many entries as slotContainer has children.
	/// </summary>
	void SetInventoryItem() {
		for (int i = 0; i < this.slotContainer.transform.childCount; i++) {
			CharInventoryItem itemSlot = this.slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
			itemSlot.SetParent(this, ((EquipmentType)(i+1)));
			itemSlot.SetItem(this.characterData.itemInfo[i]);
		}
	}

	// 새로운 아이템을 셋팅하고, 이전에 등록되어 있던 아이템을 받음
	public ItemInfo SetItem(ItemInfo item) {
		// characterData.SetItem returns what was equipped in that type's slot, and Inventory puts
		// it back into its own slot.
		ItemInfo oldItem = this.characterData.SetItem(item, item.equipmentType);
		CharInventoryItem itemSlot = this.slotContainer.transform.Find("CharInventory" + item.equipmentType).gameObject.GetComponent<CharInventoryItem>();
		itemSlot.SetItem(item);
		selectedItem = itemSlot;
		UpdateStatInfo();
		return oldItem;
	}

	/// <summary>
	/// The equipment type is read from the slot's current item before that item is replaced. The
	/// inventory's darkening is then cleared.
	/// </summary>
	public void SetEmpty(CharInventoryItem item) {
		ItemInfo emptyItem = new ItemInfo();
		characterData.SetItem(emptyItem, item.GetItem().equipmentType);
		item.SetItem(emptyItem);
		Inventory.Instance.SetSuitableItems();
		UpdateStatInfo();
	}

	public void SelectItem(ItemInfo item) {
		SetUnselectItems();
		if (item.itemID != ItemID.None) {
			CharInventoryItem itemSlot = this.slotContainer.transform.Find("CharInventory" + item.equipmentType).gameObject.GetComponent<CharInventoryItem>();
			itemSlot.SetSelect(true);
			selectedItem = itemSlot;
		}
	}

	/// <summary>
	/// Does nothing while the character popup is closed, and assumes exactly ten slot children.
	/// </summary>
	public void SetUnselectItems() {
		if (!SingletonMono<PopupCharacter>.Instance.IsOpen()) {
			return;
		}
		selectedItem = null;
		for (int i = 0; i < 10; i++) {
			CharInventoryItem itemSlot = this.slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
			itemSlot.SetSelect(false);
		}
	}

	public void SetUnsuitableItems() {
		for (int i = 0; i < 10; i++) {
			CharInventoryItem itemSlot = this.slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
			itemSlot.SetSuitable(false);
		}

	}

	public void SetSuitableItems() {
		for (int i = 0; i < 10; i++) {
			CharInventoryItem itemSlot = this.slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
			itemSlot.SetSuitable(true);
		}
	}

	/// <summary>
	/// Darkens all slots and clears the selection. If the character can equip the item, only the
	/// slot matching the item's type is lit.
	/// </summary>
	public void SelectSuitableItem(ItemInfo item) {
		if (!SingletonMono<PopupCharacter>.Instance.IsOpen()) {
			return;
		}
		SetUnsuitableItems();
		SetUnselectItems();
		// None타입일 경우, 검은상자를 전부 보이게 한다
		if (item.equipmentType == EquipmentType.None) {
			return;
		}
		// 아이템에 따라서 착용 가능 여부를 판단, 검은박스씌우기
		if (item.CanEquip(characterData)) {
			CharInventoryItem itemSlot = this.slotContainer.transform.Find("CharInventory" + item.equipmentType).gameObject.GetComponent<CharInventoryItem>();
			itemSlot.SetSuitable(true);
		}
	}
}
