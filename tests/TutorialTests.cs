/*
 * Drives the tutorial through scripted input commands and checks its state after each phase. The
 * main test reads tutorial texts 1 to 17 in order, right-clicks the five step stars, kills five
 * minions and then checks that the tutorial was saved as done before the game starts. The other
 * tests check that a click during typing is ignored and that replaying from the pause menu resets
 * the saved flag.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// Waits four seconds so the text has finished typing, checks it against the expected string,
    /// then clicks to move on; a longer text would make the check fail.
    /// </summary>
    static void ClickAfterTyping(string text)
    {
        Do("wait 4");
        Assert.Equal(text, TutorialManager.Instance.tutorialText.text);
        Do("click 400 300");
    }

    [Fact]
    public void NineteenStepsWaitForClicksStarsAndKillsThenStartTheGameAndAreSavedAsDone()
    {
        Launch();
        Do("button Play", "wait 11");
        LanguageStrings texts = LanguageStrings.Instance;
        foreach (string text in new[] { texts.Tutorial_1, texts.Tutorial_2, texts.Tutorial_3, texts.Tutorial_4, texts.Tutorial_5 })
        {
            ClickAfterTyping(text);
        }
        TutorialManager tutorial = TutorialManager.Instance;
        Star[] stepStars = tutorial.stepStars.GetComponentsInChildren<Star>();
        Assert.Equal(5, stepStars.Length);
        foreach (Star star in stepStars)
        {
            Do("rclick " + At(star.transform.position), "wait 3");
        }
        Assert.All(stepStars, star => Assert.Equal(StarState.InMoon, star.GetState()));
        foreach (string text in new[] { texts.Tutorial_6, texts.Tutorial_7, texts.Tutorial_8, texts.Tutorial_9, texts.Tutorial_10,
            texts.Tutorial_11, texts.Tutorial_12, texts.Tutorial_13 })
        {
            ClickAfterTyping(text);
        }
        Assert.True(tutorial.stepEnemies.activeSelf);
        Assert.True(Field<bool>(Field<GenerationConfig>(tutorial, "starGenerator"), "playing"));
        // The loop is capped at 40 rounds so a stalled fight fails the assert below instead of
        // hanging, and it stops early once five minions are dead.
        for (int i = 0; i < 40 && Enemy.minionsKilledThisGame < 5; i++)
        {
            Star free = Object.FindObjectsOfType<Star>().FirstOrDefault(s => s.GetState() == StarState.InSpace && s.GetComponent<Collider>().enabled);
            // A free star with an enabled collider is collected while the moon holds none;
            // otherwise the first available enemy is clicked.
            if (Find<Moon>().StarsCollected() == 0 && free != null)
            {
                Do("rclick " + At(free.transform.position), "wait 2");
                continue;
            }
            Do("click " + At(Enemies.First(e => e.IsAvailable()).GetCenterPosition()), "wait 0.6");
        }
        Assert.Equal(5, Enemy.minionsKilledThisGame);
        foreach (string text in new[] { texts.Tutorial_14, texts.Tutorial_15, texts.Tutorial_16 })
        {
            ClickAfterTyping(text);
        }
        // After text 16 the flag is already saved as 1, yet the state stays InTutorial until text
        // 17 is clicked past.
        Do("wait 4");
        Assert.Equal(GameState.InTutorial, State);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
        ClickAfterTyping(texts.Tutorial_17);
        Assert.Equal(GameState.InGame, State);
    }

    [Fact]
    public void AClickWhileTheTextIsStillTypedDoesNotMoveOn()
    {
        Launch();
        // The click lands 10.5 seconds in, before Tutorial_1 has finished typing, so step stays 1;
        // two seconds later the same click advances to step 2.
        Do("button Play", "wait 10.5", "click 400 300", "wait 0.2");
        TutorialManager tutorial = TutorialManager.Instance;
        Assert.Equal(1, Field<int>(tutorial, "step"));
        Assert.NotEqual(LanguageStrings.Instance.Tutorial_1, tutorial.tutorialText.text);
        Do("wait 2", "click 400 300");
        Assert.Equal(2, Field<int>(tutorial, "step"));
    }

    [Fact]
    public void ReplayTutorialClearsTheSavedFlagAndRestartsIt()
    {
        LaunchGame();
        Do("button Pause", "button Tutorial", "wait 2");
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialDone"));
        Assert.Equal(GameState.InTutorial, State);
        Assert.Equal(LanguageStrings.Instance.Tutorial_1, TutorialManager.Instance.tutorialText.text);
    }
}
