/*
 * Drives one confirmation dialog whose message and button caption are filled per ConfirmPopupType,
 * with the result reported through two static events. ShowPopup finds the dialog by its scene
 * path, plays the open animation, records the type and writes the localized texts. OnClickOK and
 * OnClickClose later use that recorded type and play the close animation. Because the events are
 * static, a subscriber receives the result of every popup, whichever instance raised it, until it
 * unsubscribes.
 */
using UnityEngine;

public class ConfirmPopup : MonoBehaviour
{
    public UILabel content;
    public UILabel buttonTitle;

    /// <summary>
    /// Set by the last ShowPopup call; OnClickOK uses it to decide whether to quit.
    /// </summary>
    private ConfirmPopupType popupType;

    /// <summary>
    /// Static and null-checked before raising, since there may be no subscribers.
    /// </summary>
    public static event CloseEventHandler closePopupEvent;
    public static event ConfirmEventHandler confirmPopupEvent;

    private void Start ()
    {
    }

    private void Update()
    {
    }

    public void ShowPopup(ConfirmPopupType cpt)
    {
        // Looked up by absolute hierarchy path on every call, so moving or renaming the dialog
        // object breaks both opening and closing.
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupConfirm/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open, 0f);

        popupType = cpt;

        // A type matched by no branch leaves both labels showing whatever the previous popup
        // wrote.
        if (cpt == ConfirmPopupType.QuitGame)
        {
            content.text = Locale.Text("Do you want to quit?");
            buttonTitle.text = Locale.Text("Quit");
        }
        else if (cpt == ConfirmPopupType.AllocateUnit)
        {
            content.text = Locale.Text ("Do you want to assign?");
            buttonTitle.text = Locale.Text ("Change formation");
        }
        else if (cpt == ConfirmPopupType.UnallocateUnit)
        {
            content.text = Locale.Text ("Do you want to unassign?"); 
            buttonTitle.text = Locale.Text ("Unassign Unit");
        }
        else if (cpt == ConfirmPopupType.NotEnoughRuby)
        {
            content.text = Locale.Text("Not enough jewel.");
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.NotEnoughUnitCount1)
        {
            content.text = Locale.Text ("The fewer units placed in the unit slot.\r\n* Require 4 or more units.");
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.NotEnoughUnitCount2)
        {
            content.text = Locale.Text ("The fewer units placed in the unit slot.\r\n* Require 6 or more units.");
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.NotEnoughBattlePower)
        {
            content.text = Locale.Text("Not enough battle power.");
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.NotEnoughBattleDelay)
        {
            // Several messages embed values read once from other singletons when the popup is
            // shown: the PvP remaining time here, and below the daily reward, extracted essence
            // count, gained asset and amount, upgrade result, purchased amount and gift. Callers
            // must update those before calling ShowPopup, because the text does not refresh
            // afterwards.
            content.text = string.Format (Locale.Text(DictStringType.PvPDelay), DataManager.Instance.userData.GetPvPRemainTime()); 
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.NotFoundOpponent)
        {
            content.text = Locale.Text("We couldn't find a suitable opponent.");
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.CantAllSlotEmpty)
        {
            content.text = Locale.Text ("You should assign on the slot at least one more unit.");
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.DailyQuest)
        {
            content.text = string.Format(Locale.Text("If you complete a quest, you can get the {0} jewels."), DailyQuest.Instance.GetRewardCount()); 
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.MagicExtract)
        {
            content.text = Locale.Text ("Do you want to extract the magic?");
            buttonTitle.text = Locale.Text("Extract Magic");
        }
        else if (cpt == ConfirmPopupType.MagicExtractComplete)
        {
            content.text = string.Format(Locale.Text("You got the {0} essences."), Inventory.Instance.extractedEssenceCount);
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.ItemDelete)
        {
            content.text = Locale.Text ("Do you want to delete the item?");
            buttonTitle.text = Locale.Text ("Delete");
        }
        else if (cpt == ConfirmPopupType.ItemOpen)
        {
            // The asset enum's name is itself used as the localization key.
            string assetName = Locale.Text(Inventory.Instance.gainAsset.ToString());
            // The arguments are swapped in the format string: {1} takes the amount and {0} the
            // localized asset name, so the count comes first in the sentence.
            content.text = string.Format(Locale.Text("You got the {1} {0}."), assetName, Inventory.Instance.gainAmount);
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.ItemUpgrade)
        {
            if (PopupUpgrade.Instance.upgradeSuccess)
                content.text = Locale.Text ("The item upgrade was successful.");
            else
                content.text = Locale.Text ("The item upgrade was failed.");
            buttonTitle.text = Locale.Text ("Confirm");
        }
        else if (cpt == ConfirmPopupType.InventoryIsFull)
        {
            content.text = Locale.Text("Inventory is full.\r\nYou have to make a empty item slot to your inventory.");
            buttonTitle.text = Locale.Text ("Confirm");
        }
        else if (cpt == ConfirmPopupType.Purchased)
        {
            content.text = string.Format (Locale.Text ("You have purchased the {0} jewels."), IAPManager.Instance.purchasedAmount); 
            buttonTitle.text = Locale.Text ("Confirm");
        }
        else if (cpt == ConfirmPopupType.PurchasedBuff)
        {
            content.text = Locale.Text("The item purchase was successfully.");
            buttonTitle.text = Locale.Text("Confirm");
        }
        else if (cpt == ConfirmPopupType.Gift)
        {
            // Unlike every other branch, this format string is used directly rather than passed
            // through Locale.Text.
            content.text = string.Format("선물로 보석 {0}개를 받았습니다.", DataManager.Instance.userData.gift);
            buttonTitle.text = Locale.Text("Confirm");
        }
    }

    public void OnClickOK()
    {
        // Quitting skips both the confirm event and the close animation.
        if (popupType == ConfirmPopupType.QuitGame)
        {
            GameManager.Instance.GameQuit();
        }
        else
        {
            // Raised with true before the close animation starts.
            if (confirmPopupEvent != null)
                confirmPopupEvent(true);

            GameObject popup = GameObject.Find("/UI Root/Popup/PopupConfirm/Popup");
            UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0f);
        }
    }

    public void OnClickClose()
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupConfirm/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0f);

        // Closing reports false through the confirm event and then also raises closePopupEvent; OK
        // never raises closePopupEvent.
        if (confirmPopupEvent != null)
            confirmPopupEvent(false);
        if (closePopupEvent != null)
            closePopupEvent();
    }
}
