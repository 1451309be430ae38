/*
 * Runs a car shop screen that steps through five cars, shows each one in the scene with its price,
 * and lets the player buy or pick one. Start shows car 0 and lays out the GUI. Each frame, Update
 * reads touches: Next and Last move the index and call ChooseCar to swap the shown car, while Buy
 * either purchases the car or drives it. Cash, the picked car index and each car's owned flag live
 * in PlayerPrefs under "Money", "Car" and the car prefab's name.
 */
using UnityEngine;

[System.Serializable]
public class CarShop1 : MonoBehaviour
{
    public GameObject BmwM3Object;
    public GameObject CAMARO;
    public GameObject DODGE;
    public GameObject NissanGtrObject;
    public GameObject LexusLfaObject;
    /// <summary>
    /// Index of the car on show, held within 0 to 4 by the Next and Last guards in Update;
    /// ChooseCar maps each of these values to one prefab and price.
    /// </summary>
    public int CurrCar;
    public GameObject CurrCarObj;
    public GUIText Money;
    public GUIText Price;
    public GUIText Buy;
    /// <summary>
    /// Price of the car on show, set by ChooseCar and compared with the saved cash in Update.
    /// </summary>
    public int PriceV;
    public GUITexture Last;
    public GUITexture Next;
    public GameObject BuySound;
    /// <summary>
    /// Spawns at this object's own position and rotation, so the shop object marks where the car
    /// stands.
    /// </summary>
    public virtual void SpawnCar()
    {
        Instantiate(CurrCarObj, transform.position, transform.rotation);
    }
    /// <summary>
    /// Each branch sets the prefab and price, rewrites the price label, then destroys the
    /// Player-tagged object and spawns the new car; an index outside 0 to 4 matches no branch and
    /// changes nothing.
    /// </summary>
    public virtual void ChooseCar()
    {
        if (CurrCar == 0)
        {
            CurrCarObj = BmwM3Object;
            PriceV = 6000;
            Price.text = ("PRICE: " + PriceV) + "$";
            Destroy(GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 1)
        {
            CurrCarObj = CAMARO;
            PriceV = 27000;
            Price.text = ("PRICE: " + PriceV) + "$";
            Destroy(GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 2)
        {
            CurrCarObj = DODGE;
            PriceV = 35000;
            Price.text = ("PRICE: " + PriceV) + "$";
            Destroy(GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 3)
        {
            CurrCarObj = NissanGtrObject;
            PriceV = 65000;
            Price.text = ("PRICE: " + PriceV) + "$";
            Destroy(GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 4)
        {
            CurrCarObj = LexusLfaObject;
            PriceV = 120000;
            Price.text = ("PRICE: " + PriceV) + "$";
            Destroy(GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
    }
    public virtual void Start()
    {
        CurrCar = 0;
        ChooseCar();
        // Rect and Vector2 are structs, so each inset and offset is copied, changed and assigned
        // back; changing only the copy would not move the element.
        Rect lastInset = Last.pixelInset;
        lastInset.x = 10;
        Last.pixelInset = lastInset;
        lastInset = Last.pixelInset;
        // Integer division: on a screen 720 pixels high, the arrow's y is 360 - 75 = 285.
        lastInset.y = (Screen.height / 2) - 75;
        Last.pixelInset = lastInset;
        Rect nextInset = Next.pixelInset;
        nextInset.x = Screen.width - 160;
        Next.pixelInset = nextInset;
        nextInset = Next.pixelInset;
        nextInset.y = (Screen.height / 2) - 75;
        Next.pixelInset = nextInset;
        Vector2 buyOffset = Buy.pixelOffset;
        buyOffset.x = 10;
        Buy.pixelOffset = buyOffset;
        buyOffset = Buy.pixelOffset;
        buyOffset.y = 140;
        Buy.pixelOffset = buyOffset;
        Vector2 priceOffset = Price.pixelOffset;
        priceOffset.x = 10;
        Price.pixelOffset = priceOffset;
        priceOffset = Price.pixelOffset;
        priceOffset.y = 80;
        Price.pixelOffset = priceOffset;
        Vector2 moneyOffset = Money.pixelOffset;
        moneyOffset.x = 10;
        Money.pixelOffset = moneyOffset;
        moneyOffset = Money.pixelOffset;
        moneyOffset.y = 50;
        Money.pixelOffset = moneyOffset;
    }
    public virtual void Update()
    {
        // A car counts as unowned when it is not the saved pick and its prefab-name key is not 1;
        // e.g. with 30000 cash, the CAMARO at 27000 shows BUY! and the DODGE at 35000 shows Not
        // enough cash!.
        if (CurrCar != PlayerPrefs.GetInt("Car") && 1 != PlayerPrefs.GetInt(CurrCarObj.name))
        {
            if (PlayerPrefs.GetInt("Money") >= PriceV)
            {
                Buy.color = Color.white;
                Buy.text = "BUY!";
            }
            else
            {
                Buy.color = Color.red;
                Buy.text = "Not enough cash!";
            }
        }
        else
        {
            Buy.color = Color.white;
            Buy.text = "Drive!";
            Price.text = "Owned";
            // Showing an owned car saves it as the pick right away, every frame, before any tap.
            PlayerPrefs.SetInt("Car", CurrCar);
        }
        foreach (Touch touch in Input.touches)
        {
            // Only touches that have just begun count, so a held finger acts once.
            if (touch.phase == TouchPhase.Began && Buy.HitTest(touch.position))
            {
                if (CurrCar != PlayerPrefs.GetInt("Car") && 1 != PlayerPrefs.GetInt(CurrCarObj.name))
                {
                    if (PlayerPrefs.GetInt("Money") >= PriceV)
                    {
                        // Saving both the pick and the owned flag makes the next frame's check
                        // take the Drive! branch.
                        PlayerPrefs.SetInt("Car", CurrCar);
                        PlayerPrefs.SetInt(CurrCarObj.name, 1);
                        // Cash drops by the price, e.g. 30000 - 27000 leaves 3000.
                        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - PriceV);
                        BuySound.audio.Play();
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("Car", CurrCar);
                    Application.LoadLevel("Menu");
                }
            }
        }
        foreach (Touch touch in Input.touches)
        {
            // The < 4 guard here and the > 0 guard below stop the index at the ends, so ChooseCar
            // only gets values it maps.
            if (touch.phase == TouchPhase.Began && Next.HitTest(touch.position) && CurrCar < 4)
            {
                CurrCar++;
                ChooseCar();
            }
        }
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began && Last.HitTest(touch.position) && CurrCar > 0)
            {
                CurrCar--;
                ChooseCar();
            }
        }
        // Cash is re-read from PlayerPrefs each frame, so a purchase shows at once.
        Money.text = ("Cash : " + PlayerPrefs.GetInt("Money").ToString()) + "$";
    }
}
