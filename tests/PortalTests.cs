/*
 * Checks the web portal parts through the host's printed lines: the branding bar's start-up, its
 * clicks and store links, and how it raises the GUI, plus the host redirect script and the
 * confirmation dialog.
 */
using Xunit;

public class PortalTests
{
    [Fact]
    public void BrandingBarLogsInLinksItsStoresAndLiftsTheGui()
    {
        // Five gui commands along y 790 are given 0.02 s apart. They must yield exactly three
        // OpenURL http lines, one of them echoed by the bar as "Opening", and one portal home page
        // line.
        string output = Host.Run("wait 0.1; show LevelSelect; gui 900 790; wait 0.02; gui 10 790; wait 0.02; gui 80 790; wait 0.02; gui 130 790; wait 0.02; gui 185 790; wait 0.02; "
            + "load 2; wait 0.1; show MultiplayerMenu; load 1; wait 0.1; show BrandingBar#2");
        Assert.Contains("Branding Bar: API Initialised, loading user", output);
        Assert.Contains("FOG: get user 0", output);
        Assert.Contains("bottomAnchor={relative=0.09}", Host.Shown(output, "LevelSelect"));
        Assert.Contains("bottomAnchor={relative=0.09}", Host.Shown(output, "MultiplayerMenu"));
        Assert.Matches("OpenURL: (http[^\n]+)\nBranding Bar: Opening \\1\n", output);
        Assert.Contains("OpenURL: portal home page", output);
        Assert.Contains("OpenURL: http://example.com/android\nOpenURL: http://example.com/windows\n", output);
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(output, "OpenURL: http").Count);
        // Loading scene 1 again leaves no second branding bar active.
        Assert.Contains("no active object BrandingBar#2", output);
    }

    [Fact]
    public void OtherHostsAreRedirected()
    {
        Assert.Contains("ExternalEval: if((document.location.host.indexOf('example.com') == -1) && (document.location.host.indexOf('example.org') == -1)) { document.location='http://example.com/play'; }",
            Host.Run("wait 0.1"));
    }

    [Fact]
    public void ConfirmationShowsItsMessageAndRunsOnlyTheLatestDelegates()
    {
        // An empty message falls back to "Are You Sure?". The Yes and No presses after the second
        // NewConfromation run that call's actions, and the repeated No leaves QualityInfo at
        // Simple.
        string output = Host.Run("wait 0.1; send Confirmation NewConfromation \"\"; show ConfirmationMsg; send Confirmation NewConfromation Restart?; "
            + "send YesButton OnClick; show QualityInfo; send NoButton OnClick; send NoButton OnClick; show QualityInfo; show ConfirmationMsg");
        Assert.Contains("text=\"Are You Sure?\"", output);
        Assert.Contains("text=\"Beautiful\"", output);
        Assert.Contains("text=\"Simple\"", Host.Shown(output, "QualityInfo"));
        Assert.Contains("text=\"Restart?\"", Host.Shown(output, "ConfirmationMsg"));
    }
}
