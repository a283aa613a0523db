/*
 * Registers one non-consumable product under the Google Play store with Unity IAP and keeps the
 * static noAds flag in step with it. Start builds the configuration and passes it to
 * UnityPurchasing.Initialize. When the store answers, OnInitialized keeps the controller and
 * restores the flag from the product's receipt. A purchase started by OnRemoveAdds arrives in
 * ProcessPurchase, which sets the flag and hides the button. Because noAds is static, other code
 * can read it without a reference to this component.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.GameScripts.GoogleServices
{
    public class StoreManager : MonoBehaviour, IStoreListener
    {
        public static bool noAds = false;

        private IStoreController controller;
        private IExtensionProvider extensions;

        public const string NO_ADS_GOOGLE = "com.axolotl.space.store.noads";

        public GameObject btnNoAds;

        private void Start()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(NO_ADS_GOOGLE, ProductType.NonConsumable,
                new IDs {
                    { NO_ADS_GOOGLE, GooglePlay.Name}
                });

            #region REQUIERED - IMPLEMNT THE METHODS BELLOW

            UnityPurchasing.Initialize(this, builder);

            #endregion

        }

        #region REQUIERED - IMPLEMNT THE METHODS BELLOW

        /// <summary>
        /// OnRemoveAdds uses the controller stored here, so it may only be called after this
        /// callback has run.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;


            // For a non-consumable, hasReceipt stays true on later launches, so the flag is
            // restored without a new purchase.
            foreach (Product item in controller.products.set)
                if (item.definition.id == NO_ADS_GOOGLE)
                    noAds = item.hasReceipt;

        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {

        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (e.purchasedProduct.definition.id == NO_ADS_GOOGLE)
            {
                noAds = true;
                if (btnNoAds != null)
                    btnNoAds.SetActive(false);
            }

            // Returning Complete tells Unity IAP that the purchase has been handled, so it is not
            // delivered to this method again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
        }

        #endregion

        #region CUSTOM METHODS
        public void OnRemoveAdds()
        {
            controller.InitiatePurchase(NO_ADS_GOOGLE);
        }

        #endregion
    }
}
