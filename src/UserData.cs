/*
 * Holds one player's saved state (or an opponent's) and the rules derived from it: slots, heroes,
 * bag, PvP record and cooldown, store buffs, the daily reward date and the restart stage. The
 * JsonIgnore fields are left out of System.Text.Json serialization and rebuilt at run time. Init
 * pads the slots and PvP arrays and turns gameInventoryList into ItemInfo objects; PrepareSave
 * goes the other way before a save. Changes call SetNeedToSave, which saves only when this
 * instance is DataManager's current userData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Serialization;

// The saved player (or a PvP opponent): assets, stage, slots, heroes, bag, PvP records, store buffs and the daily things.
[Serializable]
public class UserData
{
    const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss"; // Util.Now's format
    /// <summary>
    /// The PvP cooldown value handed to Util.IsOverTime and Util.GetDiffTime.
    /// </summary>
    const int PVP_DELAY_TIME = 600;
    const int REVIEW_REWARD = 100;
    /// <summary>
    /// The size of the stage block that GetRestartStage rounds down to.
    /// </summary>
    const int RESTART_STAGE_STEP = 10;
    /// <summary>
    /// Computed once from PvPType (2 members); pvpWin and pvpLoose hold one count per type.
    /// </summary>
    static readonly int PVP_TYPE_COUNT = Enum.GetValues(typeof(PvPType)).Length;

    public string userName = "Player";
    public int gold;
    public int jewel;
    public int heart;
    public int stage = 1;
    public List<SlotData> slotDataList = new List<SlotData>();
    public List<CharacterData> characterDataList = new List<CharacterData>();
    public List<GameInventoryData> gameInventoryList = new List<GameInventoryData>();
    public int expandInventoryRow;
    public int[] pvpWin = new int[PVP_TYPE_COUNT];
    public int[] pvpLoose = new int[PVP_TYPE_COUNT];
    public string lastPvPDate = string.Empty;
    public List<StoreItem> storeItemList = new List<StoreItem>();
    public int gift;
    public bool reviewed;
    public string rewardDate = string.Empty;
    public bool autoRestart;
    public bool autoRevive;
    public bool musicOn = true;
    public bool soundOn = true;

    // the bag as ItemInfo, for Inventory.Init
    [JsonIgnore] public List<ItemInfo> gameInventoryDataList = new List<ItemInfo>();
    [JsonIgnore] public int gameInventoryColCount = 5;
    [JsonIgnore] public bool loadPortrait;

    public UserData()
    {
    }

    // Slots up to Global.MAX_CHARACTER_SLOT and the bag's items from what was saved.
    public void Init()
    {
        // A save holding fewer than ten slots is padded with default SlotData; a longer list is
        // kept as it is.
        while (slotDataList.Count < Global.MAX_CHARACTER_SLOT)
        {
            slotDataList.Add(new SlotData());
        }

        // Array.Resize on null creates a zeroed array, and growing a shorter one keeps its counts
        // and adds zeros.
        if (pvpWin == null || pvpWin.Length < PVP_TYPE_COUNT)
        {
            Array.Resize(ref pvpWin, PVP_TYPE_COUNT);
        }

        if (pvpLoose == null || pvpLoose.Length < PVP_TYPE_COUNT)
        {
            Array.Resize(ref pvpLoose, PVP_TYPE_COUNT);
        }

        // Cleared first so a second Init doesn't duplicate the bag. Ids that ItemData can't
        // resolve are dropped.
        gameInventoryDataList.Clear();
        for (int i = 0; i < gameInventoryList.Count; i++)
        {
            ItemInfo item = Singleton<ItemData>.Instance.GetItem(gameInventoryList[i].itemID);
            if (item != null)
            {
                item.SetCount(gameInventoryList[i].count);
                gameInventoryDataList.Add(item);
            }
        }
    }

    // The saved lists from the heroes and the bag (Inventory.GetEncodeData: "id,level," per item; null keeps the loaded bag).
    public void PrepareSave(string inventoryEncodeData)
    {
        for (int i = 0; i < characterDataList.Count; i++)
        {
            characterDataList[i].PrepareSave();
        }

        gameInventoryList.Clear();
        if (inventoryEncodeData == null)
        {
            for (int i = 0; i < gameInventoryDataList.Count; i++)
            {
                AddGameInventoryData(gameInventoryDataList[i].itemID, gameInventoryDataList[i].GetLevel());
            }

            return;
        }

        // Values come in pairs. "15,2,18,1," splits into five pieces, the last one empty, and the
        // i + 1 bound reads (Sword1, 2) and (Sheld1, 1) while skipping the trailing piece.
        // int.Parse throws on text that isn't a number.
        string[] values = inventoryEncodeData.Split(',');
        for (int i = 0; i + 1 < values.Length; i += 2)
        {
            AddGameInventoryData((ItemID)int.Parse(values[i]), int.Parse(values[i + 1]));
        }
    }

    void AddGameInventoryData(ItemID itemID, int count)
    {
        GameInventoryData data = new GameInventoryData();
        data.itemID = itemID;
        data.count = count;
        // slotIndex is the position in the rebuilt list, so bag slots are renumbered from 0 on
        // every save.
        data.slotIndex = gameInventoryList.Count;
        gameInventoryList.Add(data);
    }

    bool IsPlayer()
    {
        // A reference comparison, so an opponent's UserData is never treated as the player.
        return Singleton<DataManager>.Instance.userData == this;
    }

    public void SetNeedToSave()
    {
        if (IsPlayer())
        {
            Singleton<DataManager>.Instance.SaveToPrefab();
        }
    }

    // Heroes, upgrades or items changed.
    public void UpdateData()
    {
        SetNeedToSave();
    }

    public SlotData GetSlotData(int index, bool safe)
    {
        // With safe set, an out-of-range index gets a fresh SlotData that isn't stored. Without
        // it, the list indexer throws ArgumentOutOfRangeException.
        if (safe && (index < 0 || index >= slotDataList.Count))
        {
            return new SlotData();
        }

        return slotDataList[index];
    }

    public int GetSlotIndex(UnitID unitID)
    {
        for (int i = 0; i < slotDataList.Count; i++)
        {
            // Only open slots are searched; -1 means the unit isn't in any open slot.
            if (slotDataList[i].isOpen && slotDataList[i].allocatedUnitID == unitID)
            {
                return i;
            }
        }

        return -1;
    }

    public int GetSlotUnitCount()
    {
        int count = 0;
        for (int i = 0; i < slotDataList.Count; i++)
        {
            if (slotDataList[i].isOpen && slotDataList[i].allocatedUnitID != UnitID.NONE)
            {
                count++;
            }
        }

        return count;
    }

    public CharacterData GetCharacterData(UnitID unitID)
    {
        for (int i = 0; i < characterDataList.Count; i++)
        {
            if (characterDataList[i].unitID == unitID)
            {
                return characterDataList[i];
            }
        }

        return null;
    }

    // The team's power: the heroes in the slots.
    public int GetTotalBattlePower()
    {
        int power = 0;
        for (int i = 0; i < slotDataList.Count; i++)
        {
            // Closed slots add nothing, and neither do slots whose unit has no CharacterData.
            CharacterData data = slotDataList[i].isOpen ? GetCharacterData(slotDataList[i].allocatedUnitID) : null;
            if (data != null)
            {
                power += data.GetBattlePower();
            }
        }

        return power;
    }

    // A game over starts again from the first stage of the current ten.
    public int GetRestartStage()
    {
        // Integer division rounds down to the block: stages 1 to 10 give 1, 23 gives 21, and 30
        // gives 21. Max keeps a stage of 0 or below at 1.
        return Mathf.Max(1, (stage - 1) / RESTART_STAGE_STEP * RESTART_STAGE_STEP + 1);
    }

    public void ClearAsset()
    {
        gold = 0;
        jewel = 0;
        Singleton<DataManager>.Instance.UpdateAssetView();
        SetNeedToSave();
    }

    // The portrait of a signed-in player comes from Google Play; without sign-in the default one is used.
    public void LoadPortrait()
    {
        loadPortrait = true;
    }

    public void ExpandInventoryRow()
    {
        expandInventoryRow++;
    }

    public void CheckReview()
    {
        if (reviewed)
        {
            return;
        }

        // The flag is set before paying, so any later call returns without a second reward.
        reviewed = true;
        Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, REVIEW_REWARD, AssetGainReason.Review);
        SetNeedToSave();
    }

    // The daily roulette, once a day: true (and marked) on the first call of the day.
    public bool IsNeedToReward()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        if (rewardDate == today)
        {
            return false;
        }

        rewardDate = today;
        // The date is saved at once, so another call the same day returns false even after a
        // restart.
        SetNeedToSave();

        return true;
    }

    public void AddPvPRecord(PvPType pvpType, bool win)
    {
        if (win)
        {
            // pvpType indexes the arrays that Init sized to the PvPType count.
            pvpWin[(int)pvpType]++;
        }
        else
        {
            pvpLoose[(int)pvpType]++;
        }
    }

    public int GetTotalWin()
    {
        int count = 0;
        for (int i = 0; i < pvpWin.Length; i++)
        {
            count += pvpWin[i];
        }

        return count;
    }

    public int GetTotalLoose()
    {
        int count = 0;
        for (int i = 0; i < pvpLoose.Length; i++)
        {
            count += pvpLoose[i];
        }

        return count;
    }

    // Percent of the matches won.
    public int GetTotalWinRate()
    {
        int total = GetTotalWin() + GetTotalLoose();

        // An integer percent rounded down: 2 wins out of 3 gives 66, and no matches gives 0
        // instead of dividing by zero.
        return total == 0 ? 0 : GetTotalWin() * 100 / total;
    }

    public bool CanPvP()
    {
        // An empty date, as in a new save, allows a match at once.
        return string.IsNullOrEmpty(lastPvPDate) || Util.IsOverTime(lastPvPDate, PVP_DELAY_TIME);
    }

    public void SetLastPvPDateNow()
    {
        lastPvPDate = Util.Now();
    }

    // Time to wait for the next match, as mm:ss.
    public string GetPvPRemainTime()
    {
        return Util.GetDiffTime(lastPvPDate, PVP_DELAY_TIME);
    }

    // A buff bought again replaces the one running (its finish date already counts the rest).
    public void AddStoreItem(StoreItem item)
    {
        // Walks backwards so RemoveAt doesn't skip the element that moves into the removed place.
        for (int i = storeItemList.Count - 1; i >= 0; i--)
        {
            if (storeItemList[i].itemBuffType == item.itemBuffType)
            {
                storeItemList.RemoveAt(i);
            }
        }

        storeItemList.Add(item);
    }

    // Seconds left of the buff, 0 when none runs.
    public int GetRemainBuffTime(StoreBuffType buffType)
    {
        // Starting at 0 means expired or unparsable finish dates give 0 rather than a negative
        // value. With several items of the type, the latest finish wins, and Ceiling turns 0.2
        // seconds left into 1.
        double remain = 0;
        for (int i = 0; i < storeItemList.Count; i++)
        {
            DateTime finish;
            if (storeItemList[i].itemBuffType == buffType &&
                DateTime.TryParseExact(storeItemList[i].finishDate, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out finish))
            {
                remain = Math.Max(remain, (finish - DateTime.Now).TotalSeconds);
            }
        }

        return (int)Math.Ceiling(remain);
    }

    public bool CanAutoRestart()
    {
        return GetRemainBuffTime(StoreBuffType.AutoRestart) > 0;
    }
}
