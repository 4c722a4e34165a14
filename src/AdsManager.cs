/*
 * Wraps Unity Ads: Start initializes the SDK with Global.UNITYADS_ID when ads are supported,
 * ShowAd plays an ad with no callback, and ShowRewardedAd plays one whose outcome reaches
 * HandleShowResult. The requested reward type is kept in a field between the show call and that
 * callback, which credits it through DataManager only when the ad finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : SingletonMono<AdsManager>
{

    //광고 ID는 명세서에서 정해도 됨.
    public string zoneId;
    private AssetType rewardType;
    // Use this for initialization
    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(Global.UNITYADS_ID);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardedAd(AssetType rewardType)
    {
        // An empty zoneId is overwritten with null, so IsReady and Show receive null instead of an
        // empty string.
        if (string.IsNullOrEmpty(zoneId))
        {
            zoneId = null;
        }

        if (Advertisement.IsReady(zoneId))
        {
            this.rewardType = rewardType;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(zoneId, options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                //광고 시청 보상 로직추가
                if (rewardType == AssetType.Jewel)
                {
                    Singleton<DataManager>.Instance.IncreaseAsset(rewardType, 30, AssetGainReason.AD1View);
                }
                else
                {
                    Singleton<DataManager>.Instance.IncreaseAsset(rewardType, 300, AssetGainReason.AD2View);
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
