/*
 * Drives the menu, confirm, tooltip and skill-button screens through the shared game fixture by
 * calling the methods their buttons call, stepping the engine, and then checking Data,
 * SoundManager and the visible labels. Restart rebuilds the scene from what was saved and reopens
 * the menu, so any check after it shows what survived a new start. PressBack and Hold feed the
 * Input object a key press or a mouse hold and then step so the game can react. The language test
 * puts DataManager.language back in a finally block so later tests keep the earlier language.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Fetched on every access instead of being cached, so that after GameScene.Build the popup
    /// component that UI currently holds is the one used.
    /// </summary>
    static MenuPopup Menu { get { return UI.menuPopup.GetComponent<MenuPopup>(); } }
    static ConfirmPopup Confirm { get { return UI.confirmPopup.GetComponent<ConfirmPopup>(); } }
    static readonly Vector3 skillButtonOnScreen = new Vector3(640f, 360f, 0f);  // the UI camera's centre

    /// <summary>
    /// The half-second step after Escape gives a popup time to open or close before the caller
    /// asserts on it.
    /// </summary>
    static void PressBack()
    {
        Input.PressKeyDown(KeyCode.Escape);
        Step(0.5f);
    }

    // The game starts again from what it saved (PlayerPrefs kept) and the menu is opened.
    static void Restart()
    {
        GameScene.Build();
        Step(0.5f);
        Menu.ShowPopup();
        Step(0.5f);
    }

    /// <summary>
    /// Mouse button 0 stays down for the given stepped time and is then released, with one more
    /// step so the release is handled; the held time is what separates the holds in the
    /// skill-button test.
    /// </summary>
    static void Hold(Vector3 position, float seconds)
    {
        Input.SetMouseButton(0, true, position);
        Step(seconds);
        Input.SetMouseButton(0, false, position);
        Step();
    }

    [Fact]
    public void MusicAndSoundOffAreSavedAndStillOffWhenTheGameStartsAgain()
    {
        Menu.ShowPopup();
        Step(0.5f);
        // Opening the menu must not stop the background music that plays at start.
        Assert.True(SoundManager.instance.m_BGM.isPlaying);

        // After turning music off and restarting, musicOn stays false while soundOn is still true,
        // so the two settings are saved separately.
        Menu.OnClickMusic();
        Step();
        Assert.False(SoundManager.instance.m_BGM.isPlaying);
        Restart();
        Assert.False(Data.musicOn);
        Assert.True(Data.soundOn);
        Assert.False(SoundManager.instance.m_BGM.isPlaying);

        Menu.OnClickSound();
        Restart();
        Assert.False(Data.musicOn || Data.soundOn);
        // With both settings off, labels 5 and 7 read On, and once both are back on the music and
        // sound labels read Off: each label shows the opposite of the current setting.
        Assert.Equal("On", Menu.label[5].text);
        Assert.Equal("On", Menu.label[7].text);

        Menu.OnClickMusic();
        Menu.OnClickSound();
        Step();
        Assert.True(SoundManager.instance.m_BGM.isPlaying);
        Assert.Equal("Off", Menu.music.text);
        Assert.Equal("Off", Menu.sound.text);
        Restart();
        Assert.True(Data.musicOn && Data.soundOn);

        // the sounds that the inspector lists are preloaded by their names
        SoundManager.instance.soundList.Add("click");
        // LoadingSound runs after the name is added so that getSoundSource can find a source whose
        // first clip carries that name.
        SoundManager.instance.LoadingSound();
        Assert.Equal("click", SoundManager.instance.getSoundSource("click")[0].clip.name);
    }

    [Fact]
    public void MenuShowsTheSignInStateAndReviewPaysOnceAndClearAssetIsSaved()
    {
        Menu.ShowPopup();
        Step(0.5f);
        // Before any sign-in, the login label and the ID prefix show their default texts, and the
        // site object is hidden; the Korean test finds it active.
        Assert.Equal("Login", Menu.label[11].text);
        Assert.Equal("아이디:", Menu.loginID.text);
        Assert.False(Menu.site.activeSelf);
        // The login text still reads Login after OnClickLogin, so the click alone does not change
        // the sign-in state.
        Menu.OnClickLogin();
        Assert.Equal("Login", Menu.login.text);

        int jewel = Data.GetAsset(AssetType.Jewel);
        // The second review click must not pay again; the jewel total rises by 100 only once.
        Menu.OnClickReview();
        Menu.OnClickReview();
        Assert.Equal(jewel + 100, Data.GetAsset(AssetType.Jewel));

        // The one-second step lets the top-bar labels refresh to 0 before they are read, and
        // Restart then shows that both zeros were saved.
        Menu.OnClickClearAsset();
        Step(1f);
        Assert.Equal("0", UI.jewelText.text);
        Assert.Equal("0", UI.goldText.text);
        Restart();
        Assert.Equal(0, Data.GetAsset(AssetType.Jewel));
        Assert.Equal(0, Data.GetAsset(AssetType.Gold));
    }

    [Fact]
    public void BackKeyClosesTheOpenPopupOtherwiseAsksToQuitAndOkEndsTheLoop()
    {
        // A fresh game opens with the daily reward popup, and the first back press closes it
        // without opening the quit prompt.
        Assert.True(IsOpen("PopupReward"));
        PressBack();
        Assert.False(IsOpen("PopupReward"));
        Assert.False(IsOpen("PopupConfirm"));

        // With no popup open, back asks to quit; a second back closes that prompt instead of
        // quitting.
        PressBack();
        Assert.Equal("Do you want to quit?", Confirm.content.text);
        PressBack();
        Assert.False(IsOpen("PopupConfirm"));

        // Stage 7 is set before OK to show that quitting keeps the progress: after OK, Time.time
        // stays the same over five seconds of steps, and the rebuilt scene starts at stage 7.
        Data.userData.stage = 7;
        PressBack();
        Confirm.OnClickOK();
        float time = Time.time;
        Step(5f);
        Assert.Equal(time, Time.time);
        EngineLoop.Quit();  // the program ends, as the host does after its loop
        GameScene.Build();
        Step();
        Assert.Equal(7, Game.stage);
    }

    [Fact]
    public void BackKeyClosesOnlyTheTopPopupAndNothingDuringGameOver()
    {
        PressBack();  // the daily reward
        // SetEmpty opens a confirm on top of the unit popup, so two popups are stacked.
        SingletonMono<UnitPopup>.Instance.ShowPopup();
        SingletonMono<UnitPopup>.Instance.SetEmpty(0);
        Step(0.5f);
        Assert.True(IsOpen("PopupConfirm"));

        // Each back press closes only the top popup: the confirm first, then the unit popup.
        PressBack();
        Assert.False(IsOpen("PopupConfirm"));
        Assert.True(IsOpen("PopupUnit"));
        PressBack();
        Assert.False(IsOpen("PopupUnit") || IsOpen("PopupConfirm"));

        // The 1.5-second step lets the game over popup open; during game over, back neither closes
        // it nor opens the quit prompt.
        Game.GameOver();
        Step(1.5f);
        PressBack();
        Assert.True(IsOpen("PopupGameOver"));
        Assert.False(IsOpen("PopupConfirm"));

        // the game over popup's own quit button asks; cancel goes back to it
        UI.gameOverPopup.GetComponent<GameOverPopup>().OnClickGameQuit();
        Step(0.5f);
        Assert.Equal("Do you want to quit?", Confirm.content.text);
        // Closing the quit prompt returns to the game over popup and leaves
        // EngineLoop.quitRequested false.
        Confirm.OnClickClose();
        Step(0.5f);
        Assert.False(IsOpen("PopupConfirm"));
        Assert.True(IsOpen("PopupGameOver"));
        Assert.False(EngineLoop.quitRequested);
    }

    [Fact]
    public void KoreanAndJapaneseTextsAndTheJapaneseFont()
    {
        // The language is a static setting, so it is saved here and restored in finally to keep it
        // from carrying over into other tests.
        SystemLanguage language = DataManager.language;
        try
        {
            DataManager.language = SystemLanguage.Korean;
            Restart();
            Assert.Equal("스텟", UI.menuName[(int)GameMenu.Stat].text);
            Assert.Equal("팀관리", UI.teamButtonName.text);
            Assert.Equal("음악", Menu.label[4].text);
            Assert.True(Menu.site.activeSelf);
            Game.GameQuitPopup();
            Assert.Equal("정말로 종료할까요?", Confirm.content.text);
            // Korean text keeps its own font, while the Japanese checks below show UI.jpnFont on
            // both the menu name and the menu label.
            Assert.NotSame(UI.jpnFont, Confirm.content.bitmapFont);
            // Locale.Text is looked up by the English source sentence.
            Assert.Equal("새 버전을 다운로드해야 합니다.", Locale.Text("You have to download the latest version."));

            DataManager.language = SystemLanguage.Japanese;
            Restart();
            Assert.Equal("ステータス", UI.menuName[(int)GameMenu.Stat].text);
            Assert.Equal("音楽", Menu.label[4].text);
            Assert.Same(UI.jpnFont, UI.menuName[(int)GameMenu.Stat].bitmapFont);
            Assert.Same(UI.jpnFont, Menu.label[4].bitmapFont);
            Assert.Equal("新しいバージョンをダウンロードする必要があります.", Locale.Text("You have to download the latest version."));
        }
        finally
        {
            DataManager.language = language;
        }
    }

    [Fact]
    public void LongTouchOnTheSkillButtonSwitchesItsAutoCast()
    {
        // Raising the first selected skill's level and refreshing the slot gives the skill button
        // something to act on before it is found.
        SkillDataInfo skill = Data.GetSelectedCharacterSkillList()[0];
        skill.IncreaseLevel();
        UI.UpdateSkillSlot();
        Step(0.5f);
        SkillSlotButton button = UnityEngine.Object.FindObjectOfType<SkillSlotButton>();

        // The first hold is away from the button; the holds on it of 0.2, 1 and 0.5 seconds each
        // flip autoCast, and the Auto title follows the state.
        Hold(Vector3.zero, 1f);
        Hold(skillButtonOnScreen, 0.2f);
        Assert.True(skill.autoCast);
        Hold(skillButtonOnScreen, 1f);
        Assert.False(skill.autoCast);
        Assert.Equal(string.Empty, button.autoTitle.text);
        // Levelling up again leaves autoCast as it was.
        skill.IncreaseLevel();
        Assert.False(skill.autoCast);
        Hold(skillButtonOnScreen, 0.5f);
        Assert.True(skill.autoCast);
        Assert.Equal("Auto", button.autoTitle.text);
    }

    [Fact]
    public void SwipesPageTheHeroesOfTheCharacterPopup()
    {
        // Buying the second hero gives the popup two heroes: a right swipe moves to it, a second
        // right swipe stays on the last one, and a left swipe goes back to the first.
        Data.GetCharacterDataList()[1].purchased = true;
        UI.OnClickMenuButton(UI.mainMenuButtons[(int)GameMenu.Inventory]);
        Step(0.5f);
        Assert.True(IsOpen("PopupCharacter"));
        Assert.Same(Data.GetCharacterDataList()[0], SingletonMono<PopupCharacter>.Instance.GetCurrentCharacterData());

        Swipe(SwipeDirection.Right);
        Assert.Same(Data.GetCharacterDataList()[1], SingletonMono<PopupCharacter>.Instance.GetCurrentCharacterData());
        Swipe(SwipeDirection.Right);
        Assert.Same(Data.GetCharacterDataList()[1], SingletonMono<PopupCharacter>.Instance.GetCurrentCharacterData());
        Swipe(SwipeDirection.Left);
        Assert.Same(Data.GetCharacterDataList()[0], SingletonMono<PopupCharacter>.Instance.GetCurrentCharacterData());
    }

    // DeviceManager raises swipes from touches, which only handheld devices have (the stand-in is a desktop):
    // this raises its event to the live popup as DeviceManager would.
    static void Swipe(SwipeDirection direction)
    {
        // Reads the private static wipeEvent delegate and, of all its handlers, invokes only those
        // whose Target is the current PopupCharacter, passing the direction through DynamicInvoke;
        // the event must have at least one subscriber.
        FieldInfo field = typeof(DeviceManager).GetField("wipeEvent", BindingFlags.Static | BindingFlags.NonPublic);
        foreach (Delegate receiver in ((WipeEventHandler)field.GetValue(null)).GetInvocationList())
        {
            if (receiver.Target == (object)SingletonMono<PopupCharacter>.Instance)
            {
                receiver.DynamicInvoke(direction);
            }
        }
        Step(0.5f);
    }

    [Fact]
    public void SkillAndRestartHintsShowOnceAndHide()
    {
        GameTooltip hint = SingletonMono<GameTooltip>.Instance;
        // No hint is shown at start.
        Assert.False(hint.tooltip.activeSelf);

        // the skill hint comes when the daily roulette closes
        UI.OnClickReward();
        Step(0.5f);
        // Collecting the roulette reward brings the skill hint; clicking it hides it, and calling
        // Init afterwards keeps it hidden, so it shows only once.
        SingletonMono<SpinGame>.Instance.GetReward();
        Assert.True(hint.tooltip.activeSelf);
        Assert.StartsWith(" When you long touch the skill", hint.content.text);
        hint.OnClick();
        Assert.False(hint.tooltip.activeSelf);
        hint.Init();
        Assert.False(hint.tooltip.activeSelf);

        // the restart hint with the game over popup, until it closes
        Game.GameOver();
        // Two seconds let the game over popup arrive with the restart hint; OnClickRestart hides
        // it, and a second game over shows the popup without the hint.
        Step(2f);
        Assert.True(hint.tooltip.activeSelf);
        Assert.StartsWith("You can purchase the auto", hint.content.text);
        UI.gameOverPopup.GetComponent<GameOverPopup>().OnClickRestart();
        Assert.False(hint.tooltip.activeSelf);
        Game.GameOver();
        Step(2f);
        Assert.True(IsOpen("PopupGameOver"));
        Assert.False(hint.tooltip.activeSelf);
    }

    [Fact]
    public void ItemTooltipShowsTheSelectedItemForFiveSeconds()
    {
        ItemTooltip tooltip = SingletonMono<ItemTooltip>.Instance;
        SingletonMono<Inventory>.Instance.AddItem(Singleton<ItemData>.Instance.GetItem(ItemID.Sword1));
        Transform slot = SingletonMono<Inventory>.Instance.inventoryGrid.transform.Find("ItemSlotRow0/Slot0");

        // The tooltip is still up after 4.5 seconds and gone one second later, so it hides
        // somewhere between 4.5 and 5.5 seconds after the click.
        slot.GetComponent<InventoryItemSlot>().OnClickItem();
        Step(4.5f);
        Assert.True(tooltip.tooltip.activeSelf);
        Assert.Equal("Long Sword(1 lv)", tooltip.title.text);
        Step(1f);
        Assert.False(tooltip.tooltip.activeSelf);

        // an item of two stats lists them on two lines
        ItemInfo item = new ItemInfo();
        item.itemType = ItemType.Equipment;
        item.AddStat(new StatAddInfo { statType = StatType.Attack, statFactor = 1f });
        item.AddStat(new StatAddInfo { statType = StatType.Defence, statFactor = 1f });
        // Each stat with statFactor 1 shows as +3.0%, and the two lines are joined by a newline
        // with none at the end.
        Assert.Equal("Attack: +3.0%\nDefence: +3.0%", item.GetTooltip());
    }
}
