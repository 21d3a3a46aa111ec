// Stand-in for the Huawei in-app purchase helper (the store). It always answers unpaid: Init raises
// ready, QueryProducts lists the asked ids with the price the host part set, QueryPurchases finds
// nothing bought, and Buy records the request and completes nothing. Only a test's own call to
// CompletePurchase raises onBoughtCallback.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HuaweiIAHelper
{
    public const int CONSUME = 0, NONCONSUME = 1, SUBSCRIPTION = 2;

    public class ProductDetail
    {
        public string productId;
        public string price;
    }

    static HuaweiIAHelper instance;
    static HuaweiIAHelper() { Host.WorldReset += () => instance = null; }
    public static HuaweiIAHelper GetInstance() => instance ?? (instance = new HuaweiIAHelper());

    public Action onReadyCallback;
    public Action<List<ProductDetail>> onProductsListedCallback;
    public Action<string, bool> onBoughtCallback;

    /// <summary>Set by the host part: the price the store lists.</summary>
    public string Price = "0.99";
    /// <summary>The product ids Buy was asked for.</summary>
    public readonly List<string> BuyRequests = new List<string>();

    public void Init(string publicKey) => onReadyCallback?.Invoke();
    public void QueryProducts(int priceType, List<string> productIds) =>
        onProductsListedCallback?.Invoke(productIds.Select(id => new ProductDetail { productId = id, price = Price }).ToList());
    public void QueryPurchases(int priceType) { }
    public void Buy(string productId) => BuyRequests.Add(productId);

    /// <summary>Only a test calls this: the store reports a completed purchase.</summary>
    public void CompletePurchase(string productId) => onBoughtCallback?.Invoke(productId, true);
}
