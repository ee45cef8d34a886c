/*
 * Contracts for in-app purchase handling. A purchase exposes its product id and takes a
 * PurchaseResolutionType outcome. A default processor handles completed results, which can be
 * finished, validates SKUs and supplies an Android public key.
 */
namespace GoogleMobileAds.Api
{
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);

        string AndroidPublicKey
        {
            get;
        }

        
    }

    public interface IInAppPurchaseResult
    {
        string ProductId
        {
            get;
        }

        void FinishPurchase();
    }
}
