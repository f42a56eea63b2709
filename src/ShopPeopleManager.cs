/*
 * Runs a coin shop for six characters and keeps its state in PlayerPrefs: the Coins balance, the
 * CharNOwned flags for characters 2 to 6, and CharSelected. The Buy methods spend coins and change
 * ownership and selection when called. Update redraws the balance, button states, sprites and
 * price labels from those keys every frame. Character 1 is free and has no ownership flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPeopleManager : MonoBehaviour 
{
	public Text TotalCoins;

	public Button CharButton1;
	public Button CharButton2;
	public Button CharButton3;
	public Button CharButton4;
	public Button CharButton5;
	public Button CharButton6;

	public Sprite BuyChar;
	public Sprite SelectChar;
	public Sprite SelectedChar;
	public Sprite PurchasedChar;

	public GameObject CharPrice2;
	public GameObject CharPrice3;
	public GameObject CharPrice4;
	public GameObject CharPrice5;
	public GameObject CharPrice6;

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run character 1 becomes the
	/// selected character.
	/// </summary>
	void Start () 
	{
		if (PlayerPrefs.GetInt("CharSelected") == 0)
		{
			PlayerPrefs.SetInt("CharSelected", 1);
		}
	}
	
	void Update () 
	{
		TotalCoins.text = PlayerPrefs.GetInt("Coins").ToString();
		// Buttons 2 to 6 become non-interactable while coins are below that character's price
		// (100, 300, 400, 600, 1000) and it is not yet owned; an owned character stays selectable
		// whatever the balance.
		if (PlayerPrefs.GetInt ("Coins") < 100 && PlayerPrefs.GetInt("Char2Owned") == 0)
		{
			CharButton2.interactable = false;
		}
		if (PlayerPrefs.GetInt ("Coins") < 300 && PlayerPrefs.GetInt("Char3Owned") == 0)
		{
			CharButton3.interactable = false;
		}
		if (PlayerPrefs.GetInt ("Coins") < 400 && PlayerPrefs.GetInt("Char4Owned") == 0)
		{
			CharButton4.interactable = false;
		}
		if (PlayerPrefs.GetInt ("Coins") < 600 && PlayerPrefs.GetInt("Char5Owned") == 0)
		{
			CharButton5.interactable = false;
		}
		if (PlayerPrefs.GetInt ("Coins") < 1000 && PlayerPrefs.GetInt("Char6Owned") == 0)
		{
			CharButton6.interactable = false;
		}

		// The selected character shows SelectedChar; otherwise character 1 shows SelectChar, since
		// it needs no purchase.
		if (PlayerPrefs.GetInt("CharSelected") == 1)
		{
			CharButton1.GetComponent<Image>().sprite = SelectedChar;
		}
		else if (PlayerPrefs.GetInt("CharSelected") != 1)
		{
			CharButton1.GetComponent<Image>().sprite = SelectChar;
		}
		// For characters 2 to 6, the price label is hidden once the character is selected or
		// owned; an unowned, unselected one keeps its current sprite and price label.
		if (PlayerPrefs.GetInt("CharSelected") == 2)
		{
			CharButton2.GetComponent<Image>().sprite = SelectedChar;
			CharPrice2.SetActive(false);
		}
		else if (PlayerPrefs.GetInt("CharSelected") != 2 && PlayerPrefs.GetInt("Char2Owned") == 1)
		{
			CharPrice2.SetActive(false);
			CharButton2.GetComponent<Image>().sprite = SelectChar;
		}
		if (PlayerPrefs.GetInt("CharSelected") == 3)
		{
			CharPrice3.SetActive(false);
			CharButton3.GetComponent<Image>().sprite = SelectedChar;
		}
		else if (PlayerPrefs.GetInt("CharSelected") != 3 && PlayerPrefs.GetInt("Char3Owned") == 1)
		{
			CharPrice3.SetActive(false);
			CharButton3.GetComponent<Image>().sprite = SelectChar;
		}
		if (PlayerPrefs.GetInt("CharSelected") == 4)
		{
			CharPrice4.SetActive(false);
			CharButton4.GetComponent<Image>().sprite = SelectedChar;
		}
		else if (PlayerPrefs.GetInt("CharSelected") != 4 && PlayerPrefs.GetInt("Char4Owned") == 1)
		{
			CharPrice4.SetActive(false);
			CharButton4.GetComponent<Image>().sprite = SelectChar;
		}
		if (PlayerPrefs.GetInt("CharSelected") == 5)
		{
			CharPrice5.SetActive(false);
			CharButton5.GetComponent<Image>().sprite = SelectedChar;
		}
		else if (PlayerPrefs.GetInt("CharSelected") != 5 && PlayerPrefs.GetInt("Char5Owned") == 1)
		{
			CharPrice5.SetActive(false);
			CharButton5.GetComponent<Image>().sprite = SelectChar;
		}
		if (PlayerPrefs.GetInt("CharSelected") == 6)
		{
			CharPrice6.SetActive(false);
			CharButton6.GetComponent<Image>().sprite = SelectedChar;
		}
		else if (PlayerPrefs.GetInt("CharSelected") != 6 && PlayerPrefs.GetInt("Char6Owned") == 1)
		{
			CharPrice6.SetActive(false);
			CharButton6.GetComponent<Image>().sprite = SelectChar;
		}
	}

	/// <summary>
	/// Character 1 costs nothing, so choosing it only updates CharSelected.
	/// </summary>
	public void BuyChar1()
	{
		PlayerPrefs.SetInt ("CharSelected", 1);
	}

	/// <summary>
	/// Deducts 100 coins and plays the AudioSource on this GameObject only on the first purchase;
	/// any later call just marks the character owned and selected again.
	/// </summary>
	public void BuyChar2()
	{
		if (PlayerPrefs.GetInt("Char2Owned") == 0)
		{
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt("Coins") - 100);
			GetComponent<AudioSource>().Play();
		}
		PlayerPrefs.SetInt ("Char2Owned", 1);
		PlayerPrefs.SetInt ("CharSelected", 2);
		CharPrice2.SetActive(false);
	}

	/// <summary>
	/// Same pattern at 300 coins: with 350 coins, a first call leaves 50 coins, Char3Owned 1 and
	/// CharSelected 3, and a second call changes only the selection.
	/// </summary>
	public void BuyChar3()
	{
		if (PlayerPrefs.GetInt("Char3Owned") == 0)
		{
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt("Coins") - 300);
			GetComponent<AudioSource>().Play();
		}
		PlayerPrefs.SetInt ("Char3Owned", 1);
		PlayerPrefs.SetInt ("CharSelected", 3);
		CharPrice3.SetActive(false);
	}

	public void BuyChar4()
	{
		if (PlayerPrefs.GetInt("Char4Owned") == 0)
		{
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt("Coins") - 400);
			GetComponent<AudioSource>().Play();
		}
		PlayerPrefs.SetInt ("Char4Owned", 1);
		PlayerPrefs.SetInt ("CharSelected", 4);
		CharPrice4.SetActive(false);
	}

	public void BuyChar5()
	{
		if (PlayerPrefs.GetInt("Char5Owned") == 0)
		{
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt("Coins") - 600);
			GetComponent<AudioSource>().Play();
		}
		PlayerPrefs.SetInt ("Char5Owned", 1);
		PlayerPrefs.SetInt ("CharSelected", 5);
		CharPrice5.SetActive(false);
	}

	/// <summary>
	/// Same pattern at 1000 coins, the highest price in this shop.
	/// </summary>
	public void BuyChar6()
	{
		if (PlayerPrefs.GetInt("Char6Owned") == 0)
		{
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt("Coins") - 1000);
			GetComponent<AudioSource>().Play();
		}
		PlayerPrefs.SetInt ("Char6Owned", 1);
		PlayerPrefs.SetInt ("CharSelected", 6);
		CharPrice6.SetActive(false);
	}

}
