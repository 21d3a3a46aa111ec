/*
 * Keeps one purchase controller built on HuaweiIAHelper. Once the helper reports ready, it queries
 * a single non-consumable product and the existing purchases. Listed products set Price, and any
 * bought callback sets Payed and invokes BoughtAction. AdMagr reads Payed to skip ads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Buy : MonoBehaviour
{
    static Buy _instance;
    public bool Payed;
    public string Price;
    bool Inited;
    /// <summary>
    /// Uses the Buy in the scene, or creates a "BuyController" object and keeps it across scenes.
    /// </summary>
    public static Buy GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<Buy>();
            if (_instance == null)
            {
                Debug.Log("create new buy instance");
                var Buy = new GameObject("BuyController");
                _instance = Buy.AddComponent<Buy>();
                DontDestroyOnLoad(Buy);
            }
        }
        return _instance;
    }

    public Action BoughtAction;

    void Awake()
    {
        HuaweiIAHelper.GetInstance().onReadyCallback += ()=>{
            print("Huawei Ready");

            List<string> list=new List<string>();
            list.Add("com.syvobex.apps.papotownkitchen.fullversion");
            HuaweiIAHelper.GetInstance().QueryProducts(HuaweiIAHelper.NONCONSUME,list);
            HuaweiIAHelper.GetInstance().QueryPurchases(1);
        };
        HuaweiIAHelper.GetInstance().onProductsListedCallback += (List<HuaweiIAHelper.ProductDetail> details) => {
            print("Products Listed");
            foreach (HuaweiIAHelper.ProductDetail item in details)
            {
                // Keeps the last listed price; with one queried id, that is its price.
                Price = item.price;
                print("id "+item.productId +"// price "+item.price);
            }
        };
        HuaweiIAHelper.GetInstance().onBoughtCallback += (string productId,bool isNew) => {
            //购买成功 可以在这里进行付费成功后的逻辑
            Payed = true;
            BoughtAction?.Invoke();
            print(productId);
        };

        HuaweiIAHelper.GetInstance().Init("YOUR_IAP_PUBLIC_KEY");
    }
    void Update()
    {
        // Rewrites "count" as 3 on every frame while paid.
        if (Payed)
        {
            PlayerPrefs.SetInt("count", 3);
        }
    }




}
