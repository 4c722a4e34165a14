/*
 * Runs a kill-count quest whose target grows with each claimed step, keeping progress in
 * PlayerPrefs. Start loads the saved step, runs SetNextStep to set the target, and then restores
 * the saved count. IncreaseKillCount raises the count toward the target and marks completion. A
 * click either claims the reward, which advances the step, or opens a confirm popup. Update
 * refreshes the label every tenth frame and slides the frame to follow the label width.
 */
using UnityEngine;

public class DailyQuest : SingletonMono<DailyQuest>
{
    public UILabel title;
    public UILabel content;
    public UISprite titleFrame;
    public UISprite frame;
    public UISprite jewel;

    private int orgFrameX = 67;
    private int orgContentWidth = 78;

    private int step = 0;

    private int curCount = 0;
    private int maxCount = 10;

    private void Start ()
    {
        title.text = Locale.Text ("Daily Quest");
        step = PlayerPrefs.GetInt ("DailyQuestStep");

        // SetNextStep saves the current step and leaves the in-memory step one ahead. For example,
        // a saved 2 sets the target to 100, writes 2 back and leaves step at 3.
        SetNextStep();

        if (DataManager.language == SystemLanguage.Japanese)
            titleFrame.transform.localPosition = new Vector3(15.14f, 0, 0);

        // SetNextStep has just zeroed the count, so the saved count is restored only if it does
        // not exceed the new target.
        if (PlayerPrefs.GetInt ("DailyQuestCurCount") <= maxCount)
            curCount = PlayerPrefs.GetInt ("DailyQuestCurCount");
    }

    private void Update ()
    {
        if (Time.frameCount % 10 != 0)
            return;

        content.text = string.Format ("{0}({1}/{2})", Locale.Text ("Kill"), curCount, maxCount);

        // The frame moves left by as much as the label is wider than 78. A width of 90 gives x =
        // 67 - 12 = 55.
        float offset = content.localSize.x - orgContentWidth;

        Vector3 pos = frame.transform.localPosition;
        pos.x = orgFrameX - offset;

        frame.transform.localPosition = pos;
    }

    public void SetNextStep()
    {
        content.color = new Color (0.9333333f, 0.9333333f, 0.9333333f);
        jewel.gameObject.SetActive (false);

        // Every step above 7 uses a target of 10000.
        if (step == 0)
            maxCount = 10;
        else if (step == 1)
            maxCount = 50;
        else if (step == 2)
            maxCount = 100;
        else if (step == 3)
            maxCount = 300;
        else if (step == 4)
            maxCount = 700;
        else if (step == 5)
            maxCount = 1200;
        else if (step == 6)
            maxCount = 2400;
        else if (step == 7)
            maxCount = 4800;
        else
            maxCount = 10000;

        curCount = 0;
        PlayerPrefs.SetInt ("DailyQuestStep", step);

        step++;
    }

    public void IncreaseKillCount()
    {
        if (curCount < maxCount)
            curCount++;

        if (curCount >= maxCount)
        {
            jewel.gameObject.SetActive (true);
            content.color = new Color (0f, 1f, 0f);
        }

        PlayerPrefs.SetInt ("DailyQuestCurCount", curCount);
    }

    public bool IsDone()
    {
        // Exact equality is enough because IncreaseKillCount never raises the count past the
        // target.
        if (curCount == maxCount)
            return true;
        else
            return false;
    }

    public int GetRewardCount()
    {
        return maxCount / 5;
    }

    public void GetReward()
    {
        // The reward is read before SetNextStep changes maxCount, so a 100-kill target pays 20
        // jewels.
        int reward = GetRewardCount ();

        SetNextStep ();
        PlayerPrefs.SetInt ("DailyQuestCurCount", curCount);

        DataManager.Instance.IncreaseAsset (AssetType.Jewel, reward, AssetGainReason.DailyQuest);
    }

    public void OnClickQuest()
    {
        if (PopupCharacter.Instance.IsOpen () == true)
            return;

        if (IsDone () == true)
        {
            GetReward ();
        }
        else
        {
            UIManager.Instance.ShowConfirmPopup (ConfirmPopupType.DailyQuest);
        }
    }
}
