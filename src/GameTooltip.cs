/*
 * Timed hint bubble for either the skill button or the auto-restart purchase that stays hidden
 * once dismissed. Show resets the timer, hides both arrows and, only while the matching
 * PlayerPrefs flag is still 0, shows the bubble with one arrow. Update calls OnClick when the
 * duration runs out, and OnClick stores the flag as 1 so later Show calls keep the bubble hidden.
 */
using UnityEngine;

public class GameTooltip : SingletonMono<GameTooltip>
{
    public GameObject tooltip;
    public UILabel content;

    private float sumTime = 0;
    private float duration = 10f;

    public GameObject up;
    public GameObject down;

    private GameTooltipType tooltipType;

    private void Start()
    {
    }

    private void Update()
    {
        if (sumTime < duration)
        {
            sumTime = sumTime + Time.deltaTime;
        }
        else
        {
            OnClick ();
        }
    }

    public void Init()
    {
        Show (GameTooltipType.Skill);
    }

    public void Show(GameTooltipType tooltipType)
    {
        this.tooltipType = tooltipType;

        up.SetActive (false);
        down.SetActive (false);

        sumTime = 0;

        if (tooltipType == GameTooltipType.Skill)
        {
            duration = 20f;

            // GetInt returns 0 for a missing key, so a first run shows the hint; the timer still
            // runs when the hint stays hidden.
            if (PlayerPrefs.GetInt ("ShowSkillTooltip") == 0)
            {
                down.SetActive (true);

                tooltip.SetActive (true);
                tooltip.transform.localPosition = new Vector3(-58.21f, 117.21f, 0);
                content.text = Locale.Text (" When you long touch the skill\r\nbutton, you can use to skill\r\nautomatically set the On/Off.");
            }
        }
        else
        {
            // Any type other than Skill gets the restart hint with a 999-second timeout.
            duration = 999f;

            if (PlayerPrefs.GetInt ("ShowRestartTooltip") == 0)
            {
                up.SetActive (true);

                tooltip.SetActive (true);
                tooltip.transform.localPosition = new Vector3(-51.9f, -40.7f, 0);
                content.text = Locale.Text ("You can purchase the auto\r\nrestart item in the store.");
            }
        }
    }

    public void OnClick()
    {
        if (tooltipType == GameTooltipType.Skill)
            PlayerPrefs.SetInt ("ShowSkillTooltip", 1);
        else
            PlayerPrefs.SetInt ("ShowRestartTooltip", 1);

        tooltip.SetActive (false);
    }
}
