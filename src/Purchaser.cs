using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP listener. It registers the products, starts purchases, and grants rewards through
/// option.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    [SerializeField] PurchaseIndicatorScreen dimScreenIndicator; 

	/// <summary>
	/// These IDs must match the products configured in each store.
	/// </summary>
	public static string kProductIDConsumable_0 = "com.jallatix.gladiatorrising.donation_0";
	public static string kProductIDConsumable_1 = "com.jallatix.gladiatorrising.donation_1";
	public static string kProductIDConsumable_2 = "com.jallatix.gladiatorrising.donation_2";
	public static string kProductIDNonConsumable = "com.jallatix.gladiatorrising.removeads0";
	public static string kProductIDSubscription = "subscription";

	// Apple App Store-specific product identifier for the subscription product.
	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";


	// Google Play Store-specific product identifier subscription product.
	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";


    /// <summary>
    /// Static so a later instance reuses the initialised store. Start skips initialisation when a
    /// controller exists.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	//remove ads, probably donation
	public Option option;
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
			Debug.Log ("Initialize Purchaser");
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// BuyConsumable maps ids 0 to 2 onto the three consumables registered here.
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
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
		builder.AddProduct(kProductIDConsumable_0, ProductType.Consumable);
		builder.AddProduct(kProductIDConsumable_1, ProductType.Consumable);
		builder.AddProduct(kProductIDConsumable_2, ProductType.Consumable);
        // Continue adding the non-consumable product.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        // And finish adding the subscription product. Notice this uses store-specific IDs, illustrating
        // if the Product ID was configured differently between Apple and Google stores. Also note that
        // one uses the general kProductIDSubscription handle inside the game - the store-specific IDs 
        // must only be referenced here. 
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
                { kProductNameAppleSubscription, AppleAppStore.Name },
				{ kProductNameGooglePlaySubscription, GooglePlay.Name }, 
			} );
		
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize (this, builder);
	}


	private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void BuyConsumable(int id)
    {
		// Any other id is ignored without feedback.
		switch(id) {
		case 0: 
			BuyProductID (kProductIDConsumable_0);
			break;
		case 1:
			BuyProductID (kProductIDConsumable_1);
			break;
		case 2:
			BuyProductID (kProductIDConsumable_2);
			break;
		}
    }


    public void BuyNonConsumable()
    {
		BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDSubscription);
    }


    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
			showPurchaseScreen();
            // The dim screen is already showing at this point. Every failure branch hides it and
            // shows the error screen. A started purchase ends in ProcessPurchase or
            // OnPurchaseFailed, and both of those hide it too.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // ... report the product look-up failure situation  
				hideDimScreen();
				showErrorScreen();
                Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
			hideDimScreen();
			Debug.Log("BuyProductID FAIL. Not initialized.");
			showErrorScreen();
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
		// Restoring only runs on iPhone and macOS players and requires initialisation. Elsewhere
		// it only logs.
		Debug.Log ("RESTORE PURCHASES");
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
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;


		// Grants from existing receipts at start-up. The non-consumable counts as donation 0. The
		// checks are independent, so with several receipts the last matching transactionID is the
		// one passed to updateReceipt.
		Product nonConsumable = controller.products.WithID (kProductIDNonConsumable);

		Product consumable_0 = controller.products.WithID (kProductIDConsumable_0);
		Product consumable_1 = controller.products.WithID (kProductIDConsumable_1);
		Product consumable_2 = controller.products.WithID (kProductIDConsumable_2);
		//we need to check all item and set its value
		if(nonConsumable != null && nonConsumable.hasReceipt) {
			Debug.Log ("You already bought:" + nonConsumable.definition);
			option.removeAds();
			option.checkForDonation (0);
			option.updateReceipt (nonConsumable.transactionID);
		} 

		if(consumable_0 != null && consumable_0.hasReceipt){
			Debug.Log ("You already bought:" + consumable_0.definition + " receipt" + consumable_0.definition);
			option.removeAds();
			option.checkForDonation (0);
			option.updateReceipt (consumable_0.transactionID);
		} 

		if(consumable_1 != null && consumable_1.hasReceipt){
			Debug.Log ("You already bought:" + consumable_1.definition + " receipt" + consumable_1.definition);
			option.removeAds();
			option.checkForDonation (1);
			option.updateReceipt (consumable_1.transactionID);
		} 

		if(consumable_2 != null && consumable_2.hasReceipt){
			Debug.Log ("You already bought:" + consumable_2.definition + " receipt" + consumable_2.definition);
			option.removeAds();
			option.checkForDonation (2);
			option.updateReceipt (consumable_2.transactionID);
		} 

		//update the option's text
		option.setUpDebugText();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Every recognised product removes ads. The non-consumable grants the same donation index as
    /// consumable 0, and the subscription is only logged. Returning Complete for every product,
    /// including unrecognised ones, tells the store not to deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_0, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			option.removeAds();
			option.purchaseDonation(0);
        }
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_1, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			option.removeAds();
			option.purchaseDonation(1);
		}
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_2, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			option.removeAds();
			option.purchaseDonation(2);
		}
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			option.removeAds();
			option.purchaseDonation (0);
        }
        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else 
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
		// The dim screen is hidden whatever the outcome.
		hideDimScreen ();

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
		hideDimScreen();
        // On failure the dim screen is hidden first, then the error screen is shown.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		showErrorScreen();
    }

	private void showPurchaseScreen() {
		Debug.Log ("SHOW DIM SCREEN");
		dimScreenIndicator.check ();
		dimScreenIndicator.showPurchaseScreen ();
	}

	private void hideDimScreen() {
		Debug.Log ("HIDE DIM SCREEN");
		dimScreenIndicator.check ();
		dimScreenIndicator.hidePurchaseScreen();
	}

	private void showErrorScreen() {
		// Plays the error sound, then shows the error overlay.
		GameStatus.playError ();
		dimScreenIndicator.showErrorScreen ();
	}
}
