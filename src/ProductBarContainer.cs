/*
 * Builds one ProductBar per configured Product and lays the bars out in a TableLayout whose
 * padding follows the active ad banner. Purchases go through either StoreKitHandler or
 * InAppBillingManager, depending on iapMode. A buy click passes through BuyButtonClicked to
 * PurchaseProduct, which starts a progress indicator. The store's success callback adds the
 * product's coin value to the saved coin count and turns off banner ads, while the error and
 * cancel callbacks hide the indicator. isConfirmDialogPending blocks a second purchase while one
 * is pending, and the store inventory callbacks refresh each bar's product, name and filtered
 * price.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using AssemblyCSharp;

/// <summary>
/// Handles initializing product bar and interaction with storekit managers.
/// </summary>
public class ProductBarContainer : MonoBehaviour 
{
	#region Supporting classes, enums, etc
	
	/// <summary>
	/// Table padding for the two banner states. initTablePadding holds the inspector padding
	/// captured in Awake and is not serialized, so it is rebuilt on each run.
	/// </summary>
	[System.Serializable]
	public class BannerLayout
	{
		public Vector2 iPhoneTablePadding; 
		[System.NonSerialized]
		public Vector3 initTablePadding;
	}
	
	public enum IAPMode
	{
		StoreKit,
		GoogleIAB
	}
	
	#endregion
	
	#region Constant fields
	
	/// <summary>
	/// Matches digits, optionally followed by any single character and more digits, because the dot
	/// is unescaped; both 0.99 and 0,99 match as a whole.
	/// </summary>
	private const string EXTRACT_CURRENCY_REGEX = "\\d+(.\\d+)?";
	
	#endregion
	
	#region Public fields
	
	public BannerLayout bannerLayout = new BannerLayout();
	public List<Product> prods = new List<Product>();
	public ProductBar protoBar;
	public DialogWindow dialogWindow;
	public ProgressIndicator progressIndicator;
	/// <summary>
	/// Characters that may stay next to the number in price text; see FilterCurrencySymbol.
	/// </summary>
	public string[] currencyWhiteList;
	
	private TableLayout table;
	private List<ProductBar> productBars = new List<ProductBar>();
	/// <summary>
	/// Set by a buy click and cleared by AfterTransaction or by a purchase start that the store
	/// refuses; further clicks are ignored while it is set.
	/// </summary>
	private bool isConfirmDialogPending;
	private bool wasProductDataError;

	// variables specific to Android version
	private InAppBillingManager IAB;
	
	/// <summary>
	/// Left at its default, StoreKit, unless InitAndroidIAB runs. It selects both the purchase path
	/// and which events OnDestroy unsubscribes.
	/// </summary>
	private IAPMode iapMode;
	
	private bool doInitIAP = true;

	#endregion
	
	#region Monobehaviour events
	
	void Awake()
	{
		table = GetComponent<TableLayout>();
		// Captures the inspector padding before any banner layout overwrites it, so the no-banner
		// case can restore it. Awake runs before Start, which first applies the banner layout.
		bannerLayout.initTablePadding = new Vector2(table.horizontalPadding, table.verticalPadding);
	}
	
	// Use this for initialization
	void Start () 
	{
		// Pairs with the removal in OnDestroy, so a destroyed container stops reacting to banner
		// changes.
		MenuHandler.Instance.adBanner.bannerChangedEvent += BannerChanged;
		Initialize();
	}

	void OnDestroy()
	{
		MenuHandler.Instance.adBanner.bannerChangedEvent -= BannerChanged;
		
		switch (iapMode) {
		case IAPMode.StoreKit:
			StoreKitHandler.Instance.loadedAllProductInfos -= StoreKit_OnLoadedAllProductInfos;
			break;
		case IAPMode.GoogleIAB:
			IAB.UnSubscribeFromEvents(IAB_InventoryFilled, IAB_OnTransactionSuccess, IAB_OnTransactionError);
			break;
		}
	}
	
	#endregion
	
	#region Public methods
	
	public void Initialize()
	{
		for (int i = 0; i < prods.Count; i++) {
			ProductBar barObj = Instantiate(protoBar) as ProductBar;
			// The name also feeds ProductBar.Start's font render id, and parenting under this
			// transform puts the bar inside the table.
			barObj.name = "ProductBar_" + i;
			barObj.transform.parent = transform;
			
			barObj.Initialize(prods[i]);
			// This container handles every bar's click, and BuyButtonClicked finds the bar through
			// the button's parent.
			barObj.buyButton.clicked += BuyButtonClicked;
			productBars.Add(barObj);
		}
		
		// Lays out the new bars first, then applies the padding for the banner currently shown.
		table.Refresh();
		SetBannerSensitiveLayout(MenuHandler.Instance.adBanner.ActiveBannerType);
	}
	
	public List<string> GetAllProductNames() 
	{
		// Returns product IDs in bar order; these are the IDs sent to the stores.
		List<string> allIDs = new List<string>();
		foreach (ProductBar bar in productBars) {
			allIDs.Add(bar.product.ID);
		}
		return allIDs;
	}
	
	
	public void BuyButtonClicked(BaseThreeStateButton btn)
	{
		// Without connectivity only a dialog is shown, and the pending flag is left unchanged.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			dialogWindow.ShowDialog("No Internet connection! Please make sure you connect to the Internet"
				+ " and try again!", DialogWindow.DialogButtons.OK);
			return;
		}
		
		if (isConfirmDialogPending) {
			return;
		}
		isConfirmDialogPending = true;
		
		// Requires the buy button to be a direct child of its ProductBar's GameObject.
		ProductBar bar = btn.transform.parent.gameObject.GetComponent<ProductBar>();
		PurchaseProduct(bar.product.ID);
		
		FlurryLogger.LogEvent(bar.product.ID + "_click");
	}
	
	#endregion
	
	#region Private methods
	
	private void AddCoins(int coinsToAdd) 
	{
		DBObj.CoinsDB coinsDB = DBObj.CoinsDB.getInstance();
		// Reloads before reading so the addition starts from the stored count. For example, 120
		// stored plus a 500-coin product saves 620.
		coinsDB.load();
		
		int currentCoinCount = coinsDB.CoinCount;
		coinsDB.CoinCount = (currentCoinCount + coinsToAdd);
		coinsDB.save();
		MenuHandler.Instance.coinStoreMenu.Activate();
	}
	
	// This is how we set positions, distance and loadables for various elements of product bars; like different
	// figures for iPhone and iPad
	private void SetBannerSensitiveLayout(AdwareBanner.BannerType newBannerType)
	{
		// NOTHING restores the padding captured in Awake; any other banner type uses
		// iPhoneTablePadding.
		if (newBannerType == AdwareBanner.BannerType.NOTHING) {
			table.horizontalPadding = bannerLayout.initTablePadding.x;
			table.verticalPadding = bannerLayout.initTablePadding.y;
		}
		else {
			table.horizontalPadding = bannerLayout.iPhoneTablePadding.x;
			table.verticalPadding = bannerLayout.iPhoneTablePadding.y;
		}
		
		table.Refresh();
		
		foreach (ProductBar bar in productBars) {
			// Name labels are redrawn after the table has moved the bars.
			bar.nameLabel.forceRedraw();
		}
	}
	
	private string FilterCurrencySymbol(string fullPriceString, string[] symbolWhiteList)
	{
		string returnString;
		
		// Splits the price into its numeric match and the leftover text. The full string is kept
		// only when every leftover character is in the white list; otherwise only the number is
		// returned. For example, $0.99 gives the match 0.99 and the leftover $: with $ listed the
		// result is $0.99, and without it 0.99.
		Regex r = new Regex(EXTRACT_CURRENCY_REGEX);
		Match m = r.Match(fullPriceString);
		
		string priceMatch = m.Value;
		
		// With no digits, m.Value is empty and IndexOf returns 0, so nothing is removed and the
		// whole string is checked against the list.
		int priceIndex = fullPriceString.IndexOf(priceMatch);
		string currSymbol = priceIndex < 0 ? fullPriceString : fullPriceString.Remove(priceIndex, priceMatch.Length);
		bool customCurrency = false;
		
		// See if currSymbol contains any of the symbols that are not from the white list
		foreach (char c in currSymbol) {
			if (symbolWhiteList.Contains(c.ToString()) == false) {
				customCurrency = true;
				break;
			}
		}
		
		// An empty leftover never sets customCurrency, so in that case the full string is
		// returned.
		returnString = customCurrency ? priceMatch : fullPriceString;
		Debug.Log(returnString);
		return returnString;
	}
	
	#endregion
	
	#region In-app purchasing methods and callbacks

	// GENERAL

	public void InitAndroidIAB() 
	{
		// Sends every later purchase and OnDestroy's unsubscription down the Google path.
		iapMode = IAPMode.GoogleIAB;
		
		IAB = InAppBillingManager.Instance;
		// Billing is initialized with lowercase IDs, matching the lowercasing that PurchaseProduct
		// applies before buying.
		IAB.Initialize(GetAllProductNames().Select(x => x.ToLower()).ToArray());
		
		IAB.SubscribeToEvents(IAB_InventoryFilled, IAB_OnTransactionSuccess, IAB_OnTransactionError);
	}

	public void InitiOSStoreKit()
	{
	}

	private bool PurchaseProduct(string productID)
	{
		if (PluginManager.activePlugins.interstitials) {
			// this is to prevent error in which an interstitial appears over the system screen for purchasing and 
			// blocks the buttons
			return false;
		}
		
		switch (iapMode) {
		case IAPMode.StoreKit:
			// StoreKit reports whether the request was issued; the four callbacks handle finish,
			// transaction error, product-info failure and cancel.
			bool purchaseOperationIssued = StoreKitHandler.Instance.PurchaseProduct(
				productID,
				StoreKit_TransactionFinish,
				StoreKit_TransactionError,
				StoreKit_FailLoadProductInfo,
				StoreKit_CancelTransaction
			);
			if (purchaseOperationIssued == false) {
				dialogWindow.ShowDialog("There was an error with the transaction. Please try again!", DialogWindow.DialogButtons.OK);
				isConfirmDialogPending = false;
				return false;
			}
			// The progress indicator starts only once a store request has actually been issued.
			BeforeTransaction();
			return true;
		case IAPMode.GoogleIAB:
			if (IAB.IsAvailable == false) {
				dialogWindow.ShowDialog("There was an error with the transaction. Please try again!", DialogWindow.DialogButtons.OK);
				isConfirmDialogPending = false;
				return false;
			}
			
			productID = productID.ToLower();
			bool canInitiatePurchase = IAB.PurchaseProduct(productID);
			if (!canInitiatePurchase) {
				isConfirmDialogPending = false;
				return false;
			}
			BeforeTransaction();
			return true;
		default:
			return false;
		}
	}
	
	private void HandleTransactionSuccess(string productID)
	{
		// Clears the pending flag and hides the indicator before any coins are credited.
		AfterTransaction();
		
		// Coins come from the configured Product with the same ID. An unknown ID is logged and
		// credits nothing, but ads are still removed.
		Product product = prods.Where(p => p.ID == productID).FirstOrDefault();
		if (product == null) {
			Debug.LogError(string.Format("The product with ID {0} was not found among the list of products.", productID));
		}
		else {
			AddCoins(product.Value);
		}
		
		RemoveAds();
	}
	
	private void HandleTransactionError(string error)
	{
		Debug.LogError(error);
		AfterTransaction();
		dialogWindow.ShowDialog("There was an error with the transaction. Please try again!", DialogWindow.DialogButtons.OK);
	}
	
	private void AfterTransaction()
	{
		isConfirmDialogPending = false;
		progressIndicator.StopIndication();
		progressIndicator.gameObject.SetActiveRecursively(false);
	}
	
	private void BeforeTransaction()
	{
		progressIndicator.gameObject.SetActiveRecursively(true);
		progressIndicator.StartIndication();
	}
	
	private void RemoveAds()
	{
		HideAdFreeStickers();
		
		// The purchase flag is saved and the banner removed only on the first purchase, while
		// stickers are hidden every time. ProductBar.Initialize reads the same flag to decide
		// whether to show its sticker.
		if (DBObj.PurchasedCoins.Load() == false) {
			DBObj.PurchasedCoins.Save(true);
			MenuHandler.Instance.adBanner.RemoveBannerAd();
		}
	}
	
	private void HideAdFreeStickers()
	{
		foreach (var prodBar in productBars) {
			prodBar.adFreeSticker.SetActiveRecursively(false);
		}
	}
	
	// GOOGLE IAB SPECIFIC

	private void IAB_OnTransactionSuccess(string productID)
	{
		Debug.Log("IAB Transaction success in productBarContainer");
		HandleTransactionSuccess(productID);
	}
	
	private void IAB_OnTransactionError(string error)
	{
		Debug.Log("IAB Transaction fail in productBarContainer");
		HandleTransactionError(error);
	}

	private void IAB_InventoryFilled(List<Product> products)
	{
		foreach (var bar in productBars) {
			// Matches store products to bars by exact ID. A match replaces the bar's Product and
			// refreshes its price and name; a miss sets wasProductDataError and keeps the old
			// data.
			Product product = products.Where(p => p.ID == bar.product.ID).FirstOrDefault();
			if (product != null) {
				bar.product = product;
				// Setting PriceText also swaps the buy button images on bars that are not best
				// buys.
				bar.PriceText = FilterCurrencySymbol(product.Price, currencyWhiteList);
				bar.nameLabel.Text = product.Name;
			}
			else {
				wasProductDataError = true;
				Debug.Log("Couldn't find the product " + bar.product.ID + ".");
			}
		}
	}
	
	// STORE KIT SPECIFIC
	
	private void StoreKit_TransactionFinish(string productID)
	{
		HandleTransactionSuccess(productID);
		// Requests every product's info again after a finished purchase, then logs the purchase
		// event.
		StoreKitHandler.Instance.GetAllProducts(GetAllProductNames());
		
		FlurryLogger.LogEvent(productID + "_purchase");
	}
	
	private void StoreKit_FailLoadProductInfo(string error)
	{
		AfterTransaction();
		dialogWindow.ShowDialog("There was an error with the transaction. Please try again!", DialogWindow.DialogButtons.OK);
	}
	
	private void StoreKit_CancelTransaction(string productID)
	{
		// A cancel is not treated as an error: no dialog is shown, the indicator is hidden and
		// product info is requested again.
		AfterTransaction();
		StoreKitHandler.Instance.GetAllProducts(GetAllProductNames());
	}
	
	private void StoreKit_TransactionError(string productID)
	{
		HandleTransactionError("[StoreKitHandler]: there was a transaction error with product " + productID);
	}
	
	private void StoreKit_OnLoadedAllProductInfos()
	{
		foreach (var bar in productBars) {
			// Same update as IAB_InventoryFilled, but each ID is looked up through
			// StoreKitHandler.
			Product product = StoreKitHandler.Instance.GetProductByID(bar.product.ID);
			if (product != null) {
				bar.product = product;
				bar.PriceText = FilterCurrencySymbol(product.Price, currencyWhiteList);
				bar.nameLabel.Text = product.Name;
			}
			else {
				wasProductDataError = true;
				Debug.Log("Couldn't update the product " + bar.product.ID + " from the Apple servers.");
			}
		}
	}
	
	#endregion
	
	#region Event handlers
	
	void BannerChanged(AdwareBanner.BannerType newBannerType)
	{
		SetBannerSensitiveLayout(newBannerType);
	}
	
	#endregion
}
