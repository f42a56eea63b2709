using UnityEngine;
using UnityEngine.UI;

public class UpdateCashMoney : MonoBehaviour
{
    public Text CashMoney;

    void Update()
    {
        // Reads the "Cash" key, not the "Coins" key that the run and the shop write.
        CashMoney.text = "= $"+PlayerPrefs.GetInt("Cash").ToString();
    }
}
