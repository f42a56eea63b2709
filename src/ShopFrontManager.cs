/*
 * Runs the car shop from PlayerPrefs alone: Coins holds the balance, the CarNOwned flags mark
 * bought cars, and CarSelected holds the chosen car from 1 to 6. Update re-reads these values
 * every frame to refresh the balance, disable unaffordable unowned cars and swap button sprites
 * and price tags. The BuyCar methods change the stored values, and the next Update shows the
 * result. Prices are 100, 300, 400, 600 and 1000 coins for cars 2 to 6; car 1 needs no purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopFrontManager : MonoBehaviour
{
    public Text TotalCoins;

    public Button CarButton1;
    public Button CarButton2;
    public Button CarButton3;
    public Button CarButton4;
    public Button CarButton5;
    public Button CarButton6;

    public Sprite BuyCar;
    public Sprite SelectCar;
    public Sprite SelectedCar;
    public Sprite PurchasedCar;

    public GameObject CarPrice2;
    public GameObject CarPrice3;
    public GameObject CarPrice4;
    public GameObject CarPrice5;
    public GameObject CarPrice6;




    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 for a missing key, so a first visit defaults the selection to car 1.
        if (PlayerPrefs.GetInt("CarSelected") == 0)
        {
            PlayerPrefs.SetInt("CarSelected", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        TotalCoins.text = PlayerPrefs.GetInt("Coins").ToString();

        // An owned car stays usable even when coins run low; only unowned cars under their price
        // are disabled. For example, with 350 coins cars 4, 5 and 6 are disabled if unowned.
        if (PlayerPrefs.GetInt("Coins") < 100 && PlayerPrefs.GetInt("Car2Owned") == 0)
        {
            CarButton2.interactable = false;
        }

        if (PlayerPrefs.GetInt("Coins") < 300 && PlayerPrefs.GetInt("Car3Owned") == 0)
        {
            CarButton3.interactable = false;
        }

        if (PlayerPrefs.GetInt("Coins") < 400 && PlayerPrefs.GetInt("Car4Owned") == 0)
        {
            CarButton4.interactable = false;
        }

        if (PlayerPrefs.GetInt("Coins") < 600 && PlayerPrefs.GetInt("Car5Owned") == 0)
        {
            CarButton5.interactable = false;
        }

        if (PlayerPrefs.GetInt("Coins") < 1000 && PlayerPrefs.GetInt("Car6Owned") == 0)
        {
            CarButton6.interactable = false;
        }



        // Car 1 has no owned flag, so it always shows either the selected or the select sprite.
        if (PlayerPrefs.GetInt("CarSelected") == 1)
        {
            CarButton1.GetComponent<Image>().sprite = SelectedCar;
        }
        else if (PlayerPrefs.GetInt("CarSelected") != 1)
        {
            CarButton1.GetComponent<Image>().sprite = SelectCar;
        }

        // For cars 2 to 6, the selected car shows the selected sprite, an owned one shows the
        // select sprite, and an unowned one keeps its editor sprite and price tag.
        if (PlayerPrefs.GetInt("CarSelected") == 2)
        {
            CarButton2.GetComponent<Image>().sprite = SelectedCar;
            CarPrice2.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("CarSelected") != 2 && PlayerPrefs.GetInt("Car2Owned") == 1)
        {
            CarPrice2.SetActive(false);
            CarButton2.GetComponent<Image>().sprite = SelectCar;
        }

        if (PlayerPrefs.GetInt("CarSelected") == 3)
        {
            CarPrice3.SetActive(false);
            CarButton3.GetComponent<Image>().sprite = SelectedCar;
        }
        else if (PlayerPrefs.GetInt("CarSelected") != 3 && PlayerPrefs.GetInt("Car3Owned") == 1)
        {
            CarPrice3.SetActive(false);
            CarButton3.GetComponent<Image>().sprite = SelectCar;
        }

        if (PlayerPrefs.GetInt("CarSelected") == 4)
        {
            CarPrice4.SetActive(false);
            CarButton4.GetComponent<Image>().sprite = SelectedCar;
        }
        else if (PlayerPrefs.GetInt("CarSelected") != 4 && PlayerPrefs.GetInt("Car4Owned") == 1)
        {
            CarPrice4.SetActive(false);
            CarButton4.GetComponent<Image>().sprite = SelectCar;
        }

        if (PlayerPrefs.GetInt("CarSelected") == 5)
        {
            CarPrice5.SetActive(false);
            CarButton5.GetComponent<Image>().sprite = SelectedCar;
        }
        else if (PlayerPrefs.GetInt("CarSelected") != 5 && PlayerPrefs.GetInt("Car5Owned") == 1)
        {
            CarPrice5.SetActive(false);
            CarButton5.GetComponent<Image>().sprite = SelectCar;
        }

        if (PlayerPrefs.GetInt("CarSelected") == 6)
        {
            CarPrice6.SetActive(false);
            CarButton6.GetComponent<Image>().sprite = SelectedCar;
        }
        else if (PlayerPrefs.GetInt("CarSelected") != 6 && PlayerPrefs.GetInt("Car6Owned") == 1)
        {
            CarPrice6.SetActive(false);
            CarButton6.GetComponent<Image>().sprite = SelectCar;
        }
    }

    /// <summary>
    /// Car 1 costs nothing, so choosing it only writes CarSelected.
    /// </summary>
    public void BuyCar1()
    {
        PlayerPrefs.SetInt("CarSelected", 1);
    }

    public void BuyCar2()
    {

        // Coins are deducted and the purchase sound plays only on the first buy; with 350 coins,
        // buying car 3 leaves 50.
        if (PlayerPrefs.GetInt("Car2Owned") == 0)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 100);
            GetComponent<AudioSource>().Play();
        }

            // Ownership and selection are written on every call, so pressing an owned car just
            // selects it.
            PlayerPrefs.SetInt("Car2Owned", 1);
        PlayerPrefs.SetInt("CarSelected", 2);

        CarPrice2.SetActive(false);
    }

    /// <summary>
    /// This follows the same steps as BuyCar2 with a price of 300, which matches the threshold in
    /// Update.
    /// </summary>
    public void BuyCar3()
    {

        if (PlayerPrefs.GetInt("Car3Owned") == 0)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 300);
            GetComponent<AudioSource>().Play();
        }

        PlayerPrefs.SetInt("Car3Owned", 1);
        PlayerPrefs.SetInt("CarSelected", 3);

        CarPrice3.SetActive(false);
    }

    public void BuyCar4()
    {

        if (PlayerPrefs.GetInt("Car4Owned") == 0)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 400);
            GetComponent<AudioSource>().Play();
        }

        PlayerPrefs.SetInt("Car4Owned", 1);
        PlayerPrefs.SetInt("CarSelected", 4);

        CarPrice4.SetActive(false);
    }

    public void BuyCar5()
    {

        if (PlayerPrefs.GetInt("Car5Owned") == 0)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 600);
            GetComponent<AudioSource>().Play();
        }

        PlayerPrefs.SetInt("Car5Owned", 1);
        PlayerPrefs.SetInt("CarSelected", 5);

        CarPrice5.SetActive(false);
    }

    public void BuyCar6()
    {

        if (PlayerPrefs.GetInt("Car6Owned") == 0)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1000);
            GetComponent<AudioSource>().Play();
        }

        PlayerPrefs.SetInt("Car6Owned", 1);
        PlayerPrefs.SetInt("CarSelected", 6);

        CarPrice6.SetActive(false);
    }

    /// <summary>
    /// Returns to build scene 0.
    /// </summary>
    public void HomeButton()
    {
        SceneManager.LoadScene(0);
    }

}
