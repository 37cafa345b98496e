/*
 * Plays the single-player game through host scripts: level buttons, riding, checkpoints, crashes,
 * finishing, stars, coins, the colour and quality menus, the menu camera and level props. Ride
 * opens level 1 from the menu. Each test then touches objects, presses keys and waits, and reads
 * back show blocks and the prefs file. Some tests run the host twice on one prefs file, so the
 * second run sees what the first saved.
 */
using System.IO;
using Xunit;

public class SinglePlayerTests
{
    /// <summary>
    /// The final 0.1-second wait runs after LoadLevel, so it counts toward the level timer that
    /// later tests check.
    /// </summary>
    const string Ride = "wait 0.1; send Level1 LoadLevel; wait 0.1; ";

    [Fact]
    public void LevelButtonsShowLocksTimesRecordTrophyAndStars()
    {
        // Level 2 is the highest unlocked level. Level 1 has a best of 33.9 s and only its second
        // star.
        string prefs = Host.Prefs("ForestLevelMax i 2", "bestForest-1-Quad f 33.9", "Forest-1Star2 i 1");
        string output = Host.Run("wait 0.1; show Level1; show Trophy; show; send Level3 LoadLevel; send Level2 LoadLevel; wait 0.1; show MenuManager", prefs);
        // Star1(inactive) and Star2 mirror the one stored star.
        Assert.Contains("children=[\"Lock(inactive)\", \"Label\", \"GoldTime\", \"SilverTime\", \"BronzeTime\", \"Record\", \"Star1(inactive)\", \"Star2\"", Host.Shown(output, "Level1"));
        Assert.Contains("spriteName=\"trophy silver\"", Host.Shown(output, "Trophy"));
        // 33.9 s shows as 00:33, so the fraction is dropped, not rounded up.
        Assert.Contains("label Level1/Record: Record: 00:33", output);
        Assert.Contains("label Level2/GoldTime: 00:35", output);
        // Locked Level3 gets no GoldTime label and its LoadLevel is ignored, while Level2's goes
        // through.
        Assert.DoesNotContain("label Level3/GoldTime", output);
        Assert.DoesNotContain("Start Level 3", output);
        Assert.Contains("Analytics: screen Start Level 2", output);
        Assert.Contains("_LevelNumber=2", Host.Shown(output, "MenuManager"));
    }

    [Fact]
    public void FreshStartOpensLevelOneOnly()
    {
        string output = Host.Run("wait 0.1; show Level1; show Level2");
        Assert.Contains("\"Lock(inactive)\"", Host.Shown(output, "Level1"));
        Assert.Contains("[\"Lock\"", Host.Shown(output, "Level2"));
    }

    [Fact]
    public void KeysDriveTheBikeAndTheCameraFollows()
    {
        // Only the Shown checks read the last block. Plain Contains checks match any block, which
        // is how both the 15 and the 55 Body velocities are found.
        string output = Host.Run(Ride + "show Main Camera; press UpArrow; wait 0.5; show RearWheel; show Exhaust; show IdleAudio; "
            + "touch FrontWheel Ground; touch RearWheel Ground; press LeftArrow; wait 0.02; show Body; press Space; wait 0.02; show Body; "
            + "touch Booster Body; show FrontWheel; wait 2.1; show FrontWheel; touch Fan Body; wait 0.5; show Motorcycle; show Body; show Main Camera; show MenuManager");
        Assert.Contains("angularVelocity=(0.00, 0.00, -25.34)", Host.Shown(output, "RearWheel"));
        Assert.Contains("emissionRate=20", Host.Shown(output, "Exhaust"));
        Assert.Matches("pitch=1\\.[1-5]", Host.Shown(output, "IdleAudio"));
        Assert.Contains("frontGround=True, rearGround=True, onGround=True, inAir=False", Host.Shown(output, "Motorcycle"));
        Assert.Contains("velocity=(0.00, 15.00, 0.00)", output);
        Assert.Contains("velocity=(0.00, 55.00, 0.00)", output);
        // The booster doubles the front wheel's limit from 52.8 to 105.6. Within 2.1 s it is back
        // at 52.8.
        Assert.Contains("maxAngularVelocity=105.6", output);
        Assert.Contains("maxAngularVelocity=52.8", Host.Shown(output, "FrontWheel"));
        Assert.Contains("velocity=(0.00, 55.10, 0.00)", Host.Shown(output, "Body"));
        Assert.Contains("target=Body", Host.Shown(output, "Main Camera"));
        Assert.Contains("Main Camera active=True position=(0.77, 3.77, -6.19)", output);
        Assert.Matches("Main Camera active=True position=\\(0\\.00, 3\\.00, -?0\\.0", Host.Shown(output, "Main Camera"));
        // The waits after LoadLevel add up to 0.1 + 0.5 + 0.02 + 0.02 + 2.1 + 0.5 = 3.24 s, so the
        // level timer reads 3.something.
        Assert.Matches("_LevelTimer=3\\.[0-9]+", Host.Shown(output, "MenuManager"));
    }

    [Fact]
    public void CheckpointSavesOnceAndTheNextLoadResumesThere()
    {
        string prefs = Host.Prefs();
        // Untouching and touching CheckpointA again must not replay its sound; only one
        // CheckpointSound plays across all three checkpoint touches. Restart then puts the bike at
        // (40, 1, 0).
        string output = Host.Run(Ride + "wait 1; touch CheckpointA Body; wait 0.1; show GreenLight; show CheckpointAIcon; untouch CheckpointA Body; wait 1; touch CheckpointA Body; "
            + "touch BodyTrigger Ground; touch CheckpointB Body; send LevelSelectButtonPress RestartPress; wait 0.1; show Motorcycle", prefs);
        Assert.Contains("active=True", Host.Shown(output, "GreenLight"));
        Assert.Contains("position=(50.00, 2.00, 0.00)", Host.Shown(output, "CheckpointAIcon"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "CheckpointSound plays"));
        Assert.Contains("Motorcycle active=True position=(40.00, 1.00, 0.00)", output);
        Assert.Contains("CheckPoint1\ts\tCheckpointA", File.ReadAllText(prefs));
        Assert.Contains("CheckPointTime1\tf\t1.0", File.ReadAllText(prefs));
        Assert.Contains("PlayTime", File.ReadAllText(prefs));

        // The second run reuses the prefs file. The bike starts at the saved checkpoint, and the
        // timer resumes from the saved 1.0 plus Ride's last 0.1-second wait, hence 1.0 or 1.1.
        output = Host.Run(Ride + "show Motorcycle; show MenuManager", prefs);
        Assert.Contains("Motorcycle active=True position=(40.00, 1.00, 0.00)", output);
        Assert.Matches("_LevelTimer=1\\.[01]", Host.Shown(output, "MenuManager"));
    }

    [Fact]
    public void CrashTurnsTheRiderIntoARagdollAndPauseLeavesTheLevel()
    {
        // The crash comes from BodyTrigger touching Ground. ButtonPress then leaves for the Levels
        // menu, with neither the bike nor the in-game GUI active.
        string output = Host.Run(Ride + "touch BodyTrigger Ground; wait 0.1; show Head; show IdleAudio; show Motorcycle; show Main Camera; show CrashScreen; "
            + "send LevelSelectButtonPress ButtonPress; wait 0.1; show Motorcycle; show InGameGUI; show Levels");
        Assert.Contains("isKinematic=False", Host.Shown(output, "Head"));
        Assert.Contains("volume=0,", Host.Shown(output, "IdleAudio"));
        Assert.Contains("isControllable=False, speed=52.8, groundedWeightFactor=17.6, inAirRotationSpeed=8.8, wheelieStrength=15, jumpPower=1000, crash=True, crashed=True", output);
        Assert.Contains("target=null", Host.Shown(output, "Main Camera"));
        Assert.Contains("active=True", Host.Shown(output, "CrashScreen"));
        Assert.Contains("no active object Motorcycle", output);
        Assert.Contains("no active object InGameGUI", output);
        Assert.Contains("active=True", Host.Shown(output, "Levels"));
    }

    [Fact]
    public void FinishShowsTheMedalKeepsTheBestTimeAndOpensTheNextLevel()
    {
        // The stored checkpoint time of 20.0 makes the first finish 00:20 and gold. Finishing
        // clears the checkpoint keys, so the second ride starts from 0. After 41 s it takes silver
        // at 00:40, while the record stays at 00:20.
        string prefs = Host.Prefs("CheckPoint1 s CheckpointA", "CheckPointTime1 f 20.0");
        string finish = "touch BodyTrigger Finish; wait 0.1; show ColectedTrophy; show WinPlayerTime; send LevelSelectButtonPress ButtonPress; wait 0.1; ";
        string output = Host.Run(Ride + finish + "send Level1 LoadLevel; wait 41; " + finish + "show", prefs);
        Assert.Contains("Ad: load interstitial", output);
        Assert.Contains("text=\"00:20\"", output);
        Assert.Contains("text=\"00:40\"", Host.Shown(output, "WinPlayerTime"));
        Assert.Contains("spriteName=\"trophy gold\"", output);
        Assert.Contains("spriteName=\"trophy silver\"", Host.Shown(output, "ColectedTrophy"));
        Assert.Contains("label Level1/Record: Record: 00:20", output);
        Assert.Contains("label Level2/GoldTime", output);
        string saved = File.ReadAllText(prefs);
        Assert.Contains("ForestLevelMax\ti\t2", saved);
        Assert.DoesNotContain("CheckPoint1", saved);
    }

    [Fact]
    public void TrophyComesBackAfterAFinishWithNoMedal()
    {
        // A 56-second ride earns no medal and disables the trophy, as the Substring from the first
        // block shows. The immediate finish after restart brings back an enabled gold trophy.
        string output = Host.Run(Ride + "wait 56; touch BodyTrigger Finish; wait 0.1; show ColectedTrophy; send LevelSelectButtonPress RestartPress; wait 0.1; touch BodyTrigger Finish; wait 0.1; show ColectedTrophy");
        Assert.Contains("enabled=False", output.Substring(output.IndexOf("ColectedTrophy active")));
        Assert.Contains("spriteName=\"trophy gold\", color=RGBA(1.000, 1.000, 1.000, 1.000), bottomAnchor={relative=0}, alpha=1, enabled=True", Host.Shown(output, "ColectedTrophy"));
    }

    [Fact]
    public void LastLevelHasNoNextLevelButton()
    {
        // With ForestLevelMax at 20, level 20 opens, and finishing it disables both parts of the
        // next-level button.
        string output = Host.Run("wait 0.1; send Level20 LoadLevel; wait 0.1; touch BodyTrigger Finish; wait 0.1; show NextLevelSprite; show NextLevelText", Host.Prefs("ForestLevelMax i 20"));
        Assert.Contains("enabled=False", Host.Shown(output, "NextLevelSprite"));
        Assert.Contains("enabled=False", Host.Shown(output, "NextLevelText"));
    }

    [Fact]
    public void StarIsCollectedOnceAndKept()
    {
        string prefs = Host.Prefs();
        // Touching Star1 spawns its effect at the star's position and removes the star. The second
        // run marks Star1 as collected on the button and leaves it out of the level, while Star2
        // stays.
        string output = Host.Run(Ride + "touch Star1 Body; wait 0.1; show StarEffect(Clone); show Star1", prefs);
        Assert.Contains("StarEffect(Clone) active=True position=(30.00, 0.00, 0.00)", output);
        Assert.Contains("no active object Star1", output);
        output = Host.Run("wait 0.1; show Level1; send Level1 LoadLevel; wait 0.1; show Star1; show Star2", prefs);
        Assert.Contains("\"Star1\", \"Star2(inactive)\"", Host.Shown(output, "Level1"));
        Assert.Contains("no active object Star1", output);
        Assert.Contains("Star2 active=True position=(90.00", output);
    }

    [Fact]
    public void CoinBalanceIsShown()
    {
        Assert.Contains("label Coins/CoinsLabel: 15", Host.Run("wait 0.1; show", Host.Prefs("Coins i 15")));
    }

    [Fact]
    public void QuadColourAndBootsStepWithWrapAroundAndTheBikeWearsThem()
    {
        string prefs = Host.Prefs();
        // Lowering from the default colour gives SunYellow, and two advances end at FlameRed,
        // saved as 1. Starting at s, s - 1 + 2 = 1 gives s = 0, so lowering from 0 wrapped to the
        // last colour. A fresh run then shows the saved FlameRed on the menu bike.
        string output = Host.Run("wait 0.1; send QuadColourSelect LowerQuad; send QuadColourSelect LowerBoot; show MenuQuad; show MenuBoots; send QuadColourSelect AdvanceQuad; "
            + "send QuadColourSelect AdvanceQuad; send QuadColourSelect Save; send Level1 LoadLevel; wait 0.1; show Meshes", prefs);
        Assert.Contains("sharedMaterial=Quad SunYellow(SunYellow)", Host.Shown(output, "MenuQuad"));
        Assert.Contains("(BootsWhite)", Host.Shown(output, "MenuBoots"));
        Assert.Contains("MeshRenderer: sharedMaterial=Quad FlameRed(FlameRed)", Host.Shown(output, "Meshes"));
        Assert.Contains("MeshRenderer: sharedMaterial=Boots(BootsWhite)", Host.Shown(output, "Meshes"));
        Assert.Contains("QuadCol\ti\t1", File.ReadAllText(prefs));
        Assert.Contains("sharedMaterial=Quad FlameRed", Host.Shown(Host.Run("wait 0.1; show MenuQuad", prefs), "MenuQuad"));
    }

    [Fact]
    public void QualityStepsWithinItsEnds()
    {
        string up = "send Quality IncreaseQuality; ", down = "send Quality DecreaseQuality; ";
        // Two increases reach the top, where QualityUp is disabled. Five decreases from there
        // reach Fastest and disable QualityDown, with QualityUp enabled again.
        string output = Host.Run("wait 0.1; " + up + up + "show QualityInfo; show QualityUp; " + down + down + down + down + down + "show QualityInfo; show QualityDown; show QualityUp");
        Assert.Contains("text=\"Beautiful\"", output);
        Assert.Contains("enabled=False", output.Substring(output.IndexOf("QualityUp active")));
        Assert.Contains("text=\"Fastest\"", Host.Shown(output, "QualityInfo"));
        Assert.Contains("enabled=False", Host.Shown(output, "QualityDown"));
        Assert.Contains("enabled=True", Host.Shown(output, "QualityUp"));
    }

    [Fact]
    public void MenuCameraFollowsItsBikeAlongTheSpline()
    {
        string output = Host.Run("wait 3; show MenuCamera");
        // After 3 s the menu camera sits near (20, 3, 0). The pattern allows 19.9x to 20.0x and
        // 2.99 to 3.00.
        Assert.Matches("MenuCamera active=True position=\\((19\\.9|20\\.0)[0-9], (2\\.99|3\\.00), 0\\.00\\)", output);
    }

    [Fact]
    public void LevelPropsDoTheirWork()
    {
        string prefs = Host.Prefs();
        // Windmill's first block shows its animation stopped and its last one, 2.1 s later,
        // playing. Door is shown right after ResetGameObject and again 1.1 s later.
        string output = Host.Run(Ride + "show Gate; touch ActivateOnTrigger Body; touch RigidbodyMoveOnTrigger Body; touch Barrel FrontWheel; touch TutorialText Body; "
            + "send Log ResetGameObject; show Windmill; show Door; wait 1.1; show Door; wait 1; show Windmill; show ActivateOnTrigger; show Crate1; show SwingBridge; show Log", prefs);
        Assert.Contains("isPlaying=True", Host.Shown(output, "Gate"));
        Assert.Matches("Audio: Barrel plays (Clunk|Thud)", output);
        Assert.Contains("children=[\"Bridge\", \"Sign\"]", Host.Shown(output, "ActivateOnTrigger"));
        Assert.Contains("isKinematic=False", Host.Shown(output, "Crate1"));
        Assert.Contains("angularVelocity=(0.00, 2.00, 0.00)", Host.Shown(output, "SwingBridge"));
        Assert.Contains("Log active=True position=(70.00, 2.00, 0.00)", output);
        Assert.Contains("Animation: animatePhysics=False, isPlaying=False", output.Substring(output.IndexOf("Windmill active")));
        Assert.Contains("isPlaying=True", Host.Shown(output, "Windmill"));
        Assert.Contains("isPlaying=True", Host.Shown(output, "Door"));
        // TutorialText, touched in the first run, stays gone in a second run on the same prefs.
        Assert.Contains("no active object TutorialText", Host.Run(Ride + "show TutorialText", prefs));
    }
}
