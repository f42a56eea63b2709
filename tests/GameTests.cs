// Plays the game through the scenes that the start builds, on the engine stand-in's frames.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The engine and the game's globals are static: each test starts the game afresh.
    public GameTests()
    {
        // Sets every public field of Globals back to 0, except NextMarker, which starts at 1. The
        // Escape test expects this same (1, 0, 0) state for NextMarker, Lap and WrongWay after a
        // reset.
        foreach (var f in typeof(Globals).GetFields()) f.SetValue(null, f.Name == "NextMarker" ? 1 : 0);
    }

    static void Load(int scene, params (string key, int value)[] prefs)
    {
        // Prefs are written after Scenes.Start but before the first Host.Frame, so whatever the
        // scene reads on that first frame already sees them. Scene 0 shows the menu, 1 holds the
        // run and 2 holds the shop items.
        Scenes.Start(scene);
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Host.Frame();
    }

    /// <summary>
    /// First(...) throws when no object has the name, so a missing object fails the test at the
    /// lookup. Text and Shown fail the same way.
    /// </summary>
    static GameObject Obj(string name) => Host.Objects.First(g => g.name == name);
    static string Text(string name) => Obj(name).GetComponent<Text>().text;
    /// <summary>
    /// activeInHierarchy is false when the object or any of its parents is inactive.
    /// </summary>
    static bool Shown(string name) => Obj(name).activeInHierarchy;

    static void Frames(int count = 1)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    static void Crash()
    {
        Host.SetAxis("Horizontal", 1);
        // Steering full right makes the car crash. The loop stops on the first frame GameOver
        // turns non-zero, so callers carry on from the crash frame. The 600-frame cap turns a car
        // that never crashes into an assertion failure instead of a hang.
        for (int i = 0; i < 600 && Globals.GameOver == 0; i++) Host.Frame();
        Assert.Equal(1, Globals.GameOver);
    }

    [Fact]
    public void MenuShowsBestResetsTheRunAndPlays()
    {
        // All three are set to 1 first, so the sum of 0 below proves that loading the menu zeroes
        // them.
        Globals.SpawnNew = Globals.GameOver = Globals.Score = 1;
        Load(0, ("BestScore", 7));
        Assert.Equal("Best Score: 7", Text("BestScore"));
        Assert.Equal(0, Globals.SpawnNew + Globals.GameOver + Globals.Score);
        Assert.True(Host.Click("Play"));
        Frames();
        Assert.Equal("ConeRace", Host.Scene);
    }

    [Fact]
    public void RunScoresEachWhole25UnitsAndShowsSavedCoins()
    {
        Load(1, ("Coins", 12));
        // The run plays at timeScale 1.3, not 1.
        Assert.Equal(1.3f, Time.timeScale);
        // Off the track and 130 units straight from the start point.
        Obj("Car").transform.position = Obj("StartPoint").transform.position + new Vector3(0, 0, -130);
        // Zero velocity keeps the car in place for the next two frames. The score counts whole
        // 25-unit steps: 130 / 25 = 5.2, which shows as "5".
        Obj("Car").GetComponent<Rigidbody>().velocity = Vector3.zero;
        Frames(2);
        Assert.Equal("5", Text("Score"));
        Assert.Equal("12", Text("Coins"));
    }

    [Fact]
    public void CoinPickupLeavesAParticleAndCounts()
    {
        Load(1, ("Coins", 3));
        var coin = Obj("Coin");
        var at = coin.transform.position;
        // Thirty frames are enough for the car to reach the coin. Picking it up removes that
        // object and raises the count from 3 to 4.
        Frames(30);
        Assert.DoesNotContain(coin, Host.Objects);
        Assert.Equal("4", Text("Coins"));
        var spark = Obj("CoinParticle");
        Assert.Equal(at, spark.transform.position);
        // Obj now finds another object named Coin, so this checks that a remaining coin has turned
        // away from the identity rotation.
        Assert.NotEqual(Quaternion.identity, Obj("Coin").transform.rotation);
        Frames(60);
        Assert.DoesNotContain(spark, Host.Objects);
    }

    [Fact]
    public void TreeCrashLaunchesTheDummyThenGameOverThenMenu()
    {
        Load(1, ("BestScore", 1), ("Coins", 10));
        Frames(60);
        // The interstitial count is read before the crash. With AdCounter at 0, this first crash
        // must leave it unchanged.
        int ads = AdmobAd.Instance().interstitialsLoaded;
        Crash();
        Assert.True(Shown("CrashCam"));
        Assert.DoesNotContain(Host.Objects, g => g.name == "NormalCam");
        Assert.False(Obj("Car").GetComponent<RCCCarControllerV2>().engineRunning);
        Assert.False(Shown("HippyDriver"));
        Assert.Equal(Obj("SpawnPoint").transform.position, Obj("HippyCrashDummy").transform.position);
        Frames(2);
        // Two frames after the crash, the timeScale drops from 1.3 to 0.8.
        Assert.Equal(0.8f, Time.timeScale);
        Assert.False(Shown("Controls") || Shown("PausePanel"));
        // Legs lie 0.1 from the explode point: power 20 × the car's z speed, less 0.1 of radius 2.
        float speed = -(Scenes.Section * (Scenes.Speed / Scenes.Section.magnitude)).z;
        Assert.Equal(20 * speed * 0.95f, Obj("Legs").GetComponent<Rigidbody>().velocity.magnitude, 1);
        Assert.False(Shown("GameOverPanel"));
        // The game over panel stays hidden at first and appears within the next 45 frames.
        Frames(45);
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal("Score: " + Globals.Score, Text("FinalScore"));
        // The panel shows the best from before the run (1), while the saved BestScore already
        // holds this run's score.
        Assert.Equal("Best: 1", Text("Best"));
        Assert.Equal(Globals.Score, PlayerPrefs.GetInt("BestScore"));
        int coins = Obj("GameManager").GetComponent<FailyManager>().coins;
        // Coins picked up during the run push the total past the 10 it started with, and that
        // total is saved.
        Assert.True(coins > 10);
        Assert.Equal(coins, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(ads, AdmobAd.Instance().interstitialsLoaded);
        // After 150 more frames the game returns to the menu by itself.
        Frames(150);
        Assert.Equal("Menu", Host.Scene);
    }

    [Fact]
    public void ArmsFollowKeyboardAndTouchButtons()
    {
        Load(1);
        var arms = Obj("HippyDriver").GetComponent<Animator>();
        // The keyboard axis drives the Left bool, and setting the axis back to 0 clears it. The
        // touch button drives Right in the same way.
        Host.SetAxis("Horizontal", -1);
        Frames();
        Assert.True(arms.GetBool("Left"));
        Host.SetAxis("Horizontal", 0);
        Frames();
        Assert.False(arms.GetBool("Left"));
        // Hold answers true when it finds the named button.
        Assert.True(Scenes.Hold("Right", true));
        Frames();
        Assert.True(arms.GetBool("Right"));
        Scenes.Hold("Right", false);
        Frames();
        Assert.False(arms.GetBool("Right"));
    }

    [Fact]
    public void PausePanelAppearsAt5_3sAndPauseStopsTimeAndSound()
    {
        Load(1);
        // At timeScale 1.3, 4 s of Run is 5.2 s of game time, so the panel is still hidden. After
        // another 0.1 s (5.33 s) the Pause button responds.
        Host.Run(4f);
        Assert.False(Shown("PausePanel"));
        Host.Run(0.1f);
        Assert.True(Host.Click("Pause"));
        // Pausing sets both the timeScale and the volume to 0, checked here as a single sum.
        Assert.Equal(0f, Time.timeScale + AudioListener.volume);
        var at = Obj("Car").transform.position;
        Frames();
        // With the timeScale at 0, the car does not move across a frame.
        Assert.Equal(at, Obj("Car").transform.position);
        Host.Click("Resume");
        Assert.Equal((1.3f, 1f), (Time.timeScale, AudioListener.volume));
    }

    [Fact]
    public void CameraButtonsSwitchViews()
    {
        Load(1);
        Assert.False(Shown("InsideCam"));
        Host.Click("CameraSwitch");
        // CameraSwitch toggles whole objects active. CamButton below only toggles the Camera
        // components and leaves the objects active.
        Assert.True(Shown("InsideCam") && !Shown("NormalCam"));
        Host.Click("CameraSwitch");
        Assert.True(!Shown("InsideCam") && Shown("NormalCam"));
        Host.Click("CamButton");
        Assert.True(Obj("BumperCam").GetComponent<Camera>().enabled && !Obj("NormalCam").GetComponent<Camera>().enabled);
        Host.Click("CamButton");
        Assert.True(!Obj("BumperCam").GetComponent<Camera>().enabled && Obj("NormalCam").GetComponent<Camera>().enabled);
    }

    [Fact]
    public void ShopFromThePausedRunRestoresTimeAndSound()
    {
        Load(1);
        Host.Run(4.2f);
        Host.Click("Pause");
        Assert.True(Host.Click("Shop"));
        // This checks only that timeScale plus volume sums to 2. Resume, by contrast, restores 1.3
        // and 1.
        Assert.Equal(2f, Time.timeScale + AudioListener.volume);
        Frames();
        Assert.Equal("Shop", Host.Scene);
    }

    [Fact]
    public void SpawnCheckerAddsTheNextSectionAndMovesTheSpawner()
    {
        Load(1);
        Host.Run(5f);
        // The new section is the only root object whose name starts with "Section" and is not
        // exactly "Section". It lands at one Section offset, and the Spawner moves on to twice
        // that offset.
        var added = Host.Objects.Single(g => g.name.StartsWith("Section") && g.name != "Section" && g.transform.parent == null);
        Assert.Equal(Scenes.Section, added.transform.position);
        Assert.Equal(Scenes.Section * 2, Obj("Spawner").transform.position);
    }

    [Fact]
    public void CarStartsTheTrainAcrossTheTrack()
    {
        Load(1);
        var train = Obj("Train").transform;
        float x = train.position.x;
        Host.Run(6f);
        // The train still stands after 6 s and has moved along x by 7 s.
        Assert.Equal(x, train.position.x);
        Host.Run(1f);
        Assert.True(train.position.x > x);
    }

    [Theory]
    [InlineData("Car")]
    [InlineData("Char")]
    public void ShopLocksBuysOnceAndSelects(string kind)
    {
        // The player starts with 350 coins. Item 4 cannot be clicked, while item 3 costs 300,
        // leaving 50. Buying it plays the shop's sound, saves it as owned and hides its price.
        Load(2, ("Coins", 350));
        Assert.Equal("350", Text(kind + "Coins"));
        Assert.False(Host.Click(kind + "4"));
        Assert.True(Host.Click(kind + "3"));
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.True(Obj(kind == "Car" ? "CarShop" : "CharacterShop").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt(kind + "3Owned"));
        Assert.False(Shown(kind + "Price3"));
        Frames();
        // After a frame, the sprites mark item 3 as selected and item 1 as selectable.
        Assert.Equal("Selected" + kind, Obj(kind + "3").GetComponent<Image>().sprite.name);
        Assert.Equal("Select" + kind, Obj(kind + "1").GetComponent<Image>().sprite.name);
        // Item 2 is not owned, and with only 50 coins left its click answers false.
        Assert.False(Host.Click(kind + "2"));
        Host.Click(kind + "1");
        Assert.Equal(1, PlayerPrefs.GetInt(kind + "Selected"));
        // Item 3 is owned now, so selecting it again costs nothing.
        Assert.True(Host.Click(kind + "3"));
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(3, PlayerPrefs.GetInt(kind + "Selected"));
        Host.Click("Home");
        Frames();
        Assert.Equal("Menu", Host.Scene);
    }

    [Fact]
    public void CoinStoreShowsPricesAndAnswersUnpaid()
    {
        Load(2, ("Coins", 5));
        Frames();
        // The price label shows this text, and buying a pack without payment still answers true
        // but leaves the balance at 5.
        Assert.Equal("price of coins100", Text("Price coins100"));
        Assert.True(Host.Click("Get5000Coins"));
        Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
    }

    [Theory]
    [InlineData("Get100Coins", 100)]
    [InlineData("Get500Coins", 500)]
    [InlineData("Get1000Coins", 1000)]
    [InlineData("Get2500Coins", 2500)]
    [InlineData("Get5000Coins", 5000)]
    public void CoinPackPaidForAddsItsAmountOnce(string pack, int coins)
    {
        Load(2);
        // After LetPay, each pack is clicked twice, but the balance ends at exactly one pack's
        // amount, so the second click adds nothing. This depends on Coins starting at 0.
        StoreStandIn.LetPay();
        Host.Click(pack);
        Host.Click(pack);
        Assert.Equal(coins, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void FreeCoinsPanelOpensAndCloses()
    {
        Load(2);
        Host.Click("OpenFreeCoins");
        Assert.True(Shown("FreeCoinsPanel"));
        Host.Click("CloseFreeCoins");
        Assert.False(Shown("FreeCoinsPanel"));
    }

    [Fact]
    public void CashShowsTheCoinBalance()
    {
        Load(2, ("Coins", 42));
        // The label shows "= $" followed by the coin balance.
        Assert.Equal("= $42", Text("CashMoney"));
    }

    [Fact]
    public void EscapeResetsTheRaceAndReloadsTheRun()
    {
        Load(1);
        // These are set to 4 so that the reset to (1, 0, 0) is visible.
        Globals.NextMarker = Globals.Lap = Globals.WrongWay = 4;
        var panel = Obj("LoadingPanel");
        Host.Press(KeyCode.Escape);
        Frames();
        Assert.True(panel.activeSelf);
        Assert.Equal((1, 0, 0), (Globals.NextMarker, Globals.Lap, Globals.WrongWay));
        Frames();
        Assert.Equal("ConeRace", Host.Scene);
        // A different LoadingPanel object proves the scene was loaded again rather than kept.
        Assert.NotSame(panel, Obj("LoadingPanel"));
    }

    [Fact]
    public void TreeHitSpawnsTheHippyAtTheCarOnce()
    {
        Load(1);
        Crash();
        // The Hippy appears at the car's position.
        Assert.Equal(Obj("Car").transform.position, Obj("Hippy").transform.position);
        // A second tree hit runs neither crash again.
        Obj("Car").transform.position = Host.Objects.Last(g => g.CompareTag("Tree")).transform.position;
        // After moving onto the last tree, there is still exactly one Hippy and one GAMEOVER log
        // line.
        Frames();
        Assert.Single(Host.Objects, g => g.name == "Hippy");
        Assert.Single(Host.Log, l => l == "GAMEOVER");
    }

    [Fact]
    public void LowerScoreKeepsTheBestAndTheSecondCrashLoadsAnAd()
    {
        Load(1, ("BestScore", 100));
        // With AdCounter at 1, this crash counts as the second one. It loads one interstitial and
        // sets the counter back to 0.
        Globals.AdCounter = 1;
        int ads = AdmobAd.Instance().interstitialsLoaded;
        Crash();
        Frames(50);
        // A run scoring less than 100 leaves both the shown and the saved best at 100.
        Assert.Equal("Best: 100", Text("Best"));
        Assert.Equal(100, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(ads + 1, AdmobAd.Instance().interstitialsLoaded);
        Assert.Equal(0, Globals.AdCounter);
    }

    [Fact]
    public void SpawnerAddsAtMostOneSectionPer0_3s()
    {
        Load(1);
        Globals.SpawnNew = 1;
        Frames();
        // A second request comes within the 0.3 s window. The Spawner moving from one Section to
        // only two Sections shows that a single section was added. Fifteen frames later the
        // pending flag has cleared.
        Globals.SpawnNew = 1;
        Frames(5);
        Assert.Equal(Scenes.Section * 2, Obj("Spawner").transform.position);
        Frames(15);
        Assert.Equal(0, Globals.SpawnNew);
    }

    [Theory]
    [InlineData("forward", "Left", 1, 0)]
    [InlineData("forward", "Right", -1, 0)]
    [InlineData("up", "Right", 0, -1)]
    public void TrainOnWakeMovesAlongItsAxis(string where, string direction, int x, int y)
    {
        Load(1);
        var train = Obj("Train").GetComponent<MoveTrain>();
        (train.Where, train.Direction, train.startOnWake) = (where, direction, true);
        var at = train.transform.position;
        Frames();
        var moved = train.transform.position - at;
        // Rounding to 3 places turns tiny drift on the other axis into 0 before taking the sign.
        // Forward-Left moves +x, forward-Right moves -x, and up-Right moves -y.
        Assert.Equal((x, y), (System.Math.Sign(System.MathF.Round(moved.x, 3)), System.Math.Sign(System.MathF.Round(moved.y, 3))));
    }
}
