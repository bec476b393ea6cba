/*
 * Tests the end of a game and what follows it: the game over screen and its counters, the best
 * scores kept in PlayerPrefs, achievement and leaderboard reports, ads between games, the
 * remove-ads offer and purchase, and the cloud save. Each test starts a fresh run through
 * GameTest, plays by sending commands to the host, then reads fields, PlayerPrefs and the host's
 * printed lines. KillMinionsAndStop and EndTheGame end a game the same way: Pause, then Stop, then
 * a one-second wait so the game over screen is in place before it is read or one of its buttons is
 * pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameHost;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest
{
    /// <summary>Kills that many minions once they have come, then stops the game.</summary>
    static void KillMinionsAndStop(int kills)
    {
        // Immortality keeps the moon alive through the 25 seconds the minions need to arrive, and
        // that wait is also why the time score lands between 25 and 27 seconds.
        Do("button Immortal", "wait 25");
        // Take caps the kills at the number asked; if fewer minions are available, fewer die, and
        // the counts that callers assert will not match.
        foreach (Enemy minion in Enemies.Where(e => e.IsAvailable()).Take(kills))
        {
            // One point of damage kills a minion, which callers rely on when they expect the kill
            // count to equal the argument.
            minion.ReceiveDamage(1);
        }
        Do("button Pause", "button Stop", "wait 1");
    }

    /// <summary>
    /// Ends the game from the pause menu, then presses the named game over button, such as Retry or
    /// Menu, and waits a second.
    /// </summary>
    static void EndTheGame(string button)
    {
        Do("button Pause", "button Stop", "wait 1", "button " + button, "wait 1");
    }

    [Fact]
    public void GameOverFadesInTheCountsAndTimeMarksRecordsSavesBestsAndReportsAchievementsAndScores()
    {
        LaunchGame();
        KillMinionsAndStop(2);
        GameOverScreen screen = Find<GameOverScreen>();
        int seconds = ScoreManager.Instance.currentScores[(int)ScoreType.TimePlayed];
        Assert.InRange(seconds, 25, 27);
        Assert.Equal("2", Field<Text>(screen, "minionsKilledCounterText").text);
        Assert.Equal("0", Field<Text>(screen, "bossesKilledCounterText").text);
        // The counter shows minutes and seconds, so 26 seconds reads 00:26; this expected text
        // only holds while the seconds have two digits and stay under a minute.
        Assert.Equal("00:" + seconds, Field<Text>(screen, "timeCounterText").text);
        // Two kills beat the stored minion best, so the new-record text shows; a boss count of
        // zero only ties and does not show it.
        Assert.True(Field<Text>(screen, "minionsKilledNewScore").enabled);
        Assert.False(Field<Text>(screen, "bossesKilledNewScore").enabled);
        // A second after Stop, the game over image is still fading in, with its alpha between 0.8
        // and 1.
        Assert.InRange(Field<Image>(screen, "gameOverImage").color.a, 0.8f, 1f);
        Assert.Equal(2, PlayerPrefs.GetInt("MinionBestScore"));
        Assert.Equal(seconds, PlayerPrefs.GetInt("TimeBestScore"));
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        // Progress is a fraction compared to three decimals: two kills read as 0.4 of Minions_1
        // and 0.04 of Minions_3.
        Assert.Equal(0.4, games.GetProgress(Achievements.Minions_1), 3);
        Assert.Equal(0.04, games.GetProgress(Achievements.Minions_3), 3);
        Assert.True(Printed("Achievement " + Achievements.Slain_Bosses + ": 0%"));
        Assert.True(Printed("Achievement " + Achievements.Each_Boss + ": 0%"));
        Assert.True(Printed("Leaderboard " + Leaderboards.Minions + ": 2"));
        // The time leaderboard takes milliseconds, so 26 seconds is reported as 26000.
        Assert.True(Printed("Leaderboard " + Leaderboards.Time + ": " + seconds * 1000));
        Assert.True(Printed("Leaderboard " + Leaderboards.Bosses + ": 0"));
    }

    [Fact]
    public void ATieIsNoNewRecordAndAHigherStoredBestIsKept()
    {
        // Launch(true) stops in the menu, so the stored bests are in place before the game starts
        // and reads them.
        Launch(true);
        PlayerPrefs.SetInt("MinionBestScore", 1);
        PlayerPrefs.SetInt("BossBestScore", 7);
        Do("button Play", "wait 11");
        KillMinionsAndStop(1);
        // One kill against a stored best of one is a tie, which is no new record and leaves the
        // stored value at one.
        Assert.False(ScoreManager.Instance.isNewScore[(int)ScoreType.MinionsKilled]);
        Assert.Equal(1, PlayerPrefs.GetInt("MinionBestScore"));
        // A boss best of seven survives a game with no boss kills, both in memory and in
        // PlayerPrefs.
        Assert.Equal(7, ScoreManager.Instance.bestScores[(int)ScoreType.BossesKilled]);
        Assert.Equal(7, PlayerPrefs.GetInt("BossBestScore"));
    }

    [Fact]
    public void RetryAndMenuGoOnDirectlyAfterAShortGameElseThroughARewardedVideoThenAnInterstitialAndNeverOnceAdsAreRemoved()
    {
        LaunchGame();
        EndTheGame("Retry");
        // Right after launch the game is too short for an ad, so Retry starts the next game at
        // once.
        Assert.Equal(GameState.InGame, State);
        Assert.False(Printed("Ad shown"));
        Advertisement.NoneReady = true;
        // Moving timeOnBeginningGame back 300 seconds makes the game count as long; with no ad
        // ready, Retry still goes straight on.
        GameManager.Instance.timeOnBeginningGame -= 300;
        EndTheGame("Retry");
        Assert.Equal(GameState.InGame, State);
        Advertisement.NoneReady = false;
        // Setting the last ad time to negative infinity removes any wait between ads, so this long
        // game ends with a rewarded video before Retry.
        SetField(AdsManager.Instance, "lastAdTimeStamp", float.NegativeInfinity);
        GameManager.Instance.timeOnBeginningGame -= 300;
        EndTheGame("Retry");
        Assert.True(Printed("Ad shown: rewardedVideo"));
        Assert.Equal(GameState.InGame, State);
        GameManager.Instance.timeOnBeginningGame -= 300;
        // Menu after a long game shows an interstitial instead and returns to the main menu.
        EndTheGame("Menu");
        Assert.True(Printed("Interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
        Assert.Equal(GameState.MainMenu, State);
        Do("button TimedAd", "button Banner");
        Assert.True(Printed("Ad shown: video"));
        Assert.True(Printed("Banner YOUR_BANNER_AD_UNIT_ID (Bottom) loaded"));
        AdsManager.Instance.PurchasedAdsDeactivation();
        // After the ads purchase, the number of host lines containing "shown" is kept and must not
        // grow, even after a game made 3000 seconds long.
        int shown = EngineHost.Lines.Count(l => l.Contains("shown"));
        Do("button Play", "wait 11");
        GameManager.Instance.timeOnBeginningGame -= 3000;
        EndTheGame("Retry");
        Assert.Equal(shown, EngineHost.Lines.Count(l => l.Contains("shown")));
        Assert.Equal(GameState.InGame, State);
    }

    [Fact]
    public void EscapeOrThePauseButtonPausesTimeResumeGoesOnAndStopEndsTheGame()
    {
        LaunchGame();
        Do("key escape");
        // Escape pauses by setting timeScale to zero, so Time.time does not move over the
        // two-second wait.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Program.ActiveButton("Resume"));
        Assert.True(Field<bool>(Cursor.Instance, "paused"));
        float time = Time.time;
        Do("wait 2");
        Assert.Equal(time, Time.time);
        Do("button Resume", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Program.ActiveButton("Pause"));
        Assert.True(Time.time > time);
        // Stop from the pause menu puts timeScale back to one while it ends the game.
        Do("button Pause", "button Stop");
        Assert.Equal(GameState.GameOver, State);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find<GameOverScreen>().gameObject.activeSelf);
    }

    [Fact]
    public void TheOfferComesAfterThreeGamesOnceShownNotNowIsCountedAndBuyingIsAnsweredUnpaid()
    {
        Launch(true);
        // Declining once stores NotShowBuyAds as 1 and hides the Buy button.
        Do("button RemoveAds", "wait 1", "button NotBuy", "wait 4");
        Assert.Null(Program.ActiveButton("Buy"));
        Assert.Equal(1, PlayerPrefs.GetInt("NotShowBuyAds"));
        // Buy stays hidden through the three games after a decline and comes back once the third
        // one ends in the menu.
        for (int game = 1; game <= 3; game++)
        {
            Assert.Null(Program.ActiveButton("Buy"));
            Do("button Play", "wait 11");
            EndTheGame("Menu");
        }
        // ApprovesPurchases is not set to true in this test, so buying prints OnPurchaseFailed for
        // no_ads and ads stay on.
        Do("button Buy", "wait 4");
        Assert.True(Printed("OnPurchaseFailed: FAIL. Product: 'no_ads'"));
        Assert.Null(Program.ActiveButton("Buy"));
        Assert.False(AdsManager.Instance.NoAdsPurchased);
        // A processed purchase of a different product id leaves ads on.
        PurchasesManager.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("gems", ProductType.NonConsumable))));
        Assert.False(AdsManager.Instance.NoAdsPurchased);
    }

    [Fact]
    public void TheOfferIsNotShownAgainAfterTwoDeclines()
    {
        Launch(true);
        // With one decline already stored, a second decline keeps the offer away for all four
        // games that follow.
        PlayerPrefs.SetInt("NotShowBuyAds", 1);
        Do("button RemoveAds", "wait 1", "button NotBuy", "wait 4");
        for (int game = 1; game <= 4; game++)
        {
            Do("button Play", "wait 11");
            EndTheGame("Menu");
        }
        Assert.Null(Program.ActiveButton("Buy"));
    }

    [Fact]
    public void APaidPurchaseTurnsAdsOffAndIsRestoredAtStartAndOnDemandOnApplePlatforms()
    {
        Launch();
        // With purchases approved, Buy turns ads off at once.
        UnityPurchasing.ApprovesPurchases = true;
        Do("button RemoveAds", "button Buy", "wait 4");
        Assert.True(AdsManager.Instance.NoAdsPurchased);
        Assert.Null(Program.ActiveButton("Buy"));
        // Deleting local data does not undo the purchase.
        Do("button Options", "button DeleteData", "wait 1");
        Assert.True(AdsManager.Instance.NoAdsPurchased);
        // On the iPhone platform Restore goes ahead, and two passed ProcessPurchase lines are
        // expected in all.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("button Options", "button Restore");
        Assert.True(Printed("RestorePurchases continuing: True"));
        Assert.Equal(2, EngineHost.Lines.Count(l => l.StartsWith("ProcessPurchase: PASS")));
    }

    [Fact]
    public void RecordsReachTheCloudSaveAndComeBackAfterLocalDataIsDeletedAndASavedGameCanBePicked()
    {
        LaunchGame();
        // With no earlier save, the first open reports a new file.
        Assert.True(Printed("OnSavedGameOpened: it's a new file"));
        KillMinionsAndStop(2);
        string saved = Field<string>(SaveManager.Instance, "filename");
        // The commit is six bytes: each of the three scores takes one base-254 digit plus a 255
        // end marker, so 2, 0 and 26 give 2 255 0 255 26 255.
        Assert.True(Printed("Saved game " + saved + " committed: 6 bytes"));
        // After local data is deleted, the minion best of two comes back from the cloud save, in
        // PlayerPrefs and in ScoreManager.
        Do("button Menu", "wait 1", "button Options", "button DeleteData", "wait 1");
        Assert.Equal(2, PlayerPrefs.GetInt("MinionBestScore"));
        Assert.Equal(2, ScoreManager.Instance.bestScores[(int)ScoreType.MinionsKilled]);
        // Activating RainyStar with 2 must not make the host print any exception in the next three
        // seconds.
        RainyStar.Activate(2);
        Do("wait 3");
        Assert.False(Printed("Exception"));
        Do("button Options", "button SelectSave");
        Assert.True(Printed("Select saved game: " + saved));
        // Once PlayGamesPlatform is cleared, a second SelectSave ends in the cancelled-selection
        // message.
        PlayGamesPlatform.Clear();
        Do("button SelectSave");
        Assert.True(Printed("Cancelado la selección de la partida"));
    }

    [Fact]
    public void TheCloudSaveWritesEachScoreInBaseTwoHundredFiftyFourEndedBy255()
    {
        Launch();
        SaveManager save = SaveManager.Instance;
        // Scores are written in base 254, most significant digit first: 300 is 1*254+46, and 70000
        // is 1*64516+21*254+150.
        Assert.Equal(new byte[] { 200 }, save.IntegerToByteArrayParser(200));
        Assert.Equal(new byte[] { 1, 46 }, save.IntegerToByteArrayParser(300));
        Assert.Equal(new byte[] { 1, 21, 150 }, save.IntegerToByteArrayParser(70000));
        // A negative value gives null.
        Assert.Null(save.IntegerToByteArrayParser(-1));
        // Reading splits the data at each 255 and assigns minions, bosses and time in that order:
        // 1 46 is 300, 5 is 5, and 1 21 150 is 70000.
        save.OnSavedGameDataRead(SavedGameRequestStatus.Success, new byte[] { 1, 46, 255, 5, 255, 1, 21, 150, 255, 9 });
        Assert.Equal(300, PlayerPrefs.GetInt("MinionBestScore"));
        Assert.Equal(5, PlayerPrefs.GetInt("BossBestScore"));
        Assert.Equal(70000, ScoreManager.Instance.bestScores[(int)ScoreType.TimePlayed]);
    }
}
