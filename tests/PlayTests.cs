/*
 * Tests play in a running game: the kid's dashes, collecting and throwing stars, touch controls,
 * sounds, minions and a boss attacking the moon, the special star's rain, and the moon's damage,
 * textures and death. Each test starts with LaunchGame and drives the game with clicks, touches,
 * buttons and waits sent through the host, turning world positions into screen points with At.
 * CollectAStar, Explodes and WaitForAnEnemyNearTheMoon poll the game in short waits and stop after
 * a fixed number of tries, so every wait they make is bounded.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>Dashes (or taps) to the star floating nearest the kid until one orbits the moon.</summary>
    static Star CollectAStar(string tap = "rclick ")
    {
        // There are up to ten tries of about four seconds each; only InSpace stars with an enabled
        // collider count, which skips stars already picked.
        for (int attempt = 0; attempt < 10; attempt++)
        {
            Do("wait 1");
            Vector3 kid = Find<Player>().transform.position;
            Star star = Object.FindObjectsOfType<Star>().Where(s => s.GetState() == StarState.InSpace && s.GetComponent<Collider>().enabled)
                .OrderBy(s => (s.transform.position - kid).magnitude).FirstOrDefault();
            // With no star in space yet, the next try waits another second.
            if (star == null)
            {
                continue;
            }
            string point = At(star.transform.position);
            // The default "rclick " dashes with a right click; any other value sends a touch that
            // begins and ends at the same point, which is a tap.
            Do(tap == "rclick " ? new[] { "rclick " + point } : new[] { "touch 1 began " + point, "touch 1 ended " + point });
            Do("wait 3");
            // A star counts as collected once it orbits the moon; otherwise the nearest star is
            // looked for again.
            if (star.GetState() == StarState.InMoon)
            {
                return star;
            }
        }
        // Ten misses fail the test.
        throw new Xunit.Sdk.XunitException("no star collected");
    }

    /// <summary>Whether the thrown star explodes within a second and a half.</summary>
    static bool Explodes(Star star)
    {
        // Thirty checks at 0.05 seconds make up the second and a half.
        for (int i = 0; i < 30; i++)
        {
            Do("wait 0.05");
            if (star.GetState() == StarState.Exploding)
            {
                return true;
            }
        }
        return false;
    }

    static Enemy WaitForAnEnemyNearTheMoon(float distance = 5)
    {
        // Polls for up to 30 seconds and returns null when no available enemy came within that
        // distance of the moon.
        for (int i = 0; i < 60; i++)
        {
            Enemy enemy = Enemies.FirstOrDefault(e => e.IsAvailable() && (e.transform.position - Scenes.MoonPosition).magnitude < distance);
            if (enemy != null)
            {
                return enemy;
            }
            Do("wait 0.5");
        }
        return null;
    }

    [Fact]
    public void RightClickDashesTowardThePointerAndTheKidFallsLandsWalksBackAndSits()
    {
        LaunchGame();
        Player kid = Find<Player>();
        Vector3 start = kid.transform.position;
        // A right click six units to the kid's right dashes toward that point.
        Do("rclick " + At(start + new Vector3(6, 0, 0)), "wait 0.2");
        // One dash takes the count from three to two, and the cloak's red channel follows at a
        // third per dash: 2/3.
        Assert.Equal(2, Dashes);
        Assert.Equal(2f / 3, kid.cloak.GetComponent<Renderer>().material.color.r, 3);
        Assert.True(Printed("Achievement " + Achievements.Take_Off + ": 100%"));
        Assert.True(kid.transform.position.x > start.x + 0.5f);
        bool onPlanet = false;
        for (int i = 0; i < 20; i++)
        {
            Do("wait 0.5");
            // The flag keeps any moment of walking in the ten seconds, because by the end the kid
            // should already be sitting.
            onPlanet |= KidState == PlayerState.WalkingOnPlanet;
        }
        Assert.True(onPlanet);
        Assert.Equal(PlayerState.SittingOnMoon, KidState);
        Assert.True((kid.transform.position - Find<Moon>().kidPosition.position).magnitude < 0.2f);
    }

    [Fact]
    public void DashesNeverGoPastThreeOrBelowZero()
    {
        LaunchGame();
        Player kid = Find<Player>();
        // Incrementing the full count of three leaves it at three.
        kid.IncrementDashCount();
        Assert.Equal(3, Dashes);
        // Four dashes from three end at zero, not below; at zero the cloak has no red and the
        // body's drag is 2.5.
        Do("rclick 700 300", "rclick 100 300", "rclick 700 300", "rclick 100 300");
        Assert.Equal(0, Dashes);
        Assert.Equal(0, kid.cloak.GetComponent<Renderer>().material.color.r);
        Assert.Equal(2.5f, kid.GetComponent<Rigidbody>().drag);
    }

    [Fact]
    public void StarsAreGeneratedPickedUpOrbitTheMoonAndAClickThrowsOneAtTheEnemyUnderThePointer()
    {
        LaunchGame();
        Star star = CollectAStar();
        Assert.Contains(star, Find<Moon>().collectedStars);
        // Clicking an enemy's centre throws the orbiting star with that enemy as its target, and
        // the explosion kills it.
        Do("click " + At(WaitForAnEnemyNearTheMoon().GetCenterPosition()));
        Assert.Equal(StarState.Shooted, star.GetState());
        Enemy target = Field<Enemy>(star, "enemyShootTarget");
        Assert.NotNull(target);
        Assert.True(Explodes(star));
        Assert.Equal(EnemyState.Dead, target.State);
    }

    [Fact]
    public void AClickAwayFromEnemiesThrowsAtThePointExplodingOnThePlanetAndHoldingThrowsAtTheEnemyInSight()
    {
        LaunchGame();
        Star first = CollectAStar();
        CollectAStar();
        CollectAStar();
        WaitForAnEnemyNearTheMoon();
        // A point on the planet with no enemy under it: the thrown star gets no target and still
        // explodes.
        Vector3 ground = Scenes.OnPlanet(-1.5f, -2);
        Do("click " + At(ground));
        Assert.Equal(StarState.Shooted, first.GetState());
        Assert.Null(Field<Enemy>(first, "enemyShootTarget"));
        Assert.True(Explodes(first));
        // The sight list and the star queue are copied before the hold so that they can be
        // compared with what the hold did.
        Enemy[] inSight = Field<System.Collections.Generic.List<Enemy>>(Cursor.Instance, "enemiesOnSight").ToArray();
        Star[] queued = Find<Moon>().collectedStars.ToArray();
        // Holding above the moon for a second leaves the first queued star without a target and
        // aims the second at an enemy from the sight list.
        Do("hold " + At(Scenes.MoonPosition + new Vector3(0, 4, 0)) + " 1");
        Assert.Null(Field<Enemy>(queued[0], "enemyShootTarget"));
        Assert.Contains(Field<Enemy>(queued[1], "enemyShootTarget"), inSight);
    }

    [Fact]
    public void MusicAndAmbienceArePlayedAndAPickADashAndAThrowTakeFreeChannelsWithTheirPitch()
    {
        LaunchGame();
        SoundManager sound = SoundManager.Instance;
        AudioSource music = Field<AudioSource>(sound, "musicSource");
        Assert.True(music.isPlaying && Field<AudioSource>(sound, "ambienceMusicSource").isPlaying);
        Assert.Contains(music.clip, Field<AudioClip[]>(sound, "musics"));
        AudioSource[] channels = Field<AudioSource[]>(sound, "efxSource");
        CollectAStar();
        // Picking a star plays Pick at pitch 1 on some effect channel.
        Assert.Contains(channels, channel => channel.clip != null && channel.clip.name == "Pick" && channel.pitch == 1);
        // A dash then a throw take the first two effect channels.
        Do("rclick 700 300", "click " + At(Scenes.OnPlanet(2, -2)));
        Assert.True(channels[0].isPlaying && channels[1].isPlaying);
        Assert.StartsWith("Dash", channels[0].clip.name);
        Assert.InRange(channels[0].pitch, 0.95f, 1.05f);
        Assert.Equal("Throw", channels[1].clip.name);
        // The throw's pitch falls between 0.85 and 1.15 and, with the random seed that Launch
        // fixes, is expected to differ from 1.
        Assert.InRange(channels[1].pitch, 0.85f, 1.15f);
        Assert.NotEqual(1f, channels[1].pitch);
        AudioClip ambience = Field<AudioClip>(sound, "ambient_music");
        float volume = music.volume;
        // A second after the change the music source plays the new clip at the volume it had
        // before.
        sound.ChangeMusicTrack(ambience);
        Do("wait 1");
        Assert.Same(ambience, music.clip);
        Assert.Equal(volume, music.volume);
    }

    [Fact]
    public void OnAndroidATapOnAnEnemyThrowsAStarOtherTapsDashAndShootOrMoveTellsATapFromADrag()
    {
        // The Android platform option makes the cursor a TouchCursor, so stars are collected by
        // taps.
        LaunchGame("--platform", "Android");
        Assert.IsType<TouchCursor>(Cursor.Instance);
        Star star = CollectAStar("touch ");
        string enemy = At(WaitForAnEnemyNearTheMoon().GetCenterPosition());
        // A tap on the enemy throws the star and prints "dispar".
        Do("touch 2 began " + enemy, "touch 2 ended " + enemy);
        Assert.Equal(StarState.Shooted, star.GetState());
        Assert.NotNull(Field<Enemy>(star, "enemyShootTarget"));
        Assert.Contains("dispar", EngineHost.Lines);
        // Touch 3 moves 200 pixels between began and ended, which is taken as a drag and prints
        // "mover".
        Do("touch 3 began 100 100", "touch 3 moved 300 100", "touch 3 ended 300 100");
        Assert.Contains("mover", EngineHost.Lines);
    }

    [Fact]
    public void MinionsComeClimbAndHitTheMoonAndKillsCountForTheGameAndAllTime()
    {
        LaunchGame();
        // Immortal pressed twice is off again, so the minions that arrive over 40 seconds damage
        // the moon.
        Do("button Immortal", "button Immortal", "wait 40");
        Assert.True(Enemies.Length >= 4);
        Assert.True(MoonLife < 100);
        Assert.Contains(Enemies, e => e.State == EnemyState.Climbing);
        // One kill counts in minionsKilledThisGame at once, and in the all-time PlayerPrefs count
        // once the game stops.
        Enemies.First(e => e.IsAvailable()).ReceiveDamage(1);
        Assert.Equal(1, Enemy.minionsKilledThisGame);
        Do("button Pause", "button Stop");
        Assert.Equal(1, PlayerPrefs.GetInt("minionsKilledAllTime"));
    }

    [Fact]
    public void ABossBringsItsMusicPushesNoMoreAtTheMoonCountsAsABossAndItsDeathBringsTheMainMusicBack()
    {
        LaunchGame();
        Do("button Immortal");
        // Stopping the minion generator leaves the boss as the only enemy, so the kill counts and
        // the music can be told apart.
        GameObject.Find("Minion Generator").GetComponent<GenerationConfig>().Stop();
        AudioSource music = Field<AudioSource>(SoundManager.Instance, "musicSource");
        AudioClip main = music.clip;
        // The boss arrives within 62 seconds and switches the music to its theme.
        Do("wait 62");
        Enemy boss = Enemies.First(e => e.isBoss);
        Assert.Equal("Boss Theme", music.clip.name);
        // Waits up to 30 seconds for the boss to touch the moon, then one second more.
        for (int i = 0; i < 60 && !Field<bool>(boss, "collidingMoon"); i++)
        {
            Do("wait 0.5");
        }
        Do("wait 1");
        Vector3 v = boss.GetComponent<Rigidbody>().velocity;
        // Once at the moon, its horizontal speed stays under 0.05: it no longer pushes.
        Assert.True(new Vector2(v.x, v.z).magnitude < 0.05f);
        // Ten damage kills the boss and counts a boss, not a minion; six seconds later the main
        // clip plays again.
        boss.ReceiveDamage(10);
        Assert.Equal(1, ScoreManager.Instance.currentScores[(int)ScoreType.BossesKilled]);
        Assert.Equal(0, ScoreManager.Instance.currentScores[(int)ScoreType.MinionsKilled]);
        Do("wait 6");
        Assert.Same(main, music.clip);
        Assert.True(music.isPlaying);
        Assert.True(Printed("Achievement " + Achievements.Resist_1 + ": 100%"));
    }

    [Fact]
    public void PickingTheSpecialStarRainsStarsThatDamageEveryEnemyTwiceWithNotesAndAnExplosion()
    {
        LaunchGame();
        // The special star is found after 45.5 seconds; half a second later an available enemy is
        // taken.
        Do("button Immortal", "wait 45.5");
        SpecialStar special = Find<SpecialStar>();
        Do("wait 0.5");
        Enemy strong = Enemies.First(e => e.IsAvailable());
        // This enemy gets 10 life so it survives the rain with 5 left, while every other enemy
        // dies.
        SetField(strong, "currentLife", 10f);
        Do("rclick " + At(special.transform.position), "wait 0.5");
        Assert.False(special.gameObject.activeSelf);
        Assert.Contains(Field<AudioSource[]>(SoundManager.Instance, "efxSource"), s => s.isPlaying && s.clip.name == "Note");
        Do("wait 2");
        // Two seconds after the pick the rain's explosion is active, and two seconds later it is
        // off.
        Assert.True(RainStar.Instance.explosion.activeSelf);
        Assert.Equal(5f, Field<float>(strong, "currentLife"));
        Assert.All(Enemies.Where(e => e != strong), e => Assert.Equal(EnemyState.Dead, e.State));
        Do("wait 2");
        Assert.False(RainStar.Instance.explosion.activeSelf);
    }

    [Fact]
    public void HitsShakeAndWearTheMoonAndAtZeroItExplodesTheKidDiesAndTheGameIsOver()
    {
        LaunchGame();
        Moon moon = Find<Moon>();
        ShakeShake shake = Camera.main.GetComponent<ShakeShake>();
        // A hit of 5 shakes the camera and plays particleDamageBoos; half a second later the shake
        // is over and the camera is back at its place.
        moon.ReceiveDamage(5);
        Assert.True(shake.shaking);
        Assert.True(Field<ParticleSystem>(moon, "particleDamageBoos").isPlaying);
        Do("wait 0.5");
        Assert.False(shake.shaking);
        Assert.Equal(Scenes.CameraPosition, Camera.main.transform.position);
        // A hit of 1 plays particleDamageMion instead.
        moon.ReceiveDamage(1);
        Assert.True(Field<ParticleSystem>(moon, "particleDamageMion").isPlaying);
        // 5 + 1 + 94 uses up all 100 life: the moon is dead, its parts replace the model, the kid
        // is gone and the game is over.
        moon.ReceiveDamage(94);
        Assert.Equal(MoonState.Dead, moon.state);
        Assert.All(moon.crashedMoon.moonParts, part => Assert.True(part.gameObject.activeSelf));
        Assert.False(moon.moonModel.activeSelf);
        Assert.True(shake.shaking);
        Assert.False(Find<Player>() != null);
        Assert.Equal(GameState.GameOver, State);
    }

    [Fact]
    public void TheMoonsTextureFollowsTheLifeLeftAndImmortalityTurnsDamageOff()
    {
        LaunchGame();
        Moon moon = Find<Moon>();
        // The halo keeps a forward it is given: set to the right, it still points right after 0.1
        // seconds.
        moon.haloSprite.forward = Vector3.right;
        Do("wait 0.1");
        Assert.True((moon.haloSprite.forward - Vector3.right).magnitude < 0.01f);
        Material material = moon.moonModel.GetComponent<Renderer>().material;
        Assert.Same(moon.moonTextures[0], material.mainTexture);
        Assert.Null(material.GetTexture("_BumpMap"));
        // Life 100 uses texture 0 with no normal map; 40, 30 and 20 damage leave 60, 30 and 10
        // life and step through textures 1 to 3, each with normal map texture-1.
        foreach ((float damage, int texture) in new[] { (40f, 1), (30f, 2), (20f, 3) })
        {
            moon.ReceiveDamage(damage);
            Assert.Same(moon.moonTextures[texture], material.mainTexture);
            Assert.Same(moon.moonNormals[texture - 1], material.GetTexture("_BumpMap"));
        }
        // With immortality on, 50 damage leaves life at 10 and the halo red; once it is off again,
        // 10 damage kills the moon.
        Do("button Immortal");
        moon.ReceiveDamage(50);
        Assert.Equal(10f, MoonLife);
        Assert.Equal(Color.red, moon.haloSprite.GetComponent<SpriteRenderer>().color);
        Do("button Immortal");
        moon.ReceiveDamage(10);
        Assert.Equal(MoonState.Dead, moon.state);
    }
}
