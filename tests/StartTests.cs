/*
 * Checks the start-up loading screen: how long it lasts, given by --load-seconds, and what it
 * shows before the level menu replaces it.
 */
using System;
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingScreenGivesWayToTheMenu()
    {
        // With one loading second, the loading label must appear before the Level 1 label and not
        // after it once 1.1 s have passed.
        string output = Host.Run("show; wait 1.1; show", null, "--load-seconds 1");
        int menu = output.IndexOf("label Level1/Label: Level 1");
        Assert.InRange(output.IndexOf("label Loading/LoadingLabel"), 0, menu);
        Assert.DoesNotContain("label Loading/LoadingLabel", output.Substring(menu));
    }

    [Fact]
    public void LoadingScreenAppliesTheSoundSettingAndCyclesItsTexts()
    {
        string[] tips = { "lean back to pull a wheelie", "checkpoints keep your time", "two stars hide in every level", "beat the gold time for a trophy" };
        // Sound 0 in prefs mutes the listener. Across three shows 3.1 s apart, the label gains
        // dots and the tips advance one step each time, wrapping modulo 4 from whichever tip came
        // first.
        string output = Host.Run("wait 0.02; show; show Main Camera; wait 3.1; show; wait 3.1; show", Host.Prefs("Sound i 0"), "--load-seconds 7");
        Assert.Contains("AudioListener: volume=0", output);
        string[] loading = output.Split('\n').Where(l => l.StartsWith("label Loading/")).ToArray();
        Assert.Equal(new[] { "label Loading/LoadingLabel: Loading", "label Loading/LoadingLabel: Loading..", "label Loading/LoadingLabel: Loading..." }, loading);
        int[] shown = output.Split('\n').Where(l => l.StartsWith("label Tips/")).Select(l => Array.FindIndex(tips, t => l.EndsWith(t))).ToArray();
        Assert.Equal(new[] { shown[0], (shown[0] + 1) % 4, (shown[0] + 2) % 4 }, shown);
    }
}
