using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Signs the player in to the games service at start and then loads the cloud save; reports
/// achievement progress and leaderboard scores while signed in.
/// </summary>
public class SocialManager : MonoBehaviour
{
    static SocialManager instance = null;
    public static SocialManager Instance { get { return instance; } }

    public bool IsAuthenticated
    {
        get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    private void Start()
    {
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.Instance.Authenticate(OnAuthenticated);
    }

    private void OnAuthenticated(bool success)
    {
        if (success)
        {
            SaveManager.Instance.LoadSavedGame();
        }
        else
        {
            Debug.Log("Sign-in failed");
        }
    }

    /// <summary>
    /// Reports progress toward the achievement, in percent.
    /// </summary>
    public void UnlockAchievement(string id, float percent)
    {
        if (IsAuthenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress(id, percent, success => { });
        }
    }

    /// <summary>
    /// Reports the score, as a whole number, to the leaderboard.
    /// </summary>
    public void SendScore(float score, string leaderboardId)
    {
        if (IsAuthenticated)
        {
            PlayGamesPlatform.Instance.ReportScore((long)score, leaderboardId, success => { });
        }
    }
}
