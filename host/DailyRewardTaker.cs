using System.Collections;
using UnityEngine;

// The first tap the start does as a player: the daily reward (reward popup, roulette spin, take the
// jewels), which otherwise keeps the battle paused until somebody taps.
public class DailyRewardTaker : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        if (!GameObject.Find("/UI Root/Popup/PopupReward").activeSelf)
        {
            yield break;
        }

        SingletonMono<UIManager>.Instance.OnClickReward();
        yield return new WaitForSeconds(1f);
        SingletonMono<SpinGame>.Instance.DoSpin();
        yield return new WaitForSeconds(6f);
        SingletonMono<SpinGame>.Instance.GetReward();
    }
}
