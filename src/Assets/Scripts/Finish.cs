/*
 * Detects the end of a race between the player car and a bot car and pays the player. Start clears
 * the saved Win and Lose flags, finds both cars by tag, and hides the result GUI. It also starts a
 * four-second countdown that sets "Race" to 1. FixedUpdate then waits for either car to reach a z
 * of -1000 or less. The first car to get there shows its result, sets "Race" to 0 and starts
 * BackToMenu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Finish : MonoBehaviour
{
    public GameObject Player;
    public GameObject BotCar;
    public GUIText FinishText;
    public GUITexture Win;
    public GUITexture Lose;
    public GameObject AdPanel;
    public virtual void Start()
    {
        // These flags persist in PlayerPrefs, so they are reset here; otherwise an earlier result
        // would block this race's finish checks.
        PlayerPrefs.SetInt("Win", 0);
        PlayerPrefs.SetInt("Lose", 0);
        Player = GameObject.FindGameObjectWithTag("Player");
        BotCar = GameObject.FindGameObjectWithTag("Bot");
        StartCoroutine(Race());
        Rect winInset = Win.pixelInset;
        winInset.x = (Screen.width / 2) - 100;
        Win.pixelInset = winInset;
        winInset = Win.pixelInset;
        winInset.y = (Screen.height / 2) - 80;
        Win.pixelInset = winInset;
        Rect loseInset = Lose.pixelInset;
        loseInset.x = (Screen.width / 2) - 130;
        Lose.pixelInset = loseInset;
        loseInset = Lose.pixelInset;
        loseInset.y = (Screen.height / 2) - 55;
        Lose.pixelInset = loseInset;
        Vector2 finishOffset = FinishText.pixelOffset;
        finishOffset.x = Screen.width / 2;
        FinishText.pixelOffset = finishOffset;
        finishOffset = FinishText.pixelOffset;
        finishOffset.y = (Screen.height / 2) + 150;
        FinishText.pixelOffset = finishOffset;
        FinishText.gameObject.SetActive(false);
        // The reward is 150 times one more than the saved car index; e.g. car 2 gives +450$.
        FinishText.text = ("+" + (150 * (1 + PlayerPrefs.GetInt("Car"))).ToString()) + "$";
        Win.gameObject.SetActive(false);
        Lose.gameObject.SetActive(false);
        AdPanel.gameObject.SetActive(false);
    }
    public virtual void FixedUpdate()
    {
        // The player is tested first, and each test needs both flags still at 0. So only one
        // result fires per race, and a finish in the same step goes to the player.
        if (Player.transform.position.z <= -1000 && PlayerPrefs.GetInt("Lose") == 0 && PlayerPrefs.GetInt("Win") == 0)
        {
            PlayerPrefs.SetInt("Win", 1);
            print("Win!");
            StartCoroutine(BackToMenu());
            Win.gameObject.SetActive(true);
            FinishText.gameObject.SetActive(true);
            PlayerPrefs.SetInt("Race", 0);
        }
        if (BotCar.transform.position.z <= -1000 && PlayerPrefs.GetInt("Win") == 0 && PlayerPrefs.GetInt("Lose") == 0)
        {
            PlayerPrefs.SetInt("Lose", 1);
            print("Lose!");
            Lose.gameObject.SetActive(true);
            PlayerPrefs.SetInt("Race", 0);
            StartCoroutine(BackToMenu());
        }
    }
    public virtual IEnumerator BackToMenu()
    {
        AdPanel.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        // After the three-second wait, this credits the same 150 * (1 + Car) amount that
        // FinishText shows, then loads the menu.
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + (150 * (1 + PlayerPrefs.GetInt("Car"))));
        Application.LoadLevel("Menu");
    }
    public virtual IEnumerator Race()
    {
        yield return new WaitForSeconds(1);
        print(3);
        yield return new WaitForSeconds(1);
        print(2);
        yield return new WaitForSeconds(1);
        print(1);
        yield return new WaitForSeconds(1);
        print("GO!");
        PlayerPrefs.SetInt("Race", 1);
    }
}
