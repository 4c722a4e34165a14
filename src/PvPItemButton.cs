/*
 * Runs one PvP mode's match button. A click checks the cooldown, battle power and unit count, and
 * only when all pass starts a coroutine that animates "Searching" until the unit manager allows
 * PvP. The coroutine then requests an opponent from the web manager and waits on
 * opponentFoundEvent. That handler stores the opponent and opens the PvP screen, or resets the
 * button when none is found.
 */
using UnityEngine;
using System.Collections;

public class PvPItemButton : MonoBehaviour
{
    public PvPType pvpType;
    public UIButton button;
    public UILabel buttonLabel;
    public UILabel rewardLabel;

    // Use this for initialization
    void Start()
    {
        // Registered so UIManager can enable or disable all PvP buttons together.
        SingletonMono<UIManager>.Instance.pvpItems.Add(this);
        rewardLabel.text = Locale.Text("Reward") + ":";
        buttonLabel.text = Locale.Text("Search");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickMatch()
    {
        // The checks run in order and stop at the first failure; each failure shows its own
        // message and re-enables the PvP buttons.
        if (Singleton<DataManager>.Instance.userData.CanPvP() == false)
        {
            // Only the cooldown message resumes the battle afterwards, through OnCloseConfirm.
            ConfirmPopup.closePopupEvent += OnCloseConfirm;
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughBattleDelay);
            SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
        }
        else if (Singleton<DataManager>.Instance.userData.GetTotalBattlePower() < 20)
        {
            // A total battle power under 20 blocks matching.
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughBattlePower);
            SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
        }
        else if (Singleton<DataManager>.Instance.GetSlotUnitCount() < Singleton<DataManager>.Instance.GetNeedPvPUnitCount(pvpType))
        {
            // PVP5 has its own unit-count message; every other mode uses the second one.
            if (pvpType == PvPType.PVP5)
            {
                SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughUnitCount1);
            }
            else
            {
                SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughUnitCount2);
            }
            SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
        }
        else
        {
            StartCoroutine(coWaitForBattle());
        }
    }

    void OnCloseConfirm()
    {
        ConfirmPopup.closePopupEvent -= OnCloseConfirm;
        // The battle resumes 0.5 seconds after the message closes; the handler removes itself, so
        // it runs once per subscription.
        Invoke("ResumeBattle", 0.5f);
    }

    void ResumeBattle()
    {
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
    }

    IEnumerator coWaitForBattle()
    {
        var sumTime = 0f;
        var searchingText = Locale.Text("Searching");
        var count = 0;
        // Runs once per frame. count steps up roughly every 0.3 seconds of accumulated frame time,
        // so the label cycles through no dots, one dot and two dots.
        while(SingletonMono<UnitManager>.Instance.CanPvPNow() == false)
        {
            if (sumTime < 0.3f)
            {
                sumTime += Time.deltaTime;
            }
            else
            {
                count++;
                sumTime = 0f;
            }

            if (count % 3 == 0)
            {
                buttonLabel.text = searchingText;
            }
            else if (count % 3 == 1)
            {
                buttonLabel.text = searchingText + ".";
            }
            else
            {
                buttonLabel.text = searchingText + "..";
            }

            yield return null;
        }

        SingletonMono<GameManager>.Instance.pvpType = this.pvpType;
        SoundManager.instance.playSound("button", 1f);
        SingletonMono<GameManager>.Instance.SearchingOpponent();
        // Subscribed before GetOpponent so that a result raised during that call still reaches the
        // handler.
        WWWManager.opponentFoundEvent += OnOpponentFoundEvent;
        SingletonMono<WWWManager>.Instance.GetOpponent(this.pvpType);
    }

    void OnConfirmPopupEvent(bool confirm)
    {
        if(confirm)
        {
            // On confirm, PvPOver is called with the enemy team and the button is reset.
            SingletonMono<GameManager>.Instance.PvPOver(UnitTeam.Enemy);
            ResetButton();
        }
    }
    void OnOpponentFoundEvent(UserData opponent)
    {
        // Unsubscribed first so that each search handles exactly one result.
        WWWManager.opponentFoundEvent -= OnOpponentFoundEvent;
        if(opponent != null)
        {
            // The last PvP time is recorded only when an opponent is found.
            Singleton<DataManager>.Instance.userData.SetLastPvPDateNow();
            Singleton<DataManager>.Instance.opponentUserData = opponent;
            SingletonMono<UIManager>.Instance.ShowPvPContainer(this);
        }
        else
        {
            // A null opponent means none was found: the button returns to Search and
            // searchingOpponent is cleared.
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotFoundOpponent);
            ResetButton();
            SingletonMono<GameManager>.Instance.searchingOpponent = false;
        }
    }

    public void SetBattleButton()
    {

    }

    public void ResetButton()
    {
        SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
        buttonLabel.text = Locale.Text("Search");
    }

    public void SetEnable()
    {
        button.isEnabled = true;
    }

    public void SetDisable()
    {
        button.isEnabled = false;
    }
}
