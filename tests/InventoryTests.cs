/*
 * The bag tests fill the Inventory singleton with items from ItemData and then drive the bag menu,
 * its popups and their buttons. Slots are found by walking the grid's "ItemSlotRow/Slot" child
 * objects, and many clicks are followed by a Step so the popups' frame-driven effects run before
 * the checks. Upgrades are made deterministic by seeding Random just before the roll, and drops by
 * seeding before the battle. Saving is checked by building the scene again without clearing
 * PlayerPrefs and comparing the bag or hero data that was loaded.
 */
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
    static Inventory Bag { get { return SingletonMono<Inventory>.Instance; } }
    static ConfirmPopup Confirm { get { return UI.confirmPopup.GetComponent<ConfirmPopup>(); } }
    static PurchasePopup2 Purchase { get { return UI.purchasePopup2.GetComponent<PurchasePopup2>(); } }

    static void Add(ItemID itemID, int count = 1)
    {
        // AddItem is called once per item, so a count of 3 adds three separate items.
        for (int i = 0; i < count; i++)
        {
            Bag.AddItem(Singleton<ItemData>.Instance.GetItem(itemID));
        }
    }

    // The first bag slot holding the item, null when there is none.
    static InventoryItemSlot SlotOf(ItemID itemID)
    {
        // The bag has 3 rows plus the bought rows, scanned row by row, so the first match is the
        // top-left one.
        for (int row = 0; row < 3 + Data.userData.expandInventoryRow; row++)
        {
            for (int col = 0; col < Data.userData.gameInventoryColCount; col++)
            {
                // Transform.Find gives null when the path is missing, so a slot object that is
                // absent makes GetComponent throw.
                InventoryItemSlot slot = Bag.inventoryGrid.transform.Find("ItemSlotRow" + row + "/Slot" + col).GetComponent<InventoryItemSlot>();
                if (slot.GetItem() != null && slot.GetItem().itemID == itemID)
                {
                    return slot;
                }
            }
        }

        return null;
    }

    // The inventory menu; a new player's first visit opens the character popup on the selected hero.
    static void OpenInventory()
    {
        UI.OnClickMenuButton(UI.mainMenuButtons[(int)GameMenu.Inventory]);
        // Half a second of frames lets the menu and the character popup open.
        Step(0.5f);
    }

    [Fact]
    public void EquipSuitableItemRaisesHeroAndUnitStatsAndIsSaved()
    {
        Add(ItemID.Bow1);
        Add(ItemID.LightRobe1);
        Add(ItemID.LightRobe2);
        OpenInventory();
        Assert.True(IsOpen("PopupCharacter"));
        CharacterData hero = SingletonMono<PopupCharacter>.Instance.GetCurrentCharacterData();
        Unit unit = Units.allyUnits[0];
        // Before equipping, the hero's unit has defence 1.
        Assert.Equal(1, unit.GetDefence());

        // a bow does not suit a melee hero
        SlotOf(ItemID.Bow1).OnClickItem();
        // The equip button stays disabled for an item that does not suit the hero.
        Assert.False(Bag.equipButton.isEnabled);

        InventoryItemSlot robeSlot = SlotOf(ItemID.LightRobe1);
        robeSlot.OnClickItem();
        Assert.True(SingletonMono<ItemTooltip>.Instance.tooltip.activeSelf);
        Assert.True(Bag.equipButton.isEnabled);
        Bag.OnclickEquip();
        Assert.Null(robeSlot.GetItem());
        // itemInfo is indexed by the equipment type less one.
        Assert.Equal(ItemID.LightRobe1, hero.itemInfo[(int)EquipmentType.Chest - 1].itemID);
        // The first robe adds 30 to the base defence of 1.
        Assert.Equal(1 + 30, DataManager.GetStatValue(StatType.Defence, hero));

        // another robe takes its place and the first goes back to the bag
        InventoryItemSlot robe2Slot = SlotOf(ItemID.LightRobe2);
        robe2Slot.OnClickItem();
        Bag.OnclickEquip();
        // The swapped-out robe goes into the slot the new robe came from.
        Assert.Equal(ItemID.LightRobe1, robe2Slot.GetItem().itemID);
        Assert.Equal(1 + 50, DataManager.GetStatValue(StatType.Defence, hero));
        // The hero data already has 51, but the unit in battle keeps 1 until the popup closes.
        Assert.Equal(1, unit.GetDefence());

        // closing the popup gives the unit in battle its hero's new stats and saves
        Bag.OnClickOpenCharacter();
        Assert.Equal(51, unit.GetDefence());

        GameScene.Build();
        Step();
        // The hero is read again from the data the rebuilt scene loaded, and not from the old
        // object.
        hero = Data.GetCharacterData(hero.unitID);
        Assert.Equal(ItemID.LightRobe2, hero.itemInfo[(int)EquipmentType.Chest - 1].itemID);
        Assert.Equal(51, DataManager.GetStatValue(StatType.Defence, hero));
    }

    // Runs the upgrade's 10 seconds of progress, its dice seeded at the end; true when the upgrade succeeded.
    static bool Upgrade(int seed)
    {
        SingletonMono<PopupUpgrade>.Instance.OnClickUpgrade();
        Assert.True(IsOpen("PopupDoUpgrade"));
        Step(9.9f);
        Random.InitState(seed);
        Step(0.5f);
        SingletonMono<PopupDoUpgrade>.Instance.OnClickClose();
        Step(0.5f);
        // The popup is closed and half a second run before upgradeSuccess is read; the tests rely
        // on seed 18 giving a success and seed 10 a failure.
        return SingletonMono<PopupUpgrade>.Instance.upgradeSuccess;
    }

    [Fact]
    public void UpgradeBuysMissingMaterialsWithJewelsThenSucceedsOrFails()
    {
        Add(ItemID.LightRobe1);
        OpenInventory();
        InventoryItemSlot robe = SlotOf(ItemID.LightRobe1);

        // level 1 -> 2 needs an essence and a wood (none in the bag): 100 jewels buy them
        robe.OnClickItem();
        Bag.OnclickUpgrade();
        // From level 1 the chance shown is 80%.
        Assert.Equal(80f, SingletonMono<PopupUpgrade>.Instance.currentPercentage);
        SingletonMono<PopupUpgrade>.Instance.OnClickUpgrade();
        Assert.True(IsOpen("PopupPurchase2"));
        Purchase.OnClickPurchase();
        // The missing materials take all of a new player's jewels, bringing them to 0.
        Assert.Equal(0, Data.GetAsset(AssetType.Jewel));
        Assert.Equal(1, Bag.GetItemCount(ItemID.Essence1));
        Assert.Equal(1, Bag.GetItemCount(ItemID.Wood1));

        Assert.True(Upgrade(18));
        Assert.Equal(2, robe.GetItem().level);
        Assert.False(robe.GetItem().IsMaxCount(2));
        Assert.True(robe.GetItem().IsMaxCount(3));
        // The success uses up the bought essence.
        Assert.Equal(0, Bag.GetItemCount(ItemID.Essence1));

        // a failure spends the materials and keeps the level
        Add(ItemID.Essence1, 2);
        Add(ItemID.Wood1);
        robe.OnClickItem();
        Bag.OnclickUpgrade();
        // Two essences and a wood are added, and the failure uses both essences: the count is 0
        // afterwards.
        Assert.False(Upgrade(10));
        Assert.Equal(2, robe.GetItem().level);
        Assert.Equal(0, Bag.GetItemCount(ItemID.Essence1));
    }

    [Fact]
    public void ExtractMagicTurnsAnItemIntoEssences()
    {
        Add(ItemID.LightShoes2);
        OpenInventory();
        InventoryItemSlot shoes = SlotOf(ItemID.LightShoes2);

        // cancelled first: nothing happens
        shoes.OnClickItem();
        Bag.OnClickMagicExtract();
        Confirm.OnClickClose();
        Step(1f);
        // A cancelled extraction leaves the item in its slot even after a second of frames.
        Assert.NotNull(shoes.GetItem());

        Bag.OnClickMagicExtract();
        Confirm.OnClickOK();
        Step(1f);
        Assert.Null(shoes.GetItem());
        Assert.True(IsOpen("PopupConfirm"));
        // A second confirm popup reports the result; pressing OK on it closes it.
        Confirm.OnClickOK();
        // The shoes give three essences.
        Assert.Equal(3, Bag.GetItemCount(ItemID.Essence1));
    }

    [Fact]
    public void EachOpenedCratePaysOnce()
    {
        Add(ItemID.Crate1, 2);
        OpenInventory();

        // cancelled: nothing is paid and the crate stays
        SlotOf(ItemID.Crate1).OnClickItem();
        Bag.OnClickOpen();
        // Bag.gainAsset is read after OnClickOpen, which the test relies on having set it.
        int kept = Data.GetAsset(Bag.gainAsset);
        Confirm.OnClickClose();
        Step(0.5f);
        Assert.Equal(kept, Data.GetAsset(Bag.gainAsset));
        Assert.Equal(2, Bag.GetItemCount(ItemID.Crate1));

        for (int i = 0; i < 2; i++)
        {
            SlotOf(ItemID.Crate1).OnClickItem();
            Bag.OnClickOpen();
            int before = Data.GetAsset(Bag.gainAsset);
            Confirm.OnClickOK();
            Step(0.5f);
            Assert.True(Bag.gainAmount > 0);
            Assert.Equal(before + Bag.gainAmount, Data.GetAsset(Bag.gainAsset));
            // Each opening pays gainAmount once and takes one crate: 2 to 1 to 0.
            Assert.Equal(1 - i, Bag.GetItemCount(ItemID.Crate1));
        }
    }

    [Fact]
    public void ExpandAddsARowForJewelsAndIsRefusedWithout()
    {
        OpenInventory();

        Bag.OnClickExpand();
        Assert.True(IsOpen("PopupPurchase2"));
        Purchase.OnClickPurchase();
        Step(0.5f);
        Assert.Equal(1, Data.userData.expandInventoryRow);
        // The first row takes all 100 of a new player's jewels.
        Assert.Equal(0, Data.GetAsset(AssetType.Jewel));
        Add(ItemID.Crate1, 21);
        // One crate more than fits is added; the count stops at 20.
        Assert.Equal(20, Bag.GetItemCount(ItemID.Crate1));

        // the next row costs 300 jewels: the store's jewel popup instead
        Bag.OnClickExpand();
        Purchase.OnClickPurchase();
        Step(0.5f);
        // With no jewels left, the store's jewel popup opens and the row count stays 1.
        Assert.True(IsOpen("PopupPurchase3"));
        Assert.Equal(1, Data.userData.expandInventoryRow);
    }

    [Fact]
    public void ItemDroppedByKilledEnemyIsInTheBagAfterLoading()
    {
        // Seed 0 makes the drops repeatable.
        Random.InitState(0);
        new GameObject("Player").AddComponent<DailyRewardTaker>();
        // Enemies are killed on every pass until the bag's encoded data is no longer empty, that
        // is until a dropped item is in it.
        Assert.True(RunUntil(() => KillEnemies() && Bag.GetEncodeData() != string.Empty, 120f));
        string bag = Bag.GetEncodeData();

        // the next stage clear saves the game
        int stage = Game.stage;
        Assert.True(RunUntil(() => KillEnemies() && Game.stage > stage, 30f));

        GameScene.Build();
        Step();
        // The bag loaded by the rebuilt scene encodes the same as the one saved.
        Assert.Equal(bag, Bag.GetEncodeData());
    }

    // The allies' blows: every enemy alive dies (a killed enemy drops an item one time in ten).
    static bool KillEnemies()
    {
        foreach (Unit enemy in Units.enemyUnits)
        {
            if (enemy != null && enemy.IsAlive())
            {
                // A blow of 100000 from the first ally is expected to kill, whatever the defence.
                enemy.OnBeHit(Units.allyUnits[0], 100000, true);
            }
        }

        // It always gives true, so in a RunUntil condition it runs for its kills and the other
        // part decides.
        return true;
    }
}
