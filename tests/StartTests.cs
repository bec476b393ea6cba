/*
 * Tests the start of the program: the logo scene, the main menu's fade-in and quit, the tree intro
 * and tutorial on a first run, the external links, and the text language. Most tests call
 * Program.Start themselves and time their checks with waits, so they depend on the logo and menu
 * timings.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LogoShowsItsSentencesFillsItsCircleAndSwitchesToMainOnlyWhenItsWaitEnds()
    {
        Assert.Null(Program.Start());
        // At 3.5 seconds the logo's second sentence is shown and its circle is almost full, but
        // the scene is still Logo; 0.6 seconds later it is Main.
        Do("wait 3.5");
        Logo logo = Find<Logo>();
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
        Assert.Equal("— 告诉我，孩子，没有黑暗的光将是什么？", Field<Text>(logo, "firstText").text);
        Text second = Field<Text>(logo, "secondText");
        Assert.Equal("— 什么都不是", second.text);
        Assert.True(second.canvasRenderer.GetAlpha() > 0.9f);
        Assert.InRange(Field<Image>(logo, "chargeCircle").fillAmount, 0.8f, 1f);
        Do("wait 0.6");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MainShowsTheMenuFadedInAndEscapeOnTheMenuQuits()
    {
        Assert.Null(Program.Start());
        // At 4.25 seconds the Play button is partway through its fade; half a second later it is
        // opaque.
        Do("wait 4.25");
        Assert.Equal(GameState.MainMenu, State);
        Assert.InRange(Program.ActiveButton("Play").GetComponent<Image>().canvasRenderer.GetAlpha(), 0.1f, 0.9f);
        Do("wait 0.5");
        Assert.Equal(1f, Program.ActiveButton("Play").GetComponent<Image>().canvasRenderer.GetAlpha(), 3);
        // Escape in the menu makes Execute return false, asks the host to quit and sends the
        // ExitGame analytics event.
        Assert.False(Program.Execute("key escape"));
        Assert.True(EngineHost.QuitRequested);
        Assert.Contains("ExitGame", UnityEngine.Analytics.Analytics.Events);
    }

    [Fact]
    public void PlayRunsTheTreeIntroThenTheTutorialOnAFirstRun()
    {
        Launch();
        Tree tree = Find<Tree>();
        Player kid = Find<Player>();
        GameObject branch = GameObject.Find("Branch");
        Do("button Play");
        Assert.Equal(GameState.StartingGame, State);
        bool jumped = false, blinked = false, burst = false;
        // Eleven seconds in steps of 0.1; each flag keeps any moment it was seen, because the
        // jump, blink and burst are brief.
        for (int i = 0; i < 110; i++)
        {
            Do("wait 0.1");
            jumped |= KidState == PlayerState.Falling;
            blinked |= Find<SkinnedMeshRenderer>() != null && Find<SkinnedMeshRenderer>().GetBlendShapeWeight(0) > 50;
            burst |= branch.GetComponent<ParticleSystem>().isPlaying;
        }
        Assert.True(jumped && blinked && burst);
        // The tree's last four animator triggers must come in this order, and then the tree is
        // hidden.
        Assert.Equal(new[] { "Grab", "Bring", "Bring Back", "Release" }, tree.GetComponent<Animator>().Triggers.TakeLast(4));
        Assert.False(tree.gameObject.activeSelf);
        Assert.Equal(Scenes.MoonPosition, Find<Moon>().transform.position);
        Assert.Equal(Scenes.CameraPosition, Camera.main.transform.position);
        Assert.Null(kid.transform.parent);
        // With TutorialDone not set, the intro ends in the tutorial.
        Assert.Equal(GameState.InTutorial, State);
        Assert.True(TutorialManager.Instance.tutorialUI.activeSelf);
    }

    [Fact]
    public void LinksOpenTheStudioPageByLanguageTheDonationsAndTheSocialPage()
    {
        // The Spanish run opens three links; a default-language run then opens a different studio
        // page.
        Launch(false, "--language", "Spanish");
        Do("button Studio", "button Donate", "button Facebook");
        string[] spanish = OpenedUrls();
        Launch();
        Do("button Studio");
        Assert.Equal(3, spanish.Length);
        Assert.NotEqual(spanish[0], OpenedUrls().Single());
        Assert.Equal("https://donate.example/", spanish[1]);
        Assert.StartsWith("https://facebook.com/", spanish[2]);
    }

    static string[] OpenedUrls()
    {
        // Collects the opened URLs from the host lines in order, with the prefix removed.
        return EngineHost.Lines.Where(l => l.StartsWith("Open URL: ")).Select(l => l.Substring("Open URL: ".Length)).ToArray();
    }

    [Fact]
    public void EveryTextIsInTheDeviceLanguageSpanishOrTheDefaultSet()
    {
        Assert.Null(Program.Start("--language", "Spanish"));
        Do("wait 3.5");
        Assert.Equal("— Nada", Field<Text>(Find<Logo>(), "secondText").text);
        // Play on a first run in Spanish shows the Spanish tutorial text after 14 seconds.
        Do("wait 2", "button Play", "wait 14");
        Assert.Equal("No ha pasado tanto tiempo, ¿verdad?", TutorialManager.Instance.tutorialText.text);
        // German is expected to show the default set's tutorial line.
        Launch(false, "--language", "German");
        Do("button Play", "wait 12");
        Assert.Equal("其实没有那么久，对吗？", TutorialManager.Instance.tutorialText.text);
    }
}
