/*
 * Runs the host through scripted room sessions and checks the text it prints and the PlayerPrefs
 * file it leaves. Room, Ann and Go are script pieces joined by "; ", which Host.Run turns into one
 * command per line. Room + Ann + Go gives a hosted room with a second, loaded player, past both
 * countdowns. Each test starts a fresh host process with its own prefs file, so no test sees
 * another's saved values.
 */
using System.IO;
using Xunit;

public class MultiplayerTests
{
    /// <summary>
    /// Most tests start from this hosted room. ChosenColourIsPublished shows a plate straight after
    /// it, so the local player's plate is already filled by the end of its 0.1-second wait.
    /// </summary>
    const string Room = "load 2; wait 1.2; send MultiplayerGameController Host; wait 0.1; ";
    /// <summary>
    /// Ann arrives loaded with a time of 0.0. RaceRuns swaps in Loaded=false so the lobby stops at
    /// its loading wait, which is what prints "Waiting For loading...".
    /// </summary>
    const string Ann = "net join Ann Colour=1,0,0 Loaded=true time=0.0 QuadColour=FlameRed; ";
    /// <summary>
    /// The 15.2 seconds outlast the room countdown, which RoomCountdown sees at 14 one second in.
    /// The 3.2 seconds outlast the start countdown, which RaceRuns sees go from 3 to GO over 3
    /// seconds.
    /// </summary>
    const string Go = "wait 15.2; wait 3.2; ";

    [Fact]
    public void SavedNameIsUsedAndBadNamesAreReplaced()
    {
        // Host.Prefs keeps the last two words as type and value and joins the rest as the key, so
        // this writes key "Photon Name", type s, value Zed.
        string prefs = Host.Prefs("Photon Name s Zed");
        string output = Host.Run(Room + "show PlateName1; send MultiplayerGameController LeaveRoom; wait 0.1; send MultiplayerGameController nameChange Big Dick; show NameInput", prefs);
        Assert.Contains("text=\"Zed\"", Host.Shown(output, "PlateName1"));
        Assert.DoesNotContain("Dick", Host.Shown(output, "NameInput"));
        // The stored name must not survive the rename, so the prefs file is checked as well as the
        // input field.
        Assert.DoesNotContain("Zed", File.ReadAllText(prefs));
    }

    [Fact]
    public void LobbyConnectsJoinsCreatesAndLeaves()
    {
        // The first Nameplate1 show comes after JoinRandom into an empty lobby and must carry
        // Id=1. By the last show Ann has left and that plate carries Id=2.
        string output = Host.Run("load 2; wait 0.1; show ConectionStatus; wait 1.1; show Play; send MultiplayerGameController Join; "
            + "send MultiplayerGameController JoinRandom; wait 0.1; show Nameplate1; send MultiplayerGameController LeaveRoom; wait 0.1; show MultiplayerMenu; "
            + "net room Arena Ann; net set Ann Colour=1,0,0; send MultiplayerGameController JoinRandom; wait 0.1; net join Bob Colour=0,0,1; wait 0.1; show; "
            + "net leave Ann; wait 0.1; show Nameplate1; show Nameplate2; press Escape; wait 0.1; release Escape; show ConectionStatus; "
            + "net leave Bob; send MultiplayerGameController Host; wait 0.1; net join Cat Colour=0,1,0 Loaded=true time=0.0; wait 18.4; show OpponentQuad2; press Escape; wait 0.1; release Escape; press Escape; wait 0.1; show LevelSelect; send Level1 LoadLevel; wait 0.1; show Star1");
        Assert.Contains("text=\"Disconnected\"", output);
        Assert.Contains("Play active=True", output);
        Assert.Contains("Game does not exist", output);
        // Substring from the first Nameplate1 block is used here, not Host.Shown, because the
        // later show of the same plate would be found as the last block.
        Assert.Contains("Id=1", output.Substring(output.IndexOf("Nameplate1 active")));
        Assert.Contains("MultiplayerMenu active=True", output);
        // Bob is labelled on plate 3 while Ann holds plate 1. After Ann leaves, Nameplate2 holds
        // Bob.
        Assert.Contains("label Nameplate1/PlateName1: Ann", output);
        Assert.Contains("label Nameplate3/PlateName3: Bob", output);
        Assert.Contains("Id=2", Host.Shown(output, "Nameplate1"));
        Assert.Contains("_playerName=\"Bob\"", Host.Shown(output, "Nameplate2"));
        Assert.Contains("text=\"Connected\"", Host.Shown(output, "ConectionStatus"));
        // After Cat joins loaded and 18.4 seconds pass, Escape leaves the race with no
        // OpponentQuad2 left active. A second Escape brings back LevelSelect, where Level1 still
        // loads.
        Assert.Contains("no active object OpponentQuad2", output);
        Assert.Contains("LevelSelect active=True", output);
        Assert.Contains("Star1 active=True", output);
    }

    [Fact]
    public void RaceRunsFromCountdownToFinishPayoutAndNextRound()
    {
        string prefs = Host.Prefs();
        // Bob joins loaded and Ann unloaded, so after the room countdown the timer waits until Ann
        // is set loaded. Dan's join during the race finds no room. His join after the next round
        // begins is given slot 4.
        string output = Host.Run(Room + Ann.Replace("Loaded=true", "Loaded=false") + "net join Bob Colour=0,0,1 Loaded=true time=0.0; wait 15.2; show LobbyTimerLable; net set Ann Loaded=true; "
            + "wait 1; show CountDownLable; wait 3; show CountDownLable; show Star1; show TutorialText; net join Dan; send MultiplayerGameController AccelerateStart; wait 0.1; show RearWheel; "
            + "touch CheckpointA Body; touch MultiPlayerBodyTriger Ground; wait 0.1; press Space; wait 0.1; show MulitplayerQuad(Clone); touch MultiPlayerBodyTriger Finish; wait 0.1; "
            + "show GameCountDownLable; net set Ann time=9.5; net rpc Ann onPlayerFinishesLevel 2; wait 30; net rpc Bob onPlayerFinishesLevel 3; wait 0.1; show; wait 10; net join Dan; show LobbyNameLable", prefs);
        Assert.Contains("text=\"Waiting For loading...\"", output);
        Assert.Contains("text=\"3\"", output);
        Assert.Contains("text=\"GO\"", Host.Shown(output, "CountDownLable"));
        Assert.Contains("no active object Star1\nno active object TutorialText", output);
        Assert.Contains("Dan found no room to join", output);
        Assert.Contains("angularVelocity=(0.00, 0.00, -5.28)", Host.Shown(output, "RearWheel"));
        Assert.Contains("MulitplayerQuad(Clone) active=True position=(40.00, 1.00, 0.00)", output);
        // The end countdown starts at 30 once the local rider finishes. Bob reports his finish
        // only after those 30 seconds and is listed as DNF.
        Assert.Contains("text=\"Race will end in:30\"", output);
        Assert.Matches("label WinPanel1/WinTime1: 00:01\\.[0-9]{2}", output);
        Assert.Contains("label WinPanel2/WinName2: Ann", output);
        Assert.Contains("label WinPanel3/WinName3: Bob\nlabel WinPanel3/WinTime3: DNF", output);
        // The coins won are also written to the prefs file as "Coins\ti\t20", the same
        // tab-separated form that Host.Prefs writes.
        Assert.Contains("label WinCoins/CoinsWon: 20x", output);
        Assert.Contains("Next Round starts in:", output);
        Assert.Contains("Dan joined as 4", output);
        Assert.Contains("text=\"Playing Level 2\"", Host.Shown(output, "LobbyNameLable"));
        Assert.Contains("Coins\ti\t20", File.ReadAllText(prefs));
    }

    [Fact]
    public void RoomCountdownStopsWhenTheOtherPlayerLeaves()
    {
        // Ann leaves one second into the room countdown. Sixteen seconds later the label still
        // reads 14, so the countdown froze instead of resetting or running on.
        string output = Host.Run(Room + Ann + "wait 1; net leave Ann; wait 16; show LobbyCountDownLable; show LobbyTimerLable");
        Assert.Contains("text=\"Race will Start in: 14\"", Host.Shown(output, "LobbyCountDownLable"));
        Assert.Contains("text=\"Waiting For Players\"", Host.Shown(output, "LobbyTimerLable"));
    }

    [Fact]
    public void LaterFasterFinishIsPaidForItsPlace()
    {
        // Ann reports a time of 50.5 with place 2. The local rider finishes 5 seconds later yet is
        // placed first. 6.2 seconds after Ann's report, the 30-second end countdown reads 24.
        string output = Host.Run(Room + Ann + "net join Bob Colour=0,0,1 Loaded=true time=0.0; " + Go + "net set Ann time=50.5; net rpc Ann onPlayerFinishesLevel 2; wait 5; touch MultiPlayerBodyTriger Finish; wait 1.2; show");
        Assert.Contains("label WinPanel2/WinName2: Ann", output);
        Assert.Contains("label WinCoins/CoinsWon: 20x", output);
        Assert.Contains("label Labels/GameCountDownLable: Race will end in:24", output);
    }

    [Fact]
    public void OtherPlayersBikesAreFrozenTaggedAndWearTheirColour()
    {
        string output = Host.Run(Room + Ann + Go + "net spawn Ann MulitplayerQuad; wait 0.1; show NameTag; show Meshes#2; show Body#2; show OpponentQuad1; "
            + "touch Booster Body; show FrontWheel#2; show FrontWheel");
        Assert.Contains("tag=Opponent", Host.Shown(output, "NameTag"));
        Assert.Contains("Text=\"Ann\"", Host.Shown(output, "NameTag"));
        Assert.Contains("sharedMaterial=_vehicle(FlameRed)", Host.Shown(output, "Meshes"));
        // Every position and rotation axis is frozen on the other player's Body, so the local
        // physics leave it where the network puts it.
        Assert.Contains("constraints=FreezePositionX, FreezePositionY, FreezePositionZ, FreezeRotationX, FreezeRotationY, FreezeRotationZ", Host.Shown(output, "Body"));
        Assert.Contains("color=RGBA(1.000, 0.000, 0.000, 1.000)", Host.Shown(output, "OpponentQuad1"));
        Assert.Contains("maxAngularVelocity=105.6", Host.Shown(output, "FrontWheel"));
        // Host.Shown reads the block from the final "show FrontWheel". Assert.Single then requires
        // that 105.6 appears exactly once in the whole output, so the FrontWheel#2 block printed
        // just before must not carry the booster's limit.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "maxAngularVelocity=105.6"));
    }

    [Fact]
    public void LevelsCycleBackToOneAfterTen()
    {
        string output = Host.Run("load 2; wait 1.2; net room Arena Ann Level=10; net set Ann Colour=1,0,0; send MultiplayerGameController JoinRandom; wait 0.1; "
            + "net leave Ann; wait 0.1; net join Bob Colour=0,0,1 Loaded=true time=0.0; wait 0.1; show LobbyNameLable");
        // Ann's room is at Level=10. After she leaves and Bob joins, the lobby reads Level 1, so
        // the level after 10 wraps back to 1.
        Assert.Contains("text=\"Playing Level 1\"", Host.Shown(output, "LobbyNameLable"));
    }

    [Fact]
    public void ChosenColourIsPublished()
    {
        string output = Host.Run(Room + "show PlateIcon1", Host.Prefs("QuadCol i 3"));
        // A saved QuadCol of 3 reaches the local player's plate icon as yellow.
        Assert.Contains("color=RGBA(1.000, 1.000, 0.000, 1.000)", Host.Shown(output, "PlateIcon1"));
    }
}
