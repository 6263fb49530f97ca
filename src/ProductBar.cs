/*
 * Fills one store row from a Product: icon, name, price label and buy button images. Ordinary
 * products pick their buy button images by whether price text exists. Best-buy products run a
 * coroutine that flips every bestBuySwitchTime seconds between showing the price with the pricey
 * images and an empty label with the best-buy images. An ad-free sticker shows while no coins were
 * bought, the phone is not rooted and a banner plugin is active.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;

/*
 *
 * Used to initialize a ProductBar GameObject with the information of a IAPProduct 
 * from the IAPDatabase
 *
 */
public class ProductBar : MonoBehaviour {
	
												#region Enumerations
	
	public enum BestBuyMode {
		BestBuy,
		Pricey
	}
	
												#endregion
	
												#region Public properties
	
	/*
	 * This Product instance is used to initialize the ProductBar with information like the product id 
	 * and the amount of gold coins to add
	 */
	public Product product;
	public UVSetter coinIcon;
	public TLabel nameLabel;
	public TLabel priceLabel;
	public ThreeStateUVButton buyButton;
	
	public GameObject adFreeSticker;
	
	public string PriceText
	{
		get { return priceText; }
		// Best-buy bars only store the text here, because the coroutine shows it on its next
		// pricey phase. product must be set before this setter runs.
		set {
			priceText = value;
			if (product.IsBestBuy == false) {
				priceLabel.Text = priceText;
				SetNonBestBuyButton();
			}
		}
	}
	
	/*
	 * UVs for the product bar's buy button
	 */
	public UVUtils.AtlasImagePosition buyButtonWithPrice_normal;
	public UVUtils.AtlasImagePosition buyButtonWithPrice_clicked;
	public UVUtils.AtlasImagePosition buyButtonNoPrice_normal;
	public UVUtils.AtlasImagePosition buyButtonNoPrice_clicked;
	public UVUtils.AtlasImagePosition bestBuyButton_normal;
	public UVUtils.AtlasImagePosition bestBuyButton_clicked;
	public UVUtils.AtlasImagePosition bestBuyButton_pricey;
	public UVUtils.AtlasImagePosition bestBuyButton_priceyClicked;
	
	public float bestBuySwitchTime;
	
												#endregion
	
	/// <summary>
	/// Starts at BestBuy, so the coroutine's first pass switches to Pricey and shows the price at
	/// once.
	/// </summary>
	private BestBuyMode bestBuyMode;

	private string priceText;

	#region Monobehaviour events

	// Use this for initialization
	void Start () 
	{
		// Built from the GameObject name, so a clone named ProductBar_0 gets ProductBar_0_Font and
		// each bar has its own id.
		priceLabel.MeshBuilderRenderId = string.Format("{0}_Font", gameObject.name);
	}

	#endregion
	
	#region Public Methods

	public void Initialize(Product prod) 
	{
		// Assigned first because the PriceText setter reads product.IsBestBuy.
		product = prod;
		
		coinIcon.SetUVs(prod.Icon);
		nameLabel.Text = prod.Name;
		PriceText = prod.Price.ToString();
		
		if (product.IsBestBuy) {
			buyButton.normalImage = bestBuyButton_normal;
			buyButton.clickedImage = bestBuyButton_clicked;
			
			buyButton.Refresh();
			StartCoroutine(SwitchBestBuyModes());
		}
		else {
			SetNonBestBuyButton();
		}
		
		bool showAdFreeSticker = !DBObj.PurchasedCoins.Load()  
								&& !MenuPlayer.getMenuPlayerInstance().IsPhoneRooted 
								&& (PluginManager.activePlugins.adMobBanner || PluginManager.activePlugins.iAdBanner);
		adFreeSticker.active = showAdFreeSticker;
	}
	
	#endregion
	
	#region Private methods
	
	private IEnumerator SwitchBestBuyModes()
	{
		// Loops for as long as Unity keeps the coroutine running, refreshing the button after
		// every flip.
		while (true) {
			switch(bestBuyMode) {
				case BestBuyMode.BestBuy:
					bestBuyMode = BestBuyMode.Pricey;
					priceLabel.Text = priceText;
					
					buyButton.normalImage = bestBuyButton_pricey;
					buyButton.clickedImage = bestBuyButton_priceyClicked;
					
					break;
				case BestBuyMode.Pricey:
					bestBuyMode = BestBuyMode.BestBuy;
					priceLabel.Text = string.Empty;
					
					buyButton.normalImage = bestBuyButton_normal;
					buyButton.clickedImage = bestBuyButton_clicked;
					
					break;
			}
			buyButton.Refresh();
			yield return new WaitForSeconds(bestBuySwitchTime);
		}
	}
	
	private void SetNonBestBuyButton()
	{
		// Null or empty price text selects the images without a price.
		if (string.IsNullOrEmpty(PriceText)) {
			buyButton.normalImage = buyButtonNoPrice_normal;
			buyButton.clickedImage = buyButtonNoPrice_clicked;
		}
		else {
			buyButton.normalImage = buyButtonWithPrice_normal;
			buyButton.clickedImage = buyButtonWithPrice_clicked;
		}
		
		buyButton.Refresh();
	}
	
	#endregion
}
