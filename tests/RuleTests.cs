/*
 * Checks edge cases of the same game through JobTests' helpers, imported statically: purchases
 * just short of a price, the bot chosen for each player car, a finish crossed by both sides, the
 * bot's shift points and a one-shot NOS. Each test sets the saved values it needs after the
 * constructor clears them, and some move cars by writing their positions or velocities directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

// The rules under those: stage prices, the shop, the bot's class, the finish, the bot's gearbox, NOS.
public class RuleTests
{
    public RuleTests()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void AStageTheCashCannotPayChangesNothing()
    {
        // 2499 falls short of Turbo Stage3, so the cash, the saved stage and the shown power all
        // stay as they were.
        PlayerPrefs.SetInt("Money", 2499);
        Load("Menu");
        Play("tap TuneBut", "tap Turbo", "tap Stage3");
        Assert.Equal((2499, 0), (PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("0Turbo")));
        Assert.Equal("Power : 200Hp", Text("HP"));
    }

    [Fact]
    public void ShopRefusesWhatTheCashCannotBuyAndLetsAnOwnedCarBeDriven()
    {
        PlayerPrefs.SetInt("Money", 26999);
        PlayerPrefs.SetInt("M3", 1);
        // Car 2 is saved without being owned, and loading the shop falls back to car 0, the owned
        // M3.
        PlayerPrefs.SetInt("Car", 2);
        Load("CarShop");
        Assert.Equal(("Owned", "Drive!"), (Text("Price"), Text("Buy")));
        Assert.Equal(0, PlayerPrefs.GetInt("Car"));
        Play("tap Next");
        // 26999 is one below the Camaro's 27000, so Buy is refused and the shop stays open.
        Assert.Equal("Not enough cash!", Text("Buy"));
        Play("tap Buy");
        Assert.Equal((0, 0, 26999), (PlayerPrefs.GetInt("Car"), PlayerPrefs.GetInt("Camaro"), PlayerPrefs.GetInt("Money")));
        Assert.Equal("CarShop", Engine.Scene);
        // Last steps back to the M3, which is owned, so Buy drives it to Menu.
        Play("tap Last", "tap Buy");
        Assert.Equal("Menu", Engine.Scene);
    }

    [Fact]
    public void BotsClassFollowsThePlayersCar()
    {
        string[] bots = { "BotM3(Clone)", "BotCamaro(Clone)", "BotChallenger(Clone)", "BotGTR(Clone)", "BotLFA(Clone)" };
        // For each player car, the bot indexes seen must be exactly 0 up to classes - 1: car 0
        // meets the first two bots, car 1 three and car 4 four.
        foreach ((int car, int classes) in new[] { (0, 2), (1, 3), (4, 4) })
        {
            PlayerPrefs.SetInt("Car", car);
            // Engine.Load alone, with no Step, is enough, since the bot can already be found by
            // its tag after Awake. The 60 loads make it unlikely that a possible bot never
            // appears. The query is lazy and runs inside Assert.Equal.
            var seen = Enumerable.Range(0, 60).Select(_ =>
            {
                Engine.Load("Drag1");
                return Array.IndexOf(bots, GameObject.FindGameObjectWithTag("Bot").name);
            });
            Assert.Equal(Enumerable.Range(0, classes), seen.Distinct().OrderBy(i => i));
        }
    }

    [Fact]
    public void FinishPaysOnceWhoeverCrossesFirstAndTheOtherSidesCrossingChangesNothing()
    {
        foreach ((string first, string second, string shown) in new[] { ("Bot", "Player", "Lose"), ("Player", "Bot", "Win") })
        {
            PlayerPrefs.SetInt("Car", 2);
            PlayerPrefs.SetInt("Money", 10);
            Load("Drag1");
            // Console output is captured so the test can count the Win! or Lose! line that the
            // finish prints.
            var (console, printed) = (Console.Out, new System.IO.StringWriter());
            Console.SetOut(printed);
            foreach (string tag in new[] { first, second })
            {
                Transform car = GameObject.FindGameObjectWithTag(tag).transform;
                // z = -1001 puts each car past the finish in turn, the first side and then the
                // other, a second apart.
                car.position = new Vector3(car.position.x, car.position.y, -1001);
                Play("wait 1");
            }
            Assert.Equal(shown == "Win" ? (1, 0) : (0, 1), (PlayerPrefs.GetInt("Win"), PlayerPrefs.GetInt("Lose")));
            Assert.Equal(new[] { shown }, Shown().Where(name => name == "Win" || name == "Lose"));
            Play("wait 1.1");
            Console.SetOut(console);
            Assert.Equal(1, printed.ToString().Split(Environment.NewLine).Count(line => line == shown + "!"));
            // Either way, car 2's finish adds 450 to the 10 saved, making 460. It is paid once and
            // is still 460 after 5 more seconds at Menu.
            Assert.Equal(("Menu", 460), (Engine.Scene, PlayerPrefs.GetInt("Money")));
            Play("wait 5");
            Assert.Equal(460, PlayerPrefs.GetInt("Money"));
        }
    }

    [Fact]
    public void BotShiftsUpAtItsLimitAndDownWhenTheRevsFall()
    {
        Load("Drag1");
        PlayerPrefs.SetInt("Race", 1);
        GameObject car = GameObject.FindGameObjectWithTag("Bot");
        Bot bot = car.GetComponent<Bot>();
        // Engine sound is rpm / (gear * 5.4); the wheel's rpm follows the body's speed toward -z.
        float Speed(float engineSound) => engineSound * bot.Gear1 * 5.4f / 60 * 2 * MathF.PI * 0.35f;
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, Speed(-1.95f));
        // wait 0.04 is two frames, enough for the bot's Update to read the wheel rpm that physics
        // has just set.
        Play("wait 0.04");
        Assert.Equal(1, bot.CurrentGear);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, Speed(-2.05f));
        Play("wait 0.04");
        Assert.Equal(2, bot.CurrentGear);
        car.GetComponent<Rigidbody>().velocity = new Vector3();
        // At rest the revs fall, and a second is expected to bring the bot back to first gear.
        Play("wait 1");
        Assert.Equal(1, bot.CurrentGear);
    }

    [Fact]
    public void NosShowsOnlyWhenBoughtBoostsAndBurnsOnce()
    {
        Load("Drag1");
        // With no 0Nos saved the NOS button stays off screen, and with 150 saved it is shown.
        Assert.DoesNotContain("NOS", Shown());
        PlayerPrefs.SetInt("0Nos", 150);
        Load("Drag1");
        Assert.Contains("NOS", Shown());
        Play("wait 4.5", "tap NOS");
        Assert.Equal(1, PlayerPrefs.GetInt("Nitro"));
        float boosted = PlayerCar.RL.motorTorque;
        Play("wait 2");
        Assert.Equal(0, PlayerPrefs.GetInt("Nitro"));
        Assert.True(boosted < PlayerCar.RL.motorTorque - 250);
        // A second tap after the burn leaves Nitro at 0 and the car's Nitro flag off, so the
        // bottle fires only once.
        Play("tap NOS");
        Assert.Equal(0, PlayerPrefs.GetInt("Nitro"));
        Assert.False(PlayerCar.Nitro);
    }
}
