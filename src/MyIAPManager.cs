/*
 * Sells consumable coin packs through Unity IAP. Awake registers every ProductID entry with Google
 * Play and the Apple App Store and starts initialization. OnInitialized keeps the controller and
 * fills the title, description and price lists. A Get…Coins method records a pack tag in
 * ItemPurchased and starts the purchase, and ProcessPurchase reads that tag to add coins to the
 * "Coins" PlayerPrefs value.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System.Collections.Generic;

public class MyIAPManager : MonoBehaviour, IStoreListener
{
	private IStoreController controller;
	private IExtensionProvider extensions;
	
	public string[] ProductID;
    public Sprite[] ProductImage;
	public List<string> listProducts;
	public List<string> listDescription;
	public List<string> listPrice;
	string ItemPurchased="None";
    public void Awake()
    {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		for(int i=0;i<ProductID.Length;i++)
		{
			// Each product is consumable and uses the same ID string on both stores.
			builder.AddProduct(ProductID[i], ProductType.Consumable, new IDs(){{ ProductID[i], GooglePlay.Name },{ ProductID[i], AppleAppStore.Name }});
		}
		
		UnityPurchasing.Initialize(this, builder);

    }
    public void Update()
    {
        
    }
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
		for(int i=0;i<ProductID.Length;i++)
		{
			// The three lists grow in step, one entry per ProductID element, so index i of each
			// list describes the same product.
			listProducts.Add(controller.products.all[i].metadata.localizedTitle);
			listDescription.Add(controller.products.all[i].metadata.localizedDescription);
			listPrice.Add(controller.products.all[i].metadata.localizedPriceString);
			
			
		}
		
	}
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		
	}
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// The pack is chosen by the tag set before the purchase started, not from e. For example,
		// after Get500Coins the 500coins branch adds 500 and resets the tag to "None", so the
		// later checks do not match.
		if(ItemPurchased=="100coins")
		{
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
			ItemPurchased="None";
		}
		if(ItemPurchased=="500coins")
		{
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 500);
			ItemPurchased="None";
		}
		if(ItemPurchased=="1000coins")
		{
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1000);
			ItemPurchased="None";
		}
		if(ItemPurchased=="2500coins")
		{
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 2500);
			ItemPurchased="None";
		}
		if(ItemPurchased=="5000coins")
		{
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 5000);
			ItemPurchased="None";
		}
		
		
		// Complete is returned in every case, including when the tag is "None" and no coins are
		// added.
		return PurchaseProcessingResult.Complete;
	}
	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		
	}
	/// <summary>
	/// The Get methods need initialization to have set controller, and ProductID to hold at least
	/// five entries. Indexes 0 to 4 pair with the 100 to 5000 coin tags.
	/// </summary>
	public void Get100Coins()
	{
		ItemPurchased = "100coins";
		controller.InitiatePurchase(ProductID[0]);
	}
	public void Get500Coins()
	{
		ItemPurchased = "500coins";
		controller.InitiatePurchase(ProductID[1]);
	}
	public void Get1000Coins()
	{
		ItemPurchased = "1000coins";
		controller.InitiatePurchase(ProductID[2]);
	}
	public void Get2500Coins()
	{
		ItemPurchased = "2500coins";
		controller.InitiatePurchase(ProductID[3]);
	}
	public void Get5000Coins()
	{
		ItemPurchased = "5000coins";
		controller.InitiatePurchase(ProductID[4]);
	}
}
