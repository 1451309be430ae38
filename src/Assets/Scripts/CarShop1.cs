[System.Serializable]
public class CarShop1 : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject BmwM3Object;
    public UnityEngine.GameObject CAMARO;
    public UnityEngine.GameObject DODGE;
    public UnityEngine.GameObject NissanGtrObject;
    public UnityEngine.GameObject LexusLfaObject;
    public int CurrCar;
    public UnityEngine.GameObject CurrCarObj;
    public UnityEngine.GUIText Money;
    public UnityEngine.GUIText Price;
    public UnityEngine.GUIText Buy;
    public int PriceV;
    public UnityEngine.GUITexture Last;
    public UnityEngine.GUITexture Next;
    public UnityEngine.GameObject BuySound;
    public virtual void SpawnCar()
    {
        UnityEngine.Object.Instantiate(CurrCarObj, transform.position, transform.rotation);
    }
    public virtual void ChooseCar()
    {
        if (CurrCar == 0)
        {
            CurrCarObj = BmwM3Object;
            PriceV = 6000;
            Price.text = ("PRICE: " + PriceV) + "$";
            UnityEngine.Object.Destroy(UnityEngine.GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 1)
        {
            CurrCarObj = CAMARO;
            PriceV = 27000;
            Price.text = ("PRICE: " + PriceV) + "$";
            UnityEngine.Object.Destroy(UnityEngine.GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 2)
        {
            CurrCarObj = DODGE;
            PriceV = 35000;
            Price.text = ("PRICE: " + PriceV) + "$";
            UnityEngine.Object.Destroy(UnityEngine.GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 3)
        {
            CurrCarObj = NissanGtrObject;
            PriceV = 65000;
            Price.text = ("PRICE: " + PriceV) + "$";
            UnityEngine.Object.Destroy(UnityEngine.GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
        if (CurrCar == 4)
        {
            CurrCarObj = LexusLfaObject;
            PriceV = 120000;
            Price.text = ("PRICE: " + PriceV) + "$";
            UnityEngine.Object.Destroy(UnityEngine.GameObject.FindGameObjectWithTag("Player"));
            SpawnCar();
        }
    }
    public virtual void Start()
    {
        CurrCar = 0;
        ChooseCar();
        UnityEngine.Rect lastInset = Last.pixelInset;
        lastInset.x = 10;
        Last.pixelInset = lastInset;
        lastInset = Last.pixelInset;
        lastInset.y = (UnityEngine.Screen.height / 2) - 75;
        Last.pixelInset = lastInset;
        UnityEngine.Rect nextInset = Next.pixelInset;
        nextInset.x = UnityEngine.Screen.width - 160;
        Next.pixelInset = nextInset;
        nextInset = Next.pixelInset;
        nextInset.y = (UnityEngine.Screen.height / 2) - 75;
        Next.pixelInset = nextInset;
        UnityEngine.Vector2 buyOffset = Buy.pixelOffset;
        buyOffset.x = 10;
        Buy.pixelOffset = buyOffset;
        buyOffset = Buy.pixelOffset;
        buyOffset.y = 140;
        Buy.pixelOffset = buyOffset;
        UnityEngine.Vector2 priceOffset = Price.pixelOffset;
        priceOffset.x = 10;
        Price.pixelOffset = priceOffset;
        priceOffset = Price.pixelOffset;
        priceOffset.y = 80;
        Price.pixelOffset = priceOffset;
        UnityEngine.Vector2 moneyOffset = Money.pixelOffset;
        moneyOffset.x = 10;
        Money.pixelOffset = moneyOffset;
        moneyOffset = Money.pixelOffset;
        moneyOffset.y = 50;
        Money.pixelOffset = moneyOffset;
    }
    public virtual void Update()
    {
        if (CurrCar != UnityEngine.PlayerPrefs.GetInt("Car") && 1 != UnityEngine.PlayerPrefs.GetInt(CurrCarObj.name))
        {
            if (UnityEngine.PlayerPrefs.GetInt("Money") >= PriceV)
            {
                Buy.color = UnityEngine.Color.white;
                Buy.text = "BUY!";
            }
            else
            {
                Buy.color = UnityEngine.Color.red;
                Buy.text = "Not enough cash!";
            }
        }
        else
        {
            Buy.color = UnityEngine.Color.white;
            Buy.text = "Drive!";
            Price.text = "Owned";
            UnityEngine.PlayerPrefs.SetInt("Car", CurrCar);
        }
        foreach (UnityEngine.Touch touch in UnityEngine.Input.touches)
        {
            if (touch.phase == UnityEngine.TouchPhase.Began && Buy.HitTest(touch.position))
            {
                if (CurrCar != UnityEngine.PlayerPrefs.GetInt("Car") && 1 != UnityEngine.PlayerPrefs.GetInt(CurrCarObj.name))
                {
                    if (UnityEngine.PlayerPrefs.GetInt("Money") >= PriceV)
                    {
                        UnityEngine.PlayerPrefs.SetInt("Car", CurrCar);
                        UnityEngine.PlayerPrefs.SetInt(CurrCarObj.name, 1);
                        UnityEngine.PlayerPrefs.SetInt("Money", UnityEngine.PlayerPrefs.GetInt("Money") - PriceV);
                        BuySound.audio.Play();
                    }
                }
                else
                {
                    UnityEngine.PlayerPrefs.SetInt("Car", CurrCar);
                    UnityEngine.Application.LoadLevel("Menu");
                }
            }
        }
        foreach (UnityEngine.Touch touch1 in UnityEngine.Input.touches)
        {
            if (touch1.phase == UnityEngine.TouchPhase.Began && Next.HitTest(touch1.position) && CurrCar < 4)
            {
                CurrCar++;
                ChooseCar();
            }
        }
        foreach (UnityEngine.Touch touch2 in UnityEngine.Input.touches)
        {
            if (touch2.phase == UnityEngine.TouchPhase.Began && Last.HitTest(touch2.position) && CurrCar > 0)
            {
                CurrCar--;
                ChooseCar();
            }
        }
        Money.text = ("Cash : " + UnityEngine.PlayerPrefs.GetInt("Money").ToString()) + "$";
    }
}
