/*
 * Describes one item, either a catalogue template or a copy handed out by ItemData, and derives
 * its game numbers from itemQuality and level: upgrade odds and costs, extraction yield, asset
 * rewards and the stat values shown in tooltips. Equipment keeps its amount in level, while other
 * items use count. SetCount, GetCount and GetLevel branch on itemType, whereas GetItemCount,
 * IncreaseItemCount and IsMaxCount branch on canStack. CanEquip decides which unit may wear an
 * item from its equipment type, weapon type and class.
 */
using System.Collections.Generic;
using UnityEngine;
    
public class ItemInfo
{
    public ItemID itemID;
    public bool isOpen;
    public string name;
    public string tooltip;
    public string sprite;
	
    public bool canStack;

    public ItemQuality itemQuality;
    public ItemType itemType;

    public EquipmentType equipmentType;
    public WeaponType weaponType;
    public ItemClass itemClass;

    /// <summary>
    /// level starts at 1, serves as the stored amount for equipment and feeds every quality-scaled
    /// formula below.
    /// </summary>
    public int level = 1;
    public int count = 1;
    /// <summary>
    /// Defaults to 1, so an item that never raises it can hold only one unit under CanIncreaseItem.
    /// </summary>
    public int maxStackCount = 1;
    /// <summary>
    /// Upgrades stop at level 5: CanUpgrade refuses at or above this value, and IsMaxCount compares
    /// non-stacking items against it.
    /// </summary>
    public int maxUpgradeLevel = 5;
    
    /// <summary>
    /// Each new ItemInfo starts with its own empty list, but Clone copies only the reference.
    /// </summary>
    public List<StatAddInfo> statAddList = new List<StatAddInfo>();
	

    public ItemInfo()
    {
    }
    
    //copy
    public ItemInfo Clone()
    {
        // MemberwiseClone copies value fields and references. The copy's statAddList is the same
        // List object, so AddStat on a copy also changes the original.
        return (ItemInfo)this.MemberwiseClone();
    }

    public void SetCount(int count)
	{
        // For equipment the value goes into level: SetCount(3) on a sword makes it level 3 and
        // leaves count at 1.
        if (itemType == ItemType.Equipment)
        {
            this.level = count;
        }
        else
        {
            this.count = count;
        }
	}

    public string GetItemName()
    {
        return Locale.Text(this.name);
    }

    public bool CanIncreaseItem(int amount)
    {
        // Equipment never merges. Other items accept an amount only while the total stays within
        // maxStackCount: with a limit of 999, count 998 plus 1 passes but plus 2 fails.
        if (itemType == ItemType.Equipment)
        {
            return false;
        }
        else
        {
            if (count+amount <= maxStackCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public AssetType GetGainAssetType()
    {
        // Range(0,5) returns 0 to 4, so Jewel comes up 1 time in 5 and Gold 4 times in 5.
        int random = Random.Range(0,5);

        if (random == 0)
        {
            return AssetType.Jewel;
        }
        else
        {
            return AssetType.Gold;
        }
    }

    public float GetBaseUpgradeSuccessPercentage()
    {
        // Each level removes 10 points before the quality multiplier. A Normal item at level 1
        // gets 1 - 0.2 = 0.8, returned as 80, and a Rare one at level 2 gets 0.7 x 0.8 = 0.56,
        // returned as 56. A quality not listed in the switch keeps the base rate.
        float successRate = 1f - ((this.level+1) * 0.1f);

        switch(this.itemQuality) 
        {
            case ItemQuality.Normal:
                break;
            case ItemQuality.Rare:
                successRate *= 0.8f;
                break;
            case ItemQuality.Epic:
                successRate *= 0.5f;
                break;
            case ItemQuality.Legend:
                successRate *= 0.2f;
                break;
        }
        return successRate * 100f;
    }

    public int GetNeedEssenceCount()
    {
        // Essence cost grows linearly with level: a Rare item at level 3 needs 3 x 3 = 9, a Normal
        // one only 3.
        int countNumber = this.level;

        switch(this.itemQuality) 
        {
            case ItemQuality.Normal:
                break;
            case ItemQuality.Rare:
                countNumber *= 3;
                break;
            case ItemQuality.Epic:
                countNumber *= 4;
                break;
            case ItemQuality.Legend:
                countNumber *= 5;
                break;
        }
        return countNumber;
    }

    public int GetNeedMeterialCount()
    {
        // Ignores level and depends on quality only, from 1 for Normal up to 4 for Legend.
        int countNumber = 1;
        
        switch(this.itemQuality) 
        {
            case ItemQuality.Normal:
                break;
            case ItemQuality.Rare:
                countNumber = 2;
                break;
            case ItemQuality.Epic:
                countNumber = 3;
                break;
            case ItemQuality.Legend:
                countNumber = 4;
                break;
        }
        return countNumber;
    }

    public int GetGainAmount(AssetType assetType)
    {
        int minNumber = 1;
        int maxNumber = 5;

        switch(this.itemQuality) 
        {
            case ItemQuality.Normal:
                break;
            case ItemQuality.Rare:
                minNumber = 10;
                maxNumber = 20;
                break;
            case ItemQuality.Epic:
                minNumber = 20;
                maxNumber = 50;
                break;
            case ItemQuality.Legend:
                minNumber = 100;
                maxNumber = 200;
                break;
        }
        
        // Integer Random.Range excludes the maximum, so a Normal item gives 1 to 4 jewels and a
        // Rare one 10 to 19. Gold uses the same bounds multiplied by DataManager.goldPerJewel,
        // again excluding the top.
        if (assetType == AssetType.Jewel)
        {
            return Random.Range(minNumber, maxNumber);
        }
        else
        {
            return Random.Range(minNumber * DataManager.goldPerJewel, maxNumber * DataManager.goldPerJewel);
        }
    }

    public int GetExtractCount()
    {
        // Extraction yield depends on quality alone: 1 for Normal, 3 for Rare, 10 for Epic and 20
        // for Legend.
        int countNumber = 1;
        
        switch(this.itemQuality) 
        {
            case ItemQuality.Normal:
                break;
            case ItemQuality.Rare:
                countNumber = 3;
                break;
            case ItemQuality.Epic:
                countNumber = 10;
                break;
            case ItemQuality.Legend:
                countNumber = 20;
                break;
        }
        
        return countNumber;
    }

    public string GetTooltip(bool increaseLevel = false)
    {
        // Consumables show their own tooltip text and equipment shows its stat lines. Any other
        // type, such as a material, gets the fixed material text.
        if (this.itemType == ItemType.Consumeable)
        {
            return Locale.Text(this.tooltip);
        }
        else if (this.itemType == ItemType.Equipment)
        {
            string st = string.Empty;

			for (int i = 0; i < statAddList.Count; i++)
			{
                // Adds a newline before every entry except the first, so the lines are joined with
                // no trailing break.
                if (i > 0)
                {
                    st += "\n";
                }

                // Factor stats show a one-decimal percentage with a multiplier of 1. Other stats
                // show a rounded whole number scaled by statValue.
                if (statAddList[i].increaseType == IncreaseType.Factor)
                {
                    // increaseLevel previews the next level: a Rare level 2 item with factor 1
                    // shows 10.0% normally and 15.0% in the preview.
                    if (increaseLevel)
                    {
                        st += string.Format("{0}: +{1:F1}%", Locale.Text(statAddList[i].statType.ToString()), GetFactorValue(statAddList[i].statFactor, increaseLevel, 1));
                    }
                    else
                    {
                    st += string.Format("{0}: +{1:F1}%", Locale.Text(statAddList[i].statType.ToString()), GetFactorValue(statAddList[i].statFactor, 1));
                    }
                }
                else
                {
                    if (increaseLevel)
                    {
                        st += string.Format("{0}: +{1}", Locale.Text(statAddList[i].statType.ToString()), GetFactorIntValue(statAddList[i].statFactor, increaseLevel, statAddList[i].statValue));
                    }
                    else
                    {
                    st += string.Format("{0}: +{1}", Locale.Text(statAddList[i].statType.ToString()), GetFactorIntValue(statAddList[i].statFactor, statAddList[i].statValue));
                    }
                }
			}

            return st;
        }

        return Locale.Text("Items upgrading material.");
    }

    public string GetCountText()
    {
        if (this.itemType == ItemType.Equipment)
        {
            // Equipment reports its level and other items their count, each followed by a
            // localized unit word.
            return string.Format("{0} {1}", this.level, Locale.Text("lv"));
        }
        else
        {
            return string.Format("{0} {1}", this.count, Locale.Text("ea"));
        }
    }

    public ItemID GetNeedStoneItemID()
    {
        // Upgrade inputs are the same fixed IDs for every item, Gem, Essence1 and Wood1, each
        // registered in ItemData.
        return ItemID.Gem;
    }
    public ItemID GetNeedEssenceItemID()
    {
        return ItemID.Essence1;
    }

    public ItemID GetNeedMaterialItemID()
    {
        return ItemID.Wood1;
    }

    public int GetCount()
    {
        // Equipment always counts as one piece, whatever its level.
        if (this.itemType == ItemType.Equipment)
        {
            return 1;
        }
        
        return this.count;
    }
    
    public int GetLevel()
    {
        // For non-equipment, count is returned in place of a level.
        if (this.itemType == ItemType.Equipment)
        {
            return this.level;
        }
        
        return this.count;
    }
    
    public int Consume(int amount)
    {   
        // Removes up to amount and returns the shortfall. With count 3, Consume(5) sets count to 0
        // and returns 2; with count 5, Consume(3) leaves 2 and returns 0. It works on count for
        // every itemType.
        if (this.count < amount)
        {
            int remain = amount - this.count;
        
            this.count = 0;
            
            return remain;
        }
        else
        {
        
            this.count = this.count - amount;
            
            return 0;
        }
    }

    public float GetFactorValue(float factor, int value = 1)
    {
        float percent = 3f;

        switch(this.itemQuality) 
        {
            case ItemQuality.Normal:
                break;
            case ItemQuality.Rare:
                percent = 5f;
                break;
            case ItemQuality.Epic:
                percent = 7f;
                break;
            case ItemQuality.Legend:
                percent = 10f;
                break;
        }
        
        // Computes level x percent x factor x value, with percent 3, 5, 7 or 10 by quality: a
        // Legend item at level 2 with factor 0.2 gives 2 x 10 x 0.2 = 4.
        return this.level * percent * factor * value;
    }
    
    public float GetFactorValue(float factor, bool increaseLevel, int value = 1)
    {
        float percent = 3f;

        switch(this.itemQuality) 
        {
            case ItemQuality.Normal:
                break;
            case ItemQuality.Rare:
                percent = 5f;
                break;
            case ItemQuality.Epic:
                percent = 7f;
                break;
            case ItemQuality.Legend:
                percent = 10f;
                break;
        }
        
        // Same as the other overload but uses level + 1. The increaseLevel flag itself is not
        // read, so passing false still gives the next-level value.
        return (this.level + 1) * percent * factor * value;
    }

    public int GetFactorIntValue(float factor, int value)
    {
        // RoundToInt turns the product into a whole stat value: a Rare level 3 item with factor 1
        // and value 10 gives 3 x 5 x 1 x 10 = 150.
        return Mathf.RoundToInt(GetFactorValue(factor,value));
    }

    public int GetFactorIntValue(float factor, bool increaseLevel, int value)
    {
        return Mathf.RoundToInt(GetFactorValue(factor, increaseLevel, value));
    }

    public void DoUpgrade()
    {
        // Level rises only while it is below maxUpgradeLevel, but the save flag is set on every
        // call, even when the level is already at its cap.
        if (CanUpgrade())
        {
            this.level++;
        }

        Singleton<DataManager>.Instance.userData.SetNeedToSave();
    }

    public bool CanUpgrade()
    {
    	// Refuses at level 5 or more, so DoUpgrade keeps levels between 1 and 5 for items that
    	// start at 1.
    	if (this.level >= maxUpgradeLevel)
        {
            return false;
        }
        
    	return true;
    }

    public int GetItemCount()
    {
        // Stackable items report count; every other item reports its level, including a
        // non-stacking consumable.
        if (canStack)
        {
            return this.count;
        }
        else
        {
            return this.level;
        }
    }

    public void IncreaseItemCount()
    {
        if (canStack)
        {
            this.count++;
        }
        else
        {
            this.level++;
        }
    }

    public bool IsMaxCount(int addCount = 0)
    {
        if (canStack)
        {
            // Uses >=, so a stack at 999 is already full with addCount 0, and a level 4 item is
            // full when asked with addCount 1.
            if (this.count + addCount >= maxStackCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (this.level + addCount >= maxUpgradeLevel)
            {
                return true;
            }
            else
            {
                return false;   
            }
        }
    }

    public void AddStat(StatAddInfo info)
    {
        this.statAddList.Add(info);
    }
    
    public bool CanEquip(CharacterData data)
    {
        // Non-equipment can never be equipped. Equipment types not tested below, such as Trinket
        // and Ring, fall through to the final true for every unit.
        if (this.itemType == ItemType.Equipment)
        {
            // Shields are judged by unitType; weapons and armour are judged by unitClass.
            if (this.equipmentType == EquipmentType.Shield)
            {
                //only Tank can equip Shield
                if (data.unitType == UnitType.Tanker)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (this.equipmentType == EquipmentType.Weapon)
            {
                // Any unit class other than Melee or Range falls to the Staff branch.
                if (data.unitClass == UnitClass.Melee)
                {
                    //only Melee class can equip sword
                    if (this.weaponType == WeaponType.Sword)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (data.unitClass == UnitClass.Range)
                {
                    //only Range class can equip Bow
                    if (this.weaponType == WeaponType.Bow)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    //anyone else can equip Staff
                    if (this.weaponType == WeaponType.Staff)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if (this.equipmentType == EquipmentType.Belt ||
                     this.equipmentType == EquipmentType.Chest ||
                     this.equipmentType == EquipmentType.Foot ||
                     this.equipmentType == EquipmentType.Glove ||
                     this.equipmentType == EquipmentType.Helmet ||
                     this.equipmentType == EquipmentType.Leg)
            {
                //Melee class can equip any armor, others only Light Equipments
                if (data.unitClass == UnitClass.Melee)
                {
                    return true;
                }
                else
                {
                    // Non-Melee units may wear these armour types only when itemClass is Light;
                    // every armour entry shown in ItemData is Light.
                    if (this.itemClass == ItemClass.Light)
                    {
                        return true;
                    }
                    else
                    {
                       return false;
                    }
                }
            }
                
            //if not case, equipment's itemClass is ItemClass.None. so everybody can equip it.
            return true;
        }
        else
        {
            return false;
        }
    }
}
