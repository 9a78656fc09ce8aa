/*
 * Sells diamond consumables and a pack through Unity IAP and passes the results to a Shop. The
 * store controller and extension provider are static, so Awake starts initialization only when no
 * Purchaser has connected yet. OnInitialized stores them and writes diamond counts and prices into
 * the shop labels. A purchase starts in BuyConsumable, and the store answers through
 * ProcessPurchase. That method validates the receipt, credits diamonds through shop, updates the
 * per-product counters in Main._itemData, saves, and uploads the receipt in a coroutine. Failed
 * purchases are passed to shop.faildIAP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Holds the top-level fields of the store's receipt JSON. JsonUtility fills public fields whose
/// names match the JSON keys, so Store, TransactionID and Payload must keep these exact names.
/// </summary>
public class Receipt {
    public string Store;
    public string TransactionID;
    public string Payload;
}


public class Purchaser : MonoBehaviour,IStoreListener {

    /// <summary>
    /// Static, so every Purchaser shares one store connection. IsInitialized is true only once both
    /// this and the extension provider are set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Store-neutral product IDs used throughout the code; InitializePurchasing binds each one to
    /// one identifier per store.
    /// </summary>
    private static string kProductIDConsumable1 = "consumable1";
    private static string kProductIDConsumable2 = "consumable2";
    private static string kProductIDConsumable3 = "consumable3";
    private static string kProductIDConsumable4 = "consumable4";
    private static string kProductIDConsumable5 = "consumable5";
    private static string kProductIDConsumable6 = "consumable6";

    private static string kProductNameAppleConsumable1 = "net.selterix.koshien.dia1";
    private static string kProductNameAppleConsumable2 = "net.selterix.koshien.dia2";
    private static string kProductNameAppleConsumable3 = "net.selterix.koshien.dia3";
    private static string kProductNameAppleConsumable4 = "net.selterix.koshien.dia4";
    private static string kProductNameAppleConsumable5 = "net.selterix.koshien.dia5";
    private static string kProductNameAppleConsumable6 = "net.selterix.koshien.beginner2";

    /// <summary>
    /// Each Google Play identifier is the same string as its Apple counterpart, so a product has
    /// the same identifier on both stores.
    /// </summary>
    private static string kProductNameGooglePlayConsumable1 = "net.selterix.koshien.dia1";
    private static string kProductNameGooglePlayConsumable2 = "net.selterix.koshien.dia2";
    private static string kProductNameGooglePlayConsumable3 = "net.selterix.koshien.dia3";
    private static string kProductNameGooglePlayConsumable4 = "net.selterix.koshien.dia4";
    private static string kProductNameGooglePlayConsumable5 = "net.selterix.koshien.dia5";
    private static string kProductNameGooglePlayConsumable6 = "net.selterix.koshien.beginner2";

    /// <summary>
    /// Endpoint that insReceipt posts each purchase's receipt fields to.
    /// </summary>
    private string insertURL = "https://receipt-server.example/koshien/insertReceipt.php";

    /// <summary>
    /// diaNumTxt and firstBonus are indexed 0–4 and valueTxt 0–5, following the order in which the
    /// store lists the products.
    /// </summary>
    public Shop shop;
    public GameObject[] firstBonus;
    public Text[] diaNumTxt;
    public Text []valueTxt;

    private static System.Action<bool> wc;

	// Use this for initialization
	void Awake () {
        // A store connection made by an earlier instance stays in the static fields, so no second
        // initialization is started.
        if (m_StoreController == null) {
            InitializePurchasing();
        }
	}

    public void InitializePurchasing() {
        // Guards against initializing while already connected. It does not catch a call made while
        // initialization is still pending, because the fields are set only in OnInitialized.
        if (IsInitialized()) {
            return;
        }

        var module = StandardPurchasingModule.Instance();

        module.useMockBillingSystem = true;

        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        // Every AddProduct call registers a consumable, which can be bought again and again. Its
        // IDs table maps the neutral ID to the identifier each store uses.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        // Seeing as we test with StandardPurchasingModule, we need to declare all
        // our product IDs here
        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable, new IDs {
            { kProductNameAppleConsumable1, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable1, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDConsumable2, ProductType.Consumable, new IDs {
            { kProductNameAppleConsumable2, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable2, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDConsumable3, ProductType.Consumable, new IDs {
            { kProductNameAppleConsumable3, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable3, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDConsumable4, ProductType.Consumable, new IDs {
            { kProductNameAppleConsumable4, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable4, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDConsumable5, ProductType.Consumable, new IDs {
            { kProductNameAppleConsumable5, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable5, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDConsumable6, ProductType.Consumable, new IDs {
            { kProductNameAppleConsumable6, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable6, GooglePlay.Name },
        });

        // Initialization is asynchronous. The result arrives later in OnInitialized or
        // OnInitializeFailed, and BuyProductID refuses purchases until then.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized () {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Values 0–4 map to the first five consumables and 6 maps to the pack product. Any other
    /// value, 5 included, starts no purchase.
    /// </summary>
    public void BuyConsumable (int type) {
        if (type == 0) {
            BuyProductID(kProductIDConsumable1);
        } else if (type == 1) {
            BuyProductID (kProductIDConsumable2);
        } else if (type == 2) {
            BuyProductID (kProductIDConsumable3);
        }  else if (type == 3) {
            BuyProductID (kProductIDConsumable4);
        } else if (type == 4) {
            BuyProductID (kProductIDConsumable5);
        } else if (type == 6) {
            BuyProductID (kProductIDConsumable6);
        }
    }

    public void BuyNonConsumable () {
    }

    /// <summary>
    /// Looks up the product by its neutral ID and starts the store's purchase flow. The outcome
    /// does not come back here; it arrives in ProcessPurchase or OnPurchaseFailed. Every failure,
    /// including an exception, is only logged.
    /// </summary>
    public void BuyProductID (string productId) {
        try {
            if (IsInitialized()) {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase) {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));
                    m_StoreController.InitiatePurchase(product);
                } else
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            } else
                Debug.Log("BuyProductID FAIL. Not initialized.");
        } catch (Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases () {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring is offered only on iOS and macOS players; on any other platform this logs and
        // does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only logs. Restored transactions themselves come back through
            // ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Unity IAP calls this when initialization succeeds. Storing the controller here is what makes
    /// IsInitialized true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        setItemList ();
    }

    /// <summary>
    /// Assumes the store lists products in the order they were added, so index i matches consumable
    /// i+1 and the i-th labels. The first five labels show the diamond count, doubled while that
    /// product has never been bought. With Iap1Num at 0 the label reads x120, and after one
    /// purchase it reads x60. The sixth label shows only the price.
    /// </summary>
    private void setItemList () {
        for (int i = 0; i < m_StoreController.products.all.Length; i++) {
            Product p = m_StoreController.products.all [i];
            switch (i) {
                case 0 :
                    diaNumTxt[i].text = "x" + (Main._itemData.Iap1Num == 0 ? "120" : "60");
                    // Removes the yen sign and appends 円, so a price string of ￥480 becomes 480円.
                    // Prices in other currencies keep their own symbols.
                    valueTxt[i].text = p.metadata.localizedPriceString.Replace ("￥", string.Empty) + "円";
                    break;
                case 1 :
                    diaNumTxt[i].text = "x" + (Main._itemData.Iap2Num == 0 ? "600" : "300");
                    valueTxt[i].text = p.metadata.localizedPriceString.Replace ("￥", string.Empty) + "円";
                    break;
                case 2 :
                    diaNumTxt[i].text = "x" + (Main._itemData.Iap3Num == 0 ? "1200" : "600");
                    valueTxt[i].text = p.metadata.localizedPriceString.Replace ("￥", string.Empty) + "円";
                    break;
                case 3 :
                    diaNumTxt[i].text = "x" + (Main._itemData.Iap4Num == 0 ? "2500" : "1250");
                    valueTxt[i].text = p.metadata.localizedPriceString.Replace ("￥", string.Empty) + "円";
                    break;
                case 4 :
                    diaNumTxt[i].text = "x" + (Main._itemData.Iap5Num == 0 ? "5200" : "2600");
                    valueTxt[i].text = p.metadata.localizedPriceString.Replace ("￥", string.Empty) + "円";
                    break;
                case 5 :
                    //定価を取得
                    valueTxt[i].text = p.metadata.localizedPriceString.Replace ("￥", string.Empty) + "円";
                    break;
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Unity IAP calls this for each completed or restored purchase. The receipt is first checked
    /// with the GooglePlayTangle and AppleTangle data and the app identifier. If the check fails,
    /// the method returns Complete without crediting anything, so the store treats the transaction
    /// as finished and does not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result) {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        } catch (IAPSecurityException) {
            Debug.LogError("Invalid receipt, not unlocking content");
            return PurchaseProcessingResult.Complete;
        }

        // Each consumable branch credits its base amount, doubled on the first purchase of that
        // product. For example, consumable1 gives 60 × 2 = 120 while Iap1Num is 0, and 60 after
        // that. The counter is raised after the credit, so only the first purchase is doubled. The
        // badge is then hidden and the label switched to the base amount.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            shop.buyDia (60 * (Main._itemData.Iap1Num == 0 ? 2 : 1));
            Main._itemData.Iap1Num++;
            firstBonus[0].SetActive (false);
            diaNumTxt[0].text = "x60";
        } else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            shop.buyDia (300 * (Main._itemData.Iap2Num == 0 ? 2 : 1));
            Main._itemData.Iap2Num++;
            firstBonus[1].SetActive (false);
            diaNumTxt[1].text = "x300";
        } else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            shop.buyDia (600 * (Main._itemData.Iap3Num == 0 ? 2 : 1));
            Main._itemData.Iap3Num++;
            firstBonus[2].SetActive (false);
            diaNumTxt[2].text = "x600";
        }  else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable4, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            shop.buyDia (1250 * (Main._itemData.Iap4Num == 0 ? 2 : 1));
            Main._itemData.Iap4Num++;
            firstBonus[3].SetActive (false);
            diaNumTxt[3].text = "x1250";
        } else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable5, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            shop.buyDia (2600 * (Main._itemData.Iap5Num == 0 ? 2 : 1));
            Main._itemData.Iap5Num++;
            firstBonus[4].SetActive (false);
            diaNumTxt[4].text = "x2600";
        } else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable6, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            //パック販売
            shop.buySet1();
        } else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // The very first purchase of any product, an unrecognized one included, sets Firstbonus to
        // 1 and lets shop react once.
        if (Main._itemData.Firstbonus == 0) {
            Main._itemData.Firstbonus = 1;
            shop.changeBonusGet ();
        }

        // Item data is saved before the receipt upload starts, so the credit is stored even if the
        // upload fails.
        shop.saveItemData ();

        // Parses the receipt JSON into Receipt and starts the upload without waiting for it. The
        // method then returns Complete at once, so the upload result has no effect on the
        // transaction.
        Receipt receipt = JsonUtility.FromJson<Receipt>(args.purchasedProduct.receipt);
        StartCoroutine(insReceipt(receipt.Store, receipt.TransactionID, receipt.Payload));

        // Return a flag indicating whether this product has completely been received, or if the application needs
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Logs the store-specific ID and the failure reason, then lets shop handle the failed state.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        shop.faildIAP ();
    }

    /// <summary>
    /// Posts the team ID and the receipt fields as a form to insertURL, and sends nothing in test
    /// mode. The response is only logged, and a failed upload is not attempted again.
    /// </summary>
    private IEnumerator insReceipt (string store, string transactionID, string payload) {
        if (Main.testMode) {
            yield break;
        }
        WWWForm form = new WWWForm ();
        form.AddField ("teamID", Main._team.TeamID);
        form.AddField ("store", store);
        form.AddField ("transactionID", transactionID);
        form.AddField ("payload", payload);
        WWW www = new WWW(insertURL, form);
        yield return www;
        if (www.error != null) {
            Debug.Log ("receiptIns Error!");
        } else {
            Debug.Log ("receiptIns Success");
        }
    }
}
