/*
 * Drives the game's main HUD and menu layer. Each frame it advances a 600-second heart recharge
 * timer, rotates weather effects and refreshes the ad button cooldowns. On frame-count intervals
 * it also updates the auto-restart label, restores input when no popup is open and offers pending
 * gifts. Init builds the dynamic lists (unit items, skill slots, skill view) and the localized
 * labels, then shows the daily reward popup. Popups share one pattern: PopupAnimation pauses the
 * battle and narrows the UI camera's event mask to the Popup layer, and SetInteraction later
 * widens it back and unpauses once every child of the popup root is inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Other managers reach this scene singleton through SingletonMono&lt;UIManager&gt;.Instance to
/// refresh assets, character buttons and stat buttons, and to run the PvP matchup intro.
/// </summary>
public class UIManager : SingletonMono<UIManager>
{
    /// <summary>
    /// Seconds of Time.deltaTime needed per heart, so 600 gives one heart every ten minutes of
    /// running play.
    /// </summary>
    private const int needRechargeTime = 600;
    public tk2dTextMesh goldText;
    public tk2dTextMesh jewelText;
    public tk2dTextMesh stageText;
    public tk2dTextMesh stageTitleText;
    public UILabel heartRechargeTime;
    /// <summary>
    /// Progress toward the next heart in seconds. It is not reset while hearts are at maximum, so
    /// partial progress is kept until a heart is spent.
    /// </summary>
    float sumTimeForHeartRecharge = 0f;
    public UISprite heart;
    public tk2dTextMesh heartText;

    public GameObject fog;
    public GameObject snow;
    public GameObject flyingEmber;
    public GameObject fallingLeaves;
    public GameObject purchasePopup1;
    public GameObject purchasePopup2;
    public GameObject purchasePopup3;
    public GameObject gameOverPopup;
    public GameObject confirmPopup;
    public GameObject unitPopup;
    public GameObject menuPopup;
    /// <summary>
    /// Indexed by GameMenu. It must match mainMenuButtons in order and length, because
    /// OnClickMenuButton maps a button's index to the menu at the same index.
    /// </summary>
    public List<GameObject> mainMenus = new List<GameObject>();
    public List<CharacterButton> characterButtons = new List<CharacterButton>();
    public List<UpgradeButton> statUpgradeButtons = new List<UpgradeButton>();
    public List<GameObject> mainMenuButtons = new List<GameObject>();
    public List<GameObject> consumeItemButtons = new List<GameObject>();
    public List<UnitItem> unitItems = new List<UnitItem>();

    public GameObject unitContainer;
    public GameObject skillReservedSlotContainer;
    public GameObject skillControlSlotContainer;
    public GameObject skillView;

    /// <summary>
    /// Eases the gold and jewel counters in coUpdateAssetText. Its value over 0..1 is the fraction
    /// of the change shown, clamped at 1.
    /// </summary>
    public AnimationCurve updateAssetCurve;
    public AnimationCurve animationOpenCurve;
    public AnimationCurve animationCloseCurve;
    public UICamera uiCamera;
    /// <summary>
    /// Seconds since the last weather roll; it returns to zero each time it reaches 30.
    /// </summary>
    float randomWeatherSumTime = 0f;
    /// <summary>
    /// Cached parent of all popup containers. Each active child of it counts as an open popup for
    /// SetInteraction.
    /// </summary>
    GameObject popupRoot;

    /// <summary>
    /// clearBonus1 shows both the asset amount and an attack bonus; clearBonus2 shows the amount
    /// only.
    /// </summary>
    public GameObject clearBonus1;
    public GameObject clearBonus2;
    public UILabel bonusAttackPower;
    public UILabel bonusMount1;
    public UISprite bonusIcon1; 
    public UILabel bonusMount2;
    public UISprite bonusIcon2; 

    public GameObject inventoryMenu;
    public GameObject pvpContainer;
    public GameObject pvpInfo;
    public UILabel pvpLabel;
    public List<PvPItemButton> pvpItems = new List<PvPItemButton>();

    public SpriteRenderer portraitAlly;
    public SpriteRenderer portraitOpponent;
    public UILabel allyName;
    public UILabel opponentName;

    public UILabel teamButtonName;
    /// <summary>
    /// The label arrays here are indexed by casting GameMenu, StoreItemButtonIndex and ClearBonus
    /// values, so each one must be long enough for every index InitUILabel uses.
    /// </summary>
    public UILabel[] menuName;
    public UILabel[] storeItemTitle;
    public UILabel[] storeItemBonus;
    public UILabel[] storeItemPrice;
    public UILabel[] clearBonusTitle;
    public UILabel clearBonusContent;
    public UILabel rewardContent;
    public UILabel rewardButtonTitle;
    public UILabel[] showADTitle;
    public UILabel[] showADContent;
    public UILabel[] showADButtonTitle;
    public UIButton[] adButtons;
    public UIFont korFont;
    public UIFont engFont;
    public UIFont jpnFont;

    public GameObject dailyQuest; 

    public UILabel reviewContent;
    public UILabel reviewButtonTitle;

    public UILabel autoRestartLabel;

    void Awake()
    {
        // Both lookups are made once, by name. The scene needs an object named Camera with a
        // UICamera and the path UI Root/Popup, or later mask changes and popup scans fail.
        uiCamera = GameObject.Find("Camera").GetComponent<UICamera>();
        popupRoot = GameObject.Find("UI Root/Popup");
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // These three run every frame, and each gates its own work: RechargeHeart by heart count,
        // ChangeWeather by pause state, and ADButtonState by every fifth frame.
        RechargeHeart();
        ChangeWeather();
        ADButtonState();

        // Refreshed every 60 frames rather than every frame. The remaining buff time is split into
        // whole sixties and a remainder, so 135 becomes 2 and 15, shown with the localized m and s
        // suffixes.
        if (Time.frameCount % 60 == 0)
        {
            int curBuffTime = Singleton<DataManager>.Instance.userData.GetRemainBuffTime(StoreBuffType.AutoRestart);
            if (curBuffTime > 0)
            {
                autoRestartLabel.gameObject.SetActive(true);
                int min = curBuffTime / 60;
                int sec = curBuffTime - (min * 60); 
                // Under sixty only the remainder is shown, so 42 reads as 42 followed by the s
                // suffix.
                if (min > 0)
                {
                    autoRestartLabel.text = string.Format("{0}: {1}{2} {3}{4}", Locale.Text("Auto Restart"), min, Locale.Text("m"), sec, Locale.Text("s"));
                }
                else 
                {
                 
                    autoRestartLabel.text = string.Format("{0}: {1}{2}", Locale.Text("Auto Restart"), sec, Locale.Text("s")); 
                }
            }
            else 
            {
                autoRestartLabel.gameObject.SetActive(false);
            }
        }

        // Every 10 frames this restores UI input and resumes the battle if no popup is open.
        if (Time.frameCount % 10 == 0)
        {
            SetInteraction();
        }
        // Reapplied every frame, so the header follows isPvPMode without any caller notifying this
        // class; in arena mode the stage number is hidden.
        if (SingletonMono<GameManager>.Instance.isPvPMode)
        {
            stageTitleText.text = "arena";
            stageText.gameObject.SetActive(false);

        }
        else
        {
    
            stageTitleText.text = "stage";
            stageText.gameObject.SetActive(true);
        }

        if (pvpInfo.activeSelf)
        {

            // Runs only while the PvP info panel is shown. The localized format receives wins,
            // losses, win rate and battle power in that order.
            pvpLabel.text = string.Format(Locale.Text(DictStringType.PvPInfo), Singleton<DataManager>.Instance.userData.GetTotalWin(), Singleton<DataManager>.Instance.userData.GetTotalLoose(), Singleton<DataManager>.Instance.userData.GetTotalWinRate(), Singleton<DataManager>.Instance.userData.GetTotalBattlePower());
        }

        // Every 700 frames a pending gift is offered, but only when no popup is open and the
        // battle isn't paused, so it never stacks on another popup. OnConfirmGift sets gift to
        // zero, which stops the repeat.
        if (Time.frameCount % 700 == 0 && Singleton<DataManager>.Instance.userData.gift > 0)
        {
            if (IsAnyPopupOpenNow() == false && !SingletonMono<GameManager>.Instance.isPauseBattle)
            {
                ShowGiftPopup();
            }
        }

        // For Japanese the font is reapplied to the whole UI every 30 frames, so objects created
        // or relabeled since the last pass also get it.
        if (Time.frameCount % 30 == 0 && DataManager.language == SystemLanguage.Japanese)
        {
            Util.SetFont(GameObject.Find("UI Root").transform);
        }
    }

    /// <summary>
    /// Builds the HUD from loaded data in this order: inventory, character buttons, stat buttons,
    /// unit list and localized labels, then PopupCharacter, the skill coroutines and the asset
    /// counters. The reward popup comes last, after its labels have been localized.
    /// </summary>
    public void Init()
    {
        SingletonMono<Inventory>.Instance.Init();
        InitCharacterSlotButton();
        InitStatUpgradeButton();
        InitUnitItem();
        InitUILabel();

        SingletonMono<PopupCharacter>.Instance.Init();

        UpdateSkillSlot();
        UpdateSkillView();
        // Starts the counting animation from whatever the gold and jewel labels hold now toward
        // the stored amounts.
        UpdateAssetText();

        if (DataManager.language == SystemLanguage.Japanese)
        {
            Util.SetFont(GameObject.Find("UI Root").transform);
        }
        SingletonMono<UIManager>.Instance.allyName.text = Singleton<DataManager>.Instance.userData.userName;
        Singleton<DataManager>.Instance.userData.LoadPortrait();

        ShowRewardPopup();
    }

    /// <summary>
    /// Fills each static label through Locale.Text, indexing the arrays by enum casts. Prices also
    /// pass through Locale.Text, so a locale table can replace the shown text.
    /// </summary>
    void InitUILabel()
    {
        teamButtonName.text = Locale.Text("Team");
        menuName[(int)GameMenu.Stat].text = Locale.Text("Stat");

        // Stat is the menu shown at start, so its button gets the same grey (154/255 per channel)
        // that OnClickMenuButton gives the selected button.
        mainMenuButtons[(int)GameMenu.Stat].GetComponent<UIButton>().defaultColor = new Color(154 / 255.0f, 154 / 255.0f, 154 / 255.0f);
        menuName[(int)GameMenu.Skill].text = Locale.Text("Skill");
        menuName[(int)GameMenu.Inventory].text = Locale.Text("Inventory");
        menuName[(int)GameMenu.PvP].text = Locale.Text("PvP");
        menuName[(int)GameMenu.Daily].text = Locale.Text("Free\r\nCharge");
        menuName[(int)GameMenu.Store].text = Locale.Text("Store");

        storeItemTitle[(int)StoreItemButtonIndex.Jewel0].text = Locale.Text("Jewel 100");
        storeItemTitle[(int)StoreItemButtonIndex.Jewel1].text = Locale.Text("Jewel 1,000");
        storeItemTitle[(int)StoreItemButtonIndex.Jewel2].text = Locale.Text("Jewel 3,000");
        storeItemTitle[(int)StoreItemButtonIndex.Jewel3].text = Locale.Text("Jewel 5,000");
        storeItemTitle[(int)StoreItemButtonIndex.Jewel4].text = Locale.Text("Jewel 10,000");
        storeItemTitle[(int)StoreItemButtonIndex.Jewel5].text = Locale.Text("Jewel 15,000");
        storeItemTitle[(int)StoreItemButtonIndex.Jewel6].text = Locale.Text("Jewel 20,000");
        storeItemTitle[(int)StoreItemButtonIndex.Gold0].text = Locale.Text("1,000 Gold");
        storeItemTitle[(int)StoreItemButtonIndex.Gold1].text = Locale.Text("10,000 Gold");
        storeItemTitle[(int)StoreItemButtonIndex.Heart0].text = Locale.Text("Heart 1");

        storeItemTitle[(int)StoreItemButtonIndex.Restart0].text = Locale.Text("Auto Restart 2H");
        storeItemTitle[(int)StoreItemButtonIndex.Restart1].text = Locale.Text("Auto Restart 6H");
        storeItemTitle[(int)StoreItemButtonIndex.Restart2].text = Locale.Text("Auto Restart 12H");
        storeItemTitle[(int)StoreItemButtonIndex.Restart3].text = Locale.Text("Auto Restart 20M");
     

        storeItemBonus[(int)StoreItemButtonIndex.Jewel0].text = Locale.Text("Bonus: +10");
        storeItemBonus[(int)StoreItemButtonIndex.Jewel1].text = Locale.Text("Bonus: +50");
        storeItemBonus[(int)StoreItemButtonIndex.Jewel2].text = Locale.Text("Bonus: +300");
        storeItemBonus[(int)StoreItemButtonIndex.Jewel3].text = Locale.Text("Bonus: +1,000");
        storeItemBonus[(int)StoreItemButtonIndex.Jewel4].text = Locale.Text("Bonus: +3,000");
        storeItemBonus[(int)StoreItemButtonIndex.Jewel5].text = Locale.Text("Bonus: +6,000");
        storeItemBonus[(int)StoreItemButtonIndex.Jewel6].text = Locale.Text("Bonus: +10,000");

        storeItemBonus[(int)StoreItemButtonIndex.Restart0].text = Locale.Text("Applied for 2 hours");
        storeItemBonus[(int)StoreItemButtonIndex.Restart1].text = Locale.Text("Applied for 6 hours");
        storeItemBonus[(int)StoreItemButtonIndex.Restart2].text = Locale.Text("Applied for 12 hours");
        storeItemBonus[(int)StoreItemButtonIndex.Restart3].text = Locale.Text("Applied for 20 mins");

        storeItemPrice[(int)StoreItemButtonIndex.Jewel0].text = Locale.Text("0.99$");
        storeItemPrice[(int)StoreItemButtonIndex.Jewel1].text = Locale.Text("8.42$");
        storeItemPrice[(int)StoreItemButtonIndex.Jewel2].text = Locale.Text("25.61$");
        storeItemPrice[(int)StoreItemButtonIndex.Jewel3].text = Locale.Text("42.80$");
        storeItemPrice[(int)StoreItemButtonIndex.Jewel4].text = Locale.Text("85.78$");
        storeItemPrice[(int)StoreItemButtonIndex.Jewel5].text = Locale.Text("128.75$");
        storeItemPrice[(int)StoreItemButtonIndex.Jewel6].text = Locale.Text("171.73$");
        storeItemPrice[(int)StoreItemButtonIndex.Gold0].text = Locale.Text("1.17$");
        storeItemPrice[(int)StoreItemButtonIndex.Gold1].text = Locale.Text("5.13$");
        storeItemPrice[(int)StoreItemButtonIndex.Heart0].text = Locale.Text("10.27$");
        // Of the Restart entries, only Restart0 gets a price here, the localized Free text; the
        // other Restart price labels keep what the scene holds.
        storeItemPrice[(int)StoreItemButtonIndex.Restart0].text = Locale.Text("Free");

        clearBonusTitle[(int)ClearBonus.Jewel].text = Locale.Text("Stage Clear Reward");
        clearBonusTitle[(int)ClearBonus.Gold].text = Locale.Text("Stage Clear Reward");
        clearBonusContent.text = Locale.Text("Unit Stat");
        rewardContent.text = Locale.Text("You can get the daily reward.");
        rewardButtonTitle.text = Locale.Text("Show Roulette");

        showADTitle[0].text = Locale.Text("Get Jewel");
        showADTitle[1].text = Locale.Text("Get Gold");
        showADContent[0].text = Locale.Text("You will get the 30 jewels when see the advertisement.");
        showADContent[1].text = Locale.Text("You will get the 300 golds when see the advertisement.");
        showADButtonTitle[0].text = Locale.Text("Show AD");
        showADButtonTitle[1].text = Locale.Text("Show AD");

        reviewContent.text = Locale.Text("If you write a review, you can receive 100 gems.");
        reviewButtonTitle.text = Locale.Text("Write Review");
    }

    /// <summary>
    /// Gives each button its slot index. SetUpdateSelectCharacterButton also calls this by name
    /// through Invoke, so renaming it breaks that delayed call.
    /// </summary>
    public void InitCharacterSlotButton()
    {
        for (int i = 0; i < characterButtons.Count; ++i)
        {
            characterButtons[i].InitButton(i);
        }
    }

    void InitStatUpgradeButton()
    {
        for (int i = 0; i < statUpgradeButtons.Count; ++i)
        {
            statUpgradeButtons[i].UpdateLabel(false);
        }
    }

    /// <summary>
    /// Rebuilds the unit list from scratch. The old children are destroyed, then one UnitItem
    /// prefab is created per character data entry, with unit scale and zero position so that the
    /// grid alone places it.
    /// </summary>
    void InitUnitItem()
    {
        Util.DestroyChild(unitContainer.transform, false);
        List<CharacterData> datas = Singleton<DataManager>.Instance.GetCharacterDataList();
        UIGrid grid = unitContainer.GetComponent<UIGrid>();
        for (int i = 0; i < datas.Count; ++i)
        {
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "UnitItem");
            go.transform.parent = unitContainer.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = Vector3.zero;

            go.name = "Item" + i;
            UnitItem unitItem = go.GetComponent<UnitItem>();
            unitItem.SetItem(datas[i]);
            // The grid is repositioned after each add, so the layout stays correct at every step.
            // An empty data list leaves the container empty.
            grid.Reposition();
        }
    }
    /// <summary>
    /// True when any child of UI Root/Popup is active, whatever its layer. IsExistActivePopup is
    /// stricter: it also requires the child's Popup node to be on the Popup layer.
    /// </summary>
    bool IsAnyPopupOpenNow()
    {
        GameObject popup = GameObject.Find("UI Root/Popup");

        foreach (Transform childTransform in popup.transform)
        {
            if (childTransform.gameObject.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    public void SetUpdateSelectCharacterButton()
    {
        // Rebuilds the character buttons one second later. Invoke finds the method by its name.
        Invoke("InitCharacterSlotButton", 1f);
    }

    public void UpdateReservedCastingSkill()
    {
        StartCoroutine(coUpdateReservedCastingSkill());
    }

    /// <summary>
    /// Waits one frame before repositioning, so the grid lays out the container's children as they
    /// stand after this frame's changes.
    /// </summary>
    IEnumerator coUpdateReservedCastingSkill()
    {
        yield return null;
        UIGrid grid = skillReservedSlotContainer.GetComponent<UIGrid>();
        grid.Reposition();
    }

    /// <summary>
    /// Used only to name reserved skill buttons. It is never reset, so names keep rising (Item0,
    /// Item1, ...) across ResetReservedCastingSkill calls.
    /// </summary>
    int itemIndex = 0;
    /// <summary>
    /// Adds a reserved-cast button for the given skill if it is in the selected character's skill
    /// list. A null list adds nothing, and each list entry that equals skill gets its own button.
    /// </summary>
    public void AddReservedCastingSkill(SkillDataInfo skill)
    {
        List<SkillDataInfo> skills = Singleton<DataManager>.Instance.GetSelectedCharacterSkillList();
        if (skills == null) return;
        UIGrid grid = skillReservedSlotContainer.GetComponent<UIGrid>();
        for (int i = 0; i < skills.Count; ++i)
        {
            if (skills[i] != skill) continue;

            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "BtnUseSkill");
            go.transform.parent = skillReservedSlotContainer.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.name = "Item" + itemIndex;
            itemIndex++;
            SkillSlotButton skillSlot = go.GetComponent<SkillSlotButton>();
            // true here and false in coUpdateSkillSlot tell the reserved row apart from the
            // control bar.
            skillSlot.SetSkillData(skills[i], true);
            grid.Reposition();
        }
    }

    public void ResetReservedCastingSkill()
    {
        Util.DestroyChild(skillReservedSlotContainer.transform, false);
    }

    /// <summary>
    /// Handle of the running skill bar rebuild. UpdateSkillSlot stops it before starting a new one,
    /// so two rebuilds never add buttons into the same container at the same time.
    /// </summary>
    Coroutine ieUpdateSkillSlot;
    public void UpdateSkillSlot()
    {
        if (ieUpdateSkillSlot != null) StopCoroutine(ieUpdateSkillSlot);
        ieUpdateSkillSlot = StartCoroutine(coUpdateSkillSlot());
    }

    /// <summary>
    /// Clears the control bar, then adds one button per skill with a level above zero, one per
    /// frame. A null list leaves the bar empty. Buttons are packed by hasSkillCount rather than by
    /// list index: levels 2, 0, 1 give buttons at x 0 and x cellWidth, named Item0 and Item2 after
    /// their list positions.
    /// </summary>
    IEnumerator coUpdateSkillSlot()
    {
        Util.DestroyChild(skillControlSlotContainer.transform, false);

        List<SkillDataInfo> list = Singleton<DataManager>.Instance.GetSelectedCharacterSkillList();
        UIGrid grid = skillControlSlotContainer.GetComponent<UIGrid>();
        if (list == null) yield break;
        int hasSkillCount = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].level == 0) continue;
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "BtnUseSkill");
            go.transform.parent = skillControlSlotContainer.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            go.transform.localPosition = new Vector3(hasSkillCount * grid.cellWidth, 0f, 0f);
            go.name = "Item" + i;
            SkillSlotButton skillSlot = go.GetComponent<SkillSlotButton>();
            skillSlot.SetSkillData(list[i], false);
            grid.Reposition();
            ++hasSkillCount;
            yield return null;
        }
        grid.Reposition();
        yield return null;
    }

    /// <summary>
    /// Stops any running rebuild of the skill view first, so two passes can't fill the view at
    /// once.
    /// </summary>
    Coroutine ieUpdateSkillView;
    void UpdateSkillView()
    {
        if (ieUpdateSkillView != null) StopCoroutine(ieUpdateSkillView);
        ieUpdateSkillView = StartCoroutine(coUpdateSkillView());
    }

    /// <summary>
    /// Replaces the whole skill list view. Old children are destroyed, the panel's clip offset and
    /// position go back to their start values, and a new vertical grid is built in code with 400 by
    /// 85 cells, alphabetic order and inactive items included.
    /// </summary>
    IEnumerator coUpdateSkillView()
    {
        Util.DestroyChild(skillView.transform, false);
        UIPanel panel = skillView.GetComponent<UIPanel>();
        panel.clipOffset = new Vector2(0f, -124f);
        skillView.transform.localPosition = new Vector3(0f, -23f, 0f);

        GameObject gridObject = new GameObject();
        UIGrid grid = gridObject.AddComponent<UIGrid>();
        gridObject.transform.parent = skillView.transform;
        gridObject.name = "Grid";
        grid.transform.localPosition = new Vector3(0f, 12.3f, 0f);
        grid.transform.localScale = new Vector3(1f, 1f, 1f);
        grid.cellWidth = 400;
        grid.cellHeight = 85;
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.sorting = UIGrid.Sorting.Alphabetic;
        grid.animateSmoothly = false;
        grid.hideInactive = false;

        // One frame passes between creating the grid and filling it with skill rows.
        yield return null;

        List<SkillDataInfo> list = Singleton<DataManager>.Instance.GetSelectedCharacterSkillList();
        if (list == null) yield break;
        for (int i = 0; i < list.Count; ++i)
        {
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "SkillItem");
            go.transform.parent = gridObject.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
            // Rows start at i times the cell height before Reposition settles them. The
            // PurchaseButton child inside each SkillItem prefab receives the skill data.
            go.transform.localPosition = new Vector3(0f, i * grid.cellHeight, 0f);

            go.name = "Item" + i;
            SkillItemButton skillItem = go.transform.Find("PurchaseButton").GetComponent<SkillItemButton>();
            skillItem.SetSkillData(list[i]);
            grid.Reposition();
        }
        grid.Reposition();
        yield return null;
    }

    /// <summary>
    /// Frozen while the battle is paused: the 30-second timer stops and the bird sound check below
    /// is skipped as well.
    /// </summary>
    void ChangeWeather()
    {
        if (SingletonMono<GameManager>.Instance.IsPauseBattle()) return;

        if (randomWeatherSumTime < 30f)
        {
            randomWeatherSumTime += Time.deltaTime;
        }
        else
        {
            // Every 30 seconds all four effects are cleared before a roll of Random.Range(0, 10),
            // which returns an integer from 0 to 9. Values 1, 2 and 3 turn on embers, falling
            // leaves and snow.
            randomWeatherSumTime = 0f;

            fog.gameObject.SetActive(false);
            snow.gameObject.SetActive(false);
            flyingEmber.gameObject.SetActive(false);
            fallingLeaves.gameObject.SetActive(false);

            int rnd = Random.Range(0, 10);
            if (rnd == 99)
            { 
                fog.gameObject.SetActive(true);
            }
            else if (rnd == 1)
            {
                flyingEmber.gameObject.SetActive(true);
            }
            else if (rnd == 2)
            {
                fallingLeaves.gameObject.SetActive(true);
            }
            else if (rnd == 3)
            {
                snow.gameObject.SetActive(true);
            }
        }

        // Every 1500 frames one of birds1, birds2 or birds3 plays, because the integer
        // Random.Range excludes its upper bound 4.
        if (Time.frameCount % 1500 == 0)
        {
            int rndNum = Random.Range(1, 4);
            SoundManager.instance.playSound("birds" + rndNum, 1f);
        }
    }

    /// <summary>
    /// The mask is a single bit, so the UI camera delivers events to exactly one layer: layer 8
    /// gives 256, and every other layer is ignored.
    /// </summary>
    public void SetUICameraEventMask(LayerType layerType)
    {
        uiCamera.eventReceiverMask = 1 << (int)layerType;
    }

    /// <summary>
    /// Assigns the six fixed stat types to their slots, then refreshes every button's icon and
    /// label. The class-dependent Power and Special slots are set in
    /// UpdateStatUpgradeButton(UnitID).
    /// </summary>
    public void UpdateStatUpgradeButtons()
    {
        statUpgradeButtons[(int)StatUpgrade.Attack].upgradeType = StatType.Attack;
        statUpgradeButtons[(int)StatUpgrade.Vitility].upgradeType = StatType.Vitility;
        statUpgradeButtons[(int)StatUpgrade.Defence].upgradeType = StatType.Defence;
        statUpgradeButtons[(int)StatUpgrade.Evade].upgradeType = StatType.Evade;
        statUpgradeButtons[(int)StatUpgrade.Critical].upgradeType = StatType.Critical;
        statUpgradeButtons[(int)StatUpgrade.Regen].upgradeType = StatType.Regen;

        for (int i = 0; i < statUpgradeButtons.Count; ++i)
        {
            statUpgradeButtons[i].UpdateIcon();
            statUpgradeButtons[i].UpdateLabel(true);
        }
    }

    /// <summary>
    /// Runs only while hearts are below the maximum, accumulating frame time toward the next heart
    /// and showing the progress as the heart sprite's fill.
    /// </summary>
    void RechargeHeart()
    {
        if (Singleton<DataManager>.Instance.GetAsset(AssetType.Heart) < Singleton<DataManager>.Instance.GetMaxHeartCount())
        {
            heartRechargeTime.gameObject.SetActive(true);
            if (sumTimeForHeartRecharge < needRechargeTime)
            {
                sumTimeForHeartRecharge += Time.deltaTime;
                heart.fillAmount = sumTimeForHeartRecharge / needRechargeTime;

                if (needRechargeTime - sumTimeForHeartRecharge > 60f)
                {
                    // Above one minute the remaining time is rounded to whole minutes. With 200 s
                    // accumulated, 400 s remain, 6.67 rounds to 7m, and fillAmount is 200/600,
                    // about 0.33.
                    int remainMin = Mathf.RoundToInt((needRechargeTime - sumTimeForHeartRecharge) / 60f);
                    heartRechargeTime.text = remainMin.ToString() + "m";
                }
                else
                {
                    // In the last minute it counts whole seconds rounded up, so 54.3 s remaining
                    // reads 55s, and the label shows at least 1s until the heart arrives.
                    int remainSec = Mathf.CeilToInt(needRechargeTime - sumTimeForHeartRecharge);
                    heartRechargeTime.text = remainSec.ToString() + "s";
                }
            }
            else
            {
                // The heart is granted on the first frame after the total reaches 600. Any time
                // over 600 is dropped when the timer goes back to zero.
                Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Heart, 1, AssetGainReason.HeartRecharge);
                sumTimeForHeartRecharge = 0f;
                UpdateHeartText();
            }
        }
        else
        {
            // At maximum hearts the sprite shows full and the countdown label is hidden.
            heart.fillAmount = 1f;
            heartRechargeTime.gameObject.SetActive(false);
        }
    }

    Coroutine ieUpdateAssetText;
    /// <summary>
    /// Restarts the counter animation from the values now on screen, so a call mid-animation
    /// continues from the shown numbers instead of jumping. The heart text is updated at once.
    /// </summary>
    public void UpdateAssetText()
    {
        if (ieUpdateAssetText != null)
        {
            StopCoroutine(ieUpdateAssetText);
            ieUpdateAssetText = null;
        }
        ieUpdateAssetText = StartCoroutine(coUpdateAssetText());
        UpdateHeartText();
    }

    IEnumerator coUpdateAssetText()
    {
        float sumTime = 0f;
        float playTime = 0.5f;
        // int.Parse reads the labels, so they must hold plain integer text. This coroutine writes
        // only integers back.
        int prevGold = int.Parse(goldText.text);
        int curGold = Singleton<DataManager>.Instance.GetAsset(AssetType.Gold);
        int prevJewel = int.Parse(jewelText.text);
        int curJewel = Singleton<DataManager>.Instance.GetAsset(AssetType.Jewel);

        while (true)
        {
            if (sumTime < playTime)
            {
                // Going from 100 to 300 gold, a curve value of 0.5 shows 100 + floor(200 × 0.5) =
                // 200. Values above 1 are clamped, so an overshooting curve can't pass the target.
                float curRatio = updateAssetCurve.Evaluate(sumTime / playTime);

                if (curRatio > 1f)
                {
                    curRatio = 1f;
                }
                goldText.text = (prevGold + Mathf.FloorToInt((curGold - prevGold) * curRatio)).ToString();
                jewelText.text = (prevJewel + Mathf.FloorToInt((curJewel - prevJewel) * curRatio)).ToString();

                sumTime += Time.deltaTime;
            }
            else
            {
                // After 0.5 s the stored amounts are read again, so asset changes made during the
                // animation still end on the exact values.
                goldText.text = Singleton<DataManager>.Instance.GetAsset(AssetType.Gold).ToString();
                jewelText.text = Singleton<DataManager>.Instance.GetAsset(AssetType.Jewel).ToString();

                break;
            }

            yield return null;
        }

        ieUpdateAssetText = null;
    }

    public void UpdateHeartText()
    {
        // Shown as current/max, for example 3/5.
        heartText.text = Singleton<DataManager>.Instance.GetAsset(AssetType.Heart).ToString() + "/" + Singleton<DataManager>.Instance.GetMaxHeartCount().ToString();
    }

    /// <summary>
    /// Index of the first selected character button, or 0 when none is selected, so callers always
    /// get a usable slot.
    /// </summary>
    public int GetSelectedCharacterButtonIndex()
    {
        for (int i = 0; i < characterButtons.Count; ++i)
        {
            if (characterButtons[i].isSelected == true)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Loops over Global.MAX_CHARACTER_SLOT entries, so characterButtons must hold at least that
    /// many. Passing null unselects every button, because no button equals null.
    /// </summary>
    public void UnselectedCharacterButtons(CharacterButton caller)
    {
        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
        {
            if (characterButtons[i] != caller)
            {
                characterButtons[i].UpdateUnselected();
            }
        }
    }

    /// <summary>
    /// All selections are cleared first, so at most one button ends up selected through this path.
    /// </summary>
    public void SetSelectCharacterButton(CharacterButton caller)
    {
        UnselectedCharacterButtons(null);
        caller.SetSelect(true);
    }

    public void SetSelectCharacterButton(int index)
    {
        UnselectedCharacterButtons(null);
        characterButtons[index].SetSelect(true);
    }

    /// <summary>
    /// Selects the first slot, in slot order, whose character has a living allocated unit. Empty
    /// slots are skipped, and if no slot qualifies every button is left unselected.
    /// </summary>
    public void SelectNextCharacterButton()
    {
        UnselectedCharacterButtons(null);
        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
        {
            CharacterData data = Singleton<DataManager>.Instance.GetCharacterData(i);
            if (data == null)
            {
                continue;
            }

            if (data.allocatedUnit != null && data.allocatedUnit.IsAlive())
            {
                characterButtons[i].SetSelect(true);
                return;
            }
        }
    }

    /// <summary>
    /// Sends a popup type to the component on its prefab; only Purchase2 receives the caller
    /// object.
    /// </summary>
    public void ShowPopup(PopupType pt, Object caller = null)
    {
        if (pt == PopupType.Purchase1)
        {
        }
        else if (pt == PopupType.Purchase2)
        {
            purchasePopup2.GetComponent<PurchasePopup2>().ShowPopup(caller);
        }
        else if (pt == PopupType.Purchase3)
        {
            purchasePopup3.GetComponent<PurchasePopup3>().ShowPopup();
        }
        else if (pt == PopupType.GameOver)
        {
            gameOverPopup.GetComponent<GameOverPopup>().ShowPopup();
        }
        else if (pt == PopupType.Menu)
        {
            menuPopup.GetComponent<MenuPopup>().ShowPopup();
        }
    }

    public void ShowConfirmPopup(ConfirmPopupType cpt)
    {
        confirmPopup.GetComponent<ConfirmPopup>().ShowPopup(cpt);
    }

    /// <summary>
    /// Resets the six fixed stat buttons first. If the button holds a character, the Power and
    /// Special buttons are then set for that unit; with no character they keep their previous
    /// types.
    /// </summary>
    public void UpdateStatUpgradeButton(CharacterButton cb)
    {
        UpdateStatUpgradeButtons();
        if (cb.GetCharacterData() == null)
        {
            return;
        }
        UpdateStatUpgradeButton(cb.GetCharacterData().unitID);
    }

    /// <summary>
    /// Uses the selected slot, or slot 0 when none is selected.
    /// </summary>
    public void UpdateStatUpgradeButton()
    {
        int index = GetSelectedCharacterButtonIndex();
        UpdateStatUpgradeButton(Singleton<DataManager>.Instance.GetCharacterSlotData(index, true).allocatedUnitID);
    }

    public void UpdateStatUpgradeButton(UnitID unitID)
    {
        int idx = 0;
        for (int i = 0; i < characterButtons.Count; ++i)
        {
            if (Singleton<DataManager>.Instance.GetCharacterSlotData(i, true).allocatedUnitID == unitID)
            {
                idx = i;
                break;
            }
        }

        UnitClass unitClass = SingletonMono<UnitManager>.Instance.GetUnitClass(unitID, UnitTeam.Ally);
        // Power upgrades Attack for Melee and Range units and SpellPower for every other class.
        // Each button's label and icon are refreshed after its type changes.
        if (unitClass == UnitClass.Melee || unitClass == UnitClass.Range)
        {
            statUpgradeButtons[(int)StatUpgrade.Power].upgradeType = StatType.Attack;
        }
        else
        {
            statUpgradeButtons[(int)StatUpgrade.Power].upgradeType = StatType.SpellPower;
        }

        statUpgradeButtons[(int)StatUpgrade.Power].UpdateLabel(true);
        statUpgradeButtons[(int)StatUpgrade.Power].UpdateIcon();

        // Special upgrades Defence for Melee, Haste for Range and Cooltime for every other class.
        if (unitClass == UnitClass.Melee)
        {
            statUpgradeButtons[(int)StatUpgrade.Special].upgradeType = StatType.Defence;
        }
        else if (unitClass == UnitClass.Range)
        {
            statUpgradeButtons[(int)StatUpgrade.Special].upgradeType = StatType.Haste;
        }
        else
        {
            statUpgradeButtons[(int)StatUpgrade.Special].upgradeType = StatType.Cooltime;
        }

        statUpgradeButtons[(int)StatUpgrade.Special].UpdateLabel(true);
        statUpgradeButtons[(int)StatUpgrade.Special].UpdateIcon();
    }

    /// <summary>
    /// Opens a menu as if its button had been clicked; ignored in PvP mode.
    /// </summary>
    public void ShowMenu(GameMenu menu)
    {
        if (SingletonMono<GameManager>.Instance.isPvPMode)
        {
            return;
        }

        GameObject sender = mainMenuButtons[(int)menu];
        OnClickMenuButton(sender);
    }

    /// <summary>
    /// Returns the first active panel as a GameMenu, relying on mainMenus following GameMenu order.
    /// Falls back to Stat when none is active.
    /// </summary>
    public GameMenu GetCurGameMenu()
    {
        for (int i = 0; i < mainMenus.Count; ++i)
        {
            if (mainMenus[i].activeSelf == true)
            {
                return (GameMenu)i;
            }
        }
        return GameMenu.Stat;
    }

    /// <summary>
    /// Switches the main menu panel. It is ignored in PvP mode or while an opponent search runs, so
    /// the screen can't change during matchmaking. User data is saved on every switch.
    /// </summary>
    public void OnClickMenuButton(GameObject sender)
    {
        if (SingletonMono<GameManager>.Instance.isPvPMode)
        {
            return;
        }

        if (SingletonMono<GameManager>.Instance.searchingOpponent)
        {
            return;
        }

        Singleton<DataManager>.Instance.SaveToPrefab();
        // Every panel is hidden and every button set back to white first. The loop uses
        // mainMenuButtons.Count to index mainMenus, so the two lists must line up.
        for (int i = 0; i < mainMenuButtons.Count; ++i)
        {
            mainMenus[i].SetActive(false);
            mainMenuButtons[i].GetComponent<UIButton>().defaultColor = Color.white;
        }

        // Reserved skill buttons, the inventory, the PvP info and any tooltip are cleared, so
        // nothing from the previous menu stays visible.
        ResetReservedCastingSkill();
        inventoryMenu.SetActive(false);
        pvpInfo.SetActive(false);
        sender.GetComponent<UIButton>().defaultColor = new Color(154 / 255.0f, 154 / 255.0f, 154 / 255.0f);
        SingletonMono<ItemTooltip>.Instance.DisappearTooltip();
 
        bool isInvenOpen = false;
        for (int i = 0; i < mainMenuButtons.Count; ++i)
        {
            if (mainMenuButtons[i] == sender)
            {
                mainMenus[i].SetActive(true);
                if (i == (int)GameMenu.Inventory)
                {
                    isInvenOpen = true;
                    inventoryMenu.SetActive(true);
                    SingletonMono<Inventory>.Instance.SetEnable();

                    // The character popup opens automatically only on the first inventory visit.
                    // The OpenInventory pref reads 0 when unset and is set to 1 before the popup
                    // opens.
                    if (PlayerPrefs.GetInt("OpenInventory") == 0)
                    {
                        PlayerPrefs.SetInt("OpenInventory", 1);
                        SingletonMono<PopupCharacter>.Instance.Open();
                    }
                }
                else if (i == (int)GameMenu.PvP)
                {
                    pvpInfo.SetActive(true);
                }
            }
        }

        // Switching to any menu other than the inventory closes the character popup.
        if (isInvenOpen == false)
        {
            SingletonMono<PopupCharacter>.Instance.Close();
        }
    }

    /// <summary>
    /// After the slot button handles the click, both skill displays are rebuilt for the newly
    /// selected character.
    /// </summary>
    public void OnClickCharacterSlotButton(GameObject sender)
    {
        CharacterButton button = sender.GetComponent<CharacterButton>();
        button.OnButtonClick();
		UpdateView();
    }

    public void UpdateView()
    {
        UpdateSkillSlot();
        UpdateSkillView();
    }

    public void OnClickStoreItem(GameObject sender)
    {
        StoreItemButton item = sender.GetComponent<StoreItemButton>();
        item.OnClickPurchase();
    }

    public void OnClickSkillItem(GameObject sender)
    {
        SkillItemButton item = sender.GetComponent<SkillItemButton>();
        item.OnClickUpgrade();
    }

    public void OnClickSkillSetAuto(GameObject sender)
    {
        SkillItemButton item = sender.GetComponent<SkillItemButton>();
        Debug.Log(item.title.text);
    }

    /// <summary>
    /// Skill casts are ignored while the character popup is open.
    /// </summary>
    public void OnClickSkillSlot(GameObject sender)
    {
        if (SingletonMono<PopupCharacter>.Instance.IsOpen())
        {
            return;
        }

        SkillSlotButton skill = sender.GetComponent<SkillSlotButton>();
        skill.OnClick();
    }

    public void OnClickTeamButton()
    {
        if (SingletonMono<GameManager>.Instance.isPvPMode)
        {
            return;
        }

        SingletonMono<UnitPopup>.Instance.ShowPopup(-1);
    }

    /// <summary>
    /// Loops over Global.MAX_CHARACTER_SLOT entries, so that many buttons must exist.
    /// </summary>
    public void UpdateCharacterButtons()
    {
        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
        {
            characterButtons[i].SetInfo();
        }
    }

    /// <summary>
    /// Opens or closes a popup with a 0.3 s scale tween, optionally delayed.
    /// </summary>
    public void PopupAnimation(GameObject go, PopupAnimationType pat, float delay = 0f)
    {
        AnimationCurve ac = null;
        Vector3 scaleTo = Vector3.zero;

        // go is a popup's inner node. Its parent is the container that gets toggled, and that
        // container's Sprite child is the backdrop frame; both must exist.
        GameObject popup = go.transform.parent.gameObject;
        GameObject frame = popup.transform.Find("Sprite").gameObject;

        if (pat == PopupAnimationType.Open)
        {
            // The battle pauses first. Then the whole UI root drops to the UI layer and only this
            // container rises to Popup, so with the mask on Popup the open popup alone receives
            // input.
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
            SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
            GameObject uiRoot = GameObject.Find("UI Root");
            Util.SetLayer(uiRoot.transform, LayerType.UI);
            Util.SetLayer(go.transform.parent, LayerType.Popup);
            popup.SetActive(true);
            go.SetActive(true);
            frame.SetActive(true);
            // The popup starts at zero scale and grows to full size, following animationOpenCurve
            // after the optional delay.
            go.transform.localScale = Vector3.zero;
            ac = animationOpenCurve;
            scaleTo = new Vector3(1f, 1f, 1f);
        }
        else
        {
            // Closing hands input back to the UI layer at once and shrinks x and y to zero while z
            // stays 1. Deactivation is left to coClosePopup.
            SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
            scaleTo = new Vector3(0f, 0f, 1f);
            ac = animationCloseCurve;
            StartCoroutine(coClosePopup(go, frame));
        }

        TweenScale tween = TweenScale.Begin(go, 0.3f, scaleTo);

        tween.duration = 0.3f;
        tween.delay = delay;
        tween.animationCurve = ac;
    }

    /// <summary>
    /// Works like the overload above but with no delay. When ignoreMask is true, the event mask and
    /// layers are left unchanged on both open and close.
    /// </summary>
    public void PopupAnimation(GameObject go, PopupAnimationType pat, bool ignoreMask)
    {
        AnimationCurve ac = null;
        Vector3 scaleTo = Vector3.zero;

        GameObject popup = go.transform.parent.gameObject;
        GameObject frame = popup.transform.Find("Sprite").gameObject;

        if (pat == PopupAnimationType.Open)
        {
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
            if (ignoreMask == false)
            {

                SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
                GameObject uiRoot = GameObject.Find("UI Root");
                Util.SetLayer(uiRoot.transform, LayerType.UI);
                Util.SetLayer(go.transform.parent, LayerType.Popup);
            }
            popup.SetActive(true);
            go.SetActive(true);
            frame.SetActive(true);
            go.transform.localScale = Vector3.zero;
            ac = animationOpenCurve;
            scaleTo = new Vector3(1f, 1f, 1f);
        }
        else
        {
            if (ignoreMask == false)
            {
                SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
            }
            scaleTo = new Vector3(0f, 0f, 1f);
            ac = animationCloseCurve;
            StartCoroutine(coClosePopup(go, frame));
        }

        TweenScale tween = TweenScale.Begin(go, 0.3f, scaleTo);

        tween.duration = 0.3f;
        tween.delay = 0f;
        tween.animationCurve = ac;
    }

    /// <summary>
    /// Deactivates the container, the popup and the frame after 0.3 s, the length of the closing
    /// tween. Unless the inventory panel is showing, the first popup still active is then raised
    /// back to the Popup layer, so a popup underneath regains input.
    /// </summary>
    IEnumerator coClosePopup(GameObject go, GameObject frame)
    {
        yield return new WaitForSeconds(0.3f);
        go.transform.parent.gameObject.SetActive(false);
        go.SetActive(false);
        if (frame != null)
        {
            frame.SetActive(false);
        }

        if (!mainMenus[(int)GameMenu.Inventory].activeSelf)
        {
            SetLayerActivePopup();
        }
    }

    public void AllPopupClose()
    {
        if (SingletonMono<UnitPopup>.Instance.gameObject.activeSelf)
        {
            UnitPopup pu = SingletonMono<UnitPopup>.Instance.gameObject.GetComponent<UnitPopup>();
            if (pu != null)
            {
            }
        }
    }

    /// <summary>
    /// Closes the first active container whose Popup child is on the Popup layer. Each active child
    /// under the popup root must have a child named Popup.
    /// </summary>
    public void CloseActivePopup()
    {
        foreach (Transform childTransform in popupRoot.transform)
        {
            GameObject child = childTransform.gameObject;
            if (child.activeSelf == false)
            {
                continue;
            }

            Transform trans = child.transform.Find("Popup");
            if (trans.gameObject.layer == (int)LayerType.Popup)
            {
                SingletonMono<UIManager>.Instance.PopupAnimation(trans.gameObject, PopupAnimationType.Close);
                break;
            }
        }
    }

    /// <summary>
    /// Same scan as CloseActivePopup, but it only reports whether such a popup exists.
    /// </summary>
    public bool IsExistActivePopup()
    {
        foreach (Transform childTransform in popupRoot.transform)
        {
            GameObject child = childTransform.gameObject;
            if (child.activeSelf == false)
            {
                continue;
            }

            Transform trans = child.transform.Find("Popup");
            if (trans.gameObject.layer == (int)LayerType.Popup)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Takes the first active container in hierarchy order, raises it to the Popup layer, limits
    /// input to that layer and pauses the battle. Nothing happens when no container is active.
    /// </summary>
    void SetLayerActivePopup()
    {
        foreach (Transform childTransform in popupRoot.transform)
        {
            GameObject child = childTransform.gameObject;
            if (child.activeSelf == false)
            {
                continue;
            }

            Transform trans = child.transform.Find("Popup");
            Util.SetLayer(trans.parent, LayerType.Popup);
            SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
            break;
        }
    }

    /// <summary>
    /// Called every 10 frames from Update; this is the step that ends a popup's pause. It returns
    /// early while a system popup, the upgrade popup or any popup-root child is open. Otherwise
    /// input returns to the UI layer and, outside PvP, the battle resumes.
    /// </summary>
    void SetInteraction()
    {
        if(Util.isShowSystemPopup == true)
        {
            return;
        }

        if (SingletonMono<PopupUpgrade>.Instance.IsOpen() == true)
        {
            return;
        }

        foreach (Transform childTransform in popupRoot.transform)
        {
            if (childTransform.gameObject.activeSelf)
            {
                return;
            }
        }

        SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
        if (SingletonMono<GameManager>.Instance.isPvPMode == false)
        {
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
        }
    }

    public void ShowClearBonus(int attack, AssetType at, int amount)
    {
        StartCoroutine(coShowClearBonus(attack, at, amount));
    }

    /// <summary>
    /// Waits 0.5 s, then hides both panels before choosing one, so a new bonus replaces any panel
    /// still on screen.
    /// </summary>
    IEnumerator coShowClearBonus(int attack, AssetType at, int amount)
    {
        yield return new WaitForSeconds(0.5f);

        clearBonus1.SetActive(false);
        clearBonus2.SetActive(false);

        GameObject go = null;
        if (DataManager.language == SystemLanguage.Japanese)
        {
            Util.SetFont(GameObject.Find("UI Root").transform);
        }

        // A positive attack value selects the panel that shows both bonuses. The icon reads jewel
        // for Jewel and gold for every other asset type.
        if (attack > 0)
        {
            clearBonus1.SetActive(true);
            go = clearBonus1;
            if (at == AssetType.Jewel)
            {
                bonusIcon1.spriteName = "jewel";
            }
            else 
            {
                bonusIcon1.spriteName = "gold";
            }

            bonusMount1.text = "+" + amount;
            bonusAttackPower.text = "+" + attack;
        }
        else 
        {
            clearBonus2.SetActive(true);
            go = clearBonus2;
            if (at == AssetType.Jewel)
            {
                bonusIcon2.spriteName = "jewel";
            }
            else 
            {
                bonusIcon2.spriteName = "gold";
            }
            bonusMount2.text = "+" + amount;
        }

        // Placed at the start point, the panel waits a frame, slides right over 0.3 s, stays 5 s,
        // slides back, and is hidden 0.5 s later, about 6 s in all.
        Vector3 startPos = new Vector3(-283.78f, 323.6f, 0f);
        go.transform.position = startPos;
        yield return null;
        Vector3 endPos = new Vector3(-130.44f, 323.6f, 0f);
        TweenPosition tween = TweenPosition.Begin(go, 0.3f, endPos);
        tween.from = startPos;
        tween.animationCurve = animationOpenCurve;
        yield return new WaitForSeconds(5.0f);
        tween = TweenPosition.Begin(go, 0.3f, startPos);
        tween.from = endPos;
        tween.animationCurve = animationCloseCurve;
        yield return new WaitForSeconds(0.5f);
        clearBonus1.SetActive(false);
        clearBonus2.SetActive(false);
    }

    /// <summary>
    /// Outside PvP every match button is disabled before the clicked one starts matching, so only
    /// one search can start. SetPvPButtonsEnable turns them back on.
    /// </summary>
    public void OnClickPvPMatching(GameObject go)
    {   
        if (SingletonMono<GameManager>.Instance.isPvPMode == false)
        {
            for (int i = 0; i < pvpItems.Count; ++i)
            {
                pvpItems[i].SetDisable();
            }
        }
        PvPItemButton item = go.GetComponent<PvPItemButton>();
        item.OnClickMatch();
    }

    public void SetPvPButtonsEnable()
    {
        for (int i = 0; i < pvpItems.Count; ++i)
        {
            pvpItems[i].SetEnable();
        }
    }

    /// <summary>
    /// The match button of the most recent intro, stored once the opponent portrait is ready.
    /// </summary>
    public PvPItemButton lastItem;
    public void ShowPvPContainer(PvPItemButton item)
    {
        StartCoroutine(coShowPvPContainer(item));
    }

    /// <summary>
    /// Plays the matchup intro: a versus popup, then a five-second countdown, then the PvP battle
    /// starts.
    /// </summary>
    IEnumerator coShowPvPContainer(PvPItemButton item)
    {
        dailyQuest.SetActive(false);
        // Polls once per frame, with no time limit, until the opponent's portrait has loaded; the
        // intro can't start before that.
        while (!Singleton<DataManager>.Instance.opponentUserData.loadPortrait)
        {
            yield return null;
        }
        lastItem = item;

        SoundManager.instance.playSound("bell", 1f);
        SingletonMono<UnitManager>.Instance.StopStageBattle();

        Vector3 scaleTo = Vector3.zero;
        GameObject frame = pvpContainer.transform.Find("Back").gameObject;
        GameObject popup = pvpContainer.transform.Find("Popup").gameObject;
        GameObject popup2 = pvpContainer.transform.Find("Popup2").gameObject;

        pvpContainer.SetActive(true);
        popup.SetActive(true);
        popup2.SetActive(false);
        frame.SetActive(true);
        popup.transform.localScale = scaleTo;

        // PvP mode is switched on before the intro plays, so Update shows the arena header and
        // menu and team clicks are refused during it.
        SingletonMono<GameManager>.Instance.SetPvPMode(true);

        scaleTo = new Vector3(1f, 1f, 1f);
        TweenScale tween = TweenScale.Begin(popup, 0.5f, scaleTo);
        tween.animationCurve = animationOpenCurve;
        yield return new WaitForSeconds(0.5f);

        allyName.gameObject.SetActive(true);
        opponentName.gameObject.SetActive(true);
        // The names stay up for 4 s after the 0.5 s grow, then the popup shrinks over 0.3 s.
        yield return new WaitForSeconds(4f);

        scaleTo = new Vector3(0f, 0f, 1f);
        tween = TweenScale.Begin(popup, 0.3f, scaleTo);
        tween.animationCurve = animationCloseCurve;

        allyName.gameObject.SetActive(false);
        opponentName.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        popup.SetActive(false);
        popup2.SetActive(true);

        popup.transform.localScale = Vector3.zero;
        scaleTo = new Vector3(1f, 1f, 1f);
        tween = TweenScale.Begin(popup2, 0.5f, scaleTo);
        tween.animationCurve = animationOpenCurve;

        tk2dTextMesh countText = pvpContainer.transform.Find("Popup2/Count").gameObject.GetComponent<tk2dTextMesh>();
        // Shows 5 down to 1, one second each. The timer sound follows only the first four ticks,
        // and the start sound follows 0.1 s after the last. The whole intro takes about 10.2 s
        // once the portrait is ready.
        for (int i = 0; i < 5 ; ++i)
        {
            countText.text = (5 - i).ToString();
            yield return new WaitForSeconds(1.0f);
            if(i < 4)
            {
                SoundManager.instance.playSound("timer", 1f);
            }
        }
        yield return new WaitForSeconds(0.1f);
        SoundManager.instance.playSound("gamestart", 1f);
        scaleTo = new Vector3(0f, 0f, 1f);
        tween = TweenScale.Begin(popup2, 0.3f, scaleTo);
        tween.animationCurve = animationCloseCurve;

        yield return new WaitForSeconds(0.3f);
        // Battle starts as the countdown closes, then the overlay is hidden, searching ends and
        // the battle resumes.
        SingletonMono<GameManager>.Instance.StartPvP();

        frame.SetActive(false);
        pvpContainer.SetActive(false);
        SingletonMono<GameManager>.Instance.searchingOpponent = false;
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
        item.SetBattleButton();
    }

    /// <summary>
    /// Opens the reward popup only when user data says a reward is due, pausing the battle first.
    /// </summary>
    public void ShowRewardPopup()
    {
        if (Singleton<DataManager>.Instance.userData.IsNeedToReward())
        {
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
            GameObject go = GameObject.Find("/UI Root/Popup/PopupReward/Popup");
            SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Open);
        }
    }

    public void ShowGiftPopup()
    {
        if (Singleton<DataManager>.Instance.userData.gift > 0)
        {
            // OnConfirmGift is added to a static event and removes itself when it runs.
            ConfirmPopup.confirmPopupEvent += OnConfirmGift;
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.Gift);
        }
    }

    /// <summary>
    /// gift is set to zero before the server call and the jewel grant, so the every-700-frames
    /// check in Update won't offer the same gift again.
    /// </summary>
    void OnConfirmGift(bool confirm)
    {
        ConfirmPopup.confirmPopupEvent -= OnConfirmGift;
        int gift = Singleton<DataManager>.Instance.userData.gift;
        Singleton<DataManager>.Instance.userData.gift = 0;
        SingletonMono<WWWManager>.Instance.SendConsumeGift();
        Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, gift, AssetGainReason.Gift);
    }

    /// <summary>
    /// Swaps the reward popup for the spin popup. The battle is unpaused here, but opening
    /// PopupSpin pauses it again through PopupAnimation, so it stays paused until that popup
    /// closes.
    /// </summary>
    public void OnClickReward()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupReward/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Close);
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);

        go = GameObject.Find("/UI Root/Popup/PopupSpin/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Open);
    }

    /// <summary>
    /// Offered only until the review has been checked.
    /// </summary>
    public void ShowEventPopup()
    {
        if (Singleton<DataManager>.Instance.userData.reviewed == false)
        {
            GameObject go = GameObject.Find("/UI Root/Popup/PopupEvent/Popup");
            SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Open);
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
        }
    }

    public void OnClickCloseEvent()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupEvent/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Close);
    }

    /// <summary>
    /// Opens Global.REVIEW_URL, records the review and closes the popup.
    /// </summary>
    public void OnClickEvent()
    {
        Application.OpenURL(Global.REVIEW_URL);
        Singleton<DataManager>.Instance.userData.CheckReview();
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
        GameObject go = GameObject.Find("/UI Root/Popup/PopupEvent/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Close);
    }

    /// <summary>
    /// The flag and timestamp are stored before the ad plays. AD0 and ADTIME0 belong to the jewel
    /// ad, matching index 0 in ADButtonState.
    /// </summary>
    public void OnClickShowAD1()
    {
        PlayerPrefs.SetInt("AD0", 1);
        PlayerPrefs.SetString("ADTIME0", Util.Now());
        SingletonMono<AdsManager>.Instance.ShowRewardedAd(AssetType.Jewel);
    }

    /// <summary>
    /// AD1 and ADTIME1 belong to the gold ad, matching index 1 in ADButtonState.
    /// </summary>
    public void OnClickShowAD2()
    {
        PlayerPrefs.SetInt("AD1", 1);
        PlayerPrefs.SetString("ADTIME1", Util.Now());
        SingletonMono<AdsManager>.Instance.ShowRewardedAd(AssetType.Gold);
    }

    /// <summary>
    /// Runs every fifth frame for the two ad buttons. An unflagged ad shows Show AD and is enabled.
    /// A flagged ad still in its delay shows the remaining time and is disabled. Once the delay
    /// passes the flag is cleared, and the button is re-enabled on a later pass.
    /// </summary>
    void ADButtonState()
    {
        if (Time.frameCount % 5 != 0 ) { return; }

        for (int i = 0; i < 2; i++)
        {
            bool isADWatched = PlayerPrefs.GetInt("AD" + i.ToString()) == 0 ? false : true;
            if (isADWatched == false)
            {
                showADButtonTitle[i].text = Locale.Text("Show AD");
                adButtons[i].isEnabled = true;
            }
            else
            {
                string time = PlayerPrefs.GetString("ADTIME" + i.ToString());
                bool isOver = Util.IsOverTime(time, DataManager.AD_SHOW_DELAY_TIME);

                if (isOver == true)
                {
                    PlayerPrefs.SetInt("AD" + i.ToString(), 0);
                }
                else
                {
                    showADButtonTitle[i].text = Util.GetDiffTime(time, DataManager.AD_SHOW_DELAY_TIME);
                    adButtons[i].isEnabled = false;
                }
            }
        }
    }
}
