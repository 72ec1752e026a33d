using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Networking;

/// <summary>
/// Sells store products and credits diamonds only after the game server accepts the receipt.
/// Receipts not yet confirmed are kept in a file so they can be sent again after a restart.
/// </summary>
public class IapController : MonoBehaviour, IStoreListener, ISaveIntoFile {
	// singleton static instance
	public static IapController current;

	// Unity IAP objects 	
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	/// <summary>
	/// These are static so a second instance of this component reuses the store connection that is
	/// already open instead of initializing it again.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	// product id prefix, need set same value in App Store Connect.
	public const string kProductIdPrefix = "cyvera.thosecoolguys.";

	// unvalidate receipt list
	public List<ValidateInfo> validateList;

	// receipt structure
	[System.Serializable]
	public class ValidateInfo
	{
		public int userId;
		public string productId;
		public string transactionId;
		public string receipt;
	}

	//------------------------------------------------
	// life cycle functions
	//
	protected void Awake()
	{
		// The saved receipt list is loaded in Awake, so it is ready before OnInitialized calls
		// checkUnvalidateReceipt.
		current = this;

		// init member from file
		ISaveIntoFileExtension.deserialize(this);
		// With no saved file, or a file that does not hold a List<ValidateInfo>, the list would be
		// null, and later Contains, Add and Count calls would throw.
		if (this.validateList == null) {
			this.validateList = new List<ValidateInfo>();
		}
	}

	// Use this for initialization
	void Start () {
		if (m_StoreController == null) {
			InitializePurchasing();
		}

	}

	protected void OnDestroy()
	{
		// Receipts that are still pending are written out here, so one that is not confirmed
		// before the app closes is retried at the next start.
		ISaveIntoFileExtension.serialize(this);
		current = null;
	}

	//------------------------------------------------
	// api functions
	//

	/// <summary>
	/// init IAPs when game loading.
	/// </summary>
	public void InitializePurchasing() 
	{                
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var catalog = ProductCatalog.LoadDefaultCatalog();
		var builder = ConfigurationBuilder.Instance(
			StandardPurchasingModule.Instance()
		);

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers distributed by the App store service.
		foreach (var item in catalog.allProducts) {
			// Products with store-specific IDs are registered under each store's own ID. Other
			// products use the catalog ID on every store.
			if (item.allStoreIDs.Count > 0) {
				IDs ids = new IDs();
				foreach (StoreID id in item.allStoreIDs) {
					ids.Add(id.id, new string[] { id.store });
				}
				builder.AddProduct(item.id, item.type, ids);
			} else {
				builder.AddProduct(item.id, item.type);
			}
		}

		// Kick off the init procedure.
		UnityPurchasing.Initialize(this, builder);

	}

	/// <summary>
	/// check IAPs already connected or not. 
	/// </summary>
	/// <returns>true if connected.</returns>
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// request buy product so open the App Store alert for selling product
	/// </summary>
	/// <param name="productId">product id if need buy, define in App Store Connect</param>
	public void buyProduct(string productId) {
		BuyProductID (productId);
	}

	/// <summary>
	/// do buy a product with product id
	/// </summary>
	/// <param name="productId">product id if need buy, define in App Store Connect</param>
	private void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
				LoadingPanel.show(float.MaxValue, 1f);
				// The loading panel stays up with no time limit. Only runBuyFailureAction,
				// runBuySuccessAction or a user cancel removes it.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				runBuyFailureAction(productId);
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initialization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
			// A null id makes runBuyFailureAction show its "not initialized" message instead of
			// the product id.
			runBuyFailureAction(null);
		}
	}

	/// <summary>
	/// restore all items, use this function when meet iphone apple pay failed.
	/// </summary>
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			System.Action<bool> cb = delegate(bool result) {
				Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				OSD.showHintOsd (Localization.Get ("ui_restoreSuccess", true));
			};
			// Restored purchases come back through ProcessPurchase, so they go through server
			// validation like new purchases.
			apple.RestoreTransactions(cb);
		}
		else
		{
			// ... otherwise report that restore purchases is not supported on this platform. 
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	//------------------------------------------------
	// IStoreListener interface implement
	//

	/// <summary>
	/// Called when Unity IAP is ready to make purchases.
	/// </summary>
	/// <param name="controller"></param>
	/// <param name="extensions"></param>
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log ("Iap=>OnInitialized: PASS");

		// Expose Purchasing system objects
		m_StoreController = controller;
		// Both fields must be set before IsInitialized returns true. Pending receipts are retried
		// only after that point.
		m_StoreExtensionProvider = extensions;

		// check unvalidate receipt
		checkUnvalidateReceipt ();
	}

	/// <summary>
	/// Called when Unity IAP encounters an unrecoverable initialization error.
	///
	/// Note that this will not be called if Internet is unavailable; Unity IAP
	/// will attempt initialization until it becomes available.
	/// </summary>
	/// <param name="error">Error.</param>
	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("Iap=>OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Called when finish a purchase transaction, call by IStoreListener interface.
	/// IMPORTANT!!!:Build to this step, success for App Store transaction but merchandise not yet delivered.
	/// </summary>
	/// <param name="args"></param>
	/// <returns></returns>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Product product = args.purchasedProduct;
		ValidateInfo info = new ValidateInfo ();
		// The receipt is tied to the logged-in user, so checkUnvalidateReceipt later retries it
		// only for that same user.
		info.userId = UserData.current.userId;
		info.productId = product.definition.id;
		info.transactionId = product.transactionID;
		info.receipt = product.receipt;

		// do validate iap on server
		validateIap (info);
		// Complete tells the store the transaction is finished even though the server has not
		// confirmed it yet. From here on, the copy in validateList is the only thing that allows a
		// retry.
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Called when a purchase fails, call by IStoreListener interface.
	/// </summary>
	/// <param name="product"></param>
	/// <param name="failureReason"></param>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// A user cancel only closes the loading panel. It shows no failure hint.
		if (failureReason == PurchaseFailureReason.UserCancelled) {
			LoadingPanel.remove ();
		} else {
			// show failure hint
			runBuyFailureAction(product.definition.id);
		}
	}


	//------------------------------------------------
	// custom purchase function
	// 

	/// <summary>
	/// process purchase result for change user data
	/// please run this function when server feedback success by calling validateReceipt,
	/// end of call, transaction is full complete. 
	/// </summary>
	/// <param name="productId">product id if need buy, define in App Store Connect</param>
	public static void processPruchaseResultForUserData(string productId) {
		// parse diamond value from product id
		string subId = getSubId(productId);
		// This assumes the part after the prefix is a whole number. For example,
		// "cyvera.thosecoolguys.6" gives 6, which is the key for the diamond reward. A suffix that is
		// not a number makes Convert.ToInt32 throw.
		int subVal = System.Convert.ToInt32 (subId);
		int diamond = CSVManager<IapDiamondManager>.sharedManager().getDiamondReward(subVal);
		UserData.current.diamond += diamond;
		MoneyNode.refresh ();
	}

	/// <summary>
	/// get a full produce id with suffix
	/// </summary>
	/// <returns>The product identifier.</returns>
	/// <param name="suffix">Suffix.</param>
	public static string getProductId(string suffix) {
		string productId = string.Format ("{0}{1}", kProductIdPrefix, suffix);
		return productId;
	}

	/// <summary>
	/// get a sub produce id remove prefix
	/// </summary>
	/// <returns>The product identifier.</returns>
	/// <param name="suffix">Suffix.</param>
	public static string getSubId(string productId) {
		// There is no check that productId starts with the prefix. A shorter string makes
		// Substring throw.
		int startPos = kProductIdPrefix.Length;
		return productId.Substring (startPos);
	}

	/// <summary>
	/// get price from apple store with product id
	/// </summary>
	/// <returns>price of product.</returns>
	/// <param name="productId">Product identifier.</param>
	public string getProductPriceStr(string productId) {
		// "--" is shown while the store is not ready or the product cannot be bought.
		if (m_StoreController == null) {
			return "--";
		}

		Product product = m_StoreController.products.WithID(productId);
		if (product != null && product.availableToPurchase) {
			return product.metadata.localizedPriceString;
		}
		return  "--";
	}


	//------------------------------------------------
	// work functions
	// 

	/// <summary>
	/// start validate iap task
	/// </summary>
	/// <param name="info">purchase receipt info</param>
	private void validateIap(ValidateInfo info) {
		// An incomplete receipt is dropped before it is added to the list, so it is never saved or
		// retried.
		if (string.IsNullOrEmpty (info.productId) || string.IsNullOrEmpty (info.transactionId) || string.IsNullOrEmpty (info.receipt)) {
			Debug.LogError ("IapController=> validate info error, null arg");
			return;
		}

		// Contains compares object references here. A receipt that is retried is the same object
		// already in the list, so it is not added twice.
		if (!validateList.Contains (info)) {
			validateList.Add (info);
		}
		// The receipt is removed from the list on both server success and server failure. If the
		// server rejects it, it is never retried.
		SocketManager.sharedManager ().buyIapDiamond (info.transactionId, info.receipt, (successInfo) => {
			IapController.processPruchaseResultForUserData(info.productId);
			this.runBuySuccessAction(info.productId);
			this.validateList.Remove(info);
		}, (failureInfo) => {
			this.runBuyFailureAction(info.productId);
			this.validateList.Remove(info);
		});
	}

	/// <summary>
	/// run purchase failure handler
	/// </summary>
	private void runBuyFailureAction(string productId) {
		LoadingPanel.remove ();
		if (string.IsNullOrEmpty (productId)) {
			OSD.showHintOsd ("purchase failed, iap not initialized");
		} else {
			OSD.showHintOsd ("purchase failed, id = " + productId);
		}
	}

	/// <summary>
	/// run purchase success handler
	/// </summary>
	private void runBuySuccessAction(string productId) {
		LoadingPanel.remove ();
	}

	/// <summary>
	/// check unvalidate iap receipt, try validate
	/// </summary>
	public void checkUnvalidateReceipt() {
		if (this.validateList.Count > 0) {
			// validateIap must not add to validateList while this loop runs. It adds only receipts
			// that are not already in the list, and these all are. If the server callback removes
			// an item during the loop, the enumeration would throw.
			foreach (ValidateInfo info in this.validateList) {
				if (info.userId == UserData.current.userId) {
					this.validateIap (info);
				}
			}
		}
	}

	//------------------------------------------------
	// ISaveIntoFile
	//
	public string getFilePath(){
		// The directory is created here, because writing the receipt file fails if it does not
		// exist.
		string path = Application.persistentDataPath + string.Empty;
		if (!System.IO.Directory.Exists (path)) {
			System.IO.Directory.CreateDirectory (path);
		}
		string filePath = path + "/Receipt";
		return filePath;
	}

	public object serializableData { 
		get { 
			return this.validateList; 
		} 

		set { 
			// The cast gives null if the saved data is not a List<ValidateInfo>. Awake then
			// replaces the null with an empty list.
			this.validateList = value as List<ValidateInfo>; 
		}
	}
}
