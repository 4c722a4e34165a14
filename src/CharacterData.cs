/*
 * Keeps one hero in two halves: fields without JsonIgnore are what gets serialized, and the
 * JsonIgnore ones are rebuilt on every load. DataManager.CreateCharacterTable calls SetInfo and
 * then Init, because unitNameKey, unitClass and unitType are not saved and Init reads them. Init
 * resets the equipment places and refills them from charInventoryDataList, then builds
 * skillDataList from SkillManager with the saved skill levels. PrepareSave goes the other way,
 * copying skill levels and worn items into the saved lists before serialization.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json.Serialization;

// One hero of the table: what is saved (purchase, bonus, upgrades, skill levels, equipment)
// and what is built at start from the table and Locale (names, portrait, skills, items).
[System.Serializable]
public class CharacterData
{
    static readonly int STAT_COUNT = System.Enum.GetValues(typeof(StatType)).Length;

    public UnitID unitID;
    public bool purchased;
    public int bonusAttackPower;
    /// <summary>
    /// 0 means not upgraded; DataManager.GetStatValue adds 1 because GetLevelValue treats level 1
    /// as the base.
    /// </summary>
    public int[] upgradeLevels = new int[STAT_COUNT];
    /// <summary>
    /// Saved skill levels by position in SkillManager's list for this class and type; refreshed
    /// only by PrepareSave.
    /// </summary>
    public List<int> skillLevels = new List<int>();
    /// <summary>
    /// Saved worn items; count holds the item's GetLevel and goes back through SetCount in Init.
    /// </summary>
    public List<CharInventoryData> charInventoryDataList = new List<CharInventoryData>();

    [JsonIgnore] public string unitNameKey;
    [JsonIgnore] public string unitName;
    [JsonIgnore] public string unitClassName;
    [JsonIgnore] public string unitTypeName;
    [JsonIgnore] public string unitPortrait;
    [JsonIgnore] public string unitIcon1;
    [JsonIgnore] public string unitIcon2;
    [JsonIgnore] public UnitClass unitClass;
    [JsonIgnore] public UnitType unitType;
    [JsonIgnore] public Unit allocatedUnit;
    // equipped items, itemInfo[(int)equipmentType - 1]; an empty place holds an ItemInfo of ItemID.None
    [JsonIgnore] public ItemInfo[] itemInfo = new ItemInfo[System.Enum.GetValues(typeof(EquipmentType)).Length - 1];
    [JsonIgnore] public List<SkillDataInfo> skillDataList = new List<SkillDataInfo>();

    public CharacterData()
    {
    }

    /// <summary>
    /// Sets the table identity, and must run before Init on every load, since of these only unitID
    /// is saved.
    /// </summary>
    public void SetInfo(UnitID unitID, string nameKey, UnitClass unitClass, UnitType unitType)
    {
        this.unitID = unitID;
        this.unitNameKey = nameKey;
        this.unitClass = unitClass;
        this.unitType = unitType;
    }

    // Names, icons, equipment and skills from the saved fields.
    public void Init()
    {
        unitName = Locale.Text(unitNameKey);
        unitClassName = Locale.Text(GetClassKey());
        unitTypeName = Locale.Text(GetTypeKey());
        // For example unitID Knight gives portrait_Knight, and class Range gives icon_archer.
        unitPortrait = "portrait_" + unitID;
        unitIcon1 = "icon_" + GetClassKey().ToLower();
        unitIcon2 = "icon_" + GetTypeKey().ToLower();

        // A save made with fewer stats keeps its levels and the added stats start at 0;
        // Array.Resize also creates the array when it is null.
        if (upgradeLevels == null || upgradeLevels.Length < STAT_COUNT)
        {
            System.Array.Resize(ref upgradeLevels, STAT_COUNT);
        }

        // Every place is reset first, so places with no saved item hold an empty ItemInfo and a
        // second Init keeps no stale item.
        for (int i = 0; i < itemInfo.Length; i++)
        {
            itemInfo[i] = new ItemInfo();
        }

        for (int i = 0; i < charInventoryDataList.Count; i++)
        {
            ItemInfo item = Singleton<ItemData>.Instance.GetItem(charInventoryDataList[i].itemID);
            // Unknown ids and items that are not worn are dropped; two saved items of one
            // equipment type leave the later one on its place.
            if (item != null && item.equipmentType != EquipmentType.None)
            {
                item.SetCount(charInventoryDataList[i].count);
                itemInfo[(int)item.equipmentType - 1] = item;
            }
        }

        InitSkills();
    }

    void InitSkills()
    {
        skillDataList.Clear();

        // SkillManager keeps the melee skills under UnitClass.None
        List<SkillType> types = SkillManager.GetSkillList(unitClass == UnitClass.Melee ? UnitClass.None : unitClass, unitType);
        for (int i = 0; i < types.Count; i++)
        {
            SkillDataInfo info = new SkillDataInfo();
            info.skillType = types[i];
            // Two saved levels and three skills give the third skill level 0.
            info.level = i < skillLevels.Count ? skillLevels[i] : 0;
            info.SetCharData(this);
            info.UpdateSkillDetailInfo();
            skillDataList.Add(info);
        }
    }

    // Skill levels and equipment back into the saved fields.
    public void PrepareSave()
    {
        skillLevels.Clear();
        for (int i = 0; i < skillDataList.Count; i++)
        {
            skillLevels.Add(skillDataList[i].level);
        }

        charInventoryDataList.Clear();
        for (int i = 0; i < itemInfo.Length; i++)
        {
            if (itemInfo[i] == null || itemInfo[i].itemID == ItemID.None)
            {
                continue;
            }

            CharInventoryData data = new CharInventoryData();
            data.itemID = itemInfo[i].itemID;
            data.count = itemInfo[i].GetLevel();
            charInventoryDataList.Add(data);
        }
    }

    /// <summary>
    /// Melee and any class other than Mage or Range fall back to Warrior.
    /// </summary>
    string GetClassKey()
    {
        if (unitClass == UnitClass.Mage)
        {
            return "Mage";
        }
        else if (unitClass == UnitClass.Range)
        {
            return "Archer";
        }

        return "Warrior";
    }

    string GetTypeKey()
    {
        // Dealer, DarkMageDealer and any other type share the Dealer key.
        if (unitType == UnitType.Tanker || unitType == UnitType.Healer || unitType == UnitType.Buffer)
        {
            return unitType.ToString();
        }

        return "Dealer";
    }

    // Puts the item on its place and returns the one it replaces.
    public ItemInfo SetItem(ItemInfo item, EquipmentType equipmentType)
    {
        // The type must be a worn one, since None gives index -1; Shield gives index 1.
        int index = (int)equipmentType - 1;
        ItemInfo oldItem = itemInfo[index];
        itemInfo[index] = item;

        // Never null, so callers can read itemID of the result even when the place was unset.
        return oldItem != null ? oldItem : new ItemInfo();
    }

    public int GetUpgradeLevel(StatType statType)
    {
        return upgradeLevels[(int)statType];
    }

    public void IncreaseUpgradeLevel(StatType statType)
    {
        upgradeLevels[(int)statType]++;
    }

    public bool IsAllocatedSlot()
    {
        return Singleton<DataManager>.Instance.userData.GetSlotIndex(unitID) != -1;
    }

    // Power, defence, regen, a tenth of the HP and a fifth of the percents, with items and bonus.
    public int GetBattlePower()
    {
        // Mages count SpellPower instead of Attack. A new melee dealer without items or bonus:
        // attack 5, defence 1, regen 1, vitality 50 / 10 = 5 (the division truncates), percents 1
        // + 5 + 0 + 0 = 6, and 6 / 5 rounds to 1, so 13.
        StatType power = unitClass == UnitClass.Mage ? StatType.SpellPower : StatType.Attack;
        int value = DataManager.GetStatValue(power, this, true) + DataManager.GetStatValue(StatType.Defence, this, true)
            + DataManager.GetStatValue(StatType.Regen, this, true) + DataManager.GetStatValue(StatType.Vitility, this, true) / 10;
        float percent = DataManager.GetStatValueFloat(StatType.Evade, this) + DataManager.GetStatValueFloat(StatType.Critical, this)
            + DataManager.GetStatValueFloat(StatType.Haste, this) + DataManager.GetStatValueFloat(StatType.Cooltime, this);

        return value + Mathf.RoundToInt(percent / 5f);
    }

    public string GetBattlePowerString()
    {
        return GetBattlePower().ToString("n0");
    }

    public string GetTotalBattlePowerString()
    {
        return GetBattlePower().ToString("n0");
    }

    public string GetBonusBattlePowerString()
    {
        return bonusAttackPower.ToString("n0");
    }
}
