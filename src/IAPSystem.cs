using UnityEngine;
using UnityEngine.Purchasing;

using System;
using Obdevel;

/// <summary>
/// Published for every processed purchase, restored ones included. m_id is the product id, which is
/// the skin id as a string for products registered here.
/// </summary>
public class PurchaseEvent{
	public string m_id;
	public Product m_product;

	public PurchaseEvent(string p_id, Product p_product){
		m_id = p_id;
		m_product = p_product;
	}
}

/// <summary>
/// Unity IAP listener. Static store references keep purchasing usable from any scene once
/// initialized.
/// </summary>
public class IAPSystem : MonoBehaviour, IStoreListener {
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private static IAPSystem _instance;

    void Start() {
        // Later instances do nothing, so Initialize is requested once.
        if(_instance == null){
            _instance = this;
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null && !IsInitialized())
            {
                // Begin to configure our connection to Purchasing
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

                // Every Pay or Normal skin except id 1 becomes a non-consumable product whose id
                // is the skin id as a string.
                for (int i = 0; i < Game.Data.m_skins.Count; i++){
                    var skin = Game.Data.m_skins[i];
                    if(skin.m_availability == Availability.Pay || skin.m_availability == Availability.Normal){
                        if (skin.m_id != 1){
                            // On Google Play this product uses the store id "45b"; other stores
                            // use "45".
                            if(skin.m_id == 45){
							builder.AddProduct(skin.m_id.ToString(), ProductType.NonConsumable, new IDs(){
								{ "45b", GooglePlay.Name },
							});
						} else {
                            builder.AddProduct(skin.m_id.ToString(), ProductType.NonConsumable);
                        }
                        }
                    }
                    
                }


                // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
                // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
                UnityPurchasing.Initialize(this, builder);
            }
        }
    }

    /// <summary>
    /// Price, BuyProduct and RestorePurchases start working only after both references are set
    /// here.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions){
        
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Nothing retries here, so IsInitialized stays false for the rest of the session.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error){
        
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    private bool IsInitialized(){
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

	/// <summary>
	/// Needs an IAPSystem to have started. Returns "#ERR" before initialization or for an
	/// unregistered id, and that text goes straight to the label.
	/// </summary>
	public static string Price(string productId){

		string price = "#ERR";
		if(_instance.IsInitialized()){
            var p = m_StoreController.products.WithID(productId);
            if (p != null)
            {
                price = p.metadata.localizedPriceString;
            }
		}
		return price;
	}
	
	/// <summary>
	/// Buy the specified Product, deferring to the store-specific purchase implementation.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
    public static void BuyProduct(string productId){
		// If Purchasing has been initialized 
        if (_instance.IsInitialized())
        {

            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // The result arrives later through ProcessPurchase or OnPurchaseFailed, not from
                // this call.
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


	/// <summary>
	/// Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
	/// </summary>
    public static void RestorePurchases(){
        // If Purchasing has not yet been set up ...
        if (!_instance.IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on and Apple device ...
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

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// Returning Complete tells Unity IAP the transaction is finished and will not be delivered
		// again. PurchaseEvent subscribers are therefore the only place the purchase is granted.
		Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		NotificationSystem.Publish(new PurchaseEvent(args.purchasedProduct.definition.id, args.purchasedProduct));
        return PurchaseProcessingResult.Complete;
	}

    /// <summary>
    /// Failures are only logged; no event is published.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
