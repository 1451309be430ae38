[System.Serializable]
public class Finish : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject Player;
    public UnityEngine.GameObject BotCar;
    public UnityEngine.GUIText FinishText;
    public UnityEngine.GUITexture Win;
    public UnityEngine.GUITexture Lose;
    public UnityEngine.GameObject AdPanel;
    public virtual void Start()
    {
        UnityEngine.PlayerPrefs.SetInt("Win", 0);
        UnityEngine.PlayerPrefs.SetInt("Lose", 0);
        Player = UnityEngine.GameObject.FindGameObjectWithTag("Player");
        BotCar = UnityEngine.GameObject.FindGameObjectWithTag("Bot");
        StartCoroutine(Race());
        UnityEngine.Rect winInset = Win.pixelInset;
        winInset.x = (UnityEngine.Screen.width / 2) - 100;
        Win.pixelInset = winInset;
        winInset = Win.pixelInset;
        winInset.y = (UnityEngine.Screen.height / 2) - 80;
        Win.pixelInset = winInset;
        UnityEngine.Rect loseInset = Lose.pixelInset;
        loseInset.x = (UnityEngine.Screen.width / 2) - 130;
        Lose.pixelInset = loseInset;
        loseInset = Lose.pixelInset;
        loseInset.y = (UnityEngine.Screen.height / 2) - 55;
        Lose.pixelInset = loseInset;
        UnityEngine.Vector2 finishOffset = FinishText.pixelOffset;
        finishOffset.x = UnityEngine.Screen.width / 2;
        FinishText.pixelOffset = finishOffset;
        finishOffset = FinishText.pixelOffset;
        finishOffset.y = (UnityEngine.Screen.height / 2) + 150;
        FinishText.pixelOffset = finishOffset;
        FinishText.gameObject.SetActive(false);
        FinishText.text = ("+" + (150 * (1 + UnityEngine.PlayerPrefs.GetInt("Car"))).ToString()) + "$";
        Win.gameObject.SetActive(false);
        Lose.gameObject.SetActive(false);
        AdPanel.gameObject.SetActive(false);
    }
    public virtual void FixedUpdate()
    {
        if (!(Player.transform.position.z > -1000) && UnityEngine.PlayerPrefs.GetInt("Lose") == 0 && UnityEngine.PlayerPrefs.GetInt("Win") == 0)
        {
            UnityEngine.PlayerPrefs.SetInt("Win", 1);
            print("Win!");
            StartCoroutine(BackToMenu());
            Win.gameObject.SetActive(true);
            FinishText.gameObject.SetActive(true);
            UnityEngine.PlayerPrefs.SetInt("Race", 0);
        }
        if (!(BotCar.transform.position.z > -1000) && UnityEngine.PlayerPrefs.GetInt("Win") == 0 && UnityEngine.PlayerPrefs.GetInt("Lose") == 0)
        {
            UnityEngine.PlayerPrefs.SetInt("Lose", 1);
            print("Lose!");
            Lose.gameObject.SetActive(true);
            UnityEngine.PlayerPrefs.SetInt("Race", 0);
            StartCoroutine(BackToMenu());
        }
    }
    public virtual System.Collections.IEnumerator BackToMenu()
    {
        AdPanel.gameObject.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(3);
        UnityEngine.PlayerPrefs.SetInt("Money", UnityEngine.PlayerPrefs.GetInt("Money") + (150 * (1 + UnityEngine.PlayerPrefs.GetInt("Car"))));
        UnityEngine.Application.LoadLevel("Menu");
    }
    public virtual System.Collections.IEnumerator Race()
    {
        yield return new UnityEngine.WaitForSeconds(1);
        print(3);
        yield return new UnityEngine.WaitForSeconds(1);
        print(2);
        yield return new UnityEngine.WaitForSeconds(1);
        print(1);
        yield return new UnityEngine.WaitForSeconds(1);
        print("GO!");
        UnityEngine.PlayerPrefs.SetInt("Race", 1);
    }
}
