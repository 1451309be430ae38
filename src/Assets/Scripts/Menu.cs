/*
 * A touch-driven garage menu for a Unity scene. Each frame, Update shows cash, power and torque
 * from PlayerPrefs and the Car component, and scales a bar by power. When one upgrade category
 * flag is set, a touch on one of three shared stage buttons spends money and saves a stage value
 * under a key made from the current car index plus the category name. Start seeds PlayerPrefs on
 * first run, finds the Car and sets which panels start visible; Car must be found there before
 * Update reads it. The public bool flags are the shared state: the touch loop at the end of Update
 * sets them, and the next frame's branches show or hide panels and slide buttons between x 0 and x
 * 100.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu : MonoBehaviour
{
    /// <summary>
    /// Category flags. Each category button handler at the end of Update sets its own flag true and
    /// the rest false. If several are set true in the Inspector, every active branch tests the same
    /// Stage touches, so one tap can buy in several categories.
    /// </summary>
    public bool ExhaustBool;

    public bool FuelBool;

    public bool AirBool;

    public bool TurboBool;

    public bool BlockBool;

    public bool CamBool;

    /// <summary>
    /// True at load so the Nos panel is the open category, which matches Start turning NosUP on.
    /// </summary>
    public bool NosBool = true;

    public bool TuningBool;

    /// <summary>
    /// True at load, so the first frame places the Shop, Race, Tune and Paint buttons on screen and
    /// hides the Menu button.
    /// </summary>
    public bool MainMenu = true;

    /// <summary>
    /// Overwritten in Start by the Car on the Player-tagged object, so any Inspector value is
    /// discarded.
    /// </summary>
    public Car Car;

    public GUIText HP;

    public GUIText Torque;

    public GUIText Money;

    public GameObject BuySound;

    public GUITexture ShopBut;

    public GUITexture RaceBut;

    public GUITexture TuneBut;

    public GUITexture MenuBut;

    public GUITexture PaintBut;

    /// <summary>
    /// Bar graphic whose pixel height Update resets every frame from the combined power.
    /// </summary>
    public GUITexture dyno;

    public GUITexture Tuning;

    /// <summary>
    /// Stage1 to Stage3 are shared by all categories; what a tap buys depends only on which
    /// category flag is true in that frame.
    /// </summary>
    public GUITexture Stage1;

    public GUITexture Stage2;

    public GUITexture Stage3;

    public GUITexture Nos;

    public GUITexture Cam;

    public GUITexture Block;

    public GUITexture Turbo;

    public GUITexture Air;

    public GUITexture Fuel;

    public GUITexture Exhaust;

    /// <summary>
    /// One panel per category; a category branch turns its panel on while its flag is set and off
    /// otherwise.
    /// </summary>
    public GUITexture BlockUP;

    public GUITexture TurboUP;

    public GUITexture AirUP;

    public GUITexture FuelUP;

    public GUITexture CamUP;

    public GUITexture ExhaustUP;

    public GUITexture NosUP;

    public void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so this block runs only until NewGame
        // has been saved once.
        if (PlayerPrefs.GetInt("NewGame") == 0)
        {
            // Seeds car index 0, which later builds every upgrade key such as "0Nos", and sets the
            // M3 key to 1 before marking the game as started.
            PlayerPrefs.SetInt("Car", 0);
            PlayerPrefs.SetInt("M3", 1);
            PlayerPrefs.SetInt("NewGame", 1);
        }
        // A Player-tagged object with a Car component must exist in the scene, or every later
        // Car.HP read in Update fails.
        Car = GameObject.FindGameObjectWithTag("Player").GetComponent<Car>();
        // Cash stays hidden until a category branch in Update turns it back on.
        Money.gameObject.SetActive(false);
        BlockUP.gameObject.SetActive(false);
        TurboUP.gameObject.SetActive(false);
        AirUP.gameObject.SetActive(false);
        CamUP.gameObject.SetActive(false);
        ExhaustUP.gameObject.SetActive(false);
        NosUP.gameObject.SetActive(true);
    }

    public void Update()
    {
        // Read fresh every frame, so purchases below show on the next frame without any extra
        // refresh step.
        Money.text = "Cash : " + PlayerPrefs.GetInt("Money") + "$";
        // F0 rounds to whole numbers; with HP 150 and Upgrade 30 the label reads "Power : 180Hp".
        HP.text = "Power : " + (Car.HP + Car.Upgrade).ToString("F0") + "Hp";
        // Torque is derived, not stored: 180 combined power times 1.4 gives "Torque : 252Nm".
        Torque.text = "Torque : " + ((Car.HP + Car.Upgrade) * 1.4f).ToString("F0") + "Nm";
        // A combined power of 180 gives a bar 45 pixels tall.
        float dynaheight = (Car.HP + Car.Upgrade) / 4;
        // Rect is a struct, so the inset is copied, changed and assigned back; changing the copy
        // alone would not move the bar.
        Rect dynarect = dyno.pixelInset;
        dynarect.height = dynaheight;
        dyno.pixelInset = dynarect;
        // Each category block follows the same pattern: show cash and its panel, then test each
        // new touch against the three stage buttons with that category's prices.
        if (ExhaustBool)
        {
            Money.gameObject.SetActive(true);
            ExhaustUP.gameObject.SetActive(true);
            foreach (Touch t in Input.touches)
            {
                // Only TouchPhase.Began counts, so a held finger buys once. The balance check
                // comes before the deduction, so cash never goes below zero here; for example 300
                // cash buys stage 1 at 250 and leaves 50.
                if (t.phase == TouchPhase.Began && (Stage1.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 250))
                {
                    // Read-modify-write on the saved balance; the new value is persisted as soon
                    // as it is set.
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 250);
                    // With car index 0 the key is "0Exhaust". SetInt replaces any earlier stage
                    // value for that car instead of adding to it.
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Exhaust", 12);
                    BuySound.audio.Play();
                }
                // Separate ifs, not else-if, so stage 2 is tested with the balance already reduced
                // by any stage 1 purchase from the same touch.
                if (t.phase == TouchPhase.Began && (Stage2.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 560))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 560);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Exhaust", 20);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage3.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 820))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 820);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Exhaust", 25);
                    BuySound.audio.Play();
                }
            }
        }
        else ExhaustUP.gameObject.SetActive(false);
        // Fuel stages cost 450, 640 and 1050 and save 20, 30 and 35 under "<car>Fuel".
        if (FuelBool)
        {
            Money.gameObject.SetActive(true);
            FuelUP.gameObject.SetActive(true);
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began && (Stage1.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 450))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 450);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Fuel", 20);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage2.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 640))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 640);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Fuel", 30);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage3.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 1050))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 1050);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Fuel", 35);
                    BuySound.audio.Play();
                }
            }
        }
        else FuelUP.gameObject.SetActive(false);
        // Air stages are the cheapest at 60, 130 and 250, saving 5, 10 and 15 under "<car>Air".
        if (AirBool)
        {
            Money.gameObject.SetActive(true);
            AirUP.gameObject.SetActive(true);
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began && (Stage1.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 60))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 60);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Air", 5);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage2.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 130))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 130);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Air", 10);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage3.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 250))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 250);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Air", 15);
                    BuySound.audio.Play();
                }
            }
        }
        else AirUP.gameObject.SetActive(false);
        // Turbo stages cost 680, 1450 and 2500 and save 100, 160 and 250 under "<car>Turbo".
        if (TurboBool)
        {
            Money.gameObject.SetActive(true);
            TurboUP.gameObject.SetActive(true);
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began && (Stage1.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 680))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 680);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Turbo", 100);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage2.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 1450))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 1450);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Turbo", 160);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage3.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 2500))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 2500);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Turbo", 250);
                    BuySound.audio.Play();
                }
            }
        }
        else TurboUP.gameObject.SetActive(false);
        // Block stages cost 300, 500 and 1250 and save 15, 23 and 50 under "<car>Block".
        if (BlockBool)
        {
            Money.gameObject.SetActive(true);
            BlockUP.gameObject.SetActive(true);
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began && (Stage1.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 300))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 300);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Block", 15);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage2.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 500))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 500);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Block", 23);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage3.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 1250))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 1250);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Block", 50);
                    BuySound.audio.Play();
                }
            }
        }
        else BlockUP.gameObject.SetActive(false);
        // Cam stages cost 260, 640 and 1350 and save 13, 28 and 40 under "<car>Cam".
        if (CamBool)
        {
            Money.gameObject.SetActive(true);
            CamUP.gameObject.SetActive(true);
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began && (Stage1.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 260))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 260);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Cam", 13);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage2.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 640))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 640);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Cam", 28);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage3.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 1350))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 1350);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Cam", 40);
                    BuySound.audio.Play();
                }
            }
        }
        else CamUP.gameObject.SetActive(false);
        // Nos stages cost 350, 600 and 1200 and save 50, 150 and 300 under "<car>Nos".
        if (NosBool)
        {
            Money.gameObject.SetActive(true);
            NosUP.gameObject.SetActive(true);
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began && (Stage1.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 350))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 350);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Nos", 50);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage2.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 600))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 600);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Nos", 150);
                    BuySound.audio.Play();
                }
                if (t.phase == TouchPhase.Began && (Stage3.HitTest(t.position) && PlayerPrefs.GetInt("Money") >= 1200))
                {
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 1200);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("Car") + "Nos", 300);
                    BuySound.audio.Play();
                }
            }
        }
        else NosUP.gameObject.SetActive(false);
        // GUITexture position is in viewport units, so x 0 puts the tuning panel at the left edge
        // and x 100 moves it far off screen instead of deactivating it.
        if (TuningBool)
        {
            Vector3 tuningPosition = Tuning.transform.position;
            tuningPosition.x = 0;
            Tuning.transform.position = tuningPosition;
        }
        else
        {
            Vector3 tuningPosition = Tuning.transform.position;
            tuningPosition.x = 100;
            Tuning.transform.position = tuningPosition;
        }
        // Runs after the category blocks, so hiding cash here overrides any branch that turned it
        // on this frame while the main menu is showing.
        if (MainMenu)
        {
            Vector3 shopPosition = ShopBut.transform.position;
            shopPosition.x = 0;
            ShopBut.transform.position = shopPosition;
            Money.gameObject.SetActive(false);
            Vector3 racePosition = RaceBut.transform.position;
            racePosition.x = 0;
            RaceBut.transform.position = racePosition;
            Vector3 tunePosition = TuneBut.transform.position;
            tunePosition.x = 0;
            TuneBut.transform.position = tunePosition;
            Vector3 paintPosition = PaintBut.transform.position;
            paintPosition.x = 0;
            PaintBut.transform.position = paintPosition;
            Vector3 menuPosition = MenuBut.transform.position;
            // The Menu button is parked off screen while the main buttons are shown; the else
            // branch swaps the two sets.
            menuPosition.x = 100;
            MenuBut.transform.position = menuPosition;
        }
        else
        {
            Vector3 shopPosition = ShopBut.transform.position;
            shopPosition.x = 100;
            ShopBut.transform.position = shopPosition;
            Vector3 racePosition = RaceBut.transform.position;
            racePosition.x = 100;
            RaceBut.transform.position = racePosition;
            Vector3 tunePosition = TuneBut.transform.position;
            tunePosition.x = 100;
            TuneBut.transform.position = tunePosition;
            Vector3 paintPosition = PaintBut.transform.position;
            paintPosition.x = 100;
            PaintBut.transform.position = paintPosition;
            Vector3 menuPosition = MenuBut.transform.position;
            menuPosition.x = 0;
            MenuBut.transform.position = menuPosition;
        }
        // Flags changed in this loop only take effect on the next frame, because the display
        // branches above have already run.
        foreach (Touch t in Input.touches)
        {
            // Race, Shop and Paint each load a scene by name; the tuning state in this component
            // is not carried over.
            if (t.phase == TouchPhase.Began && RaceBut.HitTest(t.position))
                Application.LoadLevel("Drag1");
            if (t.phase == TouchPhase.Began && ShopBut.HitTest(t.position))
                Application.LoadLevel("CarShop");
            if (t.phase == TouchPhase.Began && PaintBut.HitTest(t.position))
                Application.LoadLevel("Paint");
            // Opens tuning with every category cleared, so no stage panel is active and Stage taps
            // buy nothing until a category is picked.
            if (t.phase == TouchPhase.Began && TuneBut.HitTest(t.position))
            {
                TuningBool = true;
                MainMenu = false;
                NosBool = false;
                CamBool = false;
                BlockBool = false;
                TurboBool = false;
                AirBool = false;
                FuelBool = false;
                ExhaustBool = false;
            }
            // Returns to the main menu and clears every category, which also turns off the cash
            // label and all panels on the next frame.
            if (t.phase == TouchPhase.Began && MenuBut.HitTest(t.position))
            {
                TuningBool = false;
                MainMenu = true;
                NosBool = false;
                CamBool = false;
                BlockBool = false;
                TurboBool = false;
                AirBool = false;
                FuelBool = false;
                ExhaustBool = false;
            }
            // Category buttons leave TuningBool as it is, so the tuning panel stays where Tune
            // placed it while switching categories.
            if (t.phase == TouchPhase.Began && Nos.HitTest(t.position))
            {
                MainMenu = false;
                NosBool = true;
                CamBool = false;
                BlockBool = false;
                TurboBool = false;
                AirBool = false;
                FuelBool = false;
                ExhaustBool = false;
            }
            if (t.phase == TouchPhase.Began && Cam.HitTest(t.position))
            {
                MainMenu = false;
                NosBool = false;
                CamBool = true;
                BlockBool = false;
                TurboBool = false;
                AirBool = false;
                FuelBool = false;
                ExhaustBool = false;
            }
            if (t.phase == TouchPhase.Began && Block.HitTest(t.position))
            {
                MainMenu = false;
                NosBool = false;
                CamBool = false;
                BlockBool = true;
                TurboBool = false;
                AirBool = false;
                FuelBool = false;
                ExhaustBool = false;
            }
            if (t.phase == TouchPhase.Began && Turbo.HitTest(t.position))
            {
                MainMenu = false;
                NosBool = false;
                CamBool = false;
                BlockBool = false;
                TurboBool = true;
                AirBool = false;
                FuelBool = false;
                ExhaustBool = false;
            }
            if (t.phase == TouchPhase.Began && Air.HitTest(t.position))
            {
                MainMenu = false;
                NosBool = false;
                CamBool = false;
                BlockBool = false;
                TurboBool = false;
                AirBool = true;
                FuelBool = false;
                ExhaustBool = false;
            }
            if (t.phase == TouchPhase.Began && Fuel.HitTest(t.position))
            {
                MainMenu = false;
                NosBool = false;
                CamBool = false;
                BlockBool = false;
                TurboBool = false;
                AirBool = false;
                FuelBool = true;
                ExhaustBool = false;
            }
            // As with the other category buttons, this clears all other flags so only one stage
            // panel and one price table are active.
            if (t.phase == TouchPhase.Began && Exhaust.HitTest(t.position))
            {
                MainMenu = false;
                NosBool = false;
                CamBool = false;
                BlockBool = false;
                TurboBool = false;
                AirBool = false;
                FuelBool = false;
                ExhaustBool = true;
            }
        }
    }
}
