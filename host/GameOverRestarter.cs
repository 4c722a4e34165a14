using UnityEngine;

// The start's other tap as a player: Restart on the game-over popup a few seconds after it opens,
// so that an unattended run goes on from the restart stage.
public class GameOverRestarter : MonoBehaviour
{
    const float WAIT_TIME = 3f;

    float openTime = 0f;

    void Update()
    {
        GameObject popup = SingletonMono<UIManager>.Instance.gameOverPopup;
        if (!popup.transform.parent.gameObject.activeSelf)
        {
            openTime = 0f;
            return;
        }

        openTime += Time.deltaTime;
        if (openTime > WAIT_TIME)
        {
            openTime = 0f;
            popup.GetComponent<GameOverPopup>().OnClickRestart();
        }
    }
}
