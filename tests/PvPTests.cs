using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// PvP: the search button (UIManager.OnClickPvPMatching -> PvPItemButton.OnClickMatch), the server stand-in's
// opponent made of the player's own heroes, the match through the frames, GameManager.PvPOver and the refusals.
public class PvPTests : GameTest
{
    /// <summary>
    /// ContinueWith hires heroes in this order, so a count of n always takes the first n.
    /// </summary>
    static readonly UnitID[] heroes = { UnitID.Knight, UnitID.ARCHER, UnitID.Druid, UnitID.Whitemage };

    static UserData User { get { return Data.userData; } }
    static PvPItemButton Pvp5 { get { return UI.pvpItems[(int)PvPType.PVP5]; } }

    // A saved game with the first heroes hired and placed at the stage reached, continued in a new scene.
    static void ContinueWith(int heroCount, int stage)
    {
        for (int i = 0; i < heroCount; i++)
        {
            User.GetCharacterData(heroes[i]).purchased = true;
            User.slotDataList[i].SetOpen(true);
            User.slotDataList[i].SetAllocateUnitID(heroes[i]);
        }
        User.stage = stage;
        // Saved first, so the rebuilt scene loads the hired heroes, the slots and the stage.
        Data.SaveToPrefab();

        GameScene.Build();
        // Seeded after Build, so the randomness in the new scene is the same on every run.
        Random.InitState(5);
        Step();
    }

    // Stage 6 has two enemies alive, so the search finds its opponent at once; then the intro counts down.
    static void StartMatch()
    {
        ContinueWith(4, 6);
        UI.OnClickPvPMatching(Pvp5.gameObject);

        // The match has begun once all four enemies are the opponent's heroes.
        Assert.True(RunUntil(() => Units.enemyUnits.Count == heroes.Length &&
            Units.enemyUnits.TrueForAll(unit => Data.GetOpponentCharacterData(unit.unitID) != null), 20f));
        Assert.Equal(heroes.Length, Units.allyUnits.Count);
        // Both sides hurt means the intro has ended and the fight is on.
        Assert.True(RunUntil(() => Hurt(Units.allyUnits) && Hurt(Units.enemyUnits), 10f));
    }

    static bool Hurt(List<Unit> team)
    {
        return team.Exists(unit => unit.GetCurHP() < unit.maxHp);
    }

    static void KnockOut(List<Unit> team, Unit attacker)
    {
        foreach (Unit unit in team)
        {
            unit.OnBeHit(attacker, 100000, true);
        }
    }

    static string ConfirmText()
    {
        return UI.confirmPopup.GetComponent<ConfirmPopup>().content.text;
    }

    [Fact]
    public void WonMatchIsRecordedAndPaidThenTheStageBattleGoesOn()
    {
        StartMatch();
        int jewel = Data.GetAsset(AssetType.Jewel);

        KnockOut(Units.enemyUnits, Units.allyUnits[0]);
        Assert.True(RunUntil(() => !Game.isPvPMode, 5f));

        Assert.Equal(1, User.GetTotalWin());
        Assert.Equal(0, User.GetTotalLoose());
        // A win pays 2 jewels per unit of PVP5's maximum, so a maximum of 4 would pay 8.
        Assert.Equal(jewel + 2 * Data.GetMaxPvPUnitCount(PvPType.PVP5), Data.GetAsset(AssetType.Jewel));
        Assert.True(Pvp5.button.isEnabled);

        // the heroes are back against the stage's enemies, and the stages go on
        Assert.True(RunUntil(() => Units.allyUnits.Count == heroes.Length && Units.enemyUnits.Count == Data.GetToSpawnEnemyCount() &&
            Units.enemyUnits.TrueForAll(unit => Data.GetOpponentCharacterData(unit.unitID) == null), 5f));
        Assert.True(RunUntil(() => Game.stage > 6, 60f));
    }

    [Fact]
    public void LostMatchIsRecordedWithoutReward()
    {
        StartMatch();
        int jewel = Data.GetAsset(AssetType.Jewel);

        KnockOut(Units.allyUnits, Units.enemyUnits[0]);
        Assert.True(RunUntil(() => !Game.isPvPMode, 5f));

        Assert.Equal(0, User.GetTotalWin());
        Assert.Equal(1, User.GetTotalLoose());
        Assert.Equal(jewel, Data.GetAsset(AssetType.Jewel));
    }

    [Fact]
    public void SearchThatFindsNoOpponentCanBeRepeated()
    {
        // the search waits for the next stage's enemies; meanwhile the heroes leave their slots and the server finds nobody
        ContinueWith(4, 6);
        // With the stage's enemies dead, the search waits for the next ones, which gives time to
        // empty the slots first.
        KnockOut(Units.enemyUnits, Units.allyUnits[0]);
        UI.OnClickPvPMatching(Pvp5.gameObject);
        for (int i = 0; i < heroes.Length; i++)
        {
            // Empty slots leave the server no team to pair the player with.
            User.slotDataList[i].SetAllocateUnitID(UnitID.NONE);
        }
        Assert.True(RunUntil(() => IsOpen("PopupConfirm"), 20f));
        Assert.Equal(Locale.Text("We couldn't find a suitable opponent."), ConfirmText());
        Assert.Null(Data.opponentUserData);
        Assert.True(Pvp5.button.isEnabled);

        // back in their slots, the next search meets one opponent team, once
        UI.confirmPopup.GetComponent<ConfirmPopup>().OnClickOK();
        for (int i = 0; i < heroes.Length; i++)
        {
            User.slotDataList[i].SetAllocateUnitID(heroes[i]);
        }
        UI.OnClickPvPMatching(Pvp5.gameObject);
        Assert.True(RunUntil(() => Units.enemyUnits.Count == heroes.Length &&
            Units.enemyUnits.TrueForAll(unit => Data.GetOpponentCharacterData(unit.unitID) != null), 20f));
    }

    [Fact]
    public void SearchIsRefusedWithTooLittlePowerTooFewHeroesOrTooSoon()
    {
        // one hero: 13 battle power of the 20 needed
        ContinueWith(1, 6);
        AssertRefused(Locale.Text("Not enough battle power."));

        // two heroes have the power, PVP5 needs four in the slots
        ContinueWith(2, 6);
        AssertRefused(Locale.Text("The fewer units placed in the unit slot.\r\n* Require 4 or more units."));

        // a full team, but a match was found a moment ago
        ContinueWith(4, 6);
        User.SetLastPvPDateNow();
        // Regex.Escape turns "{0}" into "\{0}", which is then replaced with a pattern for a mm:ss
        // wait.
        string delay = Regex.Escape(Locale.Text(DictStringType.PvPDelay)).Replace(@"\{0}", @"\d\d:\d\d");
        AssertRefused("^" + delay + "$", true);
    }

    static void AssertRefused(string text, bool pattern = false)
    {
        UI.OnClickPvPMatching(Pvp5.gameObject);
        Step(1f);

        Assert.True(IsOpen("PopupConfirm"));
        if (pattern)
        {
            Assert.Matches(text, ConfirmText());
        }
        else
        {
            Assert.Equal(text, ConfirmText());
        }
        // A refusal leaves no search or match running, no opponent data, and the button enabled.
        Assert.False(Game.isPvPMode || Game.searchingOpponent);
        Assert.Null(Data.opponentUserData);
        Assert.True(Pvp5.button.isEnabled);
    }
}
