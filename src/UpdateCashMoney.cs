/*
 * Shows the saved coin total every frame, with a "= $" prefix.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateCashMoney : MonoBehaviour
{
    public Text CashMoney;

    void Update()
    {
        CashMoney.text = "= $"+PlayerPrefs.GetInt("Coins").ToString();
    }
}
