/*
 * Keeps a list of store products keyed by ID and passes purchase outcomes to caller-supplied
 * handlers. RequestAllProductData asks for each product in turn and waits for InApp_ProductLoaded,
 * which parses the ';'-separated reply, adds or replaces the product and lets the coroutine move
 * on. PurchaseProduct installs the handlers, and a finish, cancel or error message clears the
 * subscription flag, so the next purchase call installs the handlers it is given. PurchaseProduct,
 * GetProductByID, GetAllProducts and RequestAllProductData do nothing until InitInAppPurchasing
 * has set IsEnabled.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;

public class StoreKitHandler : MonoBehaviour {

	#region delegates and events
	public delegate void IAPEvent(string info);

	public event IAPEvent transactionFinish;
	public event IAPEvent transactionCancel;
	public event IAPEvent transactionError;
	public event IAPEvent failLoadProctInfo;

	public delegate void EmptyIAPEvent();

	public event EmptyIAPEvent loadedAllProductInfos;
	#endregion

	#region vars
	private static StoreKitHandler instance;
	public List<Product> products;
	private bool isSubscribedToEvents;
	private bool isEnabled;
	
	void Awake(){
		if (instance == null){
			instance = this;
		}
	}
	#endregion

	#region properties
	public static StoreKitHandler Instance{
		get{ return instance;}
	}

	public bool IsEnabled{
		get{return isEnabled;}
		private set {isEnabled = value;}
	}
	#endregion

	/// <summary>
	/// Handshake flag between RequestAllProductData and InApp_ProductLoaded: the coroutine clears
	/// it after each request, and the product-loaded callback sets it again.
	/// </summary>
	private bool continueGettingProds = false;

	#region iap-specific pub private vars
	/// <summary>
	/// True means initialisation still has to be tried; InitInAppPurchasing leaves it true when
	/// there is no network, so PurchaseProduct tries again on its next call.
	/// </summary>
	private bool doInitIAP = true;

	#endregion

	public void InitInAppPurchasing()
	{
		IsEnabled = true;
		// start up the iap manager
		if (Application.internetReachability != NetworkReachability.NotReachable)
			doInitIAP = false;
		else {//no internet connection, don't init.
			doInitIAP = true;
			Debug.Log("Couldn't initialize StoreKitHandler");
		}
	}

	public bool PurchaseProduct(string productID, IAPEvent finishHandler, IAPEvent errorHandler, IAPEvent failedLoadProcutInfoHandler, IAPEvent cancelHandler){
		if (!IsEnabled)
			return false;

		bool didsucceed = false;
		if (doInitIAP)
		{
			InitInAppPurchasing();
		}
		// Handlers are taken only when none are installed, so a second call before a finish,
		// cancel or error keeps the earlier caller's handlers.
		if (!isSubscribedToEvents){
			SubscribeStoreKitEvents(finishHandler, errorHandler, failedLoadProcutInfoHandler, cancelHandler);
		}
		return didsucceed;	
	}

	void SubscribeStoreKitEvents(IAPEvent finishHandler, IAPEvent errorHandler, IAPEvent failedLoadProductInfoHandler, IAPEvent cancelHandler){
		if (!IsEnabled)
			return;

		// Plain assignment replaces any delegates already on these events instead of adding to
		// them.
		transactionFinish = finishHandler;
		transactionError = errorHandler;
		transactionCancel = cancelHandler;
		failLoadProctInfo = failedLoadProductInfoHandler;
		isSubscribedToEvents = true;
	}
	void UnsubscribeStoreKitEvents(){
		if (!IsEnabled)
			return;
		transactionFinish -= InApp_TransactionFinish;
		transactionError -= InApp_TransactionError;
		transactionCancel -= InApp_CancelTransaction;
		failLoadProctInfo -= InApp_FailLoadProductInfo;
		isSubscribedToEvents = false;
	}

	/// <summary>
	/// Expects the fields in the order price, description, name, ID. An array shorter than four
	/// throws IndexOutOfRangeException, which is logged and turned into null.
	/// </summary>
	private Product ConvertToProduct(string[] productInfo){
		try {
			return new Product(){
				Price = productInfo[0],
				Description = productInfo[1],
				Name = productInfo[2],
				ID = productInfo[3]
			};
		}
		catch(System.Exception ex){
			Debug.LogError(ex.Message);
			return null;
		}
	}
	private void AddProduct(string[] productInfoArray){
		Product prod = ConvertToProduct(productInfoArray);
		if (prod == null)
		{
			Debug.LogError("There was an error reading the product.");
			return;
		}
		// A product with the same ID is replaced in place, so the list keeps one entry per ID. For
		// example, a second reply for coins_1 overwrites the first, and Count stays the same.
		Product productExists = products.Where(p=>p.ID == prod.ID).FirstOrDefault();
	
		if (productExists == null)
		{
			products.Add(prod);
		}
		else
		{
			products[products.IndexOf(productExists)] = prod;
		}
	}
	
	public Product GetProductByID(string productID)
	{
		if (!IsEnabled)
			return null;
		return products.Where(p=>p.ID == productID).FirstOrDefault();
	}

	public void GetProductPrice(string productID)
	{
	}
		
	/// <summary>
	/// Gets the  IAP product INFO from iTunes Connect for all products-
	/// </summary>
	/// <param name='productIDs'>
	/// Full List of in app purchasing IDs.
	/// </param>
	public void GetAllProducts(List<string> productIDs)
	{//every launch, it should be checking for all prod datas and stuff
		if (!IsEnabled)
			return;
		// Only the counts are compared. With 3 IDs and 3 cached products, loadedAllProductInfos
		// fires at once even if the IDs differ; with 2 cached products, all 3 are requested again.
		if (products.Count != productIDs.Count)
		{
				Debug.Log("Requesting product data");
				StartCoroutine( RequestAllProductData(productIDs) );
		}
		else{
				Debug.Log("Already has products, invoking");
			if (loadedAllProductInfos != null)
				loadedAllProductInfos();
		}
			
	}
	
	public IEnumerator RequestAllProductData(List<string> productIDs){
		if (!IsEnabled)
			yield break;
		Debug.Log("getting products, count" + productIDs.Count);
	        // Set true first so the first request goes out without waiting; each later request
	        // waits until InApp_ProductLoaded sets it back to true.
	        continueGettingProds = true;
	        for(int i = 0; i < productIDs.Count; i++) {
	                while(!continueGettingProds) 
	                        yield return null;// Wait for completion of the call
	                GetProductPrice(productIDs[i]);
	                continueGettingProds = false;
	        }
	        // Waits for the reply to the last request before announcing that all products are
	        // loaded; with an empty ID list the flag is already true, and the event fires on the
	        // first pass.
	        while(!continueGettingProds)
	                yield return null;// Wait for completion of the last call
			if (loadedAllProductInfos != null)
				loadedAllProductInfos();
	}

	#region Events
	void InApp_ProductLoaded(string productInfo){
		// ";"[0] is the char ';'. A reply such as "0.99;Pack of coins;Coins;coins_1" becomes four
		// fields, read as price, description, name and ID.
		string[] prodInfoParsed = productInfo.Split(";"[0]);
		Debug.Log(productInfo);
		foreach(string p in prodInfoParsed)
		{
				Debug.Log(p);
		}
		AddProduct(prodInfoParsed);
		continueGettingProds = true;
	}
	void InApp_TransactionFinish(string productID)
	{
		Debug.Log("InApp_TransactionFinish:" + productID);
		if(transactionFinish != null)
			transactionFinish(productID);
		// Runs after the caller's handler so the handler still fires for this purchase; the
		// cleared flag lets the next PurchaseProduct install new handlers.
		UnsubscribeStoreKitEvents();
	}
	void InApp_FailLoadProductInfo(string error)
	{
		Debug.Log("InApp_FailLoadProductInfo:" + error);
		if (failLoadProctInfo != null)
			failLoadProctInfo(error);
	}
	void InApp_CancelTransaction(string productID)
	{
		Debug.Log("InApp_CancelTransaction:" + productID);
		if (transactionCancel != null)
			transactionCancel(productID);
	UnsubscribeStoreKitEvents();
	}
	void InApp_TransactionError(string productID)
	{
		Debug.Log("InApp_TransactionError:" + productID);
		if (transactionError != null)
			transactionError(productID);
		UnsubscribeStoreKitEvents();
	}
	#endregion

}
