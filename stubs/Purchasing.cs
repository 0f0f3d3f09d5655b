// Stand-in for the app store (UnityEngine.Purchasing). It answers unpaid: every purchase it is
// asked for is reported to the listeners as failed. Only a test's own call can complete one.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedDescription = "";
        public string localizedPriceString = "";
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }

    public class IAPListener : MonoBehaviour
    {
        public bool dontDestroyOnLoad = true;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();
    }

    public class CodelessIAPStoreListener
    {
        private readonly List<IAPListener> _listeners = new List<IAPListener>();
        public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();
        public void AddListener(IAPListener listener) => _listeners.Add(listener);
        public void RemoveListener(IAPListener listener) => _listeners.Remove(listener);
        public Product GetProduct(string id) => new Product { definition = { id = id } };

        public void InitiatePurchase(string id)
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener.onPurchaseFailed.Invoke(GetProduct(id), PurchaseFailureReason.PurchasingUnavailable);
            }
        }
    }
}
