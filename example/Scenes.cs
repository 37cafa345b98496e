/*
 * Builds the three scenes in code and registers each builder under the index Application.LoadLevel
 * uses. Program loads 0 first, and later loads reach 1 or 2. Loading sets up the loading texts and
 * tips. Menu and Multiplayer each build a GUI root with its own camera, the main camera, their
 * panels and controllers, and the links between them. Both also call Customise for the player's
 * materials and the quad picker. Spline is public because Prefabs also gives every level a
 * CameraSpline through it.
 */
using System.Linq;
using FOG;
using UnityEngine;
using static Build;

/// <summary>The three scenes, built in code: 0 loading screen, 1 menu and single player, 2 multiplayer.</summary>
static class Scenes
{
    public static void Register()
    {
        // These indices are the numbers that Application.LoadLevel and the load command use.
        Engine.Scenes[0] = Loading;
        Engine.Scenes[1] = Menu;
        Engine.Scenes[2] = Multiplayer;
    }

    static void Loading()
    {
        // This Main Camera has only an AudioListener and no Camera component.
        Obj("Main Camera", null, 0, 0, "MainCamera").AddComponent<AudioListener>();
        LoadingControler loading = Add<LoadingControler>("Loading");
        // The label is a child of the Loading object.
        loading.LoadingText = Label("LoadingLabel", loading.gameObject, "Loading");
        loading.loadingText1 = "Loading.";
        loading.loadingText2 = "Loading..";
        loading.loadingText3 = "Loading...";
        loading.loadingText4 = "Loading....";
        loading.loadingText5 = "Almost there";
        TipControl tips = Add<TipControl>("Tips");
        tips.Text = Label("TipLabel", tips.gameObject);
        // There are four tips, kept as plain strings on TipControl.
        tips.LoadingText = new[] { "Tip: lean back to pull a wheelie", "Tip: checkpoints keep your time", "Tip: two stars hide in every level", "Tip: beat the gold time for a trophy" };
    }

    static void MainCamera()
    {
        // The main camera sits at (0, 3), tagged MainCamera, with a CameraController. Menu and
        // Multiplayer both build it the same way.
        GameObject cam = Obj("Main Camera", null, 0, 3, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraController>();
    }

    /// <summary>The player's materials and the quad colour picker, in both the menu and the multiplayer scene.</summary>
    static void Customise()
    {
        // The quad textures are in the order green, red, blue, yellow. _quadIconColours below uses
        // the same order, and index 0 is the default for the vehicle and details materials.
        Texture[] quads = new[] { Art("SportGreen"), Art("FlameRed"), Art("OceanBlue"), Art("SunYellow") };
        MaterlialManager manager = Add<MaterlialManager>("MaterlialManager");
        manager._quadTextures = quads;
        // Every array in PlayerMats holds one material, and the boots start with BootsBlack.
        manager._playerMats = new PlayerMats
        {
            _boots = new Material("Boots") { mainTexture = Art("BootsBlack") },
            _gloves = new Material("Gloves"), _pads = new Material("Pads"), _head = new Material("Head"), _helmet = new Material("Helmet"),
            _vehicle = new[] { new Material("Vehicle") { mainTexture = quads[0] } },
            _body = new[] { new Material("Body") },
            _details = new[] { new Material("Details") { mainTexture = quads[0] } }
        };
        QuadColourSelect select = Add<QuadColourSelect>("QuadColourSelect");
        // Each quad texture gets its own material, for example Quad FlameRed.
        select.QuadMats = quads.Select(t => new Material("Quad " + t.name) { mainTexture = t }).ToArray();
        // Art makes a new Texture on each call, so this BootsBlack is a different object from the
        // one on _boots, with the same name.
        select.BootTextrues = new[] { Art("BootsBlack"), Art("BootsBrown"), Art("BootsWhite") };
        select.Quad = Add<MeshRenderer>("MenuQuad", select.gameObject);
        select.Handel = Add<MeshRenderer>("MenuHandlebars", select.gameObject);
        select._quadIconColours = new[] { new Color(0, 1, 0), new Color(1, 0, 0), new Color(0, 0, 1), new Color(1, 1, 0) };
        // MenuRider is a child of QuadColourSelect with the single clip animations.
        select.RiderAni = Anim(Obj("MenuRider", select.gameObject), "animations");
        // The picker holds the same MaterlialManager built above in this scene.
        select.Mang = manager;
        select.boots = Add<SkinnedMeshRenderer>("MenuBoots", select.gameObject);
        select.boots.sharedMaterial = new Material("MenuBoots");
    }

    static void Menu()
    {
        GameObject gui = Obj("GUI");
        // The GUI root holds its own camera, and every Panel below hangs under it.
        Obj("Camera", gui).AddComponent<Camera>();
        MainCamera();

        MenuManager menu = Add<MenuManager>("MenuManager");
        // Both sounds are children of MenuManager, and PlayCheckpoint and PlayStar play them.
        menu._CheckpointSound = Sound("CheckpointSound", menu.gameObject);
        menu._StarSound = Sound("StarSound", menu.gameObject);

        Timeholder times = Add<Timeholder>("Timeholder");
        times.Times = new[]
        {
            new ZoneTime { ZoneName = "Forest", Times = Enumerable.Range(1, 20).Select(i => new levelTime { time3star = 25 + 5 * i, time2star = 35 + 5 * i, time1star = 50 + 5 * i }).ToArray() }
        };
        Customise();

        GameObject levelSelect = Panel("LevelSelect", gui);
        menu._PlayButton = Add<page.lum.PlayButton>("PlayButton", levelSelect);
        GameObject levels = Obj("Levels", levelSelect);
        // Levels is the object PausePressed switches back on when leaving a ride.
        menu._LevelSelect = levels;
        for (int i = 1; i <= 20; i++)
        {
            LevelButtonScript button = Add<LevelButtonScript>("Level" + i, levels);
            GameObject b = button.gameObject;
            // Buttons Level1 to Level20 carry their level number.
            button.LevelName = i;
            button.Lock = Obj("Lock", b);
            button.Label = Label("Label", b).gameObject;
            // The labels are in the order gold, silver, bronze, then the record.
            button._Times = new[] { Label("GoldTime", b), Label("SilverTime", b), Label("BronzeTime", b), Label("Record", b) };
            button._Stars = new[] { Obj("Star1", b), Obj("Star2", b) };
            button.ColectedTrophy = Add<UISprite>("Trophy", b);
            button.BronzeIcon = Add<UISprite>("BronzeIcon", b);
            button.SilverIcon = Add<UISprite>("SilverIcon", b);
            button.GoldIcon = Add<UISprite>("GoldIcon", b);
        }

        // InGameGUI starts hidden. MenuManager.Load shows it and Finished hides it again.
        GameObject inGame = Panel("InGameGUI", gui, false);
        menu._InGameGUI = inGame;
        menu._CheckpointAIcon = Add<UISprite>("CheckpointAIcon", inGame);
        menu._CheckpointBIcon = Add<UISprite>("CheckpointBIcon", inGame);
        menu._CheckpointCIcon = Add<UISprite>("CheckpointCIcon", inGame);
        // The crash screen starts hidden, and Crashed shows it.
        menu._CrashScreen = Panel("CrashScreen", gui, false);
        Add<LevelSelectButtonPress>("LevelSelectButtonPress");

        // The win screen starts active. Each level load calls ResetScreen on it.
        GameObject win = Panel("WinScreen", gui);
        WinScreen winScreen = win.AddComponent<WinScreen>();
        menu._WinScreen = winScreen;
        winScreen.TrophyScreen = Tween<TweenPosition>("TrophyScreen", win);
        winScreen.ButtonScreen = Tween<TweenPosition>("ButtonScreen", win);
        winScreen.Title = Tween<TweenPosition>("Title", win);
        winScreen.ias = Tween<TweenPosition>("ias", win);
        winScreen.Begin = Tween<TweenScale>("Begin", win);
        // The Begin tween scales up from zero.
        winScreen.Begin.from = Vector3.zero;
        winScreen.ColectedTrophy = Add<UISprite>("ColectedTrophy", win);
        winScreen.Times = new[] { Label("WinGoldTime", win), Label("WinSilverTime", win), Label("WinBronzeTime", win), Label("WinPlayerTime", win) };
        foreach (string medal in new[] { "Gold", "Silver", "Bronze" })
        {
            TweenColor icon = Tween<TweenColor>(medal + "Icon", win);
            icon.gameObject.AddComponent<UISprite>();
            TweenColor label = Tween<TweenColor>(medal + "Label", win);
            label.gameObject.AddComponent<UILabel>();
            // These write private WinScreen fields named like GoldTweenIcon and GoldTweenLabel, so
            // each medal's field names must exist there or Set throws.
            Set(winScreen, medal + "TweenIcon", icon);
            Set(winScreen, medal + "TweenLabel", label);
        }
        nextlevelbutton next = Add<nextlevelbutton>("NextLevelButton", win);
        next.Text = Label("NextLevelText", next.gameObject, "Next Level");
        next.Button = Add<UISprite>("NextLevelSprite", next.gameObject);
        // Finished calls Check on this button after saving progress.
        menu._NextLevelButton = next;

        GameObject quality = Panel("Quality", gui);
        QualityToggle toggle = quality.AddComponent<QualityToggle>();
        toggle.Info = Label("QualityInfo", quality);
        toggle.QualityDown = Add<UISprite>("QualityDown", quality);
        // The toggle gets an info label and two sprites for lowering and raising quality.
        toggle.QualityUp = Add<UISprite>("QualityUp", quality);

        GameObject coins = Panel("Coins", gui);
        // The coins panel shows its value through this one label.
        coins.AddComponent<ShowValue>().Output = Label("CoinsLabel", coins);

        GameObject confirm = Panel("Confirmation", gui);
        ConfirmationHandel dialog = confirm.AddComponent<ConfirmationHandel>();
        dialog.ConfirmationMsg = Label("ConfirmationMsg", confirm);
        dialog.YesButton = Add<UIButton>("YesButton", confirm);
        dialog.NoButton = Add<UIButton>("NoButton", confirm);
        // The dialog's answers call the toggle's methods by name: Yes calls IncreaseQuality and No
        // calls DecreaseQuality.
        dialog.YesMethod = new EventDelegate(toggle, "IncreaseQuality");
        dialog.NoMethod = new EventDelegate(toggle, "DecreaseQuality");

        MenuCameraControl menuCamera = Add<MenuCameraControl>("MenuCamera");
        menuCamera.MenuBike = Obj("MenuBike", null, 20, 0).transform;
        // The menu camera follows MenuBike, placed at x 20 at the scene root.
        menuCamera.target = menuCamera.MenuBike;
        // MenuSpline is separate from each level's CameraSpline and sits at the scene root.
        menuCamera._CameraSpline = Spline("MenuSpline", null);

        BrandingBar bar = Add<BrandingBar>("BrandingBar");
        // BrandingBar's settings are private fields, so they are written through Set by name.
        Set(bar, "apiMode", APIMode.Debug);
        Set(bar, "uniqueGameId", "trials-quad");
        Set(bar, "showAndroid", true);
        Set(bar, "showWindows", true);
        Set(bar, "googleMoreGames", "http://example.com/android");
        Set(bar, "windowsMoreGames", "http://example.com/windows");

        WebLocationChecker checker = Add<WebLocationChecker>("WebLocationChecker");
        // The checker gets the allowed domains and the address to redirect to.
        checker.domainMustContain = new[] { "example.com", "example.org" };
        checker.redirectURL = "http://example.com/play";
    }

    public static Spline Spline(string name, GameObject parent)
    {
        GameObject s = Obj(name, parent);
        // Four nodes sit at x 0, 50, 100 and 150, y 3, which spans a level from StartPosition to
        // Finish. They exist before the Spline component is added.
        for (int i = 0; i < 4; i++) Obj("Node" + i, s, 50 * i, 3);
        return s.AddComponent<Spline>();
    }

    static void Multiplayer()
    {
        GameObject gui = Obj("GUI");
        Obj("Camera", gui).AddComponent<Camera>();
        MainCamera();

        // Lobby, RaceButtons, Tracker and RaceComplete start hidden. The menu, Customize,
        // LobbyBackground and Labels panels start shown.
        GameObject lobbyPanel = Panel("Lobby", gui, false);
        GameObject menuPanel = Panel("MultiplayerMenu", gui);
        GameObject inGame = Panel("RaceButtons", gui, false);
        GameObject tracker = Panel("Tracker", gui, false);
        GameObject customize = Panel("Customize", gui);
        GameObject complete = Panel("RaceComplete", gui, false);
        GameObject background = Panel("LobbyBackground", gui);
        GameObject labels = Panel("Labels", gui);

        GameObject controller = Obj("MultiplayerGameController");
        PhotonView view = controller.AddComponent<PhotonView>();
        MultiplayerGameController game = controller.AddComponent<MultiplayerGameController>();
        // The controller's PhotonView sits on the same object.
        game._View = view;
        // All five status and countdown labels hang under the Labels panel.
        game.ConectionStatus = Label("ConectionStatus", labels);
        game.CountDownLable = Label("CountDownLable", labels);
        game.LobbyCountDownLable = Label("LobbyCountDownLable", labels);
        game.GameTimeLable = Label("GameTimeLable", labels);
        game.GameCountDownLable = Label("GameCountDownLable", labels);
        game.inGameUI = inGame;
        game.trackerUI = tracker;
        game.menuUI = menuPanel;
        game.roomUI = lobbyPanel;
        game.customizeUI = customize;
        game.raceCompleate = complete;
        game.LobbybackGround = background;
        game._play = Obj("Play", menuPanel);
        // Play starts hidden while Connecting is shown, both under the multiplayer menu.
        game._play.SetActive(false);
        game._conecting = Obj("Connecting", menuPanel);
        UIInput nameInput = Add<UIInput>("NameInput", menuPanel);
        // The name entry is stored under Photon Name through NGUI's savedAs.
        nameInput.savedAs = "Photon Name";
        // Quadids is a private field of three entries, each starting at -1.
        Set(game, "Quadids", new[] { -1, -1, -1 });

        // The checkpoint icons sit on the tracker, and the six control buttons on RaceButtons.
        game.Ui = new Sprites
        {
            _CheckpointAIcon = Add<UISprite>("CheckpointAIcon", tracker),
            _CheckpointBIcon = Add<UISprite>("CheckpointBIcon", tracker),
            _CheckpointCIcon = Add<UISprite>("CheckpointCIcon", tracker),
            _LeftButton = Add<UISprite>("LeftButton", inGame),
            _RightButton = Add<UISprite>("RightButton", inGame),
            _UpButton = Add<UISprite>("UpButton", inGame),
            _AccButton = Add<UISprite>("AccButton", inGame),
            _BrakeButton = Add<UISprite>("BrakeButton", inGame),
            _ReplayButton = Add<UISprite>("ReplayButton", inGame)
        };
        game._PlayerQuad = Add<UISprite>("PlayerQuad", tracker);
        // The player's marker stays active with a disabled TweenPosition.
        game._PlayerQuad.gameObject.AddComponent<TweenPosition>().enabled = false;
        game.opponentQuads = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            game.opponentQuads[i] = Add<UISprite>("OpponentQuad" + (i + 1), tracker);
            game.opponentQuads[i].gameObject.AddComponent<TweenPosition>().enabled = false;
            // OpponentQuad1 to 3 get the same disabled tween but start inactive.
            game.opponentQuads[i].gameObject.SetActive(false);
        }

        // The lobby controller sits on the Lobby panel itself.
        LobbyControler lobby = lobbyPanel.AddComponent<LobbyControler>();
        game.Lobby = lobby;
        lobby.NameLable = Label("LobbyNameLable", lobbyPanel);
        lobby.TimerLable = Label("LobbyTimerLable", lobbyPanel);
        lobby.NamePlates = new LobbyNameplates[4];
        for (int i = 0; i < 4; i++)
        {
            LobbyNameplates plate = Add<LobbyNameplates>("Nameplate" + (i + 1), lobbyPanel);
            // Nameplate labels are private fields, set by name, and the info label starts as
            // Waiting for player.
            Set(plate, "_playerNameLabel", Label("PlateName" + (i + 1), plate.gameObject));
            Set(plate, "_playerInfo", Label("PlateInfo" + (i + 1), plate.gameObject, "Waiting for player"));
            plate.Icon = Add<UISprite>("PlateIcon" + (i + 1), plate.gameObject);
            lobby.NamePlates[i] = plate;
        }

        MultiplayerWin win = complete.AddComponent<MultiplayerWin>();
        game._winPanel = win;
        // There are four result rows, one per nameplate. Each time label starts as DNF.
        win._pannels = new WinPannel[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject p = Obj("WinPanel" + (i + 1), complete);
            win._pannels[i] = new WinPannel
            {
                _tween = Tween<TweenPosition>("WinPanelTween" + (i + 1), p),
                _playerNameLable = Label("WinName" + (i + 1), p),
                _playerTimeLable = Label("WinTime" + (i + 1), p, "DNF"),
                _playerIcon = Add<UISprite>("WinIcon" + (i + 1), p)
            };
        }
        WinCoinPannle coins = Add<WinCoinPannle>("WinCoins", complete);
        // The coin panel hangs under RaceComplete and is linked to MultiplayerWin as Coins.
        win.Coins = coins;
        coins.Trophy = Add<UISprite>("CoinTrophy", coins.gameObject);
        coins.CoinsWon = Label("CoinsWon", coins.gameObject);
        coins.Discription = Label("CoinDiscription", coins.gameObject);
        coins.Sweepin = Tween<TweenPosition>("CoinSweepin", coins.gameObject);

        // This scene gets its own MaterlialManager and QuadColourSelect from the same builder the
        // menu uses.
        Customise();
    }
}
