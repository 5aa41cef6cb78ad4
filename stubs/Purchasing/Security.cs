// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): accepts only receipts the store stand-in issued.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public enum GooglePurchaseState { Purchased }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public string purchaseToken { get; internal set; }
        public GooglePurchaseState purchaseState { get; internal set; }
    }

    public class UnityChannelReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
        public string originalTransactionIdentifier { get; internal set; }
        public DateTime subscriptionExpirationDate { get; internal set; }
        public DateTime cancellationDate { get; internal set; }
        public int quantity { get; internal set; }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() => Array.Empty<byte>();
    }

    public static class AppleTangle
    {
        public static byte[] Data() => Array.Empty<byte>();
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and the bundle id are ignored.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            // Only the membership of the receipt string in the issued set is checked, with no
            // signature check. On every platform the result is one GooglePlayReceipt.
            if (!StoreStandIn.IssuedReceipts.Contains(unityIAPReceipt)) throw new IAPSecurityException("Receipt was not issued by the store");
            var r = JObject.Parse(unityIAPReceipt);
            return new IPurchaseReceipt[]
            {
                new GooglePlayReceipt
                {
                    productID = (string)r["ProductId"],
                    transactionID = (string)r["TransactionID"],
                    purchaseToken = (string)r["TransactionID"],
                    purchaseDate = (DateTime)r["PurchaseDate"],
                    purchaseState = GooglePurchaseState.Purchased,
                }
            };
        }
    }
}
