/*
 * Drives the game through Play's typed commands (click, wait, show, back, pause-app, resume-app)
 * and checks the printed text and the game's static state for each feature. The features covered
 * are start-up, one- and two-player games, pause and quit, settings, the parental gate, the store,
 * ads, links, the back key and card sizes. xUnit builds a new instance for each test, so each one
 * starts from Play's constructor: an emptied prefs file, no paid products, a viewer who watches
 * ads to the end, and the menu at 1920×1080. Waits are in seconds of game time, and several tests
 * depend on the exact lengths of banners and card flips.
 */
using System.Linq;
using Controller;
using Game.Cards;
using GoogleMobileAds.Api;
using Game.Players;
using ParentControl;
using Purchasing;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One test for each job of the game, played through the start's commands.</summary>
public class JobTests : Play
{
    [Fact]
    public void StartShowsTheMenuWithTheBannerAndPlaysTheSongsInTurn()
    {
        // Set to 1 first, so the later check for 2 shows that start-up wrote the value rather than
        // found it.
        QualitySettings.vSyncCount = 1;
        string start = Restart(1920, 1080);
        Assert.Contains("Banner ad shown", start);
        Assert.Contains("Playing song1", start);
        Assert.True(UnityPluginsPurchase.MarketInit);
        Assert.Equal(2, QualitySettings.vSyncCount);
        // "show" prints each visible widget as "button <name>", "label <name>: <text>" and so on.
        // The loop checks that every menu button is visible.
        string menu = Run("show");
        foreach (string button in new[] { "btnHowToPlay", "btnSettings", "btnMoreGames", "btnOnePlayer", "btnTwoPlayers", "btnMultiPlayer", "btnNoAds", "btnShare" })
            Assert.Contains("button " + button, menu);
        // Each 11-second wait brings the next song: song1 at start, then song2, then song1 again,
        // so the two songs alternate.
        Assert.Contains("Playing song2", Run("wait 11"));
        Assert.Contains("Playing song1", Run("wait 11"));
    }

    [Fact]
    public void OnePlayerGameEndsWithTheResultAndReturnsToTheMenu()
    {
        // Easy mode lays out 6 cards, which is 3 pairs.
        Assert.Contains("label label: Player 1 moves", Run("click btnOnePlayer", "click btnEasyMode", "show"));
        Assert.Equal(6, Field.Count);
        // The first second is the turn banner; until it clears, clicks on cards do not open them.
        Run("wait 1");
        FindAllPairs();
        // Scores counts cards, not pairs: 3 pairs found give 6.
        Assert.Equal(6, Object.FindObjectOfType<FirstPlayer>().Scores);
        string result = Run("wait 1", "show");
        Assert.Contains("label label: Player 1 wins !", result);
        Assert.Contains("label highScoreLabel: 6", result);
        Assert.Contains("Playing userWinSound", result);
        // The first click on the overlay leads on to the congratulations view. After 3 more
        // seconds, a second click returns to the menu.
        Run("click overlay");
        Assert.NotNull(Object.FindObjectOfType<CongratulationsViewController>());
        Assert.Contains("button btnOnePlayer", Run("wait 3", "click overlay", "show"));
        // Compared with == rather than Assert.Null, so that an overloaded equality, such as
        // UnityEngine.Object's, can count a destroyed instance as null.
        Assert.True(GameVIewController.SharedInstance == null);
    }

    [Fact]
    public void TwoPlayersTakeTurnsAndTheResultNamesTheWinner()
    {
        StartGame("btnTwoPlayers", "btnEasyMode");
        // A miss passes the turn. The 1.5 seconds cover the cards closing, which takes 0.5 s in
        // RuleTests, and the next turn's banner appearing.
        OpenAMiss();
        Assert.Contains("label label: Player 2 moves", Run("wait 1.5", "show"));
        // Waits out player 2's turn banner before opening pairs.
        Run("wait 1");
        FindAllPairs();
        Assert.Equal(6, Object.FindObjectOfType<SecondPlayer>().Scores);
        // Player 1 scored nothing, so the result names player 2.
        Assert.Contains("label label: Player 2 wins !", Run("wait 1", "show"));
    }

    [Fact]
    public void DifficultyBackReturnsToTheMenu()
    {
        Assert.Contains("button btnOnePlayer", Run("click btnOnePlayer", "click btnBack", "show"));
        // Back destroys the difficulty view rather than just hiding it.
        Assert.Null(Object.FindObjectOfType<GameDifficulyViewController>());
    }

    [Fact]
    public void PauseStopsTheGameAndQuitAsksFirst()
    {
        StartGame("btnOnePlayer", "btnEasyMode");
        OpenAMiss();
        // Pausing hides the banner ad, and resuming shows it again.
        Assert.Contains("Banner ad hidden", Run("click btnPause"));
        Run("wait 5");
        // After five paused seconds no card is open, while 1.6 seconds after resuming one is.
        Assert.DoesNotContain(Field, c => c.Opened);
        Assert.Contains("Banner ad shown", Run("click overlay"));
        Run("wait 1.6");
        Assert.Contains(Field, c => c.Opened);
        // Quit asks for confirmation first. No keeps the game running, and Yes returns to the menu
        // and removes the game controller.
        Assert.Contains("button btnYes", Run("click btnPause", "click btnQuit", "show"));
        Run("click btnNo");
        Assert.True(GameState.GameStarted);
        Assert.Contains("button btnOnePlayer", Run("click btnPause", "click btnQuit", "click btnYes", "show"));
        Assert.True(GameVIewController.SharedInstance == null);
        StartGame("btnOnePlayer", "btnEasyMode");
        FindAllPairs();
        // A pause taken after the last pair does not hold back the result, which still appears a
        // second later and ends the game.
        Assert.Contains("label label: Player 1 wins !", Run("click btnPause", "wait 1", "show"));
        Assert.False(GameState.GameStarted);
    }

    [Fact]
    public void SettingsTogglesSilenceMusicAndSoundsAndHoldAfterARestart()
    {
        string opened = Run("click btnSettings", "show");
        Assert.Contains("label musicLabel: music on", opened);
        Assert.Contains("label soundLabel: sound on", opened);
        string off = Run("click btnDisableMusic", "click btnDisableSound", "show");
        Assert.Contains("label musicLabel: music off", off);
        Assert.Contains("label soundLabel: sound off", off);
        // With both settings off, neither a new song after 11 seconds nor the button sounds on
        // closing and reopening settings print anything.
        Assert.DoesNotContain("Playing", Run("wait 11", "click overlay", "click btnSettings"));
        PlayerPrefs.Path = PlayerPrefs.Path;
        // The settings are saved in the prefs file, so the restarted game plays no music either.
        Assert.DoesNotContain("Playing", Restart(1920, 1080));
        string reopened = Run("click btnSettings", "show");
        // The toggle shows "on" because it is the disable-music switch.
        Assert.Contains("toggle btnDisableMusic: on", reopened);
        Assert.Contains("label musicLabel: music off", reopened);
        // Switching both back on brings the next song, song2, within 11 seconds.
        string on = Run("click btnDisableMusic", "click btnDisableSound", "wait 11", "show");
        Assert.Contains("label musicLabel: music on", on);
        Assert.Contains("label soundLabel: sound on", on);
        Assert.Contains("Playing song2", on);
    }

    [Fact]
    public void ParentalGateOpensDoneOnlyForTheSum()
    {
        Assert.Contains("button DoneButton (disabled)", Run("click btnNoAds", "show"));
        // The gate asks for the sum of a two-digit number (10..99) and a single digit (4..9).
        Assert.InRange(int.Parse(Label("LeftNumLabel")), 10, 99);
        Assert.InRange(int.Parse(Label("RightNumLabel")), 4, 9);
        // Each digit button appends its digit to the typed answer.
        Run("click btn1", "click btn2", "click btn3", "click btn4");
        Assert.Equal("123", Label("ResultLabel"));
        // While the answer is wrong, Done stays disabled and clicking it only reports that.
        Assert.Contains("DoneButton is disabled", Run("click DoneButton"));
        Run("click btnClear");
        Assert.Equal("", Label("ResultLabel"));
        int sum = int.Parse(Label("LeftNumLabel")) + int.Parse(Label("RightNumLabel"));
        // Types the sum one digit at a time. For example, 57 + 8 = 65 gives "click btn6" and then
        // "click btn5".
        Run(sum.ToString().Select(digit => "click btn" + digit).ToArray());
        Assert.DoesNotContain("(disabled)", Run("show"));
        // Closing without pressing Done asks the store nothing and removes the gate.
        Assert.DoesNotContain("Store", Run("click btnClose"));
        Assert.Null(Object.FindObjectOfType<ParentControlView>());
    }

    [Fact]
    public void RemoveAdsAsksTheStoreAndUnpaidKeepsTheAds()
    {
        // With no paid products, the store is asked but the purchase does not go through, so the
        // banner and the no-ads button both stay.
        string bought = Run("click btnNoAds") + SolveGate();
        Assert.Contains("Store asked to buy item.noads", bought);
        Assert.DoesNotContain("Banner ad hidden", bought);
        Assert.Contains("button btnNoAds", Run("show"));
        Assert.False(AdsManager.NoAdsPurchased);
    }

    [Fact]
    public void RestoreAsksTheStoreAndUnpaidChangesNothing()
    {
        // Restore also passes the gate first. Unpaid, it leaves the no-ads button and the flag as
        // they were.
        Assert.Contains("Store asked to restore purchases", Run("click btnSettings", "click btnRestorePurchases") + SolveGate());
        Assert.Contains("button btnNoAds", Run("click overlay", "show"));
        Assert.False(AdsManager.NoAdsPurchased);
    }

    [Fact]
    public void HowToPlayHidesTheBannerWhileOpen()
    {
        Assert.Contains("Banner ad hidden", Run("click btnHowToPlay"));
        Assert.Contains("Banner ad shown", Run("click overlay"));
        Assert.Null(Object.FindObjectOfType<HelpViewController>());
    }

    [Fact]
    public void MultiplayerSaysComingSoon()
    {
        Assert.Contains("label textLabel: Coming soon", Run("click btnMultiPlayer", "show"));
        Run("click btnClose");
        Assert.Null(Object.FindObjectOfType<InfoViewController>());
    }

    [Fact]
    public void ShareHandsTheTextToTheShareSheet()
    {
        Assert.Contains("Share sheet: " + Constants.SHARE_TEXT, Run("click btnShare"));
    }

    [Fact]
    public void MoreGamesOpensEachLinkAndGoesBack()
    {
        Run("click btnMoreGames");
        // Each button prints the link it opens, one constant per game.
        Assert.Contains("Opening " + Constants.JUMPER_PLATFORM_URL, Run("click btnJumper"));
        Assert.Contains("Opening " + Constants.SQUIRREL_PLATFORM_URL, Run("click btnSquirrel"));
        Assert.Contains("Opening " + Constants.GOOD_OLD_PUZZLES_PLATFORM_URL, Run("click btnGoodOldPuzzles"));
        Assert.Contains("Opening " + Constants.COOL_OLD_PUZZLES_PLATFORM_URL, Run("click btnCoolOldPuzzles"));
        Assert.Contains("Opening " + Constants.JIGSAW_PUZZLE_CRAFT_URL, Run("click btnJigsawPuzzleCraft"));
        Assert.Contains("button btnOnePlayer", Run("click btnBack", "show"));
    }

    [Fact]
    public void BackKeyQuits()
    {
        Run("click btnOnePlayer", "click btnEasyMode", "back");
        // The back key during a game asks the engine to quit instead of returning to the menu.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void InterstitialsShowEvery240SecondsOfPlayAndWhenTheGameCloses()
    {
        // The interstitial is loaded as soon as a game starts.
        Assert.Contains("Admob OnAdLoaded event received.", Run("click btnOnePlayer", "click btnEasyMode"));
        // None shows in the first 239 seconds of play, and one has shown by 241. Leaving the game
        // through quit shows another.
        Assert.DoesNotContain("Interstitial ad shown", Run("wait 239"));
        Assert.Contains("Interstitial ad shown", Run("wait 2"));
        Assert.Contains("Interstitial ad shown", Run("click btnPause", "click btnQuit", "click btnYes"));
    }

    [Fact]
    public void RewardedVideoLoadsShowsAndRewards()
    {
        // Nothing has been requested yet, so showing fails and returns false.
        Assert.False(AdsManager.ShowRewardedVideo());
        AdsManager.RequestRewardedVideo();
        Assert.True(AdsManager.RewardedVideoLoaded);
        bool? rewarded = null;
        Assert.True(AdsManager.ShowRewardedVideo(earned => rewarded = earned));
        // Play's constructor set WatchedToTheEnd to true, so the callback receives true. With it
        // set to false, the same steps give false.
        Assert.True(rewarded);
        RewardBasedVideoAd.WatchedToTheEnd = false;
        AdsManager.RequestRewardedVideo();
        AdsManager.ShowRewardedVideo(earned => rewarded = earned);
        Assert.False(rewarded);
    }

    [Fact]
    public void NoNewSongStartsInTheBackgroundButSoundsPlay()
    {
        // In the background, 11 seconds bring no new song, while the settings button still plays
        // its sound.
        string background = Run("pause-app", "wait 11", "click btnSettings");
        Assert.DoesNotContain("Playing song", background);
        Assert.Contains("Playing btnSound", background);
        // After resuming, the next song, song2, starts within a second.
        Assert.Contains("Playing song2", Run("resume-app", "wait 1"));
    }

    [Fact]
    public void CardHeightFollowsTheScreenShapeAndDifficulty()
    {
        string[] difficulties = { "btnEasyMode", "btnNormalMode", "btnHardMode" };
        // 1024×768 (4:3) and 1080×720 (3:2) give the same heights. 1920×1080 (16:9) gives taller
        // cards at each difficulty, and harder modes give smaller cards. "show" prints a card's
        // height as "<n> high".
        foreach ((int width, int height, int[] heights) in new[] { (1024, 768, new[] { 290, 250, 200 }), (1080, 720, new[] { 290, 250, 200 }), (1920, 1080, new[] { 340, 280, 250 }) })
            for (int i = 0; i < 3; i++)
            {
                Restart(width, height);
                Assert.Contains($"{heights[i]} high", Run("click btnOnePlayer", "click " + difficulties[i], "show"));
            }
    }
}
