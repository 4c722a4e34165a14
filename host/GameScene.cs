/*
 * Builds the playable scene and then drives its frames. Build attaches the managers, UI scripts
 * and popup scripts to the scene's objects, and fills UIManager's lists by looking up children
 * named with a base name plus an index ("menuName0", "menuName1", ...). Each count comes from an
 * enum's length or Global.MAX_CHARACTER_SLOT, so the scene needs one such child per index. Run
 * then advances EngineLoop in fixed 1/30-second steps, so Build must come first. Status turns the
 * managers' state into one console line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Does Unity's part for the game: the scene's roots and inspector lists that the scripts use
// (the scene itself is not shipped: everything else is a placeholder), and the frame loop.
public static class GameScene
{
    /// <summary>
    /// The fixed step of every simulated frame: 120 game seconds become 3600 calls to
    /// EngineLoop.Step in Run.
    /// </summary>
    public const float FRAME_TIME = 1f / 30f;

    // Popups under "UI Root/Popup", closed at start, with the script on their "Popup" child.
    static readonly string[] popups = { "PopupGameOver", "PopupConfirm", "PopupPurchase2", "PopupPurchase3", "PopupMenu",
        "PopupUnit", "PopupSpin", "PopupReward", "PopupEvent", "PopupDoUpgrade", "PopupUpgrade", "PopupCharacter" };

    /// <summary>
    /// Every lookup here throws a NullReferenceException when a named object or child is missing,
    /// because the result is used at once with no null check.
    /// </summary>
    public static void Build()
    {
        EngineLoop.Reset();

        // the managers start first: GameManager.Start loads the data that the UI's Start reads
        GameObject gameManager = Find("/GameManager");
        gameManager.AddComponent<GameManager>();
        gameManager.AddComponent<SkillManager>();
        gameManager.AddComponent<EffectManager>();
        gameManager.AddComponent<BulletManager>();
        gameManager.AddComponent<CombatTextManager>();
        gameManager.AddComponent<UnitManager>();
        gameManager.AddComponent<AdsManager>();
        gameManager.AddComponent<DeviceManager>();

        GameObject.Find("/Camera").GetComponent<UICamera>();
        GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();

        GameObject uiRoot = Find("/UI Root");
        Find(uiRoot.transform, "PopupCharacter").AddComponent<PopupCharacter>();
        Find(uiRoot.transform, "PopupUpgrade").AddComponent<PopupUpgrade>();
        uiRoot.AddComponent<Inventory>();
        // the two tooltips are widgets of their own, hidden at start
        Find(uiRoot.transform, "ItemTooltip").AddComponent<ItemTooltip>().tooltip.SetActive(false);
        Find(uiRoot.transform, "GameTooltip").AddComponent<GameTooltip>().tooltip.SetActive(false);
        UIManager ui = uiRoot.AddComponent<UIManager>();
        ui.gameOverPopup = Popup<GameOverPopup>("PopupGameOver");
        ui.confirmPopup = Popup<ConfirmPopup>("PopupConfirm");
        ui.purchasePopup2 = Popup<PurchasePopup2>("PopupPurchase2");
        ui.purchasePopup3 = Popup<PurchasePopup3>("PopupPurchase3");
        ui.menuPopup = Popup<MenuPopup>("PopupMenu");
        ui.unitPopup = Popup<UnitPopup>("PopupUnit");
        Popup<SpinGame>("PopupSpin");
        Popup<PopupDoUpgrade>("PopupDoUpgrade");
        ui.dailyQuest.AddComponent<DailyQuest>();

        // With the six GameMenu members this is 6, so the children menuName0..menuName5,
        // mainMenu0..mainMenu5 and mainMenuButton0..mainMenuButton5 are looked up.
        int menuCount = Enum.GetValues(typeof(GameMenu)).Length;
        ui.menuName = Labels(ui.transform, "menuName", menuCount);
        AddChildren(ui.mainMenus, ui.transform, "mainMenu", menuCount);
        AddChildren(ui.mainMenuButtons, ui.transform, "mainMenuButton", menuCount);
        for (int i = 0; i < menuCount; i++)
        {
            ui.mainMenuButtons[i].AddComponent<MainMenuButton>();
            ui.mainMenus[i].SetActive(i == (int)GameMenu.Stat);  // the scene starts on the Stat menu
        }

        // MAX_CHARACTER_SLOT is 10, so characterButton0..characterButton9 are bound.
        AddComponents(ui.characterButtons, ui.transform, "characterButton", Global.MAX_CHARACTER_SLOT);

        // what the scene and the prefabs hold and the scripts read back: texts, the units' animator, the kill gold's coins
        ui.goldText.text = "0";
        ui.jewelText.text = "0";
        foreach (CharacterButton button in ui.characterButtons)
        {
            button.needJewelForRevive.text = "1";
        }
        ((GameObject)Resources.Load("UI/UnitItem")).GetComponent<UnitItem>().amount.text = "100";
        ((GameObject)Resources.Load("Unit")).transform.Find("Sprite").GetComponent<tk2dSpriteAnimator>();
        GameObject getGold = (GameObject)Resources.Load("Effect/GetGold");
        getGold.GetComponent<GetGold>().animationCurve = new AnimationCurve[6];
        for (int i = 0; i < 6; i++)
        {
            getGold.GetComponent<GetGold>().animationCurve[i] = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            getGold.transform.Find("Coin" + i);
        }

        // a hero page of the character popup holds one equipment place per EquipmentType, in the enum's order
        Transform equipment = ((GameObject)Resources.Load("UI/InventoryCharacter")).GetComponent<InventoryCharacter>().slotContainer.transform;
        // Starts at 1 because None has no place: ten lookups, from CharInventoryWeapon to
        // CharInventoryTrinket.
        for (int i = 1; i < Enum.GetValues(typeof(EquipmentType)).Length; i++)
        {
            equipment.Find("CharInventory" + (EquipmentType)i).GetComponent<CharInventoryItem>();
        }

        // Regen is the highest index, 5, so six buttons are bound
        // (statUpgradeButton0..statUpgradeButton5).
        AddComponents(ui.statUpgradeButtons, ui.transform, "statUpgradeButton", (int)StatUpgrade.Regen + 1);
        // The PvP items are searched under pvpInfo rather than the UIManager's own children, and
        // the loop below gives each one the PvPType equal to its index.
        AddComponents(ui.pvpItems, ui.pvpInfo.transform, "pvpItem", Enum.GetValues(typeof(PvPType)).Length);
        for (int i = 0; i < ui.pvpItems.Count; i++)
        {
            ui.pvpItems[i].pvpType = (PvPType)i;
        }

        int storeCount = Enum.GetValues(typeof(StoreItemButtonIndex)).Length;
        ui.storeItemTitle = Labels(ui.transform, "storeItemTitle", storeCount);
        ui.storeItemBonus = Labels(ui.transform, "storeItemBonus", storeCount);
        ui.storeItemPrice = Labels(ui.transform, "storeItemPrice", storeCount);
        // Store buttons are searched only under the Store menu, and each is told the
        // StoreItemButtonIndex matching its number.
        Transform store = ui.mainMenus[(int)GameMenu.Store].transform;
        for (int i = 0; i < storeCount; i++)
        {
            Find(store, "StoreItem" + i).AddComponent<StoreItemButton>().itemIndex = (StoreItemButtonIndex)i;
        }

        ui.clearBonusTitle = Labels(ui.transform, "clearBonusTitle", Enum.GetValues(typeof(ClearBonus)).Length);
        // Two of each ad label, one per ad button (adButton0 and adButton1).
        ui.showADTitle = Labels(ui.transform, "showADTitle", 2);
        ui.showADContent = Labels(ui.transform, "showADContent", 2);
        ui.showADButtonTitle = Labels(ui.transform, "showADButtonTitle", 2);
        ui.adButtons = new UIButton[] { Find(ui.transform, "adButton0").GetComponent<UIButton>(), Find(ui.transform, "adButton1").GetComponent<UIButton>() };

        UnitPopup unitPopup = ui.unitPopup.GetComponent<UnitPopup>();
        List<UnitSlotItem> slotItems = new List<UnitSlotItem>();
        // Collected into a list because AddComponents fills lists, then copied into the popup's
        // array of ten slot items.
        AddComponents(slotItems, unitPopup.transform, "slotItem", Global.MAX_CHARACTER_SLOT);
        unitPopup.slotItems = slotItems.ToArray();
        // Twelve labels, label0..label11, under the menu popup.
        ui.menuPopup.GetComponent<MenuPopup>().label = Labels(ui.menuPopup.transform, "label", 12);
        ui.menuPopup.GetComponent<MenuPopup>().site.SetActive(false);  // shown in Korean only

        // the popups' singletons are found while their popups are still open, then every popup closes
        SingletonMono<UnitPopup>.Instance.enabled = true;
        SingletonMono<SpinGame>.Instance.enabled = true;
        SingletonMono<PopupDoUpgrade>.Instance.enabled = true;
        foreach (string popup in popups)
        {
            // Closes the popup's root under "UI Root/Popup", not the "Popup" child that holds the
            // script.
            Find("/UI Root/Popup/" + popup).SetActive(false);
        }

    }

    // Runs the game for the given game seconds; status is called every 5 game seconds.
    public static void Run(float seconds, Action<string> status)
    {
        // Both counts are rounded: 120 seconds give 3600 frames, and 5 / (1/30) gives a status
        // line every 150 frames.
        int frames = Mathf.RoundToInt(seconds / FRAME_TIME);
        int statusFrames = Mathf.RoundToInt(5f / FRAME_TIME);

        // Counting from 1 puts the first status line after 150 steps instead of at step 0; the
        // loop also stops early once EngineLoop.quitRequested is set.
        for (int frame = 1; frame <= frames && !EngineLoop.quitRequested; frame++)
        {
            EngineLoop.Step(FRAME_TIME);
            // A null status runs the game without printing.
            if (status != null && frame % statusFrames == 0)
            {
                status(Status());
            }
        }
    }

    public static string Status()
    {
        DataManager data = Singleton<DataManager>.Instance;
        UnitManager units = SingletonMono<UnitManager>.Instance;

        // The time is padded to five characters with no decimals, so 12.4 seconds prints as "
        // 12s". PvP is checked first, so a game over during a match still shows "(PvP)".
        return string.Format("[{0,5:0}s] stage {1} gold {2} jewel {3} heart {4} allies {5} enemies {6}{7}",
            Time.time, SingletonMono<GameManager>.Instance.stage, data.GetAsset(AssetType.Gold), data.GetAsset(AssetType.Jewel),
            data.GetAsset(AssetType.Heart), AliveCount(units.allyUnits), AliveCount(units.enemyUnits),
            SingletonMono<GameManager>.Instance.isPvPMode ? " (PvP)" : SingletonMono<GameManager>.Instance.isGameOver ? " (game over)" : "");
    }

    static int AliveCount(List<Unit> list)
    {
        int count = 0;
        foreach (Unit unit in list)
        {
            // Null entries are skipped, so destroyed or emptied places in the unit lists don't
            // count.
            if (unit != null && unit.IsAlive())
            {
                count++;
            }
        }

        return count;
    }

    static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    /// <summary>
    /// Transform.Find returns null when no child matches, and then reading .gameObject throws.
    /// </summary>
    static GameObject Find(Transform parent, string name)
    {
        return parent.Find(name).gameObject;
    }

    static GameObject Popup<T>(string name) where T : MonoBehaviour
    {
        // The script goes on the "Popup" child, and that child is what UIManager's popup fields
        // receive.
        GameObject popup = Find("/UI Root/Popup/" + name + "/Popup");
        popup.AddComponent<T>();
        return popup;
    }

    static UILabel[] Labels(Transform parent, string name, int count)
    {
        List<UILabel> labels = new List<UILabel>();
        AddComponents(labels, parent, name, count);
        return labels.ToArray();
    }

    static void AddChildren(List<GameObject> list, Transform parent, string name, int count)
    {
        // The list is cleared first so it ends up holding exactly count entries in index order.
        list.Clear();
        for (int i = 0; i < count; i++)
        {
            list.Add(Find(parent, name + i));
        }
    }

    static void AddComponents<T>(List<T> list, Transform parent, string name, int count) where T : Component
    {
        list.Clear();
        for (int i = 0; i < count; i++)
        {
            // A child without a T component adds a null entry rather than failing here.
            list.Add(Find(parent, name + i).GetComponent<T>());
        }
    }
}
