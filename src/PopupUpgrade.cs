/*
 * Runs the item upgrade popup. Open stores the item, then Reset and SetInfo fill the labels from
 * that item and from the current inventory counts. The add and subtract buttons trade stones for a
 * higher success chance. If essence, material and the chosen stones are all held, OnClickUpgrade
 * closes with confirm true; otherwise it prices the shortfall in jewels and opens the purchase
 * popup with this object as caller, and PurchasePopup2 later calls DoPurchase. ExecuteUpgrade
 * spends the items and rolls the result into upgradeSuccess using the counts SetInfo last read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupUpgrade : SingletonMono<PopupUpgrade>
{
    public UILabel content;
    public UISprite itemIcon;
    public UILabel itemName;
    public UILabel itemLevel;
    public UILabel itemValue;

    public UILabel upgradeLevel;
    public UILabel upgradeValue;

    public UISprite itemIcon2;
    public UILabel itemName2;

    public UISprite essenceIcon;
    public UILabel essenceName;

    public UISprite meterialIcon;
    public UILabel meterialName;

    public UISprite stoneIcon;
    public UILabel stoneName;
    public UILabel stoneAmountContent;
    
    public UILabel changeName;
    public UILabel changePercentage;
    public UILabel upgradeTitle;

    public UIButton addButton;
    public UIButton subButton;
    public UIButton closeButton;

    /// <summary>
    /// Number of stones chosen to spend; each one adds percentagePerStone to the success chance.
    /// </summary>
    public int stoneAmount = 0;        
    private float percentagePerStone = 5f;
    /// <summary>
    /// Upper bound for currentPercentage: SetPercentage clamps to it and CanAddStone refuses once
    /// it is reached.
    /// </summary>
    private float MAX_UPGRADE_PERCENTAGE = 90f;

    private ItemInfo itemInfo;
    /// <summary>
    /// Success chance with no stones, read in SetInfo; SetPercentage always recomputes from this
    /// value rather than adding to currentPercentage.
    /// </summary>
    private float basePercentage;

    public float currentPercentage;
    public int needMaterialAmount;
    public int haveMaterialAmount;
    public int needEssenceAmount;
    public int haveEssenceAmount;
    public int haveStoneAmount;
    public bool upgradeSuccess;

    private ItemInfo essenceItem;
    private ItemInfo meterialItem;
    private ItemInfo stoneItem;

    /// <summary>
    /// Shortfalls set by OnClickUpgrade and read later by DoPurchase, so they hold until the next
    /// OnClickUpgrade.
    /// </summary>
    public int needToBuyEssenceAmount;
    public int needToBuyMaterialAmount;
    public int needToBuyStoneAmount;
    /// <summary>
    /// Jewel price of the shortfall; PurchasePopup2 shows it as its amount when this popup is the
    /// caller.
    /// </summary>
    public int jewelAmountForBuy;
    /// <summary>
    /// Raised by Close with the player's choice; listeners get true only from OnClickUpgrade when
    /// every item is held.
    /// </summary>
    public static event ConfirmEventHandler confirmPopupEvent;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame so these buttons stay on the popup layer even after something else
        // changes their layer.
        addButton.gameObject.layer = (int)LayerType.Popup;
        subButton.gameObject.layer = (int)LayerType.Popup;
        closeButton.gameObject.layer = (int)LayerType.Popup;
    }

    public void Open(ItemInfo itemInfo)
    {
        this.itemInfo = itemInfo;

        // Reset runs before SetInfo because SetInfo ends by showing stoneAmount, which must
        // already be zero for a new item.
        Reset();
        SetInfo();

        GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupUpgrade/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObj,
            PopupAnimationType.Open);
    }

    void Reset()
    {
        stoneAmount = 0;

        addButton.isEnabled = true;
        subButton.isEnabled = false;
    }

    /// <summary>
    /// Fills every label from itemInfo, reloads the held counts from the inventory and sets
    /// currentPercentage back to basePercentage; DoPurchase calls it again to refresh the counts.
    /// </summary>
    void SetInfo()
    {
        content.text = Locale.Text("Do you want to upgrade the item?");

        itemIcon.spriteName = itemInfo.sprite;
        itemName.text = itemInfo.GetItemName();
        itemLevel.text = string.Format("{0} {1}", itemInfo.level, Locale.Text("lv"));
        itemValue.text = itemInfo.GetTooltip();

        // The next level is shown as level + 1, with the upgraded stats from GetTooltip(true).
        upgradeLevel.text = string.Format("{0} {1}", itemInfo.level + 1, Locale.Text("lv"));
        upgradeValue.text = itemInfo.GetTooltip(true);

        itemIcon2.spriteName = itemInfo.sprite;
        itemName2.text = itemInfo.GetItemName() + "(1/1)";

        essenceItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedEssenceItemID());
        essenceIcon.spriteName = essenceItem.sprite;

        haveEssenceAmount = SingletonMono<Inventory>.Instance.GetItemCount(itemInfo.GetNeedEssenceItemID());
        needEssenceAmount = itemInfo.GetNeedEssenceCount();
        // The name turns white only when the held count covers the need; the text shows
        // held/needed, e.g. (3/5).
        if (haveEssenceAmount >= needEssenceAmount)
        {
            essenceName.color = new Color(1f, 1f, 1f);
        }
        essenceName.text = essenceItem.GetItemName() + string.Format("({0}/{1})", haveEssenceAmount, needEssenceAmount);


        meterialItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedMaterialItemID());
        meterialIcon.spriteName = meterialItem.sprite;

        haveMaterialAmount = SingletonMono<Inventory>.Instance.GetItemCount(itemInfo.GetNeedMaterialItemID());
        needMaterialAmount = itemInfo.GetNeedMeterialCount();
        if (haveMaterialAmount >= needMaterialAmount)
        {
            meterialName.color = new Color(1f, 1f, 1f);
        }
        meterialName.text = meterialItem.GetItemName() + string.Format("({0}/{1})", haveMaterialAmount, needMaterialAmount);


        // Stones have no fixed need: the requirement is the chosen stoneAmount, checked in
        // HasEnoughItem.
        haveStoneAmount = SingletonMono<Inventory>.Instance.GetItemCount(itemInfo.GetNeedStoneItemID());
        stoneItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedStoneItemID());
        stoneIcon.spriteName = stoneItem.sprite;

        stoneName.text = stoneItem.GetItemName();

        changeName.text = Locale.Text("Success");

        basePercentage = itemInfo.GetBaseUpgradeSuccessPercentage();
        currentPercentage = basePercentage;
        UpdateChangePercentage();

        upgradeTitle.text = Locale.Text("Upgrade Item");

        UpdateStoneAmount();
    }

    void UpdateChangePercentage()
    {
        changePercentage.text = string.Format("{0:F1}%", currentPercentage);
    }

    public void Close(bool confirm = false)
    {
        GameObject popupObj = GameObject.Find("/UI Root/Popup/PopupUpgrade/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObj,
            PopupAnimationType.Close);

        if (confirmPopupEvent != null)
            confirmPopupEvent(confirm);
    }

    void SetPercentage()
    {
        // With base 60, three stones give 60 + 5 * 3 = 75; six stones reach 90, and any higher
        // result is clamped back to 90.
        this.currentPercentage = Mathf.Clamp(basePercentage +
            percentagePerStone * stoneAmount, 0f, MAX_UPGRADE_PERCENTAGE);

        UpdateChangePercentage();
    }

    bool CanAddStone()
    {
        // The chance is checked before the click's stone is added, so the stone that reaches the
        // cap still counts and only the next click is refused.
        if (currentPercentage >= MAX_UPGRADE_PERCENTAGE)
            return false;
        
        return true;
    }

    /// <summary>
    /// With base 80, the first click gives 85 and the second 90; the third finds 90 &gt;= 90, adds
    /// no stone and disables the add button.
    /// </summary>
    public void OnClickAdd()
    {
        if (CanAddStone() == true)
        {
            stoneAmount++;
        }
        else
        {
            addButton.isEnabled = false;
        }

        // Subtract is enabled after any add click, refused or not; OnClickSub disables it again if
        // it finds no stones.
        subButton.isEnabled = true;

        SetPercentage();

        UpdateStoneAmount();
    }

    public void OnClickSub()
    {
        // With no stones left the button is disabled instead of decrementing, so stoneAmount never
        // goes below zero.
        if (stoneAmount > 0)
        {
            stoneAmount--;
            addButton.isEnabled = true;
        }
        else
        {
            subButton.isEnabled = false;
        }

        SetPercentage();

        UpdateStoneAmount();
    }

    void UpdateStoneAmount()
    {
        stoneAmountContent.text =  this.stoneAmount.ToString() + " " + Locale.Text("ea");
    }

    /// <summary>
    /// All three checks must pass: essence and material against their needs, and stones against the
    /// chosen stoneAmount, which passes at once when zero stones are chosen.
    /// </summary>
    bool HasEnoughItem()
    {
        if (haveEssenceAmount < needEssenceAmount)
        {
            return false;
        }

        if (haveMaterialAmount < needMaterialAmount)
        {
            return false;
        }

        if (haveStoneAmount < stoneAmount)
        {
            return false;
        }

        return true;
    }

    public void ExecuteUpgrade()
    {
        if (this.HasEnoughItem() == true)
        {
            // The items are consumed before the roll, so they are spent whether the upgrade
            // succeeds or fails.
            SingletonMono<Inventory>.Instance.ConsumeItem(this.essenceItem.itemID, needEssenceAmount);
            SingletonMono<Inventory>.Instance.ConsumeItem(this.meterialItem.itemID, needMaterialAmount);
            SingletonMono<Inventory>.Instance.ConsumeItem(this.stoneItem.itemID, stoneAmount);

            // The int overload of Range excludes its upper bound, so the roll is 1 to 100; a 75%
            // chance succeeds on rolls 1 to 75, which is 75 of the 100 outcomes.
            int rand = UnityEngine.Random.Range(1, 101);

            if (this.currentPercentage >= rand)
            {
                this.upgradeSuccess = true;
            }
            else
            {
                this.upgradeSuccess = false;
            }
        }
    }

    public void OnClickUpgrade()
    {
        if (HasEnoughItem() == true)
        {
            Close(true);
        }
        else
        {
            // Each shortfall is floored at zero, so an item already held in full adds nothing to
            // the bill; a need of 5 essence with 2 held gives 3.
            needToBuyEssenceAmount = Mathf.Clamp(needEssenceAmount - haveEssenceAmount, 0, 9999);
            needToBuyMaterialAmount = Mathf.Clamp(needMaterialAmount - haveMaterialAmount, 0, 9999);
            needToBuyStoneAmount = Mathf.Clamp(stoneAmount - haveStoneAmount, 0, 9999);

            var hasRoom = false;

            // Slots found for the earlier items are collected here and passed to each following
            // GetAddItemSlot call; there is room only if all three lookups return a slot.
            List<InventoryItemSlot> dummySlots = new List<InventoryItemSlot>();
            
            var slot = SingletonMono<Inventory>.Instance.GetAddItemSlot(essenceItem.itemID, needToBuyEssenceAmount, dummySlots);
            if (slot != null)
            {
                dummySlots.Add(slot);
                slot = SingletonMono<Inventory>.Instance.GetAddItemSlot(meterialItem.itemID, needToBuyMaterialAmount, dummySlots);
                
                if (slot != null)
                {
                    dummySlots.Add(slot);
                    slot = SingletonMono<Inventory>.Instance.GetAddItemSlot(stoneItem.itemID, needToBuyStoneAmount, dummySlots);

                    if(slot != null)
                    {
                        hasRoom = true;
                    }
                }
            }

            if(hasRoom)
            {
                // Essence and material cost 50 jewels each and stones cost 100; shortfalls of 3
                // essence, 0 material and 2 stones cost 150 + 0 + 200 = 350.
                jewelAmountForBuy =  needToBuyEssenceAmount * 50;
                jewelAmountForBuy += needToBuyMaterialAmount * 50;
                jewelAmountForBuy += needToBuyStoneAmount * 100;

                // Subscribed before ShowPopup; OnClosePopupEvent removes the handler, so each
                // purchase attempt registers it once.
                PurchasePopup2.closePopupEvent += OnClosePopupEvent;
                SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
            }
            else
            {
                SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.InventoryIsFull);
                // OnConfirmEvent handles the reply to the full-inventory message, unsubscribing
                // itself and then restoring focus to this popup.
                ConfirmPopup.confirmPopupEvent += OnConfirmEvent;
            }
        }
    }

    void OnConfirmEvent(bool confirm)
    {
        ConfirmPopup.confirmPopupEvent -= OnConfirmEvent;
        // SetFocus runs 0.3 seconds later; it puts the camera mask and this popup back on the
        // popup layer and pauses the battle again.
        Invoke("SetFocus", 0.3f);
    }
    
    void SetFocus()
    {
        SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupUpgrade").transform, LayerType.Popup);
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
    }

    /// <summary>
    /// Adds one cloned catalog item for each missing unit, then SetInfo re-reads the inventory so
    /// HasEnoughItem sees the new counts.
    /// </summary>
    public void DoPurchase()
    {
        for (int i = 0; i < needToBuyEssenceAmount; ++i)
        {
            ItemInfo item = Singleton<ItemData>.Instance.GetItem(essenceItem.itemID).Clone();
            SingletonMono<Inventory>.Instance.AddItem(item);
        }

        for (int i = 0; i < needToBuyMaterialAmount; ++i)
        {
            ItemInfo item = Singleton<ItemData>.Instance.GetItem(meterialItem.itemID).Clone();
            SingletonMono<Inventory>.Instance.AddItem(item);
        }

        for (int i = 0; i < needToBuyStoneAmount; ++i)
        {
            ItemInfo item = Singleton<ItemData>.Instance.GetItem(stoneItem.itemID).Clone();
            SingletonMono<Inventory>.Instance.AddItem(item);
        }

        SetInfo();
    }

    void OnClosePopupEvent()
    {
        // Runs when PurchasePopup2 closes. Because that popup skips the mask reset and the unpause
        // for this caller, this handler keeps input on the popup layer and the battle paused.
        PurchasePopup2.closePopupEvent -= OnClosePopupEvent;

        SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupUpgrade/Popup").transform, LayerType.Popup);
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
    }

    public bool IsOpen()
    {
        // The popup counts as open when its root object in the scene is active.
        GameObject obj = GameObject.Find("/UI Root/Popup/PopupUpgrade");
        return obj.activeSelf;
    }
}
