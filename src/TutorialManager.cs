/*
 * Runs the step-by-step tutorial as a singleton. step counts from 1 to 19: UpdateTutorial sets up
 * each step, and TypeText types its line and then picks the tree's expression. LateUpdate advances
 * either on a click once typing is done or, at steps 6 and 15, when five stars are held or five
 * minions killed. Text steps block the player and moon shooting, and the two practice steps lift
 * the block. Completion is stored in PlayerPrefs, and Reset returns to step 0 and hides the UI.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public enum TutorialState
{
    Hide,
    Idle,
    Speaking,
    Smiling,
    Surprise,
    Angry
}

public class TutorialManager : MonoBehaviour
{
    public GameObject tutorialUI;
    public bool forceTutorial = false;
    public Animator speakingTree;
    public Animator speakingBox;
    public Text tutorialText;
    public GameObject stepStars;
    public GameObject stepEnemies;

    [SerializeField]
    private GenerationConfig starGenerator;

    /// <summary>
    /// A second instance destroys its own object in Awake and leaves the first one in place.
    /// </summary>
    private static TutorialManager instance = null;
    public static TutorialManager Instance
    {
        get { return instance; }
    }

    private bool tutorialDone = false;

    public bool TutorialDone
    {
        // forceTutorial makes this report true whatever the saved flag holds.
        get { return tutorialDone || forceTutorial; }
    }

    private TutorialState state;
    private int step;
    /// <summary>
    /// Any step above this ends the tutorial through Reset.
    /// </summary>
    private int maxSteps = 19;
    /// <summary>
    /// Set only once a line has finished typing; while it is false, clicks do nothing.
    /// </summary>
    private bool waitingClick4nextStep = false;
    private string typingText = string.Empty;

    private Player player;
    private Moon moon;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
            instance = this;

        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        moon = GameObject.FindGameObjectWithTag("Moon").GetComponent<Moon>();
    }

    // Use this for initialization
    void Start()
    {
        Deactivate();
        LoadData();
        Reset(0);
    }

    private void LateUpdate()
    {
        // A click advances only text steps. The condition check can only return true at steps 6
        // and 15, which type no text.
        if (waitingClick4nextStep)
        {
            if (Cursor.Instance.CheckSingleClick())
            {
                NextStep();
            }
        }
        else if (Check4TutorialStepDone())
            NextStep();
    }

    public void Reset(float _wait = 1.5f)
    {
        // Stops any typing coroutine so a partly typed line does not carry on.
        StopAllCoroutines();
        step = 0;
        starGenerator.Stop();
        starGenerator.SetInitObjectsGenerated(5);
        player.GetComponent<FauxGravityBody>().infinityAtraction = false;
        stepStars.SetActive(false);
        stepEnemies.SetActive(false);
        waitingClick4nextStep = false;
        SetState(TutorialState.Hide);
        // The UI is hidden after _wait seconds, leaving time for the Hide animations; Start passes
        // 0.
        Invoke("Deactivate", _wait);
    }

    private void SaveData()
    {
        PlayerPrefs.SetInt("TutorialDone", tutorialDone == true ? 1 : 0);
    }

    public void LoadData()
    {
        if (PlayerPrefs.HasKey("TutorialDone"))
            tutorialDone = PlayerPrefs.GetInt("TutorialDone") == 1 ? true : false;
        else
            tutorialDone = false;
    }

    public void SetState(TutorialState _newState)
    {
        switch (_newState)
        {
            case TutorialState.Hide:
                tutorialText.text = string.Empty;
                speakingTree.SetTrigger("Hide");
                speakingBox.SetTrigger("Hide");
                speakingBox.SetTrigger("Idle");
                speakingTree.SetTrigger("Breathing");
                break;
            case TutorialState.Angry:
                speakingTree.SetTrigger("Angry");
                speakingBox.SetTrigger("Idle");
                speakingTree.SetTrigger("Breathing");
                break;
            case TutorialState.Idle:
                // About 30% of the time the tree also flicks.
                float trigger = Random.Range(0f, 1f);
                if(trigger < 0.3f)
                    speakingTree.SetTrigger("Flick");
                speakingTree.SetTrigger("Idle");
                speakingBox.SetTrigger("Idle");
                speakingTree.SetTrigger("Breathing");
                break;
            case TutorialState.Smiling:
                speakingTree.SetTrigger("Smile");
                speakingBox.SetTrigger("Idle");
                speakingTree.SetTrigger("Breathing");
                break;
            case TutorialState.Speaking:
                speakingTree.SetTrigger("Speaking");
                speakingBox.SetTrigger("Speaking");
                break;
            case TutorialState.Surprise:
                speakingTree.SetTrigger("Surprise");
                speakingBox.SetTrigger("Idle");
                speakingTree.SetTrigger("Breathing");
                break;
        }
        state = _newState;
    }

    public void Activate()
    {
        // Stops a deactivation still pending from Reset, so reopening within that delay stays
        // visible.
        CancelInvoke("Deactivate");
        gameObject.SetActive(true);
        // An already active UI replays its Enter animations, while a UI just switched on starts
        // from its animators' default state.
        if (tutorialUI.activeSelf)
        {
            speakingTree.SetTrigger("Enter");
            speakingBox.SetTrigger("Enter");
        }
        else
            tutorialUI.SetActive(true);
        // After Reset step is 0, so this opens step 1.
        NextStep();
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
        tutorialUI.SetActive(false);
    }

    public void Flickering()
    {
        float trigger = Random.Range(0f, 1f);
        if (trigger <= 0.5)
            speakingTree.SetTrigger("Flick");
    }

    public void NextStep()
    {
        // Runs with the old step value; for example, the click on step 5 hides the tree before
        // step 6 frees the player.
        PostClickActions();
        step++;
        if (step <= maxSteps)
            UpdateTutorial();
        else
            Reset();
    }

    private void UpdateTutorial()
    {
        switch (step)
        {
            case 1:
                player.blocked = true;
                moon.enableShooting = false;
                player.GetComponent<FauxGravityBody>().infinityAtraction = true;
                UpdateText(LanguageStrings.Instance.Tutorial_1);
                Analytics.CustomEvent("StartTutorial");
                break;
            case 2:
                UpdateText(LanguageStrings.Instance.Tutorial_2);
                break;
            case 3:
                UpdateText(LanguageStrings.Instance.Tutorial_3);
                break;
            case 4:
                UpdateText(LanguageStrings.Instance.Tutorial_4);
                break;
            case 5:
                UpdateText(LanguageStrings.Instance.Tutorial_5);
                break;
            case 6:
                // Step 6 types no text, so it waits on Check4TutorialStepDone instead of a click.
                player.blocked = false;
                break;
            case 7:
                player.blocked = true;
                moon.enableShooting = false;
                // Shows the tree again after the click on step 5 hid it.
                speakingTree.SetTrigger("Enter");
                speakingBox.SetTrigger("Enter");
                UpdateText(LanguageStrings.Instance.Tutorial_6);
                break;
            case 8:
                UpdateText(LanguageStrings.Instance.Tutorial_7);
                break;
            case 9:
                UpdateText(LanguageStrings.Instance.Tutorial_8);
                break;
            case 10:
                UpdateText(LanguageStrings.Instance.Tutorial_9);
                break;
            case 11:
                UpdateText(LanguageStrings.Instance.Tutorial_10);
                break;
            case 12:
                UpdateText(LanguageStrings.Instance.Tutorial_11);
                break;
            case 13:
                UpdateText(LanguageStrings.Instance.Tutorial_12);
                break;
            case 14:
                UpdateText(LanguageStrings.Instance.Tutorial_13);
                break;
            case 15:
                player.blocked = false;
                moon.enableShooting = true;
                // Stars are generated only during step 15 and stop again on entering step 16.
                starGenerator.Play();
                break;
            case 16:
                starGenerator.Stop();
                player.blocked = true;
                moon.enableShooting = false;
                speakingTree.SetTrigger("Enter");
                speakingBox.SetTrigger("Enter");
                UpdateText(LanguageStrings.Instance.Tutorial_14);
                break;
            case 17:
                UpdateText(LanguageStrings.Instance.Tutorial_15);
                break;
            case 18:
                UpdateText(LanguageStrings.Instance.Tutorial_16);
                break;
            case 19:
                UpdateText(LanguageStrings.Instance.Tutorial_17);
                player.GetComponent<FauxGravityBody>().infinityAtraction = false;
                // Completion is saved as soon as the last line starts, before the final click.
                tutorialDone = true;
                SaveData();
                Analytics.CustomEvent("EndTutorial");
                break;
        }
    }

    private void PostTextActions()
    {
        // Runs after a line is fully typed and chooses the face that stays on screen; steps 5 and
        // 14 also reveal their hint objects.
        switch (step)
        {
            case 5:
                SetState(TutorialState.Idle);
                stepStars.SetActive(true);
                break;
            case 7:
                SetState(TutorialState.Smiling);
                break;
            case 14:
                SetState(TutorialState.Surprise);
                stepEnemies.SetActive(true);
                break;
            case 18:
                SetState(TutorialState.Angry);
                break;
            case 19:
                SetState(TutorialState.Smiling);
                break;
            default:
                SetState(TutorialState.Idle);
                break;
        }
    }

    private void PostClickActions()
    {
        switch (step)
        {
            // Steps 5 and 14 come right before the practice steps, so the tree hides for them.
            case 5:
            case 14:
                SetState(TutorialState.Hide);
                break;
            case 19:
                player.blocked = false;
                moon.enableShooting = true;
                GameManager.Instance.TutorialFinished();
                break;
        }
        waitingClick4nextStep = false;
    }

    private bool Check4TutorialStepDone()
    {
        switch (step)
        {
            case 6:
                // Checks the moon's current collection, not only the stars gained since this step
                // began.
                return moon.collectedStars.Count >= 5;
            case 15:
                // A running total for the game that is not reset here.
                return Enemy.minionsKilledThisGame >= 5;
        }
        return false;
    }

    private void UpdateText(string _string, bool _wait = true)
    {
        typingText = _string;
        tutorialText.text = string.Empty;
        // Every shown call uses the default _wait, so each typed line then waits for a click.
        StartCoroutine(TypeText(_wait));
    }

    IEnumerator TypeText(bool _wait)
    {
        waitingClick4nextStep = false;
        SetState(TutorialState.Speaking);
        foreach (char letter in typingText.ToCharArray())
        {
            tutorialText.text += letter;
            // Each letter waits one frame and then 0.035 s, so a 100-letter line takes about 3.5 s
            // plus 100 frames.
            yield return 0;
            yield return new WaitForSeconds(0.035f);
        }
        PostTextActions();
        waitingClick4nextStep = _wait;
    }

    public void ReplayTutorial()
    {
        // Clears and saves the flag first, so the restarted game runs the tutorial again.
        tutorialDone = false;
        SaveData();
        GameManager.Instance.RetryGame();
    }
}
