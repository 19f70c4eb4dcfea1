// Stand-in for Unity IAP (UnityEngine.Purchasing): the products the game registers before it initializes the store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();
        internal readonly StandInStore.Configuration configuration = new StandInStore.Configuration();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is dropped here, unlike Unity IAP, which keeps it in the product's
        /// definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!productIds.Contains(id))
                productIds.Add(id);
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)configuration;
        }
    }
}
