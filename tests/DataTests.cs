/*
 * The tests act only through the screens' handler methods, as a player would, and then read the
 * results back from DataManager. Every purchase goes through PurchasePopup2: opening it changes
 * nothing, its purchase button pays, and when the player is short it opens PurchasePopup3, which
 * CloseStorePopup closes. Each refusal is set up by spending the whole balance with ConsumeAsset
 * first. ContinueSavedGame quits the engine loop to write PlayerPrefs and then builds the scene
 * again without clearing them, so the second build loads what the first one saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The player's data through the screens that change it: hiring, slots, team, stat and skill upgrades, saving.
public class DataTests : GameTest
{
    static PurchasePopup2 Purchase2 { get { return UI.purchasePopup2.GetComponent<PurchasePopup2>(); } }

    static UnitItem HireItem(UnitID unitID)
    {
        // List Find gives the first item whose character data has that unit id, or null when there
        // is none.
        return UI.unitItems.Find(item => item.characterData.unitID == unitID);
    }

    // Leaves the refusal's store popup, as the player would.
    static void CloseStorePopup()
    {
        // Checking here makes every refusal prove that the store popup did open.
        Assert.True(IsOpen("PopupPurchase3"));
        UI.purchasePopup3.GetComponent<PurchasePopup3>().OnClickClose();
    }

    [Fact]
    public void HireHeroWithJewels()
    {
        int jewel = Data.GetAsset(AssetType.Jewel);
        UI.OnClickTeamButton();
        HireItem(UnitID.Spearman).OnClickPurchase();
        Assert.True(IsOpen("PopupPurchase2"));
        Purchase2.OnClickPurchase();

        Assert.True(Data.GetCharacterData(UnitID.Spearman).purchased);
        // Jewels drop by exactly the price that the hire item shows.
        Assert.Equal(jewel - HireItem(UnitID.Spearman).GetNeedAmount(), Data.GetAsset(AssetType.Jewel));

        // no jewels left: the next hire is refused
        Data.ConsumeAsset(AssetType.Jewel, Data.GetAsset(AssetType.Jewel));
        HireItem(UnitID.Fencer).OnClickPurchase();
        Purchase2.OnClickPurchase();
        CloseStorePopup();
        Assert.False(Data.GetCharacterData(UnitID.Fencer).purchased);
        Assert.Equal(0, Data.GetAsset(AssetType.Jewel));
        // This closes the team popup opened by OnClickTeamButton at the start.
        SingletonMono<UnitPopup>.Instance.OnClickClose();
    }

    [Fact]
    public void BuySlotThenAssignAndUnassignHero()
    {
        // Marking the hero as hired directly skips the hire popup, so this test only covers the
        // slot.
        Data.GetCharacterData(UnitID.Spearman).purchased = true;
        int jewel = Data.GetAsset(AssetType.Jewel);
        // Index 1 is the second slot: slot 0 already holds the selected hero, which is why the
        // unit count reaches 2.
        CharacterButton slot = UI.characterButtons[1];
        slot.OnButtonClick();
        Assert.True(IsOpen("PopupPurchase2"));
        Purchase2.OnClickPurchase();
        Assert.True(Data.GetCharacterSlotData(1).isOpen);
        Assert.Equal(jewel - slot.GetNeedAmount(), Data.GetAsset(AssetType.Jewel));

        // the open empty slot opens the team popup on it; the hired hero goes in and fights
        slot.OnButtonClick();
        Assert.True(IsOpen("PopupUnit"));
        Assert.Equal(1, SingletonMono<UnitPopup>.Instance.selectIndex);
        // Called on a hero that is not in a slot, it places the hero in the selected slot 1 at
        // once.
        HireItem(UnitID.Spearman).OnClickSetFormation();
        Assert.Equal(UnitID.Spearman, Data.GetCharacterSlotData(1).allocatedUnitID);
        Assert.Equal(2, Data.GetSlotUnitCount());

        // taken out again after the confirm popup
        HireItem(UnitID.Spearman).OnClickSetFormation();
        Assert.True(IsOpen("PopupConfirm"));
        UI.confirmPopup.GetComponent<ConfirmPopup>().OnClickOK();
        Assert.Equal(UnitID.NONE, Data.GetCharacterSlotData(1).allocatedUnitID);
        SingletonMono<UnitPopup>.Instance.OnClickClose();

        // The popup takes frames to close; after that only the first hero is left in battle.
        Assert.True(RunUntil(() => !IsOpen("PopupUnit"), 1f));
        Assert.Single(Units.allyUnits);
    }

    [Fact]
    public void UpgradeStatWithGoldThenBuyMissingGoldWithJewels()
    {
        UpgradeButton attack = UI.statUpgradeButtons[(int)StatUpgrade.Attack];
        CharacterData hero = Data.GetSelectedCharacterData();
        int value = DataManager.GetStatValue(StatType.Attack, hero);
        int gold = Data.GetAsset(AssetType.Gold);
        int jewel = Data.GetAsset(AssetType.Jewel);

        attack.OnClickUpgrade();
        // Level 0 goes to 1 and gold drops by the cost of level 1.
        Assert.Equal(1, hero.GetUpgradeLevel(StatType.Attack));
        Assert.Equal(gold - DataManager.GetNeedAssetAmount(StatType.Attack, 1), Data.GetAsset(AssetType.Gold));
        Assert.True(DataManager.GetStatValue(StatType.Attack, hero) > value);

        // 50 gold of the 200 needed: the purchase popup sells the missing 150 for jewels, nothing changes before
        Data.ConsumeAsset(AssetType.Gold, Data.GetAsset(AssetType.Gold) - 50);
        attack.OnClickUpgrade();
        Assert.True(IsOpen("PopupPurchase2"));
        Assert.Equal(1, hero.GetUpgradeLevel(StatType.Attack));
        Assert.Equal(50, Data.GetAsset(AssetType.Gold));
        Purchase2.OnClickPurchase();
        Assert.Equal(2, hero.GetUpgradeLevel(StatType.Attack));
        // The 50 gold held plus the 150 bought pay the 200 of level 2, leaving 0.
        Assert.Equal(0, Data.GetAsset(AssetType.Gold));
        Assert.Equal(jewel - DataManager.GetJewelAmountByAsset(AssetType.Gold, 150), Data.GetAsset(AssetType.Jewel));

        // short of both: refused
        Data.ConsumeAsset(AssetType.Jewel, Data.GetAsset(AssetType.Jewel));
        attack.OnClickUpgrade();
        Purchase2.OnClickPurchase();
        CloseStorePopup();
        // Short of both gold and jewels, the level stays at 2.
        Assert.Equal(2, hero.GetUpgradeLevel(StatType.Attack));
    }

    [Fact]
    public void PercentStatStopsAtItsMaximum()
    {
        UpgradeButton evade = UI.statUpgradeButtons[(int)StatUpgrade.Evade];
        // The level is set directly to 96 and exactly the gold for level 97 is granted;
        // UpdateLabel is called so the button is judged against this new level and gold.
        Data.GetSelectedCharacterData().upgradeLevels[(int)StatType.Evade] = 96;
        Data.IncreaseAsset(AssetType.Gold, DataManager.GetNeedAssetAmount(StatType.Evade, 97), AssetGainReason.StageClear);
        evade.UpdateLabel();
        Assert.True(evade.GetComponent<UIButton>().isEnabled);

        evade.OnClickUpgrade();
        // After level 97 the button is disabled and its label shows the maximum followed by "%".
        Assert.False(evade.GetComponent<UIButton>().isEnabled);
        Assert.Equal(DataManager.GetMaxValue(StatType.Evade) + "%", evade.detail.text);
    }

    [Fact]
    public void LearnSkillWithJewelsThenUpgradeIsRefusedWithout()
    {
        // The skill list is filled during frames, so the test waits up to a second for its items.
        Assert.True(RunUntil(() => UI.skillView.GetComponentsInChildren<SkillItemButton>().Length > 0, 1f));
        SkillItemButton item = UI.skillView.GetComponentsInChildren<SkillItemButton>()[0];
        // The expected balance is worked out from the item's price before the purchase.
        int jewel = Data.GetAsset(AssetType.Jewel) - item.GetNeedAmount();

        UI.OnClickSkillItem(item.gameObject);
        Assert.True(IsOpen("PopupPurchase2"));
        Purchase2.OnClickPurchase();
        Assert.Equal(1, item.skillData.level);
        // Learning sets level 1 and adds the skill to the selected hero's list.
        Assert.Contains(item.skillData, Data.GetSelectedCharacterSkillList());
        Assert.Equal(jewel, Data.GetAsset(AssetType.Jewel));

        Data.ConsumeAsset(AssetType.Jewel, Data.GetAsset(AssetType.Jewel));
        UI.OnClickSkillItem(item.gameObject);
        Purchase2.OnClickPurchase();
        CloseStorePopup();
        Assert.Equal(1, item.skillData.level);
    }

    [Fact]
    public void ContinueSavedGame()
    {
        // The expected balances are worked out before the changes: gold plus 1000 and jewels less
        // 40.
        int gold = Data.GetAsset(AssetType.Gold) + 1000;
        int jewel = Data.GetAsset(AssetType.Jewel) - 40;
        Data.userData.stage = 12;
        Data.IncreaseAsset(AssetType.Gold, 1000, AssetGainReason.StageClear);
        Data.ConsumeAsset(AssetType.Jewel, 40);
        Data.GetCharacterData(UnitID.Spearman).purchased = true;
        Data.GetCharacterSlotData(1).SetOpen(true);
        Data.GetCharacterSlotData(1).SetAllocateUnitID(UnitID.Spearman);
        Data.GetSelectedCharacterData().IncreaseUpgradeLevel(StatType.Defence);
        Data.GetSelectedCharacterSkillList()[1].IncreaseLevel();
        Data.musicOn = false;
        // Quitting the loop is what writes the prefs here; the test reads them right after.
        EngineLoop.Quit();

        string saved = PlayerPrefs.GetString("UserData");
        // The stored string is encrypted, so the word stage shows only in the decrypted JSON.
        Assert.DoesNotContain("stage", saved);
        Assert.Contains("\"stage\":12", Encryption.DecryptIt(saved));

        // the program starts again on the prefs it left
        GameScene.Build();
        Step();

        Assert.Equal(12, Game.stage);
        Assert.Equal(gold, Data.GetAsset(AssetType.Gold));
        Assert.Equal(jewel, Data.GetAsset(AssetType.Jewel));
        Assert.True(Data.GetCharacterData(UnitID.Spearman).purchased);
        // Index 1 is expected to give the Spearman placed in slot 1.
        Assert.Equal(UnitID.Spearman, Data.GetCharacterData(1).unitID);
        // Two allies fight, so the slot assignment was loaded too.
        Assert.Equal(2, Units.allyUnits.Count);
        Assert.Equal(1, Data.GetSelectedCharacterData().GetUpgradeLevel(StatType.Defence));
        // Only the second skill was raised: the first two levels read 0 and 1.
        Assert.Equal(new List<int> { 0, 1 }, Data.GetSelectedCharacterSkillList().ConvertAll(skill => skill.level).GetRange(0, 2));
        Assert.False(Data.musicOn);
    }

    [Fact]
    public void SpendingMoreThanYouHaveIsRefused()
    {
        int gold = Data.GetAsset(AssetType.Gold);
        // One more than the balance is refused: not consumable, ConsumeAsset gives false and the
        // gold is unchanged.
        Assert.False(Data.IsConsumeableAsset(AssetType.Gold, gold + 1));
        Assert.False(Data.ConsumeAsset(AssetType.Gold, gold + 1));
        Assert.Equal(gold, Data.GetAsset(AssetType.Gold));

        // A new player has full hearts, so spending the maximum count works, and one more fails at
        // 0.
        Assert.True(Data.ConsumeAsset(AssetType.Heart, Data.GetMaxHeartCount()));
        Assert.False(Data.ConsumeAsset(AssetType.Heart, 1));
        Assert.Equal(0, Data.GetAsset(AssetType.Heart));
    }
}
