/*
 * Shows one item slot of an InventoryCharacter. SetParent must run before OnClickItem or
 * DoUpgrade, because both call into the parent. SetItem fills in the icon and level. A click
 * resets the parent's selection and suitability marks, selects this slot, and asks the Inventory
 * singleton to clear its slot selection, mark suitable items for this character and equipment
 * type, and refresh its menu for this item. Then it shows the tooltip.
 */
using UnityEngine;

public class CharInventoryItem : MonoBehaviour
{
    public GameObject back = null; // back; item selected background
    public UISprite itemSprite = null; // itemSprite
    public GameObject itemLevel = null; // item level background
    public UILabel level = null; // item level label
    public GameObject select = null; // item selected gray background
    public GameObject suitable = null; // item suitable item gray image

    ItemInfo itemInfo;
    InventoryCharacter parent;
    EquipmentType equipmentType;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickItem()
    {
        this.parent.SetUnselectItems();
        this.parent.SetSuitableItems();
        SetSelect(true);
        SingletonMono<Inventory>.Instance.SetUnselectSlot();
        SingletonMono<Inventory>.Instance.SetSuitableItems(this.parent.GetCharacterData(), equipmentType);
        SingletonMono<Inventory>.Instance.UpdateMenuButton(this, itemInfo);
        SingletonMono<ItemTooltip>.Instance.ShowTooltip(transform.position, itemInfo, this, 2f);
    }

    public void SetSelect(bool select)
    {
        this.select.SetActive(select);
    }

    public void SetParent(InventoryCharacter parent, EquipmentType equipmentType)
    {
        this.parent = parent;
        this.equipmentType = equipmentType;
    }

    public void SetItem(ItemInfo item)
    {
        // An item whose id is ItemID.None hides the icon and level and deselects the slot. Its
        // level label text is left as it was, but it stays hidden.
        itemInfo = item;

        if (itemInfo.itemID == ItemID.None)
        {
            itemSprite.gameObject.SetActive(false);
            itemLevel.SetActive(false);

            SetSelect(false);
        }

        else
        {
            itemSprite.gameObject.SetActive(true);
            itemLevel.SetActive(true);

            itemSprite.spriteName = itemInfo.sprite;
            level.text = itemInfo.level.ToString();
        }
    }

    /// <summary>
    /// The gray image is inverted against the flag: it shows when the item is not suitable and
    /// hides when it is.
    /// </summary>
    public void SetSuitable(bool isSuitable)
    {
        if (!isSuitable)
        {
            suitable.SetActive(true);
        }

        else
        {
            suitable.SetActive(false);
        }
    }

    public ItemInfo GetItem()
    {
        return itemInfo;
    }

    /// <summary>
    /// The upgrade runs first, so the label, the parent's stats and the re-shown tooltip all read
    /// the new level.
    /// </summary>
    public void DoUpgrade()
    {
        itemInfo.DoUpgrade();
        level.text = itemInfo.level.ToString();
        parent.UpdateStatInfo();
        SingletonMono<ItemTooltip>.Instance.ShowTooltip(transform.position, itemInfo, this, 2f);
    }
}
