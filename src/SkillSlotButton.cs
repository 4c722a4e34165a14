/*
 * Draws one skill slot, or, in reserved mode, one entry in the queued-cast list. A normal slot
 * shows cooldown fill and seconds every frame. It queues its skill with UIManager when the skill
 * becomes ready under auto cast or is tapped, plays a pulse on readySkillEvent, and toggles auto
 * cast on a long touch inside its collider. A reserved entry loses its button and drag components
 * and destroys itself half a second after its skill can no longer be used.
 */
using UnityEngine;
using System.Collections;

public class SkillSlotButton : MonoBehaviour {
    public UISprite iconBG;
	public UISprite icon;
    public UISprite iconReady;
    public UILabel autoTitle;
    public UILabel remainCooltime;
    public SkillDataInfo skillData;
    
    /// <summary>
    /// True for a queued-cast entry; it turns off the cooldown display, taps and long touches.
    /// </summary>
    bool isReserved = false; 
    /// <summary>
    /// Stops the same ready skill from being queued twice; cleared when the skill reports ready
    /// again.
    /// </summary>
    bool isAddReserved = false;
    /// <summary>
    /// Ensures the delayed destroy is scheduled only once, since Update sees the unusable skill on
    /// every frame.
    /// </summary>
    bool runDestroy = false;
    IEnumerator ieReadySkill;

    void Start()
    {
        Util.AddClickEventToUIManager(gameObject, "OnClickSkillSlot");
    }

    void Update()
    {
        if (skillData == null)
            return;

        if(isReserved == true)
        {
            // Once the queued skill has been cast it can no longer be used, and removal of this
            // entry is scheduled.
            if(skillData.CanUseSkill() == false)
            {
                if(runDestroy == false)
                {
                    runDestroy = true;
                    Invoke("DestroyThis", 0.5f);
                }
            }
        }
        else
        {
            if (skillData.CanUseSkill() == false)
            {
                icon.fillAmount = skillData.GetRemainCoolTimeRatio();
                // Seconds are rounded up, so 2.3 remaining shows 3.
                remainCooltime.text = Mathf.CeilToInt(skillData.GetRemainCoolTime()).ToString();
            }
            else
            {
                if (skillData.autoCast)
                {
                    if (isAddReserved == false)
                    {
                        isAddReserved = true;
                        SingletonMono<UIManager>.Instance.AddReservedCastingSkill(skillData);
                    }
                }
                else if (skillData.isReservedCasting)
                {
                    // A skill waiting in the queue shows an empty icon fill.
                    icon.fillAmount = 0f;
                }
                else
                {
                    icon.fillAmount = 1f;
                    autoTitle.text = "Ready";
                }

                remainCooltime.text = string.Empty;
            }

            if (skillData.CanUseSkill() == false || skillData.isReservedCasting)
            {
                autoTitle.text = string.Empty;
            }
            // Auto is set last, so it overrides Ready or an empty label whenever auto cast is on.
            if (skillData.autoCast)
            {
                autoTitle.text = "Auto";
            }
        }
    }

    void DestroyThis()
    {
        DestroyObject(gameObject);
        // After the entry is removed, UIManager is told to update its reserved casting skills.
        SingletonMono<UIManager>.Instance.UpdateReservedCastingSkill();
    }

    void OnDestroy()
    {
        // Both handlers are removed so the skill and the device manager no longer call a destroyed
        // slot.
        if(skillData != null)
        {
            skillData.readySkillEvent -= OnReadySkillEvent;
        }

        DeviceManager.longTouchEvent -= OnLongTouchEvent;
    }

    public void SetSkillData(SkillDataInfo data, bool isReserved = false)
    {
        this.isReserved = isReserved;
        // Unsubscribes from the previous skill before switching, so the old skill no longer
        // notifies this slot.
        if (skillData != null)
        {
            skillData.readySkillEvent -= OnReadySkillEvent;
        }
        this.skillData = data;
        if (isReserved == true)
        {
            icon.fillAmount = 1f;
            autoTitle.text = string.Empty;
            remainCooltime.text = string.Empty;
            // Reserved entries lose their drag and button components, so they only display.
            GameObject.Destroy(gameObject.GetComponent<UIDragScrollView>());
            GameObject.Destroy(gameObject.GetComponent<UIButton>());
        }
        else
        {
            // Removed and then added, so repeated calls leave exactly one handler.
            DeviceManager.longTouchEvent -= OnLongTouchEvent;
            DeviceManager.longTouchEvent += OnLongTouchEvent;
            skillData.readySkillEvent += OnReadySkillEvent;
        }
        UpdateItem();
    }

    private void OnLongTouchEvent(Vector2 touchPos)
    {
        if(isReserved == true)
            return;
        if (gameObject == null)
            return;
        var cam = SingletonMono<UIManager>.Instance.uiCamera.GetComponent<Camera>();

        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        // The UI camera maps the screen touch to world space; only a touch inside this slot's
        // collider toggles auto cast.
        Vector2 worldPos = cam.ScreenToWorldPoint(touchPos);
        if(collider.bounds.Contains(worldPos))
        {
            skillData.SetInverseAutoCast();
        }
    }

    void OnReadySkillEvent()
    {
        isAddReserved = false;
        // Auto cast skills skip the pulse; a new pulse stops any running one before it starts.
        if(skillData.autoCast == false)
        {
            if (ieReadySkill != null)
                StopCoroutine(ieReadySkill);
            ieReadySkill = coReadySkill();
            StartCoroutine(ieReadySkill);
        }
    }

    IEnumerator coReadySkill()
    {
        var sumTime = 0f;
        var color = iconReady.color;
        iconReady.gameObject.SetActive(true);
        // Over 0.4 seconds the ready icon grows from scale 1 to about 1.4 and fades from
        // transparent to opaque, then resets and hides.
        var duringTime = 0.4f;
        while(true)
        {
            yield return null;
            if (sumTime < duringTime)
            {
                sumTime += Time.deltaTime;
                iconReady.transform.localScale = new Vector3(
                    1f + sumTime,
                    1f + sumTime,
                    1f);
                iconReady.color = new Color(color.r, color.g, color.b, sumTime / duringTime);
            }
            else
            {
                iconReady.transform.localScale = new Vector3(1f, 1f, 1f);
                // The three-argument Color constructor sets alpha to 1.
                iconReady.color = new Color(iconReady.color.r, iconReady.color.g, iconReady.color.b);
                iconReady.gameObject.SetActive(false);
                yield break;
            }
        }
    }

    public void UpdateItem()
    {
        this.iconBG.spriteName = skillData.detailInfo.icon;
        this.icon.spriteName = skillData.detailInfo.icon;
        this.iconReady.spriteName = skillData.detailInfo.icon;
    }

    public void OnClick()
    {
        if (isReserved == true)
            return;
        // Only a manual, usable skill that is not already queued gets queued; setting
        // isAddReserved keeps Update from queuing it again.
        if (skillData.autoCast == false && skillData.CanUseSkill() && skillData.isReservedCasting == false)
        {
            isAddReserved = true;
            SingletonMono<UIManager>.Instance.AddReservedCastingSkill(skillData);
            skillData.SetReservedCasting(true);
        }
    }
}
