/*
 * Shows one skill in the skill list with its icon, stats, price and a Learn or Upgrade button.
 * Clicking upgrade opens the jewel purchase popup with this button as caller. PurchasePopup2 then
 * calls DoPurchase, which raises the level and refreshes both this entry and the skill slots.
 */
using UnityEngine;

public class SkillItemButton : MonoBehaviour
{
    public UISprite icon;
    public UILabel title;
    public UILabel damage;
    public UILabel cooltime;
    public UISprite setAuto;
    public UILabel buttonLabel;
    public UILabel amount;
    
    public SkillDataInfo skillData;
    public UILabel upgradeLabel;

    // Use this for initialization
    void Start()
    {
        Util.AddClickEventToUIManager(gameObject, "OnClickSkillItem");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetSkillData(SkillDataInfo data)
    {
        skillData = data;
        UpdateItem();
    }

    public void UpdateItem()
    {
        this.icon.spriteName = skillData.detailInfo.icon;
        this.title.text = skillData.detailInfo.title;
        this.damage.text = skillData.detailInfo.valueText;
        this.cooltime.text = skillData.detailInfo.coolTime;

        // Level 0 means the skill is not learned yet, so the button reads Learn.
        if (skillData.level == 0)
        {
            this.buttonLabel.text = Locale.Text("Learn");
        }
        else
        {
            this.buttonLabel.text = Locale.Text("Upgrade");
        }

        this.amount.text = skillData.detailInfo.needAmount.ToString();
    }

    public int GetNeedAmount()
    {
        // The price is parsed back from the amount label, so UpdateItem must have run first; label
        // text that is not an integer makes int.Parse throw.
        return int.Parse(amount.text);
    }

    public void OnClickUpgrade()
    {
        UIManager.Instance.ShowPopup(PopupType.Purchase2, this);
    }

    public void DoPurchase()
    {
        skillData.IncreaseLevel();
        UpdateItem();
        UIManager.Instance.UpdateSkillSlot();
    }
    private void OnStoreConfirmPopupEvent(bool confirm)
    {
        // The button is put back on the popup layer and the handler removed before anything else;
        // confirm then opens the store menu.
        Util.SetLayer(this.transform, LayerType.Popup);
        PurchasePopup3.confirmPopupEvent -= OnStoreConfirmPopupEvent;
        if (confirm)
        {
            SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Store);
        }
    }
}
