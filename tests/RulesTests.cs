using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Rules the game rests on that no scene reaches, run in this process on the engine stand-in.</summary>
public class RulesTests
{
    /// <summary>
    /// The static constructor runs before this class's first test, so every test here reads and
    /// writes one shared fresh prefs file.
    /// </summary>
    static RulesTests() { Environment.SetEnvironmentVariable("PLAYERPREFS", Host.Prefs()); }

    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs and restores it in finally, so a
    /// throwing action still leaves the console as it was. The parallelization opt-out in Host
    /// stops other tests from writing into the capture.
    /// </summary>
    static string Output(Action action)
    {
        StringWriter writer = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    [Fact]
    public void CoinsAreGivenSpentAndRefusedPastTheBalance()
    {
        CoinManager coins = CoinManager.Instance();
        // The balance is read first because it may already hold coins. After a gift of 10, start +
        // 11 must be refused and start + 10 accepted. The -1 default then proves that the
        // resulting 0 was written to PlayerPrefs.
        int start = coins.GetCoins();
        coins.GiveCoins(10);
        Assert.False(coins.UseCoins(start + 11));
        Assert.True(coins.UseCoins(start + 10));
        Assert.Equal(0, coins.GetCoins());
        Assert.Equal(0, PlayerPrefs.GetInt("Coins", -1));
    }

    [Fact]
    public void TotalStarsCountMedalTiersAndCollectedStars()
    {
        Timeholder times = null;
        Engine.Build(() =>
        {
            new GameObject("MenuManager").AddComponent<MenuManager>();
            times = new GameObject("Timeholder").AddComponent<Timeholder>();
            levelTime limits = new levelTime { time3star = 10, time2star = 20, time1star = 30 };
            // Zone Rules has three levels, the first with a default levelTime. Best times and
            // stars are read from keys such as bestRules-2-Quad and Rules-2Star1.
            times.Times = new[] { new ZoneTime { ZoneName = "Rules", Times = new[] { new levelTime(), limits, limits } } };
        });
        PlayerPrefs.SetFloat("bestRules-1-Quad", 180);
        PlayerPrefs.SetFloat("bestRules-2-Quad", 25);
        PlayerPrefs.SetInt("Rules-2Star1", 1);
        PlayerPrefs.SetInt("Rules-2Star2", 1);
        PlayerPrefs.SetFloat("bestRules-3-Quad", 31);
        Assert.Equal(6, times.GetTotalStars());
    }

    [Fact]
    public void EmptyDomainListSendsNothing()
    {
        // An empty domainMustContain list must produce no console output at all, not even an
        // ExternalEval line.
        Assert.Equal(string.Empty, Output(() => Engine.Build(() => new GameObject("Checker").AddComponent<WebLocationChecker>().domainMustContain = new string[0])));
    }

    [Fact]
    public void BrandingBarSkipsTheUserWhenAskedTo()
    {
        string output = Output(() =>
        {
            Engine.Build(() =>
            {
                new GameObject("GUI");
                BrandingBar bar = new GameObject("BrandingBar").AddComponent<BrandingBar>();
                // getUserOnLoad is private, so reflection sets it to false inside Build, before
                // the two frames run.
                typeof(BrandingBar).GetField("getUserOnLoad", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(bar, false);
            });
            Engine.Frame();
            Engine.Frame();
        });
        Assert.Contains("Branding Bar: API Initialised, skipping load user", output);
        Assert.DoesNotContain("get user", output);
    }
}
