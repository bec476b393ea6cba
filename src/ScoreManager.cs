using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public enum ScoreType
{
    MinionsKilled = 0,
    BossesKilled,
    TimePlayed
}

/// <summary>
/// Score manager.
/// The different types of score manager are easily accesible as a dictory 
/// It also save the high score correctly
/// </summary>
public class ScoreManager : MonoBehaviour {

	//Arrays which count the different types of score.
    [HideInInspector]	public int[] currentScores;

    [HideInInspector]	public int[] bestScores;

    [HideInInspector] public bool[] isNewScore;

    private static ScoreManager instance = null;

    private Moon moon;
    private Player player;
    private bool check4Achievements;

    private float timeAtStart;

    private bool resist1Achievement;
    private bool resist2Achievement;
    private bool resist3Achievement;
    private bool fly1Achievement;
    private bool fly2Achievement;
    private bool fly3Achievement;
    private bool starsAchievement;

    private string test;

    public static ScoreManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;
        GameManager.Instance.onStateChanged.AddListener(GameStateChanged);
        SaveManager.Instance.onLoadRequest.AddListener(LoadData);

        // Both tagged objects must exist when Awake runs, or GetComponent is called on null.
        moon = GameObject.FindGameObjectWithTag("Moon").GetComponent<Moon>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        currentScores = new int[3];
        bestScores = new int[3];
        isNewScore = new bool[3];
    }

    public void Start()
    {
        Reset();
        LoadData();
        StartCoroutine(Check4Achievement());
    }

    /// <summary>
    /// Hard Load data from diferent sources.
    /// Compare the highscore in the player prefs and from the highscore big enough, pick the highest from the both.
    /// Check minion and boss counter
    /// </summary>
    public void LoadData()
    {
        // The stored time best is divided by 1000 on every call, so repeated loads keep shrinking
        // it unless a later write restores it; the PlayerPrefs checks below only ever raise a
        // value.
        bestScores[(int)ScoreType.TimePlayed] = bestScores[(int)ScoreType.TimePlayed] / 1000;
        if (PlayerPrefs.HasKey ("MinionBestScore") && PlayerPrefs.GetInt ("MinionBestScore") > bestScores[(int)ScoreType.MinionsKilled])
			bestScores [(int)ScoreType.MinionsKilled] = PlayerPrefs.GetInt ("MinionBestScore");
        
            
		if (PlayerPrefs.HasKey ("BossBestScore") && PlayerPrefs.GetInt ("BossBestScore") > bestScores [(int)ScoreType.BossesKilled])
			bestScores [(int)ScoreType.BossesKilled] = PlayerPrefs.GetInt ("BossBestScore");

		//Time played, both together. 
		if (PlayerPrefs.HasKey ("TimeBestScore") && PlayerPrefs.GetInt ("TimeBestScore") > bestScores [(int)ScoreType.TimePlayed])
			bestScores [(int)ScoreType.TimePlayed] = PlayerPrefs.GetInt ("TimeBestScore");
    }

    private void SaveData(bool cloudSave = true)
    {
		//Always ave all datas because its a bit more easy to manage the save in this way.
        PlayerPrefs.SetInt ("MinionBestScore", bestScores[(int)ScoreType.MinionsKilled]);
        PlayerPrefs.SetInt ("BossBestScore", bestScores[(int)ScoreType.BossesKilled]);
        PlayerPrefs.SetInt ("TimeBestScore", bestScores[(int)ScoreType.TimePlayed]);
        if ( cloudSave) SaveManager.Instance.UpdateSave();
    }

    /// <summary>
    /// Updates the score.
    /// Sum the number in the specific score array entry.
    /// </summary>
    /// <param name="scoreType">Score type.</param>
    public void UpdateScore(ScoreType scoreType, int sumAmmount = 1)
    {
        currentScores[(int)scoreType] += sumAmmount;
    }
    /// <summary>
    /// Updates the counters.
    /// Get ou actual score compare to the previous one and use that to beat the best score.
    /// </summary>

    public void UpdateCounters() {

        // Best scores are reloaded before the comparison so a higher stored best is not
        // overwritten by this run.
        LoadData();

        // A negative start time means InGame was never reached since the last Reset, so the run
        // counts as zero seconds instead of time since launch.
        if (timeAtStart < 0.0f)        currentScores [(int)ScoreType.TimePlayed] = 0;
		else currentScores [(int)ScoreType.TimePlayed] = Mathf.FloorToInt((Time.time - timeAtStart));

        for (int i = 0; i < currentScores.Length; i++)
        {
            // Only a strictly higher score flags a new record; a tie leaves isNewScore false.
            if (currentScores[i] > bestScores[i])
            {
                bestScores[i] = currentScores[i];
                isNewScore[i] = true;
            }
        }
        SocialManager.Instance.SendScore(currentScores[(int)ScoreType.MinionsKilled], Leaderboards.Minions);
        // The time leaderboard receives seconds times 1000, and LoadData divides the time best by
        // 1000 to bring such a value back to seconds.
        SocialManager.Instance.SendScore(currentScores[(int)ScoreType.TimePlayed] * 1000f, Leaderboards.Time);
        SocialManager.Instance.SendScore(currentScores[(int)ScoreType.BossesKilled], Leaderboards.Bosses);

        // Best scores are written after the comparison so the new records persist locally and
        // through SaveManager.
        SaveData();

        string eventType = "gameOver";
        Dictionary<string, object> customParameters = new Dictionary<string, object>();

        customParameters.Add("MinionsKilled", currentScores[(int)ScoreType.MinionsKilled]);
        customParameters.Add("BossesKilled", currentScores[(int)ScoreType.BossesKilled]);
        customParameters.Add("TimePlayed", currentScores[(int)ScoreType.TimePlayed]);
     

        Analytics.CustomEvent(eventType, customParameters);
    }


    /// <summary>
    /// Games the state changed.
    /// Not really used, the nly think is called the updatecounters if the game is going to be over.
    /// If the game is going to start we need to be sure that the counters are correctly reset
    /// </summary>
    /// <param name="gameState">Game state.</param>
    public void GameStateChanged(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.StartingGame:
                check4Achievements = false;
                break;
            case GameState.InGame:
                moon.ResetAchievementCounters();
                // Run time is measured from entering InGame, not from StartingGame.
                timeAtStart = Time.time;
                check4Achievements = true;
                break;
            case GameState.GameOver:

                check4Achievements = false;

                break;
            default:
                check4Achievements = false;
                break;
        }
    }

    private void LoadLeaderboardScore(string leaderboardID, ScoreType type) {
        if (SocialManager.Instance.IsAuthenticated)
        {
            PlayGamesPlatform.Instance.LoadScores(
            leaderboardID,
            LeaderboardStart.PlayerCentered,
            1,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (data) => {

                // Overwrites the best score with the leaderboard value even when it is lower than
                // the local one.
                bestScores[(int)type] = (int)data.PlayerScore.value;

                test = bestScores[(int)type] + " " + type + " DATA TITLE : " + data.Title + "Leaderboard data valid: " + data.Valid +
                    "UserId: " + data.PlayerScore.userID + "\n" +
                    " SCORES RECEVEID : " + data.Scores.Length + ", " + data.PlayerScore.value + " - " + data.PlayerScore.formattedValue + "." ;
            });
        }
    }

    /// <summary>
    /// Reset the count scores and if its selected restart the bestScore
    /// </summary>
    /// <param name="resetBestScore">If set to <c>true</c> reset best score.</param>
    public void Reset(bool resetBestScore = false)
    {
        for (int i = 0; i < currentScores.Length; i++)
        {
            currentScores[i] = 0;
            isNewScore[i] = false;
            if(resetBestScore) bestScores[i] = 0;
        }
        // Negative marks "run not started" for UpdateCounters.
        timeAtStart = -1.0f;
        check4Achievements = false;
    }

    /// <summary>
    /// Polls every 5 seconds while a run is active, so an unlock can land up to 5 seconds after its
    /// threshold.
    /// </summary>
    private IEnumerator Check4Achievement() {

        while (true)
        {
            if (check4Achievements)
            {

                float tempTime = Time.time - moon.timeOnLastDamage;
                // Only one resist tier unlocks per poll; at 300 s with none unlocked, tiers 2 and
                // 1 follow on the next two polls, 10 seconds later.
                if (tempTime >= 300.0f && !resist3Achievement) {
                    SocialManager.Instance.UnlockAchievement(Achievements.Resist_3, 100);
                    resist3Achievement = true;
                }
                else if (tempTime >= 180.0f && !resist2Achievement)
                {
                    SocialManager.Instance.UnlockAchievement(Achievements.Resist_2, 100);
                    resist2Achievement = true;
                }
                else if (tempTime >= 60.0f && !resist1Achievement)
                {
                    SocialManager.Instance.UnlockAchievement(Achievements.Resist_1, 100);
                    resist1Achievement = true;
                }

                // The flight tiers use the same one-per-poll chain, with thresholds of 30, 20 and
                // 10 seconds.
                tempTime = player.timeFlying;
                if (tempTime >= 30.0f && !fly3Achievement)
                {
                    SocialManager.Instance.UnlockAchievement(Achievements.Fly_3, 100);
                    fly3Achievement = true;
                }
                else if (tempTime >= 20.0f && !fly2Achievement)
                {
                    SocialManager.Instance.UnlockAchievement(Achievements.Fly_2, 100);
                    fly2Achievement = true;
                }
                else if (tempTime >= 10.0f && !fly1Achievement)
                {
                    SocialManager.Instance.UnlockAchievement(Achievements.Fly_1, 100);
                    fly1Achievement = true;
                }


                int starsTemp = moon.StarsCollected();
                // The achievement flags are never cleared in this class, so each unlock is sent at
                // most once per ScoreManager.
                if (starsTemp >= 25 && !starsAchievement)
                {
                    SocialManager.Instance.UnlockAchievement(Achievements.Save_Stars, 100);
                    starsAchievement = true;
                }
            }
            yield return new WaitForSeconds(5.0f);
        }
    }
}
