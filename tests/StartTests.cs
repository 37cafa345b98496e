using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingScreenGivesWayToTheMenu()
    {
        string output = Host.Run("show; wait 1.1; show", null, "--load-seconds 1");
        int menu = output.IndexOf("label Level1/Label: Level 1");
        Assert.InRange(output.IndexOf("label Loading/LoadingLabel"), 0, menu);
        Assert.DoesNotContain("label Loading/LoadingLabel", output.Substring(menu));
    }
}
