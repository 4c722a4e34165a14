/*
 * Builds a fixed catalogue of item templates once, when the singleton instance is constructed, and
 * hands out copies of them. The constructor fills one shared list with equipment, then the
 * consumable crate, then the materials. That insertion order is the order GetRandomItem indexes
 * and GetItem searches. Every lookup returns a Clone of a template rather than the stored object,
 * so callers can change a copy's count or level without touching the catalogue. Clone is a
 * memberwise copy, though, so each copy still shares its template's statAddList.
 */
using System.Collections.Generic;
using UnityEngine;
    
public class ItemData : Singleton<ItemData>
{
    /// <summary>
    /// Holds one template per catalogue entry. It is filled only by the three Add methods and read
    /// by the lookups, which hand out copies and never the stored elements themselves.
    /// </summary>
    List<ItemInfo> itemList = new List<ItemInfo>();

    public ItemData()
	{
        // The order of these calls fixes the list order: 18 equipment entries, then the crate,
        // then 4 materials, 23 in all. Calling an Add method again would append duplicate entries,
        // and GetItem would still return the first match.
        AddEquipmentItem();
        AddConsumeableItem();
        AddMaterialItem();
    }

    public ItemInfo GetRandomItem()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count - 1. Every one of the 23 entries, crate and materials included, is equally likely
        // at 1 in 23.
        return itemList[Random.Range(0, itemList.Count)].Clone();
    }

    public ItemInfo GetItem(ItemID itemID)
    {
        // Linear search that stops at the first template whose itemID matches. An ID with no
        // template gives null, so callers must check the result before using it.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].itemID == itemID)
            {
                return itemList[i].Clone();
            }          
        }
        
        return null;
    }
    
    public List<ItemInfo> GetMagicExtractedItem(int extractedCount)
    {
        List<ItemInfo> itemInfoList = new List<ItemInfo>();
    
    	// Produces extractedCount separate Essence copies, each with count 1, rather than one
    	// stack of that size. A count of 0 or below returns an empty list.
    	for (int i = 0; i < extractedCount; i++)
        {    	
	        // Relies on Essence1 being registered by AddMaterialItem. If it were missing, GetItem
	        // would return null and the list would hold nulls.
	        itemInfoList.Add(GetItem(ItemID.Essence1));
        }
        
        return itemInfoList;
    }

	//equipments
	public void AddEquipmentItem()
    {
        // Each entry gets a fresh ItemInfo before its fields are set, because the list stores
        // references; reusing one object would leave every entry pointing at the last item
        // written. Equipment does not stack, so count stays 1, and level starts at 1, the value
        // upgrades raise toward maxUpgradeLevel.
        ItemInfo info = new ItemInfo();
        
        //light shoes
        info.itemID = ItemID.LightShoes1;
        info.name = "Light Shoes";
        info.sprite = "Warrior Shoes_1";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        // Entries come in pairs that share name and stat, Normal with sprite _1 and Rare with _2.
        // Quality alone changes the numbers: the Rare copy scales stats by 5 per level instead of
        // 3 and needs three times the essence to upgrade.
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Foot;
        info.weaponType = WeaponType.None;
        // ItemClass.Light lets every unit class wear this armour in CanEquip. A non-Light armour
        // item would be limited to Melee units.
        info.itemClass = ItemClass.Light;
        // statFactor scales the per-level value in GetFactorValue: at level 1 a Normal item gives
        // 1 x 3 x 1 = 3 and a Rare one 1 x 5 x 1 = 5. Whether this shows as a percentage depends
        // on increaseType, which this entry leaves at its default.
        info.AddStat(new StatAddInfo {statType = StatType.Evade ,statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light shoes
        info.itemID = ItemID.LightShoes2;
        info.name = "Light Shoes";
        info.sprite = "Warrior Shoes_2";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Foot;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Evade ,statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //robe
        info.itemID = ItemID.LightRobe1;
        info.name = "Light Robe";
        info.sprite = "Warrior Robe_1";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Chest;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        // This stat sets IncreaseType.Add with statValue 10, so GetTooltip shows a rounded whole
        // number. At level 1 the Normal robe gives 1 x 3 x 1 x 10 = 30, and the Rare robe below
        // gives 1 x 5 x 1 x 10 = 50.
        info.AddStat(new StatAddInfo {statType = StatType.Defence, increaseType = IncreaseType.Add,  statFactor = 1f, statValue = 10});
        itemList.Add(info);
        
        info = new ItemInfo();
        //robe
        info.itemID = ItemID.LightRobe2;
        info.name = "Light Robe";
        info.sprite = "Warrior Robe_2";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Chest;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Defence, increaseType = IncreaseType.Add,  statFactor = 1f, statValue = 10});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light pants
        info.itemID = ItemID.LightPants1;
        info.name = "Light Pants";
        info.sprite = "Warrior Pants_1";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Leg;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Vitility, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light pants
        info.itemID = ItemID.LightPants2;
        info.name = "Light Pants";
        info.sprite = "Warrior Pants_2";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Leg;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Vitility, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light helmet
        info.itemID = ItemID.LightHelmet1;
        info.name = "Light Hat";
        info.sprite = "Warrior Hat_1";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Helmet;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Defence, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light helmet
        info.itemID = ItemID.LightHelmet2;
        info.name = "Light Hat";
        info.sprite = "Warrior Hat_2";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Helmet;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Defence, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light glove
        info.itemID = ItemID.LightGlove1;
        info.name = "Light Glove";
        info.sprite = "Warrior Glove_1";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Glove;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        // A factor of 0.2 gives a fifth of the usual value. A Normal glove at level 1 yields 1 x 3
        // x 0.2 = 0.6, printed as "+0.6%" when handled as a Factor stat.
        info.AddStat(new StatAddInfo {statType = StatType.Haste, statFactor = 0.2f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light glove
        info.itemID = ItemID.LightGlove2;
        info.name = "Light Glove";
        info.sprite = "Warrior Glove_2";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Glove;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Haste, statFactor = 0.2f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light belt
        info.itemID = ItemID.LightBelt1;
        info.name = "Light Belt";
        info.sprite = "Warrior Belt_1";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Belt;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Regen, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //light belt
        info.itemID = ItemID.LightBelt2;
        info.name = "Light Belt";
        info.sprite = "Warrior Belt_2";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Belt;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.Light;
        info.AddStat(new StatAddInfo {statType = StatType.Regen, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //trinket seal
        info.itemID = ItemID.Trinket1;
        info.name = "Noble Seal";
        info.sprite = "Ornament_00";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        // Unlike the armour pairs, this entry has no Normal partner. With ItemClass.None and the
        // Trinket slot, CanEquip reaches its final return, so any unit may equip it; the ring
        // below is handled the same way.
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Trinket;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        info.AddStat(new StatAddInfo {statType = StatType.Cooltime, statFactor = 0.2f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //trinket ring
        info.itemID = ItemID.RubyRing1;
        info.name = "Ruby Ring";
        info.sprite = "Ruby Ring_00";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Rare;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Ring;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        info.AddStat(new StatAddInfo {statType = StatType.Critical, statFactor = 0.2f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //sword
        info.itemID = ItemID.Sword1;
        info.name = "Long Sword";
        info.sprite = "Sword1";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Weapon;
        // CanEquip matches weapons by weaponType: Melee units take only Sword, Range units only
        // Bow, and every other unit class only Staff.
        info.weaponType = WeaponType.Sword;
        info.itemClass = ItemClass.None;
        info.AddStat(new StatAddInfo {statType = StatType.Attack, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //staff
        info.itemID = ItemID.Wand1;
        info.name = "Wooden Wand";
        info.sprite = "Wand1_4";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Weapon;
        info.weaponType = WeaponType.Staff;
        info.itemClass = ItemClass.None;
        info.AddStat(new StatAddInfo {statType = StatType.SpellPower, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //bow
        info.itemID = ItemID.Bow1;
        info.name = "Wooden Bow";
        info.sprite = "crossbow_64";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        info.equipmentType = EquipmentType.Weapon;
        info.weaponType = WeaponType.Bow;
        info.itemClass = ItemClass.None;
        info.AddStat(new StatAddInfo {statType = StatType.Attack, statFactor = 1f});
        itemList.Add(info);
        
        info = new ItemInfo();
        //shield
        info.itemID = ItemID.Sheld1;
        info.name = "Wooden Shield";
        info.sprite = "Shield2_4";
        info.level = 1;
        info.count = 1;
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Equipment;
        // CanEquip allows shields only when the unit's unitType is Tanker, whatever its class.
        info.equipmentType = EquipmentType.Shield;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        info.AddStat(new StatAddInfo {statType = StatType.Defence, statFactor = 1f});
        itemList.Add(info);
    }
    
    //material items
    public void AddMaterialItem()
    {
        // Materials stack. With canStack true and maxStackCount 999, CanIncreaseItem accepts an
        // addition while count plus amount stays at or under 999, and IsMaxCount reports full once
        // count reaches 999.
        ItemInfo info = new ItemInfo();
        
        //wood
        info.itemID = ItemID.Wood1;
        // Wood1 is the ID ItemInfo.GetNeedMaterialItemID returns, so removing this entry would
        // leave that ID with no template.
        info.name = "Wood";
        info.sprite = "Wood_00";
        info.level = 1;
        info.count = 1;
        info.canStack = true;
        info.maxStackCount = 999;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Material;
        info.equipmentType = EquipmentType.None;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        itemList.Add(info);
        
        info = new ItemInfo();
        //ore
        info.itemID = ItemID.Ore1;
        info.name = "Bronze Ore";
        info.sprite = "0021_ore_64";
        info.level = 1;
        info.count = 1;
        info.canStack = true;
        info.maxStackCount = 999;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Material;
        info.equipmentType = EquipmentType.None;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        itemList.Add(info);
        
        info = new ItemInfo();
        //essence
        info.itemID = ItemID.Essence1;
        // Essence1 is fetched by GetMagicExtractedItem and named by ItemInfo.GetNeedEssenceItemID.
        info.name = "Essence";
        info.sprite = "Essence_00";
        info.level = 1;
        info.count = 1;
        info.canStack = true;
        info.maxStackCount = 999;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Material;
        info.equipmentType = EquipmentType.None;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        itemList.Add(info);
        
        info = new ItemInfo();
        //gem
        info.itemID = ItemID.Gem;
        // Gem is the ID ItemInfo.GetNeedStoneItemID returns.
        info.name = "Gem";
        info.sprite = "gem_64";
        info.level = 1;
        info.count = 1;
        info.canStack = true;
        info.maxStackCount = 999;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Material;
        info.equipmentType = EquipmentType.None;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        itemList.Add(info);
    }
    
    //consumeable items
    public void AddConsumeableItem()
    {
        // The crate is the only entry with a tooltip. GetTooltip returns that text, localized,
        // because itemType is Consumeable; the crate does not stack, and maxStackCount stays at
        // its default of 1.
        ItemInfo info = new ItemInfo();
        
        //crate
        info.itemID = ItemID.Crate1;
        info.name = "Wooden Create";
        info.sprite = "0025_crate_64";
        info.tooltip = "It contains the treasure.";
        info.level = 1;
        info.count = 1;
        // Because canStack is false, GetItemCount, IncreaseItemCount and IsMaxCount work on level
        // for the crate, while GetCount and Consume work on count.
        info.canStack = false;
        info.itemQuality = ItemQuality.Normal;
        info.itemType = ItemType.Consumeable;
        info.equipmentType = EquipmentType.None;
        info.weaponType = WeaponType.None;
        info.itemClass = ItemClass.None;
        itemList.Add(info);
    }
}
