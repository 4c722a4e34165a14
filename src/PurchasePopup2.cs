/*
 * Shows a jewel purchase confirmation for whichever object opened it and, on purchase, charges
 * jewels and calls back into that object. ShowPopup records the caller and sets the price and
 * message according to its type, and OnClickPurchase dispatches on the same type. OnClickClose
 * hides the popup and raises closePopupEvent. A UnitItem caller goes straight to
 * UnitItem.DoPurchase, with no jewel check made in this class.
 */
using UnityEngine;

public class PurchasePopup2 : MonoBehaviour
{
    /// <summary>
    /// The object that opened the popup; its runtime type chooses the branch in both ShowPopup and
    /// OnClickPurchase.
    /// </summary>
    Object caller;
    public UILabel title;
    public UILabel content;
    public UISprite assetType;
    public UILabel amount;

    int needAmount = 0;
    int heartAmount = 0;
    /// <summary>
    /// Gold taken on an UpgradeButton purchase: all the gold held when the popup opened.
    /// </summary>
    int needToConsumeGold = 0;
    public static event CloseEventHandler closePopupEvent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickPurchase()
    {
        if (caller is UnitItem)
        {
            // The popup closes before DoPurchase, so closePopupEvent fires before the unit is
            // bought.
            OnClickClose();
            GetUnitItem().DoPurchase();
        }
        else if (DataManager.Instance.IsConsumeableAsset(AssetType.Jewel, needAmount) == true)
        {
            DataManager.Instance.ConsumeAsset(AssetType.Jewel, needAmount);

            if (caller is CharacterButton)
            {
                GetCharacterButton().SetOpen();
            }
            else if (caller is UpgradeButton)
            {
                // Jewels pay only the missing gold, so all the gold held is spent alongside them;
                // a cost of 500 with 300 held prices 200 gold in jewels and takes the 300.
                DataManager.Instance.ConsumeAsset(AssetType.Gold, needToConsumeGold);
                GetUpgradeButton().OnClickUpgrade(true);
            }
            else if (caller is SkillItemButton)
            {
                GetSkillItem().DoPurchase();
            }
            else if (caller is PopupUpgrade)
            {
                PopupUpgrade.Instance.DoPurchase();
            }
            else if (caller is Inventory)
            {
                Inventory.Instance.DoExpand();
            }
            else if (caller == null || caller is GameOverPopup)
            {
                // A null caller gets the same heart purchase as the game over popup.
                DataManager.Instance.IncreaseAsset(AssetType.Heart, heartAmount, AssetGainReason.ChangeInStore);
            }
            OnClickClose();
        }
        else
        {
            // When jewels are short, this popup closes and the store purchase popup opens with no
            // caller.
            OnClickClose();
            if (caller is GameOverPopup)
            {
                GetGameOverPopup().SetFocus(false);
            }

            UIManager.Instance.ShowPopup(PopupType.Purchase3, null);
        }
    }

    public void OnClickClose()
    {
        // For PopupUpgrade the mask and pause are left untouched; PopupUpgrade restores its own
        // focus in its close handler.
        if (caller is PopupUpgrade)
        {
        }
        else
        {
            SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
        }

        GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupPurchase2/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObj, 
            PopupAnimationType.Close);

        if (closePopupEvent != null)
            closePopupEvent();
    }

    public void ShowPopup(Object caller)
    {
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
        this.caller = caller;

        if (caller is CharacterButton)
        {
            needAmount = GetCharacterButton().GetNeedAmount();
            content.text = Locale.Text("Do you want to buy the slot?");
        }
        else if (caller is UpgradeButton)
        {
            // Only the missing gold is converted to jewels, and the message shows that missing
            // amount.
            var notEnoughGold = GetUpgradeButton().GetNeedAmount() - DataManager.Instance.GetAsset(AssetType.Gold);
            needAmount = DataManager.GetJewelAmountByAsset(AssetType.Gold, notEnoughGold);
            content.text = string.Format(Locale.Text(DictStringType.BuyNotEnoughGold), notEnoughGold);

            needToConsumeGold = DataManager.Instance.GetAsset(AssetType.Gold);
        }
        else if (caller is UnitItem)
        {
            needAmount = GetUnitItem().GetNeedAmount();
            content.text = Locale.Text("Do you want to buy the character?");
        }
        else if (caller is SkillItemButton)
        {
            needAmount = GetSkillItem().GetNeedAmount();
            content.text = Locale.Text("Do you want to upgrade the skill?");
        }
        else if (caller is PopupUpgrade)
        {
            needAmount = PopupUpgrade.Instance.jewelAmountForBuy;
            content.text = Locale.Text("You have not enough items for the item upgrade.\r\nDo you want to buy them?");
        }
        else if (caller is Inventory)
        {
            needAmount = Inventory.Instance.GetJewelAmountForSlotExpand();
            content.text = Locale.Text("Do you want to expand your inventory?");
        }
        else if(caller == null || caller is GameOverPopup)
        {
            // The heart purchase is fixed at one heart, priced through the jewel conversion.
            heartAmount = 1;
            needAmount = DataManager.GetJewelAmountByAsset(AssetType.Heart, heartAmount);
            content.text = string.Format(Locale.Text(DictStringType.BuyNotEnoughHeart), heartAmount);
        }



        // Every purchase in this popup is paid in jewels, so the icon is fixed.
        assetType.spriteName = "jewel";
        amount.text = needAmount.ToString();

        GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupPurchase2/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popupObj,
            PopupAnimationType.Open, 0.05f);
    }

    /// <summary>
    /// These cast helpers throw InvalidCastException for any other type, so each is called only
    /// after its matching is-check.
    /// </summary>
    CharacterButton GetCharacterButton()
    {
        return (CharacterButton)caller;
    }

    UpgradeButton GetUpgradeButton()
    {
        return (UpgradeButton)caller;
    }

    GameOverPopup GetGameOverPopup()
    {
        return (GameOverPopup)caller;
    }

    UnitItem GetUnitItem()
    {
        return (UnitItem)caller;
    }

    SkillItemButton GetSkillItem()
    {
        return (SkillItemButton)caller;
    }
}
