/*
 * Combines static game rules with one instance's player state. The static methods turn a level or
 * stage into stat values, caps, gold and jewel prices, and combine a hero's upgrades, worn items
 * and clear bonus into its final stats. LoadData has to run first, as GameManager.Start does: it
 * decrypts the JSON save from PlayerPrefs or makes a new player, rebuilds the hero table from four
 * parallel arrays and sets userData, which nearly every instance method reads. SaveToPrefab writes
 * it back the same way, and asset changes reach the asset labels only once GameManager reports
 * loadDataComplete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

// The player's data and the game's rules: stats and costs by level, assets, heroes, slots, skills, spawn counts, saving.
public class DataManager : Singleton<DataManager>
{
    /// <summary>
    /// Read from the device once, when the class is first used.
    /// </summary>
    public static SystemLanguage language = Application.systemLanguage;

    /// <summary>
    /// Gold that one jewel buys, used by GetJewelAmountByAsset.
    /// </summary>
    public const int goldPerJewel = 10;
    public const int AD_SHOW_DELAY_TIME = 1800;

    /// <summary>
    /// PlayerPrefs key of the encrypted JSON save.
    /// </summary>
    const string SAVE_KEY = "UserData";
    const int START_GOLD = 300;
    const int START_JEWEL = 100;
    /// <summary>
    /// Hearts of a new player, also reported by GetMaxHeartCount.
    /// </summary>
    const int MAX_HEART = 5;
    const int JEWEL_PER_HEART = 20;
    const int RESTART_COUNT = 10;
    /// <summary>
    /// Cap of GetToSpawnEnemyCount, first reached at stage 36.
    /// </summary>
    const int MAX_ENEMY_COUNT = 8;

    // The hireable heroes: Locale name, unit, class, type. The first one is a new player's hero.
    static readonly string[] heroNames = { "Duran", "Klein", "Kaishu", "Margar", "Leucine", "Eascal", "Jaycle", "Martin",
        "Kai", "Crobie", "Case", "Terrsmith", "Torenc",
        "Barrtom", "Telon", "Milen", "Syuiki", "Rara", "Liseulei", "Christine" };
    /// <summary>
    /// The four hero arrays are read by the same index, 20 entries each, so a hero is added or
    /// moved in all four at once.
    /// </summary>
    static readonly UnitID[] heroUnitIDs = { UnitID.Knight, UnitID.Spearman, UnitID.Fencer, UnitID.Steelclad, UnitID.Champion, UnitID.Avenger, UnitID.Captain, UnitID.Highlord,
        UnitID.ARCHER, UnitID.Bowman, UnitID.Elfranger, UnitID.Marksman, UnitID.Ranger,
        UnitID.Druid, UnitID.Necromancer, UnitID.Whitemage, UnitID.Shaman, UnitID.Sylph, UnitID.Sorceress, UnitID.Enchantress };
    static readonly UnitClass[] heroClasses = { UnitClass.Melee, UnitClass.Melee, UnitClass.Melee, UnitClass.Melee, UnitClass.Melee, UnitClass.Melee, UnitClass.Melee, UnitClass.Melee,
        UnitClass.Range, UnitClass.Range, UnitClass.Range, UnitClass.Range, UnitClass.Range,
        UnitClass.Mage, UnitClass.Mage, UnitClass.Mage, UnitClass.Mage, UnitClass.Mage, UnitClass.Mage, UnitClass.Mage };
    static readonly UnitType[] heroTypes = { UnitType.Dealer, UnitType.Dealer, UnitType.Dealer, UnitType.Tanker, UnitType.Tanker, UnitType.Dealer, UnitType.Tanker, UnitType.Dealer,
        UnitType.Dealer, UnitType.Dealer, UnitType.Dealer, UnitType.Dealer, UnitType.Dealer,
        UnitType.Buffer, UnitType.DarkMageDealer, UnitType.Healer, UnitType.Buffer, UnitType.Healer, UnitType.DarkMageDealer, UnitType.Buffer };

    /// <summary>
    /// IncludeFields lets System.Text.Json write and read public fields, which CharacterData's
    /// saved state is made of; fields marked JsonIgnore stay out.
    /// </summary>
    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    /// <summary>
    /// Null until LoadData runs.
    /// </summary>
    public UserData userData;
    /// <summary>
    /// Cleared by every LoadData; GetOpponentCharacterData and GetToSpawnOpponentCount treat null
    /// as no opponent.
    /// </summary>
    public UserData opponentUserData;
    /// <summary>
    /// Copied into userData by SaveToPrefab and read back by LoadData.
    /// </summary>
    public bool musicOn = true;
    public bool soundOn = true;

    //================ rules ================//

    // A stat at an upgrade level (level 1 = no upgrade); also the stats of a stage's enemies (level = stage).
    public static int GetLevelValue(StatType statType, int level)
    {
        // Attack level 3 gives 5 + 2 x 2 = 9, Vitility level 3 gives 70, Defence level 3 gives 3.
        switch (statType)
        {
            case StatType.Attack:
            case StatType.SpellPower:
                return 5 + 2 * (level - 1);
            case StatType.Vitility:
                return 50 + 10 * (level - 1);
            case StatType.Defence:
            case StatType.Regen:
                return 1 + (level - 1);
        }

        // Percent stats end here rounded, e.g. Critical level 3 is 6. Every StatType must fall in
        // one of the two switches, since the fallbacks of GetLevelValue and GetLevelValueFloat
        // call each other.
        return Mathf.RoundToInt(GetLevelValueFloat(statType, level));
    }

    // Evade, Critical, Haste and Cooltime are percents up to GetMaxValue.
    public static float GetLevelValueFloat(StatType statType, int level)
    {
        switch (statType)
        {
            case StatType.Evade:
                // Evade reaches its cap of 50 at level 99, Critical at level 91; Haste reaches 100
                // at level 101.
                return Mathf.Min(1f + 0.5f * (level - 1), GetMaxValue(statType));
            case StatType.Critical:
                return Mathf.Min(5f + 0.5f * (level - 1), GetMaxValue(statType));
            case StatType.Haste:
            case StatType.Cooltime:
                return Mathf.Min(1f * (level - 1), GetMaxValue(statType));
        }

        return GetLevelValue(statType, level);
    }

    public static float GetMaxValue(StatType statType)
    {
        switch (statType)
        {
            case StatType.Evade:
            case StatType.Critical:
            case StatType.Cooltime:
                return 50f;
            case StatType.Haste:
                return 100f;
        }

        // Flat stats have no cap.
        return float.MaxValue;
    }

    static bool IsPercentStat(StatType statType)
    {
        return statType == StatType.Evade || statType == StatType.Critical || statType == StatType.Haste || statType == StatType.Cooltime;
    }

    // Gold for the upgrade from this level to the next.
    public static int GetNeedAssetAmount(StatType statType, int level)
    {
        // Attack level 3 costs 300 gold, Critical level 3 costs 450.
        return (IsPercentStat(statType) ? 150 : 100) * level;
    }

    // Percent (Factor) and flat (Add) of the hero's equipped items for a stat.
    static void GetItemStat(StatType statType, CharacterData charData, out float factor, out int add)
    {
        // Sums over every worn item and each of its entries for the stat: Factor entries add
        // percent points through GetFactorValue, all other entries add flat values through
        // GetFactorIntValue. Empty places are skipped.
        factor = 0f;
        add = 0;
        for (int i = 0; i < charData.itemInfo.Length; i++)
        {
            ItemInfo item = charData.itemInfo[i];
            if (item == null || item.itemID == ItemID.None)
            {
                continue;
            }

            for (int j = 0; j < item.statAddList.Count; j++)
            {
                StatAddInfo info = item.statAddList[j];
                if (info.statType != statType)
                {
                    continue;
                }

                if (info.increaseType == IncreaseType.Factor)
                {
                    factor += item.GetFactorValue(info.statFactor);
                }
                else
                {
                    add += item.GetFactorIntValue(info.statFactor, info.statValue);
                }
            }
        }
    }

    // A hero's stat: its upgrade level, with applyBonus the equipped items and the stage clear bonus
    // (attack or spell power +bonus, a tanker's vitality +2 x bonus, as UpgradeButton shows).
    public static int GetStatValue(StatType statType, CharacterData charData, bool applyBonus = true)
    {
        // +1 because upgrade level 0 is GetLevelValue's level 1.
        int value = GetLevelValue(statType, charData.GetUpgradeLevel(statType) + 1);
        if (!applyBonus)
        {
            return value;
        }

        float factor;
        int add;
        GetItemStat(statType, charData, out factor, out add);
        // Item percents scale the upgrade value before flat items and the clear bonus are added: 9
        // attack with +20% and +3 gives round(10.8) + 3 = 14.
        value = Mathf.RoundToInt(value * (1f + factor / 100f)) + add;

        // A tanker never gets the bonus on attack or spell power; any other type gets it on both.
        if (charData.unitType == UnitType.Tanker)
        {
            if (statType == StatType.Vitility)
            {
                value += charData.bonusAttackPower * 2;
            }
        }
        else if (statType == StatType.Attack || statType == StatType.SpellPower)
        {
            value += charData.bonusAttackPower;
        }

        return value;
    }

    public static float GetStatValueFloat(StatType statType, CharacterData charData, bool applyBonus = true)
    {
        float value = GetLevelValueFloat(statType, charData.GetUpgradeLevel(statType) + 1);
        if (!applyBonus)
        {
            return value;
        }

        float factor;
        int add;
        GetItemStat(statType, charData, out factor, out add);

        // For percent stats both item kinds add percent points directly, the clear bonus is not
        // applied, and the total is capped: Critical 6 with +50 from items gives 50.
        return Mathf.Min(value + factor + add, GetMaxValue(statType));
    }

    // Jewels that buy the missing gold or hearts.
    public static int GetJewelAmountByAsset(AssetType assetType, int amount)
    {
        if (assetType == AssetType.Gold)
        {
            // Rounded up: 25 missing gold costs 3 jewels. Jewels and any other asset cost their
            // own amount.
            return Mathf.CeilToInt(amount / (float)goldPerJewel);
        }
        else if (assetType == AssetType.Heart)
        {
            // Two hearts cost 40 jewels.
            return amount * JEWEL_PER_HEART;
        }

        return amount;
    }

    // Reviving is free in the first ten stages, then 10 jewels more every ten stages.
    public static int GetNeedToReviveJewel()
    {
        // Stage 25 gives (24 / 10) x 10 = 20 jewels; stage 10 still gives 0.
        return Mathf.Max(0, (Instance.userData.stage - 1) / 10) * 10;
    }

    public static int GetNeedToRestartHeart()
    {
        return 1;
    }

    // Seconds the game over popup counts down before the automatic restart or revive.
    public static int GetRestartCount()
    {
        return RESTART_COUNT;
    }

    //================ saving ================//

    // The saved player, or a new one: one open slot holding the first hero, starting gold, jewels and hearts.
    public void LoadData()
    {
        // Locale goes first, since CharacterData.Init in the hero table reads Locale.Text.
        Locale.Init();

        UserData data = null;
        // A missing key reads as an empty string, which counts as no save.
        string saved = PlayerPrefs.GetString(SAVE_KEY);
        if (!string.IsNullOrEmpty(saved))
        {
            try
            {
                // A save that fails to decrypt or parse is logged and the player starts as new;
                // the next SaveToPrefab overwrites it.
                data = JsonSerializer.Deserialize<UserData>(Encryption.DecryptIt(saved), jsonOptions);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        bool isNew = data == null;
        if (isNew)
        {
            data = new UserData();
            data.gold = START_GOLD;
            data.jewel = START_JEWEL;
            data.heart = MAX_HEART;
        }

        // Rebuilt so the list holds every table hero in table order, with saved progress kept,
        // before data.Init.
        data.characterDataList = CreateCharacterTable(data.characterDataList);
        data.Init();

        if (isNew)
        {
            // Only for a new player: slot 0 opens with the first table hero, which is marked
            // bought so GetCharacterData for that slot finds it.
            data.slotDataList[0].SetOpen(true);
            data.slotDataList[0].SetAllocateUnitID(heroUnitIDs[0]);
            data.characterDataList[0].purchased = true;
        }

        userData = data;
        opponentUserData = null;
        musicOn = data.musicOn;
        soundOn = data.soundOn;
    }

    // Every hero of the table, with what was saved for it.
    List<CharacterData> CreateCharacterTable(List<CharacterData> savedList)
    {
        List<CharacterData> list = new List<CharacterData>();
        for (int i = 0; i < heroUnitIDs.Length; i++)
        {
            CharacterData data = null;
            // Matched by unitID; the first saved entry wins, and saved heroes whose unitID is not
            // in the table are dropped.
            for (int j = 0; j < savedList.Count; j++)
            {
                if (savedList[j].unitID == heroUnitIDs[i])
                {
                    data = savedList[j];
                    break;
                }
            }

            if (data == null)
            {
                data = new CharacterData();
            }

            // The table's name key, class and type are set on every load, saved or new.
            data.SetInfo(heroUnitIDs[i], heroNames[i], heroClasses[i], heroTypes[i]);
            data.Init();
            list.Add(data);
        }

        return list;
    }

    // The bag on screen once the game runs; before that the loaded one is kept.
    static bool IsGameLoaded()
    {
        // Searches the scene on every call.
        GameManager gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();

        return gameManager != null && gameManager.loadDataComplete;
    }

    public void SaveToPrefab()
    {
        if (userData == null)
        {
            return;
        }

        userData.musicOn = musicOn;
        userData.soundOn = soundOn;
        userData.PrepareSave(IsGameLoaded() ? SingletonMono<Inventory>.Instance.GetEncodeData() : null);

        string json = JsonSerializer.Serialize(userData, jsonOptions);
        // The JSON is encrypted and stored under SAVE_KEY, and PlayerPrefs.Save writes it out at
        // once.
        PlayerPrefs.SetString(SAVE_KEY, Encryption.EncryptIt(json));
        PlayerPrefs.Save();
    }

    //================ assets ================//

    public int GetAsset(AssetType assetType)
    {
        if (assetType == AssetType.Gold)
        {
            return userData.gold;
        }
        else if (assetType == AssetType.Jewel)
        {
            return userData.jewel;
        }

        // Heart and any other type read the hearts.
        return userData.heart;
    }

    void SetAsset(AssetType assetType, int amount)
    {
        if (assetType == AssetType.Gold)
        {
            userData.gold = amount;
        }
        else if (assetType == AssetType.Jewel)
        {
            userData.jewel = amount;
        }
        else
        {
            // Heart and any other type write the hearts; each change refreshes the labels.
            userData.heart = amount;
        }

        UpdateAssetView();
    }

    // The asset labels follow every change once the game runs.
    public void UpdateAssetView()
    {
        if (IsGameLoaded())
        {
            SingletonMono<UIManager>.Instance.UpdateAssetText();
        }
    }

    public void IncreaseAsset(AssetType assetType, int amount, AssetGainReason reason)
    {
        // No cap here; a negative amount lowers the asset.
        SetAsset(assetType, GetAsset(assetType) + amount);
    }

    public bool IsConsumeableAsset(AssetType assetType, int amount)
    {
        // A negative amount is never consumable, so ConsumeAsset cannot raise an asset.
        return amount >= 0 && GetAsset(assetType) >= amount;
    }

    // Refused (false, nothing changes) when there is not enough.
    public bool ConsumeAsset(AssetType assetType, int amount)
    {
        // With 50 jewels, asking for 60 returns false and leaves 50.
        if (!IsConsumeableAsset(assetType, amount))
        {
            return false;
        }

        SetAsset(assetType, GetAsset(assetType) - amount);

        return true;
    }

    public int GetMaxHeartCount()
    {
        return MAX_HEART;
    }

    public bool IsAutoRestart()
    {
        return userData.autoRestart;
    }

    public void SetAutoRestart()
    {
        // Each call flips the flag, as SetAutoRevive does.
        userData.autoRestart = !userData.autoRestart;
    }

    public bool IsAutoRevive()
    {
        return userData.autoRevive;
    }

    public void SetAutoRevive()
    {
        userData.autoRevive = !userData.autoRevive;
    }

    //================ heroes and slots ================//

    public List<CharacterData> GetCharacterDataList()
    {
        return userData.characterDataList;
    }

    public List<CharacterData> GetPurchasedCharacterList()
    {
        // A new list each call, in table order.
        List<CharacterData> list = new List<CharacterData>();
        for (int i = 0; i < userData.characterDataList.Count; i++)
        {
            if (userData.characterDataList[i].purchased)
            {
                list.Add(userData.characterDataList[i]);
            }
        }

        return list;
    }

    public CharacterData GetCharacterData(UnitID unitID, bool purchasedOnly = false)
    {
        CharacterData data = userData.GetCharacterData(unitID);
        // Null for an id outside the table, or with purchasedOnly for a hero not bought.
        if (data == null || (purchasedOnly && !data.purchased))
        {
            return null;
        }

        return data;
    }

    // The hero in a slot, null when the slot is closed or empty.
    public CharacterData GetCharacterData(int slotIndex)
    {
        // Indexes outside the slot list and closed slots give null rather than throwing.
        if (slotIndex < 0 || slotIndex >= userData.slotDataList.Count || !userData.slotDataList[slotIndex].isOpen)
        {
            return null;
        }

        return GetCharacterData(userData.slotDataList[slotIndex].allocatedUnitID, true);
    }

    // The hero of the selected character button.
    public CharacterData GetCharacterData()
    {
        // Searches the scene; until UIManager has character buttons the first filled slot stands
        // in, and with no filled slot the -1 index gives null.
        UIManager uiManager = UnityEngine.Object.FindObjectOfType<UIManager>();
        if (uiManager != null && uiManager.characterButtons.Count > 0)
        {
            return GetCharacterData(uiManager.GetSelectedCharacterButtonIndex());
        }

        return GetCharacterData(GetNonEmptySlotIndex());
    }

    public CharacterData GetSelectedCharacterData()
    {
        return GetCharacterData();
    }

    // With safe, an index outside the slots gives a closed empty slot.
    public SlotData GetCharacterSlotData(int index, bool safe = false)
    {
        return userData.GetSlotData(index, safe);
    }

    public int GetNonEmptySlotIndex()
    {
        // First open slot holding a unit, -1 when every slot is closed or empty.
        for (int i = 0; i < userData.slotDataList.Count; i++)
        {
            if (userData.slotDataList[i].isOpen && userData.slotDataList[i].allocatedUnitID != UnitID.NONE)
            {
                return i;
            }
        }

        return -1;
    }

    public int GetSlotUnitCount()
    {
        return userData.GetSlotUnitCount();
    }

    public bool CheckAllSlotEmpty()
    {
        return GetSlotUnitCount() == 0;
    }

    public int GetToSpawnAllyCount()
    {
        // One ally spawns per filled slot.
        return GetSlotUnitCount();
    }

    // One enemy more every five stages.
    public int GetToSpawnEnemyCount()
    {
        // Stages 1 to 5 spawn 1 enemy, stage 12 spawns 3, and from stage 36 on the cap of 8 holds.
        return Mathf.Min(1 + (userData.stage - 1) / 5, MAX_ENEMY_COUNT);
    }

    // An ally (or a PvP opponent's unit) takes the stats of its hero again.
    public void UpdateUnitData(Unit unit, bool isAlly)
    {
        // Allies need a bought hero of the player, enemies come from opponentUserData; with no
        // hero found the unit keeps its data.
        CharacterData data = isAlly ? GetCharacterData(unit.unitID, true) : GetOpponentCharacterData(unit.unitID);
        if (data == null)
        {
            return;
        }

        if (isAlly)
        {
            // Only an ally is linked back to its CharacterData.
            data.allocatedUnit = unit;
        }

        unit.SetUnitData();
    }

    //================ upgrades and skills of the selected hero ================//

    public int GetUpgradeLevel(int statIndex)
    {
        CharacterData data = GetCharacterData();

        // 0 when no hero is selected.
        return data == null ? 0 : data.GetUpgradeLevel((StatType)statIndex);
    }

    public void IncreaseUpgradeLevel(StatType statType)
    {
        CharacterData data = GetCharacterData();
        if (data != null)
        {
            data.IncreaseUpgradeLevel(statType);
        }
    }

    public List<SkillDataInfo> GetSelectedCharacterSkillList()
    {
        CharacterData data = GetCharacterData();

        return data == null ? null : data.skillDataList;
    }

    // A hero's skill was cast: its SkillDataInfo cools down again; a skill without one resets itself.
    public void UseSkill(Unit unit, Skill skill, bool isAlly = true)
    {
        CharacterData data = isAlly ? GetCharacterData(unit.unitID, true) : GetOpponentCharacterData(unit.unitID);
        if (data != null)
        {
            // The first SkillDataInfo with the cast skill's type handles the cooldown, and the
            // method returns.
            for (int i = 0; i < data.skillDataList.Count; i++)
            {
                if (data.skillDataList[i].skillType == skill.skillType)
                {
                    data.skillDataList[i].UseSkill();
                    return;
                }
            }
        }

        // Reached with no hero or no matching SkillDataInfo: the Skill itself is made not ready
        // and its cooldown sum starts from 0.
        skill.readyToUse = false;
        skill.sumCoolTime = 0;
    }

    //================ PvP ================//

    public SlotData GetOpponentSlotData(int index, bool safe = false)
    {
        return opponentUserData.GetSlotData(index, safe);
    }

    public CharacterData GetOpponentCharacterData(UnitID unitID)
    {
        // Null while there is no opponent data.
        return opponentUserData == null ? null : opponentUserData.GetCharacterData(unitID);
    }

    public int GetToSpawnOpponentCount()
    {
        return opponentUserData == null ? 0 : opponentUserData.GetSlotUnitCount();
    }

    public int GetMaxPvPUnitCount(PvPType pvpType)
    {
        // PVP5 allows 5 units, every other type 10; GameManager pays twice this in jewels for a
        // win, so 10 or 20.
        return pvpType == PvPType.PVP5 ? 5 : 10;
    }

    // Heroes needed in the slots to search a match.
    public int GetNeedPvPUnitCount(PvPType pvpType)
    {
        // PVP5 needs 4, every other type 6.
        return pvpType == PvPType.PVP5 ? 4 : 6;
    }
}
