using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Controller;
using Game.Cards;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, with prefs of the tests' own and an unpaid store and a viewer who watches ads to the end, and plays
/// it with the start's typed commands, returning what they print.
/// </summary>
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(prefs);
        PlayerPrefs.Path = prefs;
        UnityPurchasing.PaidProducts.Clear();
        RewardBasedVideoAd.WatchedToTheEnd = true;
        Console.SetOut(output);
        Restart(1920, 1080);
    }

    protected string Restart(int width, int height) => Printed(() => Scene.Load(width, height));

    protected string Run(params string[] commands) => Printed(() => Array.ForEach(commands, Scene.Execute));

    /// <summary>Starts a game and waits out the first turn banner.</summary>
    protected string StartGame(string mode, string difficulty) => Run("click " + mode, "click " + difficulty, "wait 1.1");

    protected string Printed(Action action)
    {
        int from = output.GetStringBuilder().Length;
        action();
        string printed = output.ToString().Substring(from);
        Assert.DoesNotContain("Exception", printed);
        return printed;
    }

    protected static List<Card> Field => GameVIewController.SharedInstance.CardsSpawner.CardsList;

    protected static Card Partner(Card card) => Field.First(c => c != card && c.CardId == card.CardId);

    protected static Card Other(Card card) => Field.First(c => c.CardId != card.CardId);

    protected string Open(Card card) => Run("click card " + (Field.IndexOf(card) + 1));

    /// <summary>The active player opens two cards that don't match.</summary>
    protected void OpenAMiss()
    {
        Card card = Field[0];
        Open(card);
        Open(Other(card));
    }

    /// <summary>The active player opens every pair, one after the other.</summary>
    protected void FindAllPairs()
    {
        while (Field.Count > 0)
        {
            Card card = Field[0];
            Open(card);
            Open(Partner(card));
            Run("wait 0.5");
        }
    }

    protected static string Label(string name) => Scene.Visible().First(g => g.name == name).GetComponent<UILabel>().text;

    protected string SolveGate()
    {
        int sum = int.Parse(Label("LeftNumLabel")) + int.Parse(Label("RightNumLabel"));
        return Run(sum.ToString().Select(digit => "click btn" + digit).Append("click DoneButton").ToArray());
    }
}
