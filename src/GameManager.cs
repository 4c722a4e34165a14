using UnityEngine;
using System.Collections;

public class GameManager : SingletonMono<GameManager>
{
    public int stage = 1;
    public bool loadDataComplete = false;
    public bool isPauseBattle = false;
    public bool isGameOver = false;

    public bool isPvPMode = false;
    public PvPType pvpType;
    public bool searchingOpponent = false;

    // Use this for initialization
    void Start()
    {
        Singleton<DataManager>.Instance.LoadData();
        stage = Singleton<DataManager>.Instance.userData.stage;

        SoundManager.instance.SetSoundList();
        SoundManager.instance.PlayBGM();

        // the ad service starts with its manager
        SingletonMono<AdsManager>.Instance.enabled = true;

        SingletonMono<UIManager>.Instance.Init();
        UpdateStageText();

        SingletonMono<UnitManager>.Instance.Init();

        loadDataComplete = true;
    }

    public static float GetDeltaTime()
    {
        if (SingletonMono<GameManager>.Instance.isPauseBattle)
        {
            return 0f;
        }

        return Time.deltaTime;
    }

    public void SetPausePlayBattle(bool pause)
    {
        isPauseBattle = pause;
    }

    public bool IsPauseBattle()
    {
        return isPauseBattle;
    }

    void UpdateStageText()
    {
        SingletonMono<UIManager>.Instance.stageText.text = stage.ToString();
    }

    // Called by UnitManager when every enemy of the stage is dead.
    public void ClearStage()
    {
        DataManager dataManager = Singleton<DataManager>.Instance;

        stage++;
        dataManager.userData.stage = stage;

        // every 5th stage the heroes in the slots gain attack power
        int attack = 0;
        if (stage % 5 == 0)
        {
            attack = 1 + stage / 50;

            for (int i = 0; i < Global.MAX_CHARACTER_SLOT; i++)
            {
                CharacterData data = dataManager.GetCharacterData(i);
                if (data != null)
                {
                    data.bonusAttackPower += attack;
                }
            }
        }

        // every 10th stage pays jewels, the others gold
        AssetType assetType = AssetType.Gold;
        int amount = 10 + stage * 5;
        if (stage % 10 == 0)
        {
            assetType = AssetType.Jewel;
            amount = 5 + stage / 10;
        }

        dataManager.IncreaseAsset(assetType, amount, AssetGainReason.StageClear);

        SoundManager.instance.playSound("victory", 1f);
        SingletonMono<UIManager>.Instance.ShowClearBonus(attack, assetType, amount);
        UpdateStageText();

        dataManager.SaveToPrefab();

        if (stage % 10 == 0)
        {
            SingletonMono<UIManager>.Instance.ShowEventPopup();
        }
    }

    // Called by UnitManager when every ally is dead.
    public void GameOver()
    {
        isGameOver = true;

        SoundManager.instance.StopBGM();
        SoundManager.instance.playSound("gameover", 1f);

        StartCoroutine(coGameOver());
    }

    IEnumerator coGameOver()
    {
        yield return new WaitForSeconds(1f);

        DataManager dataManager = Singleton<DataManager>.Instance;
        int needJewel = DataManager.GetNeedToReviveJewel();

        // auto revive pays the jewels itself; otherwise the popup (which counts down with the auto restart buff)
        if (dataManager.IsAutoRevive() && dataManager.IsConsumeableAsset(AssetType.Jewel, needJewel))
        {
            dataManager.ConsumeAsset(AssetType.Jewel, needJewel);
            SoundManager.instance.PlayBGM();
            DoRevive();
        }
        else
        {
            SingletonMono<UIManager>.Instance.ShowPopup(PopupType.GameOver);
            SingletonMono<AdsManager>.Instance.ShowAd();
        }
    }

    public void DoRevive()
    {
        isGameOver = false;

        SingletonMono<UnitManager>.Instance.ReviveAlly();
    }

    // From the game over popup back to the restart stage; from the team popup the same stage again.
    public void DoRestart()
    {
        if (isGameOver)
        {
            stage = Singleton<DataManager>.Instance.userData.GetRestartStage();
            Singleton<DataManager>.Instance.userData.stage = stage;
            isGameOver = false;
        }

        UpdateStageText();
        SingletonMono<UnitManager>.Instance.DoRestart();

        Singleton<DataManager>.Instance.SaveToPrefab();
    }

    public void GameQuitPopup()
    {
        SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.QuitGame);
    }

    // OnApplicationQuit saves on the way out.
    public void GameQuit()
    {
        Application.Quit();
    }

    // Leaving the game keeps what was gained since the last save.
    void OnApplicationQuit()
    {
        Singleton<DataManager>.Instance.SaveToPrefab();
    }

    public void SearchingOpponent()
    {
        searchingOpponent = true;
    }

    public void SetPvPMode(bool pvpMode)
    {
        isPvPMode = pvpMode;
    }

    // The stage battle stops and both teams of the match are made.
    public void StartPvP()
    {
        SingletonMono<UnitManager>.Instance.StopStageBattle();
        SingletonMono<UnitManager>.Instance.Clear();
        SingletonMono<UnitManager>.Instance.InitPvP();
    }

    public void PvPOver(UnitTeam winner)
    {
        DataManager dataManager = Singleton<DataManager>.Instance;
        bool win = winner == UnitTeam.Ally;

        dataManager.userData.AddPvPRecord(pvpType, win);

        if (win)
        {
            dataManager.IncreaseAsset(AssetType.Jewel, GetPvPReward(), AssetGainReason.PvPReward);
            SoundManager.instance.playSound("victory", 1f);
        }
        else
        {
            SoundManager.instance.playSound("lose", 1f);
        }

        dataManager.SaveToPrefab();

        StartCoroutine(coPvPOver());
    }

    int GetPvPReward()
    {
        return Singleton<DataManager>.Instance.GetMaxPvPUnitCount(pvpType) * 2;
    }

    // Back to the stage battle after the result is seen.
    IEnumerator coPvPOver()
    {
        yield return new WaitForSeconds(2f);

        SingletonMono<UnitManager>.Instance.Clear();

        SetPvPMode(false);
        searchingOpponent = false;

        if (SingletonMono<UIManager>.Instance.lastItem != null)
        {
            SingletonMono<UIManager>.Instance.lastItem.ResetButton();
        }

        SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
        SingletonMono<UIManager>.Instance.dailyQuest.SetActive(true);
        SingletonMono<UnitManager>.Instance.DoRestart();
    }
}
