/*
 * Battle rules are checked in two ways: the flows of winning, losing, restarting and reviving run
 * whole scenes frame by frame, and the damage rules call Unit.OnBeHit directly with no frame run.
 * The three game-over tests share LoseAtStage14, which leaves the game-over popup open at stage
 * 14, and then press popup buttons and wait with RunUntil on BackAtStage11 or on a unit's state.
 * Each test gets a fresh player and scene from the GameTest constructor. Chance is taken out by
 * seeding UnityEngine.Random, so the outcome of the seeded series depends on the seed used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// The getter looks up the component on each read, so it always refers to the popup of the
    /// scene built for the current test.
    /// </summary>
    static GameOverPopup GameOverPopup { get { return UI.gameOverPopup.GetComponent<GameOverPopup>(); } }

    [Fact]
    public void StageBattleClearsStagesForGold()
    {
        new GameObject("Player").AddComponent<DailyRewardTaker>();
        int gold = Data.GetAsset(AssetType.Gold);

        // Each RunUntil pass is one GameScene.FRAME_TIME step, so up to 120 seconds of play may go
        // by before it gives false.
        Assert.True(RunUntil(() => Game.stage >= 3, 120f));
        Assert.True(Data.GetAsset(AssetType.Gold) > gold);
    }

    // The team is sent into stage 14 (as the team popup restarts a stage), cannot win it and falls.
    static void LoseAtStage14()
    {
        new GameObject("Player").AddComponent<DailyRewardTaker>();
        // Both the saved stage and the running stage are set before DoRestart, so the restart
        // begins at 14 and not at a new player's stage.
        Data.userData.stage = 14;
        Game.stage = 14;
        Game.DoRestart();

        Assert.True(RunUntil(() => IsOpen("PopupGameOver"), 60f));
        Assert.True(Game.isGameOver);
        Assert.Equal(14, Game.stage);
    }

    static bool BackAtStage11()
    {
        // The stage counts as running again only when the first ally is alive and the live enemy
        // count equals the number DataManager says should spawn, so the condition waits for the
        // whole wave and not just the stage number.
        return Game.stage == 11 && !IsOpen("PopupGameOver") && Units.allyUnits.Count > 0 && Units.allyUnits[0].IsAlive()
            && Units.GetEnemyAliveCount() == Data.GetToSpawnEnemyCount();
    }

    [Fact]
    public void GameOverRestartsFromTheRestartStage()
    {
        LoseAtStage14();

        GameOverPopup.OnClickRestart();

        // The tests expect 11 as the stage a restart from 14 goes back to, within 3 seconds of
        // frames.
        Assert.True(RunUntil(BackAtStage11, 3f));
        Assert.Equal(11, Data.userData.stage);
        Assert.False(Game.isGameOver);
        Assert.False(Game.IsPauseBattle());
    }

    [Fact]
    public void AutoRestartBuffRestartsAfterTheCountdown()
    {
        StoreItem buff = new StoreItem();
        buff.itemBuffType = StoreBuffType.AutoRestart;
        // The end time is written one hour ahead in the invariant "yyyy-MM-dd HH:mm:ss" form, so
        // the buff stays active for the whole test.
        buff.finishDate = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        Data.userData.AddStoreItem(buff);
        LoseAtStage14();

        // the quit question stops the countdown; cancelled, the countdown goes on
        GameOverPopup.OnClickGameQuit();
        Step(12f);
        Assert.Equal(14, Game.stage);
        UI.confirmPopup.GetComponent<ConfirmPopup>().OnClickClose();
        Step(5f);
        Assert.Equal(14, Game.stage);
        // Nothing happened in 5 seconds after the close but the restart comes within 8 more, so
        // the countdown runs longer than 5 and at most about 13 seconds.
        Assert.True(RunUntil(BackAtStage11, 8f));
    }

    [Fact]
    public void ReviveCostsJewelsAndIsRefusedWithoutThem()
    {
        LoseAtStage14();
        Unit ally = Units.allyUnits[0];
        // Spending the whole balance leaves exactly 0 jewels, so the first revive must be refused.
        Data.ConsumeAsset(AssetType.Jewel, Data.GetAsset(AssetType.Jewel));

        GameOverPopup.OnClickRevive();
        Step(1.5f);
        Assert.True(IsOpen("PopupConfirm"));
        Assert.True(ally.IsDie());

        UI.confirmPopup.GetComponent<ConfirmPopup>().OnClickOK();
        // Exactly the revive price is granted, which is why the balance is 0 again after the
        // revive.
        Data.IncreaseAsset(AssetType.Jewel, DataManager.GetNeedToReviveJewel(), AssetGainReason.ChangeInStore);
        GameOverPopup.OnClickRevive();

        Assert.Equal(0, Data.GetAsset(AssetType.Jewel));
        Assert.True(RunUntil(() => ally.IsAlive(), 2f));
        Assert.Equal(ally.maxHp, ally.GetCurHP());
        Assert.False(IsOpen("PopupGameOver"));
        Assert.False(Game.isGameOver);
        // A revive brings the hero back at full HP on the same stage, unlike a restart.
        Assert.Equal(14, Game.stage);
    }

    // A stage 100 enemy has defence 100: damage is halved. Buffs and heals are certain, no frame runs.
    [Fact]
    public void OnBeHitAppliesDefenceBuffsAndHeal()
    {
        Unit ally = Units.allyUnits[0];
        // The stage is set before CreateUnit because the enemy's stats are taken from it: at 100
        // its defence is 100.
        Game.stage = 100;
        Unit enemy = Units.CreateUnit(UnitID.Knight, UnitAttribute.Enemy);
        Assert.Equal(100, enemy.GetDefence());
        int hp = enemy.maxHp;

        // With true the hits give fixed results here, while the hits without it in the next test
        // vary: 40 halved by defence is 20.
        enemy.OnBeHit(ally, 40, true);
        Assert.Equal(hp - 20, enemy.GetCurHP());

        enemy.SetBuff(FactorValueType.DamageReduce, 10f, 50f);
        // Defence and the 50% DamageReduce buff each halve the blow: 40 to 20 to 10, so the total
        // loss is 30.
        enemy.OnBeHit(ally, 40, true);
        Assert.Equal(hp - 30, enemy.GetCurHP());

        enemy.SetBuff(FactorValueType.Unbeatable, 10f, 0f);
        enemy.OnBeHit(ally, 40, true);
        Assert.Equal(hp - 30, enemy.GetCurHP());

        // a unit of the same team heals, up to the maximum
        enemy.OnBeHit(Units.enemyUnits[0], 25, true);
        // A heal of 25 from a unit of its own team takes the loss from 30 to 5.
        Assert.Equal(hp - 5, enemy.GetCurHP());
        enemy.OnBeHit(Units.enemyUnits[0], 1000, true);
        Assert.Equal(hp, enemy.GetCurHP());

        // a blinded attacker misses
        int allyHp = ally.GetCurHP();
        enemy.SetBuff(FactorValueType.Abnormal, 10f, 0f);
        ally.OnBeHit(enemy, 20);
        Assert.Equal(allyHp, ally.GetCurHP());
    }

    // The stage 100 enemy evades and criticals half the time, the hero (defence 1) rarely: a seeded series.
    [Fact]
    public void OnBeHitEvadesAndCriticalsByChance()
    {
        // Seed 1 makes the 40 rounds repeatable; which losses appear depends on it.
        UnityEngine.Random.InitState(1);
        Unit ally = Units.allyUnits[0];
        Game.stage = 100;
        Unit enemy = Units.CreateUnit(UnitID.Knight, UnitAttribute.Enemy);
        HashSet<int> allyLosses = new HashSet<int>();
        HashSet<int> enemyLosses = new HashSet<int>();

        for (int i = 0; i < 40; i++)
        {
            // The self-heal of 1000 is capped at the maximum, so each round starts at full HP and
            // the loss measures one blow.
            ally.OnBeHit(ally, 1000, true);
            ally.OnBeHit(enemy, 20);
            allyLosses.Add(ally.maxHp - ally.GetCurHP());

            enemy.OnBeHit(enemy, 1000, true);
            enemy.OnBeHit(ally, 40);
            enemyLosses.Add(enemy.maxHp - enemy.GetCurHP());
        }

        // Assert.Subset checks that every loss seen is 0 (evade), 20 (plain hit) or 40 (critical).
        Assert.Subset(new HashSet<int> { 0, 20, 40 }, allyLosses);
        Assert.Contains(40, allyLosses);    // critical: double
        Assert.Contains(20, allyLosses);
        Assert.Subset(new HashSet<int> { 0, 20, 40 }, enemyLosses);
        Assert.Contains(0, enemyLosses);    // evade
        Assert.Contains(20, enemyLosses);
    }
}
