/*
 * Runs the game-over popup. ShowPopup fills in costs and the restart count, may start a ten-second
 * auto-restart countdown, and subscribes to the close events of the purchase and confirm popups.
 * Close removes those subscriptions, resets the countdown and plays the game-over sound. While
 * another popup is in front, SetFocus pauses the countdown and moves this popup off the popup
 * layer, and OnClosePopupEvent or OnConfirmPopupEvent restores it. The restart and revive buttons
 * unpause the battle, call GameManager and close the popup; revive first spends jewels when the
 * player can afford them.
 */
using UnityEngine;
using System.Collections;

public class GameOverPopup : MonoBehaviour
{
    public UILabel count;
    public UIButton autoRestart;
    public UIButton autoRevive;
    public UILabel needJewel;
    public UISprite frame;

    private int restartCount = 0;
    private bool enableCounting = false;
    private float sumTimeForCount = 0;
    private bool executedAuto = false;

    public GameObject restart;
    public GameObject revive;

    public UIScrollBar scrollbar;

    public event CloseEventHandler closePopupEvent;

    public UILabel stage;

    public UILabel gameoverContent;
    public UILabel restartContent;
    public UILabel restartButtonTitle;

    private bool canAutoRestart = false;

    private void Start()
    {
        restartButtonTitle.text = Locale.Text ("Restart");
        gameoverContent.text = Locale.Text ("Unfortunately you are annihilated.\r\nWhat do you want to do?");
        restartContent.text = Locale.Text ("Start again from the first stage");

        stage.text = string.Format(Locale.Text(DictStringType.Restart), DataManager.Instance.userData.GetRestartStage());
    }

    private void Update()
    {
        // Counts only while auto restart is allowed and the popup has focus. The label shows the
        // seconds left rounded up, so 3.2 seconds elapsed shows 7.
        if (canAutoRestart == true && enableCounting == true)
        {
            if (sumTimeForCount < 10)
            {
                sumTimeForCount += Time.deltaTime;

                restartButtonTitle.text = string.Format ("{0}({1}{2})", Locale.Text ("Restart"), Mathf.CeilToInt (10 - sumTimeForCount).ToString (), Locale.Text ("s"));
            }
            else
            {
                // Cleared before restarting so the restart fires only once while Update keeps
                // running.
                canAutoRestart = false;
                OnClickRestart ();
            }
        }
    }

    public void OnValueChange ()
    {
    }

    private void OnClosePopupEvent()
    {
        SetFocus(true);
    }

    /// <summary>
    /// Returns the focus flag only when auto restart or auto revive is on, and false otherwise.
    /// </summary>
    private bool GetEnableCounting()
    {
        if (DataManager.Instance.IsAutoRestart() == true ||
            DataManager.Instance.IsAutoRevive() == true)
        {
            return enableCounting;
        }
        else
        {
            return false;
        }
    }

    public void SetFocus(bool focus)
    {
        if (focus == true)
        {
            // The UI camera mask moves to the popup layer only when this popup gains focus. Losing
            // focus puts it back on the UI layer.
            enableCounting = true;
            UIManager.Instance.SetUICameraEventMask (LayerType.Popup);
            Util.SetLayer (transform, LayerType.Popup);
        }
        else
        {
            enableCounting = false;
            Util.SetLayer (transform, LayerType.UI);
        }
    }

    public int GetNeedAmount(AssetType at)
    {
        // Heart gives the restart cost, and any other asset type gives the jewel revive cost.
        if (at == AssetType.Heart)
            return DataManager.GetNeedToRestartHeart();
        else
            return DataManager.GetNeedToReviveJewel();
    }

    public void ShowPopup()
    {
        restartButtonTitle.text = Locale.Text ("Restart");

        // Read on every showing, so the countdown and the tooltip follow the current auto-restart
        // permission.
        canAutoRestart = DataManager.Instance.userData.CanAutoRestart();

        needJewel.text = DataManager.GetNeedToReviveJewel().ToString();
        count.text = DataManager.GetRestartCount().ToString();
        restartCount = DataManager.GetRestartCount();
        enableCounting = true;

        stage.text = string.Format(Locale.Text(DictStringType.Restart), DataManager.Instance.userData.GetRestartStage());

        UpdateAutoButton();

        // These handlers are removed one for one in Close, so every ShowPopup must be paired with
        // a Close.
        PurchasePopup2.closePopupEvent += OnClosePopupEvent;
        PurchasePopup3.closePopupEvent += OnClosePopupEvent;
        ConfirmPopup.closePopupEvent += OnClosePopupEvent;

        GameObject popup = GameObject.Find("/UI Root/Popup/PopupGameOver/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open, 0f);

        // The restart tooltip appears half a second later, and only when auto restart is
        // unavailable. Close dismisses it when canAutoRestart is false.
        if (canAutoRestart == false)
            Invoke ("ShowTooltip", 0.5f);
    }

    private void ShowTooltip()
    {
        GameTooltip.Instance.Show (GameTooltipType.Restart);
    }

    private void Close()
    {
        if (canAutoRestart == false)
            GameTooltip.Instance.OnClick ();

        GameObject popup = GameObject.Find("/UI Root/Popup/PopupGameOver/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0f);
        
        enableCounting = false;
        // Resetting the elapsed time makes the next showing count down from the full ten seconds.
        sumTimeForCount = 0;

        PurchasePopup2.closePopupEvent -= OnClosePopupEvent;
        PurchasePopup3.closePopupEvent -= OnClosePopupEvent;
        ConfirmPopup.closePopupEvent -= OnClosePopupEvent;

        executedAuto = false;

        if (closePopupEvent != null)
            closePopupEvent();

        //Gameover 소리
        SoundManager.instance.playSound("gameover", 0f);
        //이전 bgm 재생
        SoundManager.instance.PlayBGM(0f, 1f);
    }

    public void OnClickGameQuit()
    {
        SetFocus(false);
        GameManager.Instance.GameQuitPopup();
    }

    public void OnClickRestart()
    {
        GameManager.Instance.SetPausePlayBattle(false);

        GameManager.Instance.DoRestart();
        Close();
    }

    public void OnClickRevive()
    {
        // A zero cost revives without checking the balance, and ConsumeAsset is still called with
        // 0.
        if (GetNeedAmount(AssetType.Jewel) == 0)
        {
            GameManager.Instance.SetPausePlayBattle(false);
            
            DataManager.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount(AssetType.Jewel));
            
            GameManager.Instance.DoRevive();
            Close ();
        }
        else if (DataManager.Instance.IsConsumeableAsset(AssetType.Jewel, GetNeedAmount(AssetType.Jewel)))
        {
            GameManager.Instance.SetPausePlayBattle(false);
            
            DataManager.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount(AssetType.Jewel));
            
            GameManager.Instance.DoRevive();
            Close();
        }
        else
        {
            // Losing focus stops the countdown while the shortage popup is up. OnConfirmPopupEvent
            // then unsubscribes itself and restores focus whichever answer is given.
            SetFocus (false);
            UIManager.Instance.ShowConfirmPopup (ConfirmPopupType.NotEnoughRuby);
            ConfirmPopup.confirmPopupEvent += OnConfirmPopupEvent;
        }
    }

    private void OnConfirmPopupEvent (bool confirm)
    {
        ConfirmPopup.confirmPopupEvent -= OnConfirmPopupEvent;
        SetFocus (true);
    }

    public void OnClickAutoRestart()
    {
        DataManager.Instance.SetAutoRestart();
        UpdateAutoButton();
    }

    public void OnClickAutoRevive()
    {
        DataManager.Instance.SetAutoRevive();
        UpdateAutoButton();
    }

    private void UpdateAutoButton()
    {
    }

    /// <summary>
    /// Waits a frame before each sprite update, then lays out the popup. With neither auto mode on,
    /// the count hides and the frame is 485 high. Otherwise the frame is 574 high, the buttons move
    /// lower, and the countdown restarts from zero.
    /// </summary>
    private IEnumerator coUpdateAutoButton()
    {
        yield return null;

        if (DataManager.Instance.IsAutoRestart() == true)
            autoRestart.normalSprite = "skillA";
        else
            autoRestart.normalSprite = "skillAdisabled";

        yield return null;
        if (DataManager.Instance.IsAutoRevive() == true)
            autoRevive.normalSprite = "skillA";
        else
            autoRevive.normalSprite = "skillAdisabled";

        if (DataManager.Instance.IsAutoRestart() == false && DataManager.Instance.IsAutoRevive() == false)
        {
            count.gameObject.SetActive(false);
            frame.height = 485;

            Vector2 pos = restart.transform.localPosition;
            pos.y = -197;
            restart.transform.localPosition = pos;

            pos = revive.transform.localPosition;
            pos.y = -353;
            revive.transform.localPosition = pos;
        }
        else
        {
            sumTimeForCount = 0;

            frame.height = 574;

            Vector2 pos = restart.transform.localPosition;
            pos.y = -285;
            restart.transform.localPosition = pos;
            
            pos = revive.transform.localPosition;
            pos.y = -443;
            revive.transform.localPosition = pos;

            count.gameObject.SetActive(true);
        }
    }
}
