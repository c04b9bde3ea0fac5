/*
 * Checks the rules the features rest on: the card count and columns for each difficulty, who moves
 * after a match or a miss, and when clicks on cards are refused. It also covers the result text
 * and sound, how a paid store removes every ad, how a trading item reads its purchased state, and
 * how saved prefs read back as booleans. Each test starts from Play's fresh, unpaid 1920×1080 menu
 * and plays with typed commands. Some tests also set scores, store flags and prefs directly to
 * reach a case quickly.
 */
using System.Linq;
using Controller;
using Game.Cards;
using Game.Players;
using Purchasing;
using UnityEngine;
using UnityEngine.Purchasing;
using Utils;
using Xunit;

/// <summary>The rules the jobs rest on: the field, turns, the result, purchases and saved settings.</summary>
public class RuleTests : Play
{
    [Fact]
    public void EachDifficultyLaysOutItsCountOfPairs()
    {
        // Cards and columns for each mode: 6 in 3, 12 in 4 and 20 in 5, so the 20 cards of hard
        // mode make 4 rows of 5.
        foreach ((string button, int count, int columns) in new[] { ("btnEasyMode", 6, 3), ("btnNormalMode", 12, 4), ("btnHardMode", 20, 5) })
        {
            Restart(1920, 1080);
            Run("click btnOnePlayer", "click " + button);
            Assert.Equal(count, Field.Count);
            Assert.Equal(columns, Field[0].transform.parent.GetComponent<UITable>().columns);
            // Every CardId appears exactly twice, so the field is made only of pairs.
            Assert.All(Field.GroupBy(c => c.CardId), pair => Assert.Equal(2, pair.Count()));
        }
    }

    [Fact]
    public void AMatchKeepsTheTurnAndAMissPassesItToTheComputer()
    {
        StartGame("btnOnePlayer", "btnNormalMode");
        Card card = Field[0];
        Open(card);
        // A matched pair scores 2, leaves 10 of the 12 cards and keeps the turn with player 1.
        Open(Partner(card));
        Run("wait 0.5");
        Assert.Equal(2, Object.FindObjectOfType<FirstPlayer>().Scores);
        Assert.Equal(10, Field.Count);
        Assert.IsType<FirstPlayer>(GameVIewController.SharedInstance.ActivePlayer);
        // After a miss, both cards close within 0.5 seconds and the turn goes to the computer.
        OpenAMiss();
        Run("wait 0.5");
        Assert.DoesNotContain(Field, c => c.Opened);
        Assert.IsType<Computer>(GameVIewController.SharedInstance.ActivePlayer);
        Assert.Contains("label label: Opponent moves", Run("wait 1", "show"));
        // The computer's first card is open 2.7 seconds after its banner, and its second card 1.1
        // seconds after that.
        Run("wait 2.7");
        Assert.Single(Field, c => c.Opened);
        Run("wait 1.1");
        Assert.Equal(2, Field.Count(c => c.Opened));
    }

    [Fact]
    public void NoThirdCardAndNoneInTheComputersTurnOrUnderTheBanner()
    {
        StartGame("btnOnePlayer", "btnNormalMode");
        Card first = Field[0], second = Other(first), third = Field.First(c => c != first && c != second);
        Open(first);
        Open(second);
        // Two cards are already open, so a third is refused. It is still refused 2.5 seconds
        // later, once the computer's turn has begun.
        Open(third);
        Assert.False(third.Opened);
        Run("wait 2.5");
        Open(third);
        Assert.False(third.Opened);

        Restart(1920, 1080);
        Run("click btnTwoPlayers", "click btnNormalMode");
        // A click under the first turn's banner opens nothing.
        Open(Field[0]);
        Assert.DoesNotContain(Field, c => c.Opened);
        Run("wait 1.1");
        first = Field[0];
        second = Other(first);
        Open(first);
        Open(second);
        // Player 2's banner is up 1.2 seconds after the miss and blocks the click. A second later,
        // the same card opens.
        Run("wait 1.2");
        Open(first);
        Assert.False(first.Opened);
        Run("wait 1");
        Open(first);
        Assert.True(first.Opened);
    }

    [Fact]
    public void TheResultNamesTheWinnerOrADrawWithItsSound()
    {
        foreach ((string mode, int first, int other, string text, string sound) in new[] {
            ("btnOnePlayer", 2, 2, "It is a draw !", "userFailedSound"),
            ("btnOnePlayer", 0, 2, "Opponent wins !", "userFailedSound"),
            ("btnTwoPlayers", 2, 2, "It is a draw !", "userWinSound"),
            ("btnTwoPlayers", 2, 4, "Player 2 wins !", "userWinSound") })
        {
            Restart(1920, 1080);
            Run("click " + mode, "click btnEasyMode");
            // Scores are set directly and the result view is called, so each case is reached
            // without playing.
            Object.FindObjectOfType<FirstPlayer>().Scores = first;
            (mode == "btnOnePlayer" ? (Player)Object.FindObjectOfType<Computer>() : Object.FindObjectOfType<SecondPlayer>()).Scores = other;
            string result = Printed(GameVIewController.SharedInstance.showCongratulationsView) + Run("show");
            Assert.Contains("label label: " + text, result);
            // In one-player mode, a draw and a loss both play userFailedSound. With two players,
            // every result plays userWinSound.
            Assert.Contains("Playing " + sound, result);
        }
    }

    [Fact]
    public void APaidStoreHidesNoAdsAndTakesTheAdsAway()
    {
        // Marks the no-ads product as paid, so the purchase after the gate succeeds and destroys
        // the banner.
        UnityPurchasing.PaidProducts.Add(Constants.NO_ADS_TRADING_ITEM_ID);
        string bought = Run("click btnNoAds") + SolveGate();
        Assert.Contains("Banner ad destroyed", bought);
        Assert.True(AdsManager.NoAdsPurchased);
        Assert.DoesNotContain("btnNoAds", Run("show"));
        // Help, a full game longer than 240 seconds and quitting bring no banner, no interstitial
        // load and no interstitial.
        string played = Run("click btnHowToPlay", "click overlay", "click btnOnePlayer", "click btnEasyMode", "wait 241", "click btnPause", "click btnQuit", "click btnYes");
        Assert.DoesNotContain("Banner ad shown", played);
        Assert.DoesNotContain("Admob OnAdLoaded", played);
        Assert.DoesNotContain("Interstitial ad shown", played);
        // The purchase holds after a restart.
        Assert.DoesNotContain("Banner ad shown", Restart(1920, 1080));
        Assert.DoesNotContain("btnNoAds", Run("show"));
    }

    [Fact]
    public void TradingItemReadsTheSavedValueOnlyUntilTheStoreInitializes()
    {
        SharedPrefsManager.SetBool(Constants.NO_ADS_TRADING_ITEM_ID, true);
        // MarketInit is set through reflection to put the store back in its uninitialized state.
        typeof(UnityPluginsPurchase).GetProperty("MarketInit").SetValue(null, false);
        var item = new TradingItem(Constants.NO_ADS_TRADING_ITEM_ID, Constants.NO_ADS_COST, ProductType.NonConsumable);
        // Before the store initializes, the item reports the saved value (true) and its fixed
        // cost.
        Assert.True(item.Purchased);
        Assert.Equal(Constants.NO_ADS_COST.ToString(), item.Cost);
        UnityPluginsPurchase.Instance.InitializePurchasing();
        // Once the store initializes, its unpaid answer replaces the saved true, and
        // NoAdsPurchased follows it.
        Assert.False(item.Purchased);
        Assert.False(AdsManager.NoAdsPurchased);
    }

    [Fact]
    public void SavedSettingsReadBackAsBooleans()
    {
        // Nothing is saved yet, so GetBool returns the default given, true.
        Assert.True(SharedPrefsManager.GetBool(SharedPrefsManager.DISABLE_SOUNDS, true));
        SharedPrefsManager.SetInt(SharedPrefsManager.DISABLE_SOUNDS, 5);
        SharedPrefsManager.SetBool(SharedPrefsManager.DISABLE_MUSIC, false);
        PlayerPrefs.Path = PlayerPrefs.Path;
        // The int 5, saved under the same key, reads back as true.
        Assert.True(SharedPrefsManager.GetBool(SharedPrefsManager.DISABLE_SOUNDS));
        // A saved false wins over the default true.
        Assert.False(SharedPrefsManager.GetBool(SharedPrefsManager.DISABLE_MUSIC, true));
    }
}
