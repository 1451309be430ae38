/*
 * Each builder registered here runs when Engine.Load asks for its scene by name. It creates
 * GameObjects, adds components and fills their public fields, setting some fields by name through
 * reflection. PlayerSpawn is shared by Menu, Paint and Drag1. Car builds a car hierarchy that
 * Prefab takes out of the scene, so the arrays handed to Spawn hold templates that run no frames.
 * Register must run before the first Engine.Load, because Load indexes the scene dictionary by
 * name.
 */
using System.Linq;
using UnityEngine;

// Builds the four scenes in code, as the scenes would hold them; the art is a blank placeholder.
public static class Scenes
{
    /// <summary>
    /// Parallel to Horsepower: index i names the car whose power is Horsepower[i], so GTR at index
    /// 3 gets 420, and its bot gets 420 * 0.7 = 294.
    /// </summary>
    static readonly string[] CarNames = { "M3", "Camaro", "Challenger", "GTR", "LFA" };
    static readonly float[] Horsepower = { 200, 260, 330, 420, 520 };
    /// <summary>
    /// Entry i goes to field Gear(i+1), so Gear1 = 60 and Gear6 = 210.
    /// </summary>
    static readonly int[] Gears = { 60, 90, 120, 150, 180, 210 };

    public static void Register()
    {
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("CarShop", CarShop);
        Engine.AddScene("Paint", Paint);
        Engine.AddScene("Drag1", Drag1);
    }

    static void Menu()
    {
        PlayerSpawn();
        // Inside this class the name Menu means the static method, so the component type needs
        // global::.
        var menu = Make("Garage").AddComponent<global::Menu>();
        menu.HP = Text("HP", 10, 450);
        menu.Torque = Text("Torque", 10, 420);
        menu.Money = Text("Money", 600, 450);
        menu.BuySound = Sound("BuySound");
        menu.ShopBut = Button("ShopBut", 140, 380, 100, 40);
        menu.RaceBut = Button("RaceBut", 260, 380, 100, 40);
        menu.TuneBut = Button("TuneBut", 380, 380, 100, 40);
        menu.PaintBut = Button("PaintBut", 500, 380, 100, 40);
        menu.MenuBut = Button("MenuBut", 20, 380, 100, 40);
        menu.dyno = Button("dyno", 720, 60, 40, 0);
        // The part buttons, upgrade buttons and stage buttons are parented to this panel, so
        // turning it off hides them all, since activeInHierarchy follows the parent.
        menu.Tuning = Button("Tuning", 0, 40, 800, 330);
        Transform panel = menu.Tuning.transform;
        string[] parts = { "Nos", "Cam", "Block", "Turbo", "Air", "Fuel", "Exhaust" };
        for (int i = 0; i < parts.Length; i++)
        {
            // For "Nos" this fills Menu.Nos and Menu.NosUP. Part buttons step down 40 from 330, so
            // Exhaust (i = 6) sits at 90. Every upgrade button shares one rect. A missing field
            // makes GetField return null and SetValue throw.
            typeof(global::Menu).GetField(parts[i]).SetValue(menu, Button(parts[i], 10, 330 - 40 * i, 90, 35, panel));
            typeof(global::Menu).GetField(parts[i] + "UP").SetValue(menu, Button(parts[i] + "UP", 200, 110, 340, 200, panel));
        }
        menu.Stage1 = Button("Stage1", 200, 60, 100, 40, panel);
        menu.Stage2 = Button("Stage2", 320, 60, 100, 40, panel);
        menu.Stage3 = Button("Stage3", 440, 60, 100, 40, panel);
    }

    static void CarShop()
    {
        var shop = Make("CarShop").AddComponent<CarShop1>();
        // The models keep the order of CarNames, so models[3] is the GTR, and each model is tagged
        // Player and kept out of the scene.
        GameObject[] models = CarNames.Select(name => Prefab(Make(name), "Player")).ToArray();
        shop.BmwM3Object = models[0];
        shop.CAMARO = models[1];
        shop.DODGE = models[2];
        shop.NissanGtrObject = models[3];
        shop.LexusLfaObject = models[4];
        shop.Money = Text("Money", 0, 0);
        shop.Price = Text("Price", 0, 0);
        shop.Buy = Text("Buy", 0, 0);
        shop.Last = Button("Last", 0, 0, 150, 150);
        shop.Next = Button("Next", 0, 0, 150, 150);
        shop.BuySound = Sound("BuySound");
    }

    // The camera looks along +x at the hue wheel (y-z plane, radius 0.5) and the value slider beside it.
    static void Paint()
    {
        Material body = PlayerSpawn();
        GameObject camera = Make("Camera", null, -5, 0, 0);
        camera.transform.rotation = Quaternion.Euler(0, 90, 0);
        camera.AddComponent<Camera>().orthographicSize = 1;
        var paint = camera.AddComponent<global::Paint>();
        paint.BodyColor = body;
        // Thin in x and 1 by 1 in y and z, so it covers the wheel's full diameter, from -0.5 to
        // 0.5.
        Make("HUE").AddComponent<BoxCollider>().size = new Vector3(0.1f, 1, 1);
        GameObject wheel = Make("HueWheel");
        wheel.transform.rotation = Quaternion.Euler(0, 0, 90);
        // HueRot is a child of the wheel, so it starts with the wheel's 90° turn about z.
        paint.HueRot = Make("HueRot", wheel.transform).transform;
        paint.HuePos = Make("HuePos").transform;
        // The slider runs along y from -0.5 to 0.5 at z = 1; Value0 and ValuePos mark its two
        // ends.
        Make("VALUE", null, 0, 0, 1).AddComponent<BoxCollider>().size = new Vector3(0.1f, 1, 0.2f);
        paint.Value0 = Make("Value0", null, 0, -0.5f, 1).transform;
        paint.ValuePos = Make("ValuePos", null, 0, 0.5f, 1).transform;
    }

    static void Drag1()
    {
        Material body = PlayerSpawn();
        // Bots spawn at x = 3, beside the player spawn at x = 0.
        var bots = Make("BotSpawn", null, 3, 0.5f, 0).AddComponent<Spawn>();
        // Each bot gets its own new Material, unlike the shared player body, and 0.7 of the player
        // power, so the M3 bot has 140.
        bots.BotCars = CarNames.Select((name, i) => Car("Bot" + name, Horsepower[i] * 0.7f, new Material(), true)).ToArray();
        var finish = Make("Finish").AddComponent<Finish>();
        finish.Win = Button("Win", 0, 0, 200, 100);
        finish.Lose = Button("Lose", 0, 0, 260, 100);
        finish.FinishText = Text("FinishText", 0, 0);
        finish.AdPanel = Button("AdPanel", 200, 10, 400, 60).gameObject;
        var hud = Make("HUD").AddComponent<HUD>();
        hud.Pointer = Make("Pointer").transform;
        hud.Light1 = Button("Light1", 340, 440, 20, 20).gameObject;
        hud.Light2 = Button("Light2", 370, 440, 20, 20).gameObject;
        hud.Light3 = Button("Light3", 400, 440, 20, 20).gameObject;
        GameObject camera = Make("Camera", null, 0, 3, 10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ChaseCamera>();
        camera.AddComponent<ColorCorrectionCurves>();
        camera.AddComponent<Vignetting>();
        Make("Shadow").AddComponent<Shadow1>();
        // The road's top face is at y = 0, since it is centred at -0.5 with a thickness of 1, and
        // it spans z from -1100 to 100.
        Make("Road", null, 0, -0.5f, -500).AddComponent<BoxCollider>().size = new Vector3(20, 1, 1200);
    }

    // The player's car with its HUD; all player cars share one body material.
    static Material PlayerSpawn()
    {
        Make("Speedometer").AddComponent<TextMesh>();
        Button("NOS", 0, 200, 120, 60);
        Button("Menu", 0, 0, 100, 40);
        Button("GearUp", 0, 0, 170, 60).transform.position = new Vector3(0, 0.25f, 0);
        Button("GearDown", 0, 0, 170, 60).transform.position = new Vector3(0, 0.25f, 0);
        Button("Gas", 0, 0, 170, 60).transform.position = new Vector3(0, 0.25f, 0);
        Sound("NOSSound");
        var body = new Material();
        var spawn = Make("PlayerSpawn", null, 0, 0.5f, 0).AddComponent<Spawn>();
        // The same body instance goes into every player car and is returned, so Paint's BodyColor
        // and the cars point at one material.
        spawn.PlayerCars = CarNames.Select((name, i) => Car(name, Horsepower[i], body, false)).ToArray();
        return body;
    }

    static GameObject Car(string name, float horsepower, Material body, bool bot)
    {
        GameObject car = Make(name);
        car.AddComponent<Rigidbody>().mass = 600;
        car.AddComponent<AudioSource>();
        Sound("BOV", car.transform);
        Make("BackFire", car.transform);
        Sound("BackFireAudio", car.transform);
        foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
        {
            // The second letter gives the side and the first gives the end, so "RL" gives x =
            // -0.8, z = 1.3, and the front wheels sit at z = -1.3.
            float x = wheel[1] == 'L' ? -0.8f : 0.8f, z = wheel[0] == 'F' ? -1.3f : 1.3f;
            Make(wheel + "Wheel", car.transform, x, 0, z);
            // Each wheel gets two objects at the same spot: a bare "FLWheel"-style object and one
            // named after the wheel with the WheelCollider.
            Make(wheel, car.transform, x, 0, z).AddComponent<WheelCollider>().radius = 0.35f;
        }
        MonoBehaviour driver;
        if (bot) { var b = car.AddComponent<Bot>(); b.Horsepower = horsepower; b.BodyColor = body; driver = b; }
        else { var c = car.AddComponent<global::Car>(); c.HP = horsepower; c.BodyColor = body; driver = c; Make("Pivot", car.transform, 0, 2, 6).tag = "Pivot"; }
        // GetType gives the runtime Bot or Car type, so both must declare public fields Gear1 to
        // Gear6.
        for (int i = 0; i < Gears.Length; i++) driver.GetType().GetField("Gear" + (i + 1)).SetValue(driver, Gears[i]);
        return Prefab(car, bot ? "Bot" : "Player");
    }

    static GameObject Prefab(GameObject go, string tag)
    {
        // The tag is set before removal, so clones made with Instantiate copy it.
        go.tag = tag;
        Engine.Prefab(go);
        return go;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set first, so the coordinates are local to it; the Pivot's (0, 2, 6) is
        // relative to its car.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Sound(string name, Transform parent = null)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<AudioSource>();
        return go;
    }

    static GUITexture Button(string name, float x, float y, float width, float height, Transform parent = null)
    {
        var button = Make(name, parent).AddComponent<GUITexture>();
        button.pixelInset = new Rect(x, y, width, height);
        return button;
    }

    static GUIText Text(string name, float x, float y)
    {
        // Texts take no parent, so they are always top-level and a parent panel never hides them.
        var text = Make(name).AddComponent<GUIText>();
        text.pixelOffset = new Vector2(x, y);
        return text;
    }
}
