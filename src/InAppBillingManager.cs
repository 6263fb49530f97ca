using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;

/// <summary>
/// Android billing wrapper over GoogleIAB. The first instance to run Awake becomes Instance.
/// </summary>
public class InAppBillingManager : MonoBehaviour {

	#region vars
	public string androidIABPublicKey;

	public bool debugMode;

	public string[] skusToQuery;

	private static InAppBillingManager instance;
	#endregion

	#region properties
	public static InAppBillingManager Instance{
		get{ return instance;}
	}

	#endregion

	#region events
	void Awake(){
		if (instance == null){
			instance = this;
		}
	}
	#endregion
	#region public vars
	/// <summary>
	/// Independent of IsEnabled. None of this class's methods consult it.
	/// </summary>
	public bool IsAvailable{
		get{
			if (Application.platform != RuntimePlatform.Android || Application.internetReachability == NetworkReachability.NotReachable)
				return false;
			return true;
		}
	}

	private bool isEnabled;
	public bool IsEnabled{
		get {return isEnabled;}
		private set{isEnabled = value;}
	}

	[System.NonSerialized]
	public List<Product> productsAvailable = new List<Product>();
	#endregion

	#region public methods

	/// <summary>
	/// The order matters. IsEnabled must be true before OnEnable, which returns early otherwise.
	/// Each call to this method attaches another full set of GoogleIAB handlers.
	/// </summary>
	public void Initialize(string[] skus){
		if (debugMode) Debug.Log("[InAppBilling]: initializing");
		IsEnabled = true;
		OnEnable();
		// billingSupportedEvent queries with skusToQuery, so the list must be set before init can
		// raise that event.
		skusToQuery = skus;
		GoogleIAB.init(androidIABPublicKey);
		GoogleIAB.enableLogging(debugMode);
	}

	public void QueryInventory(string[] skus){
		if (!IsEnabled)
			return;
			
		// With debugMode on, a null skus throws here.
		if (debugMode) Debug.Log("[InAppBilling]: querying the inventory for " + skus.Length + " skus");
		GoogleIAB.queryInventory(skus);
	}

	/// <summary>
	/// True means only that the request was sent. The result arrives later through
	/// purchaseSuccessEvent or errorEvent.
	/// </summary>
	public bool PurchaseProduct(string productID){
		if (!IsEnabled)
			return false;
	
		if (debugMode) Debug.Log("[InAppBillingManager]: purchasing product with ID " + productID);
		GoogleIAB.purchaseProduct(productID);
		return true;
	}
	#endregion	
	#region events
		#region private vars
		private bool IABSupported;
		#endregion

		#region events and delegates
		public event System.Action<string>errorEvent;
		public event System.Action<string>purchaseSuccessEvent;
		public event System.Action<List<Product>>inventoryFilledEvent;
		#endregion

		/// <summary>
		/// Returns null if reading skuInfo throws. That null is added to productsAvailable as it
		/// is.
		/// </summary>
		private Product ConvertToProduct(GoogleSkuInfo skuInfo){
			try {
				return new Product(){
					Price = skuInfo.price,
					Description = skuInfo.description,
					Name = skuInfo.title,
					ID = skuInfo.productId
				};
			}
			catch(System.Exception ex){
				Debug.LogError(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Subscribes to in app purchasing events for Android. Refer to the Monobehaviour inbuilt subscription to listen for inApp events on iOS.
		/// </summary>
		/// <param name='inventoryFilledHandler'>
		/// Called when and if the product inventory querying has succeeded.
		/// </param>
		/// <param name='purchaseSuccessHandler'>
		/// Called when/if the purchase has succeeded.
		/// </param>
		/// <param name='errorHandler'>
		/// Called when/if the purchase has failed.
		/// </param>
		/// 
		public void SubscribeToEvents(System.Action<List<Product>> inventoryFilledHandler, System.Action<string> purchaseSuccessHandler, System.Action<string> errorHandler){
			// Before Initialize this does nothing, so the handlers passed in are not attached.
			if (!IsEnabled)
				return;


			if (debugMode) Debug.Log("[InAppBillingManager]: subscribing to events");
			inventoryFilledEvent += inventoryFilledHandler;
			errorEvent += errorHandler;
			purchaseSuccessEvent += purchaseSuccessHandler;
		}

		public void UnSubscribeFromEvents(System.Action<List<Product>> inventoryFilledHandler, System.Action<string> purchaseSuccessHandler, System.Action<string> errorHandler){
			if (!IsEnabled)
				return;


			if (debugMode) Debug.Log("[InAppBillingManager]: unsubscribing from events");
			inventoryFilledEvent -= inventoryFilledHandler;
			errorEvent -= errorHandler;
			purchaseSuccessEvent -= purchaseSuccessHandler;
		}

	#endregion

	#region google IAB events
	/// <summary>
	/// Public so Initialize can call it. Unity's own call, made before Initialize, attaches nothing
	/// because IsEnabled is still false.
	/// </summary>
	public void OnEnable()
	{
		if (!IsEnabled)
			return;
		// Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Only detaches while IsEnabled is true, matching the guard in OnEnable.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		if (!IsEnabled)
			return;

		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
		
		/// <summary>
		/// Starts the inventory query using the SKUs stored by Initialize.
		/// </summary>
		void billingSupportedEvent()
		{
				Debug.Log( "[InAppBilling]: billingSupportedEvent" );
				IABSupported = true;
				QueryInventory (skusToQuery);
		}

		
		
		void billingNotSupportedEvent( string error )
		{
				Debug.Log( "[InAppBilling]: billingNotSupportedEvent: " + error );			
				IABSupported = false;
		}


		
		void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
				Debug.Log( "[InAppBilling]: queryInventorySucceededEvent");
				Prime31.Utils.logObject( purchases );
				Prime31.Utils.logObject( skus );
				// Appends without clearing. A second successful query adds every SKU again.
				// Subscribers receive the same list instance.
				foreach (GoogleSkuInfo skuInfo in skus)
				{
					productsAvailable.Add(ConvertToProduct(skuInfo));					
				}
				if (inventoryFilledEvent != null)
					inventoryFilledEvent(productsAvailable);
		}

	/// <summary>
	/// Fired when the product inventory querying has failed.
	/// </summary>
	/// <param name='error'>
	/// The reason for the error.
	/// </param>
		void queryInventoryFailedEvent (string error)
		{
				Debug.Log ("[InAppBilling]: queryInventoryFailedEvent: " + error);			
		}

		/// <summary>
		/// Only logged. No event is raised for purchases awaiting verification.
		/// </summary>
		void purchaseCompleteAwaitingVerificationEvent (string purchaseData, string signature)
		{
				Debug.Log ("[InAppBilling]: purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
		}

	/// <summary>
	/// Callback for when the purchase was completed.
	/// </summary>
	/// <param name='purchase'>
	/// A purchase object containing the purchased product info.
	/// </param>
	void purchaseSucceededEvent (GooglePurchase purchase)
		{
			Debug.Log ("[InAppBilling]: purchaseSucceededEvent: " + purchase);
			if (purchaseSuccessEvent != null){
				// Falls back to the raw productId when the SKU is not in productsAvailable, so
				// subscribers always get an ID string.
				Product purchasedProduct = productsAvailable.Where(p=>p.ID == purchase.productId).FirstOrDefault();
				purchaseSuccessEvent(purchasedProduct == null ? purchase.productId : purchasedProduct.ID);
			}
		}

	/// <summary>
	/// Fired when the purchase attempt failed;
	/// </summary>
	/// <param name='error'>
	/// The reason for the error.
	/// </param>
		void purchaseFailedEvent (string error)
		{
			Debug.Log ("[InAppBilling]: purchaseFailedEvent: " + error);
			if (errorEvent != null){
				errorEvent(error);
			}
		}



		/// <summary>
		/// Fired when a previously purchased item was successfully consumed.
		/// </summary>
		/// <param name='purchase'>
		/// Purchase object representing the purchased item.
		/// </param>
		void consumePurchaseSucceededEvent (GooglePurchase purchase)
		{
				Debug.Log ("[InAppBilling]: consumePurchaseSucceededEvent: " + purchase);
		}

		/// <summary>
		/// Fired when consuming a previously purchased item was unsuccessfull.
		/// </summary>
		/// <param name='error'>
		/// The reason for the error.
		/// </param>
		void consumePurchaseFailedEvent (string error)
		{
				Debug.Log ("[InAppBilling]: consumePurchaseFailedEvent: " + error);
			if (errorEvent != null){
				errorEvent(error);
			}
		}
		#endregion
}
