/*
 * Shows the end-of-game panel. On activation it copies the final and record scores from
 * ScoreManager into the counter texts, reports achievement progress and fades the panel in. On
 * deactivation it fades out and then disables itself. Both fades drive one alpha value, taken from
 * gameOverImage, and copy it to every child text and image cached in Awake, so those caches must
 * be filled before either fade runs. Activate and Deactivate each check activeSelf and stop any
 * running coroutine before starting their own, so a fade-in and a fade-out never run together.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class GameOverScreen : MonoBehaviour
{
    /* Imágenes, textos e interfaces */
    [SerializeField]
    private Image gameOverImage;
    [SerializeField]
    private Text minionsKilledCounterText;
    [SerializeField]
    private Text timeCounterText;
    [SerializeField]
    private Text bossesKilledCounterText;

    /* GameObjects */
    [SerializeField]
    private GameObject ShowOnScreenshot;
    [SerializeField]
    private GameObject HideOnScreenshot;

    /* Parámetros de control */
    [SerializeField]
    private float gameOverDelay = 3;

    /* Variables varias */
    [Space(10f)]
    [Header("-- Language Texts --")]
    [SerializeField] private Text menuText;
    [SerializeField] private Text tryAgainText;
    [SerializeField] private Text minionsKilledText;
    [SerializeField] private Text minionsKilledNewScore;
    [SerializeField] private Text timeText;
    [SerializeField] private Text timeTextNewScore;
    [SerializeField] private Text bossesKilledText;
    [SerializeField] private Text bossesKilledNewScore;
    [SerializeField] private Text leaderboardsText;
    [SerializeField] private Text achievementsText;
    [SerializeField] private Text shareText;

    /// <summary>
    /// Filled once in Awake with the Text and Image components under this object; ChangeTextsAlpha
    /// recolours every entry, so children added later are not faded.
    /// </summary>
    Text[] texts;
    Image[] images;

    /// <summary>
    /// Per-instance flags, set once an achievement's threshold is reached; after that
    /// Check4Achievement stops reporting progress for that achievement.
    /// </summary>
    bool minions1Achievement;
    bool minions2Achievement;
    bool minions3Achievement;
    bool bosses1Achievement;
    bool bosses2Achievement;

    private void Awake()
    {
        // Añadiendo los textos según el idioma configurado

        minionsKilledText.text = LanguageStrings.Instance.MinionsKilled;
        timeText.text = LanguageStrings.Instance.Time;
        bossesKilledText.text = LanguageStrings.Instance.BossesKilled;

        minionsKilledNewScore.text = LanguageStrings.Instance.NewScore;
        timeTextNewScore.text = LanguageStrings.Instance.NewScore;
        bossesKilledNewScore.text = LanguageStrings.Instance.NewScore;

        menuText.text = LanguageStrings.Instance.BackMainMenu;
        tryAgainText.text = LanguageStrings.Instance.TryAgain;
        leaderboardsText.text = LanguageStrings.Instance.Leaderboards;
        achievementsText.text = LanguageStrings.Instance.Achievements;
        shareText.text = LanguageStrings.Instance.Share;

        /* Busqueda y guardado de todos los textos e imágenes que se usarán más adelante */
        texts = GetComponentsInChildren<Text>();
        images = GetComponentsInChildren<Image>();
    }
     


    public void Activate(bool stopped = false)
    {
        if (!gameObject.activeSelf)
        {
            StopAllCoroutines();

            gameObject.SetActive(true);

            ShowOnScreenshot.SetActive(false);
            HideOnScreenshot.SetActive(true);

            // Counters are refreshed first because the new-score flags and current scores read
            // just below come from ScoreManager's arrays, indexed by ScoreType.
            ScoreManager.Instance.UpdateCounters();

            minionsKilledNewScore.enabled = ScoreManager.Instance.isNewScore[(int)ScoreType.MinionsKilled];
            timeTextNewScore.enabled = ScoreManager.Instance.isNewScore[(int)ScoreType.TimePlayed];
            bossesKilledNewScore.enabled = ScoreManager.Instance.isNewScore[(int)ScoreType.BossesKilled];

            minionsKilledCounterText.text = ScoreManager.Instance.currentScores[(int)ScoreType.MinionsKilled].ToString();
            bossesKilledCounterText.text = ScoreManager.Instance.currentScores[(int)ScoreType.BossesKilled].ToString();

            // Played time is stored in seconds: 125 seconds becomes a TimeSpan of 2 min 5 s and is
            // shown as 02:05 through the two-digit D2 format.
            System.TimeSpan t = System.TimeSpan.FromSeconds(ScoreManager.Instance.currentScores[(int)ScoreType.TimePlayed]);

            timeCounterText.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

            Check4Achievement();

            // When stopped is false, the fade first waits gameOverDelay seconds; passing true
            // starts the fade-in at once.
            StartCoroutine(GameOverFadeIn(stopped));
        }
    }

    public void Deactivate()
    {
        if (gameObject.activeSelf)
        {
            StopAllCoroutines();
            StartCoroutine(GameOverFadeOut());
        }
    }

    private IEnumerator GameOverFadeIn(bool stopped)
    {
        gameOverImage.gameObject.SetActive(true);

        Color color = gameOverImage.color;
        color.a = 0;
        gameOverImage.color = color;

        ChangeTextsAlpha(0);

        if(!stopped)
            yield return new WaitForSeconds(gameOverDelay);

        // Alpha rises by one per second of frame time, so reaching 0.8 takes about 0.8 s. The loop
        // ends on the first frame at or above 0.8, which leaves the panel slightly translucent.
        while (gameOverImage.color.a < 0.8f)
        {
            color = gameOverImage.color;
            color.a += 1 * Time.deltaTime;
            gameOverImage.color = color;

            ChangeTextsAlpha(color.a);

            yield return null;
        }
    }
    private IEnumerator GameOverFadeOut()
    {
        Color color = gameOverImage.color;

        // Fades down from whatever alpha the fade-in reached, again one unit per second, and
        // disables the object only after alpha reaches zero or below.
        while (gameOverImage.color.a > 0)
        {
            color = gameOverImage.color;
            color.a -= 1 * Time.deltaTime;
            gameOverImage.color = color;

            ChangeTextsAlpha(color.a);

            yield return null;
        }

        gameObject.SetActive(false);
    }

    private void ChangeTextsAlpha(float alpha)
    {
        // The RGB of minionsKilledText is applied to every text and image, so they all take that
        // colour, not just its alpha. gameOverImage is skipped because the fades set its colour
        // themselves.
        Color color = minionsKilledText.color;
        color.a = alpha;

        foreach (Text t in texts)
        {
            t.color = color;
        }
        foreach (Image i in images)
        {
            if (i != gameOverImage)
                i.color = color;
        }
    }

    private void Check4Achievement()
    {
        //Comprobación de todos los logros relacionados con el número de enemigos
        int killed = Enemy.minionsKilledAllTime;
        // Progress is sent as a percentage of the threshold: 250 kills gives 250 / 500 * 100 = 50
        // for Minions_1 and 5 for Minions_3. Past the threshold the value exceeds 100, so 1000
        // kills sends 200 for Minions_1 until its flag is set.
        if (!minions3Achievement)
        {
            SocialManager.Instance.UnlockAchievement(Achievements.Minions_3, killed / 5000f * 100);
            if (killed >= 5000)
                minions3Achievement = true;
        }
        if (!minions2Achievement)
        {
            SocialManager.Instance.UnlockAchievement(Achievements.Minions_2, killed / 3000f * 100);
            if (killed >= 3000)
                minions2Achievement = true;
        }
        if (!minions1Achievement)
        {
            SocialManager.Instance.UnlockAchievement(Achievements.Minions_1, killed / 500f * 100);
            if (killed >= 500)
                minions1Achievement = true;
        }

        //Comprobación de todos los logros relacionados con el número de jefes muertos
        killed = Enemy.bossesKilledAllTime;
        if (!bosses1Achievement)
        {
            SocialManager.Instance.UnlockAchievement(Achievements.Slain_Bosses, killed / 50f * 100);
            if (killed >= 50)
                bosses1Achievement = true;
        }
        // Unlike the other checks, this one counts bosses killed in the current game: 2 bosses
        // sends about 66.7, and 3 reaches the goal.
        killed = Enemy.bossesKilledThisGame;
        if (!bosses2Achievement)
        {
            SocialManager.Instance.UnlockAchievement(Achievements.Each_Boss, killed / 3f * 100);
            if (killed >= 3)
                bosses2Achievement = true;
        }
    }
}
