/*
 * Drives one party-slot button. It reads the slot and its character from DataManager by index,
 * picks which child widgets show (a locked purchase look, an assign-unit prompt, or a name and
 * portrait), and routes clicks to unit assignment, revival, purchase or selection. The open state
 * lives in DataManager's slot data, not on the button, so SetOpen and IsOpen read and write shared
 * data. InitButton must run first to set index. SetInfo and UpdateButton then rebuild the look,
 * and UpdateButton always ends by reapplying the selection tint through SetSelect. Update polls
 * every frame to swap the name for the revive widget while the unit is dead.
 */
using UnityEngine;

public class CharacterButton : MonoBehaviour
{
    public UILabel name;
    public UIButton button;
    public UISprite portrait;
    public UISprite background;
    public UILabel add;
    public GameObject icon;
    public UILabel amount;

    /// <summary>
    /// Jewel price shown on a closed slot. UpdateButton copies it into the amount label and
    /// GetNeedAmount parses it back, so with the default the parse yields 100.
    /// </summary>
    public int needJewel = 100;
    public bool isSelected = false;
    public GameObject addUnit;

    public int index;
    public GameObject revive;

    public UILabel needJewelForRevive;

    public UILabel addUnitLabel;
    public UILabel reviveLabel;

    private void Start ()
    {
        add.text = Locale.Text("Add");
        reviveLabel.text = Locale.Text("Revival:");
        addUnitLabel.text = Locale.Text("Assign Unit");
    }

    /// <summary>
    /// Each guard returns early, so a slot with no character or no allocated unit keeps whatever
    /// widgets UpdateButton last set.
    /// </summary>
    private void Update()
    {
        if (!GameManager.Instance.loadDataComplete)
            return;

        if (GetCharacterData() == null)
            return;

        if (GetCharacterData().allocatedUnit == null)
            return;

        if (!IsDead())
        {
            name.gameObject.SetActive(true);
            revive.SetActive(false);
        }
        else
        {
            name.gameObject.SetActive(false);
            revive.SetActive(true);
        }
    }

    /// <summary>
    /// Looks the unit up through DataManager.GetCharacterData(index), not through the slot's
    /// allocatedUnitID as the public GetCharacterData does.
    /// </summary>
    private Unit GetUnit()
    {
        if (DataManager.Instance.GetCharacterData(index) == null)
            return null;
        else
            return DataManager.Instance.GetCharacterData(index).allocatedUnit;
    }

    /// <summary>
    /// A missing unit counts as dead. When this button is selected, a dead result also makes
    /// UIManager move the selection to the next button, so the polling in Update keeps the
    /// selection off dead units.
    /// </summary>
    private bool IsDead()
    {
        if (GetUnit() != null && GetUnit().IsAlive())
            return false;
        else
        {
            if (isSelected)
                UIManager.Instance.SelectNextCharacterButton();

            return true;
        }
    }

    private void ReviveUnit()
    {
        // Revives at the ally start position for this slot index. Nothing happens when no unit is
        // found.
        if (GetUnit() != null)
            GetUnit().DoRevive(UnitManager.Instance.GetUnitInitPosition(UnitTeam.Ally, index));
    }

    public void InitButton(int index)
    {
        this.index = index;

        // Only the slot that DataManager reports as non-empty starts selected. The flag takes
        // visual effect once SetInfo reaches UpdateButton and SetSelect.
        if (index == DataManager.Instance.GetNonEmptySlotIndex())
        {
            isSelected = true;
        }

        SetInfo();
    }

    public int GetNeedAmount()
    {
        // Parses the label text, so the result is the needJewel value last written by
        // UpdateButton. int.Parse throws if the label holds anything but an integer.
        return int.Parse(amount.text);
    }

    public int GetNeedAmountForRevive()
    {
        return int.Parse(needJewelForRevive.text);
    }

    public void SetSelect(bool selected)
    {
        if (selected)
        {
            // The other buttons are cleared before this button's flag is set, and this button is
            // passed so UIManager can tell which one to keep.
            UIManager.Instance.UnselectedCharacterButtons(this);
        }

        isSelected = selected;

        if (selected)
        {
            button.defaultColor = new Color(0.6627451f, 0.6627451f, 0.6627451f);
            portrait.color = new Color(1f, 1f, 1f, 0.8784314f);

            UIManager.Instance.UpdateStatUpgradeButton(this);

            GameMenu curMenu = UIManager.Instance.GetCurGameMenu();
            // Switches to the Stat menu only when neither Skill nor Stat is showing, so an open
            // Skill menu stays open.
            if (curMenu != GameMenu.Skill && curMenu != GameMenu.Stat)
                UIManager.Instance.ShowMenu(GameMenu.Stat);
        }
        else
        {
            button.defaultColor = new Color(1f, 1f, 1f, 0.58431375f);
            portrait.color = new Color(1f, 1f, 1f, 0.4862745f);
        }
    }

    public void SetOpen()
    {
        // Marks the slot open in shared slot data, then forces the assign-unit look over whatever
        // UpdateButton chose.
        SetOpen(true);
        UpdateButton();

        name.gameObject.SetActive(false);
        portrait.gameObject.SetActive(false);
        add.gameObject.SetActive(false);
        icon.SetActive(false);
        amount.gameObject.SetActive(false);

        addUnit.SetActive(true);
    }

    public CharacterData GetCharacterData()
    {
        // Two lookups: the slot by index, then the character by the slot's allocatedUnitID. A
        // missing slot gives null.
        SlotData data = DataManager.Instance.GetCharacterSlotData(index, true);
        if (data == null)
            return null;
        else
            return DataManager.Instance.GetCharacterData(data.allocatedUnitID, true);
    }

    public void SetInfo()
    {
        SlotData data = DataManager.Instance.GetCharacterSlotData(index, true);
        // A slot holding a unit is opened here, so it never shows the locked purchase look.
        if (data.allocatedUnitID != UnitID.NONE)
        {
            name.text = GetCharacterData().unitName;
            portrait.spriteName = GetCharacterData().unitPortrait;

            SetOpen(true);
        }

        UpdateButton();
    }

    private void SetOpen(bool open)
    {
        DataManager.Instance.GetCharacterSlotData(index, true).SetOpen(open);
    }

    private bool IsOpen()
    {
        return DataManager.Instance.GetCharacterSlotData(index, true).isOpen;
    }

    public void UpdateButton()
    {
        if (IsOpen() == true)
        {
            // An open slot has three cases. With no character it shows the assign prompt, and with
            // an allocated character it shows the name and portrait. A character that is not
            // allocated leaves the widgets as they were.
            if (GetCharacterData() == null)
            {
                name.gameObject.SetActive(false);
                portrait.gameObject.SetActive(false);
                add.gameObject.SetActive(false);
                icon.SetActive(false);
                amount.gameObject.SetActive(false);

                addUnit.SetActive(true);
                addUnitLabel.text = Locale.Text("Assign Unit");
            }
            else
            {
                if (GetCharacterData().IsAllocatedSlot() == true)
                {
                    name.gameObject.SetActive(true);
                    portrait.gameObject.SetActive(true);
                    add.gameObject.SetActive(false);
                    icon.SetActive(false);
                    amount.gameObject.SetActive(false);

                    addUnit.SetActive(false);
                }
            }
        }
        else
        {
            name.gameObject.SetActive(false);
            portrait.gameObject.SetActive(false);

            add.gameObject.SetActive(true);
            icon.SetActive(true);
            amount.gameObject.SetActive(true);

            addUnit.SetActive(false);
            amount.text = needJewel.ToString();
        }

        // Reapplies the tint from the stored flag. When selected, this also reruns SetSelect's
        // side effects, including the menu switch.
        SetSelect(isSelected);
    }

    public void OnButtonClick()
    {
        if (PopupCharacter.Instance.IsOpen() == true)
            return;

        if (isSelected == false)
        {
            if (IsOpen() == true)
            {
                if (GetCharacterData() == null)
                {
                    if (GameManager.Instance.isPvPMode == true)
                        return;

                    UnitPopup.Instance.ShowPopup(index);
                }
                else if (GetCharacterData().IsAllocatedSlot() == false)
                {
                    if (GameManager.Instance.isPvPMode == true)
                        return;

                    UnitPopup.Instance.ShowPopup(index);
                    UpdateButton();
                }
                else
                {
                    // isSelected is false on this path, so IsDead's select-next side effect cannot
                    // fire here.
                    if (IsDead() == true)
                    {
                        if (GameManager.Instance.isPvPMode == true)
                            return;

                        // Revival costs the heart amount parsed from the revive label. The hearts
                        // are consumed before the unit is revived, and then the button is selected
                        // and the Stat menu shown.
                        if (DataManager.Instance.IsConsumeableAsset(AssetType.Heart, GetNeedAmountForRevive()) == true)
                        {
                            DataManager.Instance.ConsumeAsset(AssetType.Heart, GetNeedAmountForRevive());
                            ReviveUnit();

                            UIManager.Instance.SetSelectCharacterButton(this);
                            UIManager.Instance.ShowMenu(GameMenu.Stat);
                        }
                        else
                        {
                            UIManager.Instance.ShowPopup(PopupType.Purchase2, null);
                        }
                    }
                    else
                    {
                        SetSelect(true);
                    }
                }
            }
            else
            {
                if (GameManager.Instance.isPvPMode == true)
                    return;

                // A locked slot passes this button to the purchase popup, while the revive
                // shortfall above passes null.
                UIManager.Instance.ShowPopup(PopupType.Purchase2, this);
            }
        }
        else
        {
            // Clicking a button that is already selected opens the character popup instead of
            // toggling the selection. PvP mode blocks this.
            if (GameManager.Instance.isPvPMode == true)
                return;

            PopupCharacter.Instance.Open();

            button.defaultColor = new Color(0.6627451f, 0.6627451f, 0.58431375f);
            portrait.color = new Color(1f, 1f, 1f, 0.8784314f);
        }
    }

    public void UpdateUnselected()
    {
        // Closed slots are skipped so the unselected tint does not overwrite their purchase look.
        if (IsOpen() == true)
        {
            SetSelect(false);
        }
    }
}
