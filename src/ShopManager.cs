/*
 * Every frame, copies the first five strings of listPrice from the MyIAPManager on IAPListener
 * into the Text labels of ProductPrices.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	public GameObject IAPListener;
	public GameObject[] ProductDescriptions;
	public GameObject[] ProductPrices;


	void Update () 
	{
		// ProductPrices needs at least five entries, each with a Text component, and listPrice
		// needs at least five strings.
		ProductPrices[0].GetComponent<Text>().text = IAPListener.GetComponent<MyIAPManager>().listPrice[0];
		ProductPrices[1].GetComponent<Text>().text = IAPListener.GetComponent<MyIAPManager>().listPrice[1];
		ProductPrices[2].GetComponent<Text>().text = IAPListener.GetComponent<MyIAPManager>().listPrice[2];
		ProductPrices[3].GetComponent<Text>().text = IAPListener.GetComponent<MyIAPManager>().listPrice[3];
		ProductPrices[4].GetComponent<Text>().text = IAPListener.GetComponent<MyIAPManager>().listPrice[4];
	}
}
