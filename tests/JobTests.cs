/*
 * Plays the game's scenes through Program's command parser and screen printout, one fact per
 * feature, and checks the results through PlayerPrefs, GUIText strings and the names Program.Show
 * lists as shown. The constructor resets the static state that carries over between tests, Load
 * loads a scene and steps once as Main does, and the helpers read the printout back. Times in
 * commands become frames of 0.02 s, so wait 3.9 is 195 frames, and a tap spans two frames, Began
 * then Ended.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time; each sets the PlayerPrefs it relies on.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, played through the example's scenes and commands.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so this runs before every test. It resets the
    /// scene table, every saved value and the tilt, which Input would otherwise keep from the last
    /// test. Time.time is not reset and keeps counting across tests.
    /// </summary>
    public JobTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Input.acceleration = new Vector3();
    }

    /// <summary>
    /// One Step after loading runs Start and the first Update, so buttons and texts are in place
    /// before the first command is played.
    /// </summary>
    internal static void Load(string scene)
    {
        Engine.Load(scene);
        Engine.Step();
    }

    internal static void Play(params string[] lines) { foreach (string line in lines) Program.Play(line); }
    internal static string Text(string name) => GameObject.Find(name).GetComponent<GUIText>().text;
    /// <summary>
    /// Takes the part of the printout that starts with shown: and drops that label. What remains
    /// are the names of GUITextures whose left edge is on screen, an x below Screen.width (800).
    /// </summary>
    internal static string[] Shown() => Program.Show().Split(" | ").Single(part => part.StartsWith("shown:")).Split(' ').Skip(1).ToArray();
    internal static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    internal static Car PlayerCar => Player.GetComponent<Car>();

    // Steps until the player's engine is near its limit, then shifts up, until the race is decided.
    internal static void RaceShifting()
    {
        // Capped at 3000 frames, 60 s of game time. The loop only taps GearUp once Race is 1 and
        // the engine pitch tops 0.97, and each tap takes two frames, Began and Ended.
        for (int frame = 0; frame < 3000 && PlayerPrefs.GetInt("Win") + PlayerPrefs.GetInt("Lose") == 0; frame++)
            if (PlayerPrefs.GetInt("Race") == 1 && Player.audio.pitch > 0.97f) Play("tap GearUp");
            else Engine.Step();
    }

    [Fact]
    public void GarageStartGivesCarZeroAndShowsPowerTorqueDynoAndCash()
    {
        Load("Menu");
        Assert.Equal(0, PlayerPrefs.GetInt("Car"));
        Assert.Equal(1, PlayerPrefs.GetInt("M3"));
        Assert.Equal("Power : 200Hp", Text("HP"));
        Assert.Equal("Torque : 280Nm", Text("Torque"));
        Assert.Contains("dyno", Shown());
        Assert.Equal(50, GameObject.Find("dyno").GetComponent<GUITexture>().pixelInset.height);
        // With no cash saved, the tuning screen's Money text reads Cash : 0$ once the Nos panel is
        // open.
        Play("tap TuneBut", "tap Nos");
        Assert.Contains("Money: Cash : 0$", Program.Show());
    }

    [Fact]
    public void TuningShowsEachPartsPanelAndAStageBuysThatPart()
    {
        PlayerPrefs.SetInt("Money", 1000);
        Load("Menu");
        Play("tap TuneBut");
        foreach (string part in new[] { "Nos", "Cam", "Block", "Turbo", "Air", "Fuel", "Exhaust" })
        {
            Play("tap " + part);
            // Each part's tap leaves exactly one panel on screen whose name ends in UP, and it is
            // that part's own.
            Assert.Equal(new[] { part + "UP" }, Shown().Where(name => name.EndsWith("UP")));
        }
        Play("tap Turbo", "tap Stage1");
        // 1000 less Turbo Stage1's price of 680 leaves 320. The stage stores 100 under 0Turbo and
        // lifts the shown power from 200Hp to 300Hp.
        Assert.Equal(320, PlayerPrefs.GetInt("Money"));
        Assert.Equal(100, PlayerPrefs.GetInt("0Turbo"));
        Assert.Equal("Power : 300Hp", Text("HP"));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndMenuReturns()
    {
        foreach ((string button, string scene) in new[] { ("RaceBut", "Drag1"), ("ShopBut", "CarShop"), ("PaintBut", "Paint") })
        {
            Load("Menu");
            Play("tap " + button);
            // Application.LoadLevel only queues the scene, and Step loads it at the end of the
            // frame, so the tap's own two frames are enough to change scene.
            Assert.Equal(scene, Engine.Scene);
        }
        Load("Menu");
        // MenuBut on the tuning screen brings back the main buttons without a scene load.
        Play("tap TuneBut", "tap MenuBut");
        Assert.Contains("RaceBut", Shown());
        Assert.DoesNotContain("Tuning", Shown());
    }

    [Fact]
    public void CarShopBrowsesBuysAndDrives()
    {
        PlayerPrefs.SetInt("Money", 30000);
        PlayerPrefs.SetInt("M3", 1);
        Load("CarShop");
        Assert.Equal(("Owned", "Drive!"), (Text("Price"), Text("Buy")));
        Play("tap Next");
        Assert.Equal(("PRICE: 27000$", "BUY!"), (Text("Price"), Text("Buy")));
        Play("tap Buy");
        // Buying the Camaro at 27000 out of 30000 leaves 3000, marks it owned and selects it as
        // car 1.
        Assert.Equal((1, 1, 3000), (PlayerPrefs.GetInt("Car"), PlayerPrefs.GetInt("Camaro"), PlayerPrefs.GetInt("Money")));
        Assert.Equal(("Owned", "Drive!"), (Text("Price"), Text("Buy")));
        // Tapping Buy on an owned car drives it: the game goes back to Menu, where the player car
        // is now a Camaro clone.
        Play("tap Buy");
        Assert.Equal("Menu", Engine.Scene);
        Assert.Equal("Camaro(Clone)", Player.name);
    }

    [Fact]
    public void PaintColoursTheBodyAndTheCarWearsItLater()
    {
        Load("Paint");
        // Each move sends one Moved frame and one Ended frame at that screen point. The expected
        // colour is what the paint scene gives for these two points; it is saved as R, G and B and
        // worn again in Drag1.
        Play("move 400 350", "move 160 240");
        Color body = PlayerCar.BodyColor.color;
        Assert.Equal(0.26f, body.r, 0.01f);
        Assert.Equal(0.5f, body.g, 0.01f);
        Assert.Equal(0.02f, body.b, 0.01f);
        Assert.Equal((body.r, body.g, body.b), (PlayerPrefs.GetFloat("R"), PlayerPrefs.GetFloat("G"), PlayerPrefs.GetFloat("B")));
        Load("Drag1");
        Assert.Equal(body, PlayerCar.BodyColor.color);
    }

    [Fact]
    public void RaceCountsDownAndTheWinnerIsPaidBackAtTheMenu()
    {
        Load("Drag1");
        Assert.Equal("M3(Clone)", Player.name);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Bot"));
        // After Load's frame, 195 more frames leave the countdown running. Five more, 4 s in all,
        // start the race.
        Play("wait 3.9");
        Assert.Equal(0, PlayerPrefs.GetInt("Race"));
        Play("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Race"));
        RaceShifting();
        Assert.Equal(1, PlayerPrefs.GetInt("Win"));
        Assert.Contains("Win", Shown());
        // The win shows +150$. 150 frames later (wait 3) the game is back at Menu, with the 150
        // added to the empty purse.
        Assert.Equal("+150$", Text("FinishText"));
        Play("wait 3");
        Assert.Equal("Menu", Engine.Scene);
        Assert.Equal(150, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void DrivingRevsShiftsSteersShowsSpeedAndLeaves()
    {
        Load("Drag1");
        // hold 0.5 is 26 frames: Began, 24 Stationary, then Ended.
        Play("hold Gas 0.5");
        Assert.True(Player.audio.pitch > 0.5f);
        // wait 4 lets the countdown end before shifting. Up, up, down from first gear leaves
        // second.
        Play("wait 4", "tap GearUp", "tap GearUp", "tap GearDown");
        Assert.Equal(2, PlayerCar.CurrentGear);
        Play("tilt 0.5", "wait 1");
        // A tilt of 0.5 is expected to steer the front-left wheel by 27.5 degrees.
        Assert.Equal(27.5f, PlayerCar.FL.steerAngle, 0.1f);
        Assert.Matches(@"^[1-9]\d* km/h$", GameObject.Find("Speedometer").GetComponent<TextMesh>().text);
        Play("tap Menu");
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void BotTakesARandomColourItsOwnGearsAndShiftsByItself()
    {
        Load("Drag1");
        Bot bot = GameObject.FindGameObjectWithTag("Bot").GetComponent<Bot>();
        Color first = bot.BodyColor.color;
        // The six values from 60 to 210 in steps of 30 are the gears the bot is expected not to
        // keep.
        Assert.NotEqual(new[] { 60, 90, 120, 150, 180, 210 }, new[] { bot.Gear1, bot.Gear2, bot.Gear3, bot.Gear4, bot.Gear5, bot.Gear6 });
        int top = 1;
        // 2500 frames is 50 s of game time, long enough for the bot to reach third gear or higher.
        for (int frame = 0; frame < 2500; frame++) { Engine.Step(); top = Math.Max(top, bot.CurrentGear); }
        Assert.True(top >= 3);
        // Ending the race by hand should let the bot fall back below its top gear within a second.
        PlayerPrefs.SetInt("Race", 0);
        Play("wait 1");
        Assert.True(bot.CurrentGear < top);
        Load("Drag1");
        Assert.NotEqual(first, GameObject.FindGameObjectWithTag("Bot").GetComponent<Bot>().BodyColor.color);
    }

    [Fact]
    public void TachometerNeedleFollowsPitchAndShiftLightsComeOnNearTheLimit()
    {
        Load("Drag1");
        Play("hold Gas 1");
        // hold 1 is 51 frames of throttle, which should put the needle at 276 degrees and turn on
        // the three shift lights. A second with no touch then turns the lights off.
        Assert.Equal(276, GameObject.Find("Pointer").transform.eulerAngles.z, 0.5f);
        Assert.Equal(new[] { "Light1", "Light2", "Light3" }, Shown().Where(name => name.StartsWith("Light")));
        Play("wait 1");
        Assert.DoesNotContain(Shown(), name => name.StartsWith("Light"));
    }

    [Fact]
    public void ChaseCameraFollowsThePivotAndNitroSwitchesTheEffects()
    {
        // A saved 0Nos makes the NOS button appear. wait 4.5 carries past the 4 s countdown, so
        // the camera has settled behind the car.
        PlayerPrefs.SetInt("0Nos", 50);
        Load("Drag1");
        Play("wait 4.5");
        Transform camera = GameObject.Find("Camera").transform;
        Assert.True(Vector3.Distance(camera.position, GameObject.FindGameObjectWithTag("Pivot").transform.position) < 0.5f);
        Play("tap NOS");
        Assert.EndsWith("nitro effect on", Program.Show());
        // Nitro sets the vignetting to -20, and its end, within 2 s, sets it back to -7.
        Assert.Equal(-20, camera.GetComponent<Vignetting>().intensity);
        Play("wait 2");
        Assert.EndsWith("nitro effect off", Program.Show());
        Assert.Equal(-7, camera.GetComponent<Vignetting>().intensity);
    }

    [Fact]
    public void ShadowFollowsThePlayersCar()
    {
        Load("Drag1");
        Play("wait 6");
        Vector3 shadow = GameObject.Find("Shadow").transform.position, car = Player.transform.position;
        // After 6 s the car has moved toward -z. The shadow matches its x and z exactly, and its
        // height is left free.
        Assert.True(car.z < -1);
        Assert.Equal((car.x, car.z), (shadow.x, shadow.z));
    }
}
