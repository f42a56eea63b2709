/*
 * Runs the driving run: it speeds up time, shows the pause controls after a delay, turns distance
 * from startPoint into Globals.Score and counts coins loaded from PlayerPrefs. When CarScript
 * reports a crash, GameEnded shows the results, saves the best score and coins, may load an
 * interstitial ad and returns to scene 0. The touch steering buttons write Globals.TurnLeftArm and
 * TurnRightArm, which CarScript reads to pose the driver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FailyManager : MonoBehaviour
{

    public GameObject UILeft;
    public GameObject UIRight;
    public GameObject UIPause;
    public GameObject TheScore;
    public GameObject player;
    public GameObject flyingHippie;
    public GameObject startPoint;
    public GameObject controlsPanel;
    public GameObject gameOverPanel;
    public Text score;
    public Text finalScore;
    public Text bestScore;
    public Text coinCountText;
    public int coins;
    public Transform mainCamera;
    int switchCam;
    public GameObject NormalCam;
    public GameObject InsideCam;

    public GameObject PausePanel;

    int AdOnce;
    
    void Start()
    {
        // The run plays 30% faster than real time; a crash drops it to 0.8 and unpausing sets it
        // back to 1.3.
        Time.timeScale = 1.3f;
        StartCoroutine(ShowButtons());
        // Coins collected during the run stay in memory until GameEnded writes them back.
        coins = PlayerPrefs.GetInt("Coins");
        player = GameObject.FindGameObjectWithTag("TheCar");
        // FindGameObjectWithTag only finds active objects, so InsideCam must be active here; the
        // kept reference is what CameraSwitch later uses.
        InsideCam = GameObject.FindGameObjectWithTag("InsideCam");
        InsideCam.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The text is set before Score is recomputed, so it shows the previous frame's value.
        score.text = Globals.Score.ToString();
        coinCountText.text = coins.ToString();

        float distanceValue = Vector3.Distance(startPoint.transform.position, player.transform.position);
        // The cast applies before the division, making this integer division: a distance of 137.9
        // becomes 137, then 137 / 25 = 5.
        Globals.Score = (int)distanceValue / 25;

        if (Globals.GameOver == 1)
        {
            PausePanel.SetActive(false);
            // This is set every frame while the game is over, which also replaces a pause
            // timeScale of 0.
            Time.timeScale = 0.8f;
            
            controlsPanel.SetActive(false);
        }
    }

    public void GameOver()
    {
        StartCoroutine(GameEnded());
    }

    public void AddCoin(Transform coinObject)
    {
        coins = coins + 1;
    }

    IEnumerator GameEnded()
    {
        Debug.Log("GAMEOVER");

        // WaitForSeconds uses scaled time, so at timeScale 0.8 this is about 0.75 real seconds.
        yield return new WaitForSeconds(0.6f);
        gameOverPanel.SetActive(true);

        finalScore.text = "Score: " + Globals.Score.ToString();
        // The stored best is shown before it is updated, so a new record displays the earlier
        // best.
        bestScore.text = "Best: " + PlayerPrefs.GetInt("BestScore").ToString();
        
        

        if (PlayerPrefs.GetInt("BestScore") <= Globals.Score)
        {
            PlayerPrefs.SetInt("BestScore", Globals.Score);
        }

        PlayerPrefs.SetInt("Coins", coins);


        // The counter lives in Globals across scene loads, so an ad loads on every second game
        // over: 1, then 2 triggers the load and resets it to 0.
        Globals.AdCounter = Globals.AdCounter + 1;
        if (Globals.AdCounter >= 2)
        {
            AdmobAd.Instance().LoadInterstitialAd();
            Globals.AdCounter = 0;
        }

        yield return new WaitForSeconds(2);

        SceneManager.LoadScene(0);
    }

    public void LeftButtonDown()
    {
        Globals.TurnLeftArm = 1;
    }

    public void LeftButtonUp()
    {
        Globals.TurnLeftArm = 0;
    }

    public void RightButtonDown()
    {
        Globals.TurnRightArm = 1;
    }

    public void RightButtonUp()
    {

        Globals.TurnRightArm = 0;
    }

    public void PauseButton()
    {
        // A timeScale of 0 also holds the ShowButtons wait until the game is unpaused.
        Time.timeScale = 0f;
        AudioListener.volume = 0f;
    }

    public void UnPauseButton()
    {
        Time.timeScale = 1.3f;
        AudioListener.volume = 1f;
    }

    public void CameraSwitch()
    {
        if (switchCam == 0)
        {
            switchCam = 1;
            NormalCam.SetActive(false);
            InsideCam.SetActive(true);

        } else if (switchCam == 1)
        {
            switchCam = 0;
            NormalCam.SetActive(true);
            InsideCam.SetActive(false);
        }
    }

    IEnumerator ShowButtons()
    {
        // This is scaled time as well: at 1.3 the pause panel appears after roughly 4.1 real
        // seconds.
        yield return new WaitForSeconds(5.3f);
        PausePanel.SetActive(true);
    }

    public void ShopButton()
    {
        // The non-additive load finishes on a later frame, so the resets below still run and the
        // shop starts at normal speed and volume.
        SceneManager.LoadScene("Shop");
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
    }
}
