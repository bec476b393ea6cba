/*
 * Tests the menus and the scenery around play: options and credits, falling decorations and
 * background stars, the debug panel, object generators, and the pull of an attractor. Each test
 * launches through GameTest, waits in timed steps, then reads the scene's objects and private
 * fields.
 */
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    [Fact]
    public void OptionsMoveTheCameraKeepMusicAndEffectsOffForTheNextStartAndOpenTheCreditsAndBack()
    {
        // A fresh prefs file in the temp folder lets the second Launch read back what the first
        // saved; it is deleted afterwards.
        string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid().ToString("N"));
        Launch(false, "--prefs", prefs);
        Vector3 menuView = Camera.main.transform.position;
        GameObject options = Field<GameObject>(UIManager.Instance, "optionsInterface");
        Do("button Options");
        // Options moves the camera to the Options View object, and the last Back returns it to the
        // menu view.
        Assert.Equal(GameObject.Find("Options View").transform.position, Camera.main.transform.position);
        // Turning music and effects off swaps their buttons, for example Effects for EffectsOff.
        Do("button Music", "button Effects");
        Assert.Null(Program.ActiveButton("Music"));
        Assert.NotNull(Program.ActiveButton("EffectsOff"));
        Do("button Credits", "wait 1.5");
        Assert.Null(Program.ActiveButton("Play"));
        Assert.False(options.activeSelf);
        Credits credits = Find<Credits>();
        Assert.Equal(1f, credits.role_1.canvasRenderer.GetAlpha());
        Assert.Equal(LanguageStrings.Instance.Role_1, credits.role_1.text);
        Do("button Back", "wait 1");
        Assert.True(options.activeSelf);
        Assert.False(credits.gameObject.activeSelf);
        Do("button Back");
        Assert.Equal(GameState.MainMenu, State);
        Assert.Equal(menuView, Camera.main.transform.position);
        // The second run with the same prefs starts with music at volume 0 and effects muted.
        Launch(false, "--prefs", prefs);
        File.Delete(prefs);
        Assert.Equal(0, Field<AudioSource>(SoundManager.Instance, "musicSource").volume);
        Assert.True(Field<bool>(SoundManager.Instance, "efxMuted"));
    }

    [Fact]
    public void DecorationsSpawnFallOntoThePlanetStopAndGoAtTheResetLineAndBackgroundStarsArePlaced()
    {
        Launch();
        InstantiateDecorate decorate = Find<InstantiateDecorate>();
        ConductDecorate decoration = null;
        // Polls up to 30 seconds for the first decoration.
        for (int i = 0; i < 60 && decoration == null; i++)
        {
            Do("wait 0.5");
            decoration = Find<ConductDecorate>();
        }
        Assert.Equal(1, decorate.numberDecorate);
        Do("wait 3");
        // Three seconds after it appears it has landed, and its body is kinematic.
        Assert.True(decoration.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Decorations", decoration.transform.parent.name);
        // Waits until it passes the reset line beyond x = -5 and is switched off; the number of
        // decorations still equals numberDecorate.
        for (int i = 0; i < 60 && decoration.gameObject.activeSelf; i++)
        {
            Do("wait 1");
        }
        Assert.False(decoration.gameObject.activeSelf);
        Assert.True(decoration.transform.position.x < -5);
        Assert.Equal(decorate.numberDecorate, Object.FindObjectsOfType<ConductDecorate>().Length);
        StarBackground[] background = Object.FindObjectsOfType<StarBackground>();
        Assert.Equal(20, background.Length);
        Assert.All(background, star => Assert.Equal(19f, star.transform.position.z));
        Assert.All(background, star => Assert.Equal("Background", star.transform.parent.name));
        // Some but not all of the 20 background stars have their animator on.
        Assert.InRange(background.Count(star => star.GetComponent<Animator>().enabled), 1, 19);
    }

    [Fact]
    public void TheDebugPanelCreatesDeletesAndResetsMinionsAndStarsThroughThePoolWithCounts()
    {
        Launch();
        Debugger debugger = Find<Debugger>();
        // The counts follow creation and deletion; ResetStars switches the star off, and the next
        // CreateStar brings the same object back from the pool, in space.
        Do("button CreateMinion", "button CreateMinion", "button CreateStar");
        Assert.Equal("2", debugger.minionT1Count.text);
        Assert.Equal("1", debugger.starCount.text);
        Star star = debugger.starHolder.GetComponentInChildren<Star>();
        Do("button DeleteMinion", "button ResetStars");
        Assert.Equal("1", debugger.minionT1Count.text);
        Assert.Equal("0", debugger.starCount.text);
        Assert.False(star.gameObject.activeSelf);
        Do("button CreateStar");
        Assert.Same(star, debugger.starHolder.GetComponentInChildren<Star>());
        Assert.Equal(StarState.InSpace, star.GetState());
    }

    [Fact]
    public void AGeneratorGeneratesWhilePlayingNotAfterStopAndResetBringsItsCountBackToTheInitialOne()
    {
        LaunchGame();
        GenerationConfig stars = Field<GenerationConfig>(TutorialManager.Instance, "starGenerator");
        // Ten seconds of play generate three to five stars; after Stop the count stays the same.
        Do("wait 10");
        int generated = Field<int>(stars, "objectsGenerated");
        Assert.InRange(generated, 3, 5);
        stars.Stop();
        Do("wait 10");
        Assert.Equal(generated, Field<int>(stars, "objectsGenerated"));
        // Reset sets the count to the given initial value, 5, and Play derives the next wait from
        // it: 3 * 0.95^5, about 2.32 seconds.
        stars.SetInitObjectsGenerated(5);
        stars.Reset();
        Assert.Equal(5, Field<int>(stars, "objectsGenerated"));
        stars.Play();
        Assert.Equal(3 * Mathf.Pow(0.95f, 5), Field<float>(stars, "timeToNext"), 3);
    }

    [Fact]
    public void AnAttractorPullsABodyOnlyWithinItsRangeUnlessItsAttractionIsInfinite()
    {
        LaunchGame();
        Player kid = Find<Player>();
        Rigidbody body = kid.GetComponent<Rigidbody>();
        // Five units right of the moon the kid is outside its range: no pull along x, only a fall
        // in y.
        kid.transform.position = Scenes.MoonPosition + new Vector3(5, 0, 0);
        body.velocity = Vector3.zero;
        Do("wait 0.2");
        Assert.Equal(0, body.velocity.x, 3);
        Assert.True(body.velocity.y < 0);
        // With infinite attraction the same spot gives a pull toward the moon along -x and no
        // vertical speed.
        kid.GetComponent<FauxGravityBody>().infinityAtraction = true;
        kid.transform.position = Scenes.MoonPosition + new Vector3(5, 0, 0);
        body.velocity = Vector3.zero;
        Do("wait 0.2");
        Assert.True(body.velocity.x < -0.5f);
        Assert.Equal(0, body.velocity.y, 3);
    }
}
