/*
 * Exercises the store, ads, daily roulette, daily quest, review, gift and heart purchases by
 * checking asset totals and the text of the confirm popup. A store purchase is credited only after
 * IAPManager.MarkNextPurchasePaid, and each mark covers a single purchase. Several tests quit and
 * rebuild the scene to show that a grant or a refusal was saved. Most tests first close the
 * opening reward popup, while the heart test keeps it open at first so that Wait only advances the
 * clocks.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    static UserData Player { get { return Data.userData; } }

    /// <summary>
    /// Finds the store child named StoreItem followed by the enum's integer value; for example, a
    /// value of 3 gives StoreItem3.
    /// </summary>
    static GameObject StoreItem(StoreItemButtonIndex index)
    {
        return UI.mainMenus[(int)GameMenu.Store].transform.Find("StoreItem" + (int)index).gameObject;
    }

    static string ConfirmText()
    {
        return UI.confirmPopup.GetComponent<ConfirmPopup>().content.text;
    }

    // Closes the popups the start opened (the daily reward) and lets the closing tweens end.
    static void CloseDailyReward()
    {
        UI.OnClickReward();
        // Close shuts the roulette that OnClickReward opened without spinning it.
        SingletonMono<SpinGame>.Instance.Close();
        Step(1f);
    }

    // Minutes of game time in frames of 5 seconds (the battle is paused, only the clocks run).
    static void Wait(float seconds)
    {
        // Runs ceil(seconds / 5) steps, so the elapsed time is rounded up to a multiple of 5:
        // Wait(595) takes 119 steps for 595 s, Wait(10) takes 2 steps, and Wait(1) still passes 5
        // s.
        for (float time = 0f; time < seconds; time += 5f)
        {
            EngineLoop.Step(5f);
        }
    }

    [Fact]
    public void JewelPackIsCreditedOnlyWhenPaid()
    {
        CloseDailyReward();
        int jewel = Data.GetAsset(AssetType.Jewel);
        // Console output is captured so the cancellation message can be read, and the original
        // writer is restored in finally even if the click throws.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            UI.OnClickStoreItem(StoreItem(StoreItemButtonIndex.Jewel1));
        }
        finally
        {
            Console.SetOut(console);
        }

        // Without a paid mark the click is cancelled: no jewels are added, no confirm popup opens,
        // and the cancellation is written to the console.
        Assert.Equal(jewel, Data.GetAsset(AssetType.Jewel));
        Assert.Contains("purchase of Jewel1 was cancelled", log.ToString());
        Assert.False(IsOpen("PopupConfirm"));

        // With the mark set, Jewel1 credits 1050 jewels and the confirm popup states that amount.
        SingletonMono<IAPManager>.Instance.MarkNextPurchasePaid();
        UI.OnClickStoreItem(StoreItem(StoreItemButtonIndex.Jewel1));

        Assert.Equal(jewel + 1050, Data.GetAsset(AssetType.Jewel));
        Assert.Equal("You have purchased the 1050 jewels.", ConfirmText());

        // the paid mark is spent: the next purchase is cancelled again
        UI.OnClickStoreItem(StoreItem(StoreItemButtonIndex.Jewel0));
        Assert.Equal(jewel + 1050, Data.GetAsset(AssetType.Jewel));
    }

    [Fact]
    public void FreeAutoRestartIsGrantedOnceADay()
    {
        CloseDailyReward();
        UI.OnClickMenuButton(UI.mainMenuButtons[(int)GameMenu.Store]);
        // With no buff, auto restart is unavailable; Restart3 is granted without a paid mark and
        // gives about 1200 seconds, so the remaining time lies between 1190 and 1200 and the label
        // shows 19 or 20 minutes.
        Assert.False(Player.CanAutoRestart());

        UI.OnClickStoreItem(StoreItem(StoreItemButtonIndex.Restart3));

        int remain = Player.GetRemainBuffTime(StoreBuffType.AutoRestart);
        Assert.InRange(remain, 1190, 1200);
        Assert.True(Player.CanAutoRestart());
        Assert.Equal("The item purchase was successfully.", ConfirmText());
        Step(2f);
        Assert.Matches("^Auto Restart: (19|20)m", UI.autoRestartLabel.text);
        // The Restart3 button is disabled after the day's free grant.
        Assert.False(StoreItem(StoreItemButtonIndex.Restart3).GetComponent<UIButton>().isEnabled);

        // the second one of the day is refused, also after the program starts again
        EngineLoop.Quit();
        GameScene.Build();
        Step();
        UI.OnClickStoreItem(StoreItem(StoreItemButtonIndex.Restart3));
        // The refusal leaves the remaining time running down, within ten seconds of its earlier
        // value, instead of extending it.
        Assert.InRange(Player.GetRemainBuffTime(StoreBuffType.AutoRestart), remain - 10, remain);

        // a paid item runs on from the end of the one running; unpaid, nothing changes
        UI.OnClickStoreItem(StoreItem(StoreItemButtonIndex.Restart0));
        Assert.InRange(Player.GetRemainBuffTime(StoreBuffType.AutoRestart), remain - 10, remain);
        SingletonMono<IAPManager>.Instance.MarkNextPurchasePaid();
        UI.OnClickStoreItem(StoreItem(StoreItemButtonIndex.Restart0));
        // The paid Restart0 adds 7200 seconds to the time still remaining rather than replacing
        // it.
        Assert.InRange(Player.GetRemainBuffTime(StoreBuffType.AutoRestart), remain + 7200 - 10, remain + 7200);
    }

    [Fact]
    public void AdGivesItsRewardOnceThenWaits()
    {
        CloseDailyReward();
        int jewel = Data.GetAsset(AssetType.Jewel);
        int gold = Data.GetAsset(AssetType.Gold);

        UI.OnClickShowAD1();
        Step(0.5f);

        // AD1 pays 30 jewels and its button shows a countdown of 30:00 or 29:xx, while the AD2
        // button stays enabled, so each ad keeps its own timer.
        Assert.Equal(jewel + 30, Data.GetAsset(AssetType.Jewel));
        Assert.False(UI.adButtons[0].isEnabled);
        Assert.Matches("^(29:..|30:00)$", UI.showADButtonTitle[0].text);
        Assert.True(UI.adButtons[1].isEnabled);

        UI.OnClickShowAD2();
        Step(0.5f);
        Assert.Equal(gold + 300, Data.GetAsset(AssetType.Gold));
        Assert.False(UI.adButtons[1].isEnabled);

        // once AD_SHOW_DELAY_TIME has passed since the ad, the button is back
        string shown = DateTime.Now.AddSeconds(-DataManager.AD_SHOW_DELAY_TIME).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        PlayerPrefs.SetString("ADTIME0", shown);
        Step(0.5f);
        Assert.True(UI.adButtons[0].isEnabled);
        Assert.Equal("Show AD", UI.showADButtonTitle[0].text);
        Assert.False(UI.adButtons[1].isEnabled);
    }

    [Fact]
    public void RoulettePaysOnceADay()
    {
        Assert.True(IsOpen("PopupReward"));
        int jewel = Data.GetAsset(AssetType.Jewel);

        UI.OnClickReward();
        Assert.True(IsOpen("PopupSpin"));
        SpinGame spin = SingletonMono<SpinGame>.Instance;
        // The fixed seed gives the same spin on every run; the spin has ended once its button
        // hides, and the prize read from the label must lie between 25 and 200.
        UnityEngine.Random.InitState(7);
        spin.DoSpin();
        Assert.True(RunUntil(() => !spin.btnSpin.gameObject.activeSelf, 10f));
        int prize = int.Parse(spin.amount.text);
        Assert.InRange(prize, 25, 200);
        // GetReward pays the prize, and one second later both the roulette and the reward popup
        // are closed.
        spin.GetReward();

        Assert.Equal(jewel + prize, Data.GetAsset(AssetType.Jewel));
        Step(1f);
        Assert.False(IsOpen("PopupSpin"));
        Assert.False(IsOpen("PopupReward"));

        // kept when the program starts again, and not again today; tomorrow it is back
        UI.ShowRewardPopup();
        Assert.False(IsOpen("PopupReward"));
        EngineLoop.Quit();
        GameScene.Build();
        Step();
        Assert.Equal(jewel + prize, Data.GetAsset(AssetType.Jewel));
        Assert.False(IsOpen("PopupReward"));
        // The date is written in the invariant yyyy-MM-dd form, and moving it back one day is
        // enough for the reward popup to open again.
        Player.rewardDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        UI.ShowRewardPopup();
        Assert.True(IsOpen("PopupReward"));
    }

    [Fact]
    public void FinishedDailyQuestPaysAndTheNextStepStarts()
    {
        DailyQuest quest = SingletonMono<DailyQuest>.Instance;
        // A click before any progress only explains the 2-jewel reward, and OK dismisses that
        // message.
        quest.OnClickQuest();
        Assert.Equal("If you complete a quest, you can get the 2 jewels.", ConfirmText());
        UI.confirmPopup.GetComponent<ConfirmPopup>().OnClickOK();

        // the first step is ten kills: the battle counts its kills
        new GameObject("Player").AddComponent<DailyRewardTaker>();
        // The battle supplies the first kill within 60 seconds, and nine IncreaseKillCount calls
        // bring the count to 10 of 10.
        Assert.True(RunUntil(() => quest.content.text == "Kill(1/10)", 60f));
        for (int i = 0; i < 9; i++)
        {
            quest.IncreaseKillCount();
        }
        Assert.True(quest.IsDone());

        // still done, and paid, when the game starts again before it is claimed
        GameScene.Build();
        Step();
        quest = SingletonMono<DailyQuest>.Instance;
        Assert.True(quest.IsDone());
        int jewel = Data.GetAsset(AssetType.Jewel);
        quest.OnClickQuest();

        // Claiming pays 2 jewels and starts the next step, 50 kills with a reward count of 10; the
        // one-second step lets the label update.
        Assert.Equal(jewel + 2, Data.GetAsset(AssetType.Jewel));
        Assert.False(quest.IsDone());
        Step(1f);
        Assert.Equal("Kill(0/50)", quest.content.text);
        Assert.Equal(10, quest.GetRewardCount());
    }

    [Fact]
    public void ReviewEventAndGiftPayOnce()
    {
        CloseDailyReward();
        int jewel = Data.GetAsset(AssetType.Jewel);

        UI.ShowEventPopup();
        Assert.True(IsOpen("PopupEvent"));
        // OnClickEvent pays 100 jewels and sets reviewed; afterwards neither ShowEventPopup nor
        // CheckReview opens the popup or pays again.
        UI.OnClickEvent();
        Step(1f);

        Assert.Equal(jewel + 100, Data.GetAsset(AssetType.Jewel));
        Assert.True(Player.reviewed);
        Assert.False(IsOpen("PopupEvent"));
        UI.ShowEventPopup();
        Assert.False(IsOpen("PopupEvent"));
        Player.CheckReview();
        Assert.Equal(jewel + 100, Data.GetAsset(AssetType.Jewel));

        // a gift from the server is shown and taken once
        Player.gift = 50;
        UI.ShowGiftPopup();
        Assert.True(IsOpen("PopupConfirm"));
        UI.confirmPopup.GetComponent<ConfirmPopup>().OnClickOK();

        // Taking the 50-jewel gift sets Player.gift to 0 and counts one consumed gift, so a second
        // ShowGiftPopup opens nothing.
        Assert.Equal(jewel + 150, Data.GetAsset(AssetType.Jewel));
        Assert.Equal(0, Player.gift);
        Assert.Equal(1, SingletonMono<WWWManager>.Instance.consumedGiftCount);
        UI.ShowGiftPopup();
        Step(1f);
        Assert.False(IsOpen("PopupConfirm"));
    }

    [Fact]
    public void HeartsRechargeToTheMaximumAndAreBoughtWithJewels()
    {
        // while the daily reward popup keeps the battle paused
        int max = Data.GetMaxHeartCount();
        // Two hearts are spent: none is back after 595 s, one is back after 605 s, and 1200 s more
        // fill up to max, so a heart takes between 595 and 605 s to return.
        Data.ConsumeAsset(AssetType.Heart, 2);

        Wait(595f);
        Assert.Equal(max - 2, Data.GetAsset(AssetType.Heart));
        Wait(10f);
        Assert.Equal(max - 1, Data.GetAsset(AssetType.Heart));
        Wait(1200f);
        Assert.Equal(max, Data.GetAsset(AssetType.Heart));

        // a dead hero's button without hearts offers one for jewels; short of jewels, the jewel offer follows
        CloseDailyReward();
        // All hearts are spent and the jewels are cut to exactly the price of one heart before the
        // first hero is killed, so its button offers that purchase.
        Data.ConsumeAsset(AssetType.Heart, max);
        int price = DataManager.GetJewelAmountByAsset(AssetType.Heart, 1);
        Data.ConsumeAsset(AssetType.Jewel, Data.GetAsset(AssetType.Jewel) - price);
        Units.allyUnits[0].OnBeHit(Units.enemyUnits[0], 1000000, true);
        Step();
        PurchasePopup2 purchase = UI.purchasePopup2.GetComponent<PurchasePopup2>();

        UI.characterButtons[0].OnButtonClick();
        Assert.True(IsOpen("PopupPurchase2"));
        Assert.Equal(price.ToString(), purchase.amount.text);
        // The purchase spends exactly the price, leaving one heart and zero jewels.
        purchase.OnClickPurchase();
        Assert.Equal(1, Data.GetAsset(AssetType.Heart));
        Assert.Equal(0, Data.GetAsset(AssetType.Jewel));

        // the same heart offered from the game-over popup
        Data.ConsumeAsset(AssetType.Heart, 1);
        Data.IncreaseAsset(AssetType.Jewel, price, AssetGainReason.ChangeInStore);
        // The same purchase popup opened from the game over popup gives the same result.
        UI.ShowPopup(PopupType.Purchase2, UI.gameOverPopup.GetComponent<GameOverPopup>());
        purchase.OnClickPurchase();
        Assert.Equal(1, Data.GetAsset(AssetType.Heart));
        Assert.Equal(0, Data.GetAsset(AssetType.Jewel));

        // With no hearts and no jewels, the purchase opens PopupPurchase3 instead and adds no
        // heart.
        Data.ConsumeAsset(AssetType.Heart, 1);
        UI.characterButtons[0].OnButtonClick();
        purchase.OnClickPurchase();
        Assert.True(IsOpen("PopupPurchase3"));
        Assert.Equal(0, Data.GetAsset(AssetType.Heart));
    }
}
