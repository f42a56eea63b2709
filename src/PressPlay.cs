/*
 * On the menu, shows the saved best score and clears the Globals spawn, game-over and score
 * values; the button loads build scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PressPlay : MonoBehaviour
{

    public Text BestScore;
    // Start is called before the first frame update
    void Start()
    {
        BestScore.text = "Best Score: " + PlayerPrefs.GetInt("BestScore").ToString();
        Globals.SpawnNew = 0;
        Globals.GameOver = 0;
        Globals.Score = 0;
    }

    public void PressPlayButton()
    {
        SceneManager.LoadScene(1);
    }
}
