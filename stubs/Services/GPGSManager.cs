// Stand-in for Google Play Games sign-in: the service is not here, so login never succeeds (see README).
using UnityEngine;

public class GPGSManager : Singleton<GPGSManager>
{
    public bool IsLogon()
    {
        return false;
    }

    public string GetID()
    {
        return "";
    }

    public void DoLogin()
    {
        Debug.Log("GPGSManager: Google Play Games is not available here, login failed.");
    }

    public void DoLogout()
    {
        Debug.Log("GPGSManager: Google Play Games is not available here, nobody is logged in.");
    }

    public void ShowLeaderboardUI()
    {
        Debug.Log("GPGSManager: Google Play Games is not available here, no leaderboard.");
    }

    public void ShowAchiveUI()
    {
        Debug.Log("GPGSManager: Google Play Games is not available here, no achievements.");
    }
}
