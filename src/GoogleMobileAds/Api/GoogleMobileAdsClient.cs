using GoogleMobileAds.Common;


namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A single custom purchase; its outcome is reported with a PurchaseResolutionType.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }

        void RecordResolution(GoogleMobileAds.Api.PurchaseResolutionType resolution);
    }


    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase. The in-app purchase processor
        /// will drive the native purchase flow and deliver the purchased
        /// item.
        /// </summary>
        /// <param name="purchase">Custom in-app purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }


    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// IsValidPurchase screens a SKU; a finished purchase arrives here as an
        /// IInAppPurchaseResult.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        bool IsValidPurchase(string sku);

        string AndroidPublicKey { get; }
    }


    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// The billing product Id that was returned by the the in app product
        /// processor delegate to the <c>Mobile Ads SDK</c>.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }
        void FinishPurchase();
    }
}
