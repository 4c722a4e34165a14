/*
 * Shows a not-enough-jewels popup with localized text and reports the player's choice through
 * static events. Closing raises the close event and then a false confirmation. Choosing the store
 * raises a true confirmation, closes all popups and opens the store menu.
 */
using UnityEngine;

public class PurchasePopup3 : MonoBehaviour
{
    public UILabel content;
    public UILabel storeButton;

    /// <summary>
    /// Static, so handlers are shared by every instance and stay attached until removed.
    /// </summary>
    public static event CloseEventHandler closePopupEvent;
    public static event ConfirmEventHandler confirmPopupEvent;

    // Use this for initialization
    void Start()
    {
        content.text = Locale.Text("You have not enough jewel.\r\nDo you want to get more?");
        storeButton.text = Locale.Text("Enter Shop");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPopup()
    {
        // GameObject.Find returns null if the popup is renamed or moved in the scene hierarchy.
        GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupPurchase3/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObj,
            PopupAnimationType.Open, 0.05f);
    }

    public void OnClickClose()
    {
        GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupPurchase3/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObj,
            PopupAnimationType.Close);

        // The null checks skip raising an event that has no subscribers.
        if (closePopupEvent != null)
            closePopupEvent();
        
        if (confirmPopupEvent != null)
            confirmPopupEvent(false);
    }

    public void OnClickStore()
    {
        GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupPurchase3/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObj,
            PopupAnimationType.Close);

        if (confirmPopupEvent != null)
            confirmPopupEvent(true);
        
        // Confirmation handlers run before all popups close and the store menu opens.
        SingletonMono<UIManager>.Instance.AllPopupClose();
        SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Store);
    }
}
