using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public GameObject UninstallDialog;
    // The store keeps calling the first listener, so a reloaded scene's dialog is reached through this.
    private static Purchaser current;

    private int diamond120 = 25;
    private int diamond960 = 250;
    private int diamond2000 = 625;
    private int diamond4800 = 1650;
    private int diamond9800 = 3750;

    void Awake ()
    {
        current = this;
        // コードで初期化を呼び出す
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing() 
    {
        // 既に初期化されているかチェック
        if (IsInitialized())
        {
            return;
        }

        // 模擬割引網切購入モジュールのインスタンスを作成する
        var module = StandardPurchasingModule.Instance();

        // エディタからのテストのために指定する
#if UNITY_EDITOR
        module.useMockBillingSystem = true;
#endif

        //ストアUIを閲覧用に設定する必要がある
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        var builder = ConfigurationBuilder.Instance(module);

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDConsumable120, ProductType.Consumable, new IDs()
        {
            { kProductNameAppleConsumable120, AppleAppStore.Name},
           { kProductNameGooglePlayConsumable120, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDConsumable960, ProductType.Consumable, new IDs()
        {
            { kProductNameAppleConsumable960, AppleAppStore.Name},
           { kProductNameGooglePlayConsumable960, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDConsumable2000, ProductType.Consumable, new IDs()
        {
            { kProductNameAppleConsumable2000, AppleAppStore.Name},
           { kProductNameGooglePlayConsumable2000, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDConsumable4800, ProductType.Consumable, new IDs()
        {
            { kProductNameAppleConsumable4800, AppleAppStore.Name},
           { kProductNameGooglePlayConsumable4800, GooglePlay.Name },
        });
        builder.AddProduct(kProductIDConsumable9800, ProductType.Consumable, new IDs()
        {
            { kProductNameAppleConsumable9800, AppleAppStore.Name},
           { kProductNameGooglePlayConsumable9800, GooglePlay.Name },
        });

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable120()
    {
        // consumableという値がproduct_idに登録されている商品を指定
        BuyProductID(kProductIDConsumable120);
    }

    public void BuyConsumable960()
    {
        // consumableという値がproduct_idに登録されている商品を指定
        BuyProductID(kProductIDConsumable960);
    }

    public void BuyConsumable2000()
    {
        // consumableという値がproduct_idに登録されている商品を指定
        BuyProductID(kProductIDConsumable2000);
    }

    public void BuyConsumable4800()
    {
        // consumableという値がproduct_idに登録されている商品を指定
        BuyProductID(kProductIDConsumable4800);
    }

    public void BuyConsumable9800()
    {
        // consumableという値がproduct_idに登録されている商品を指定
        BuyProductID(kProductIDConsumable9800);
    }

    public void BuyProductID(string productId)
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        try
        {
            // 引数のIDと一致する商品が登録されていれば、指定の商品を購入する
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}' - '{1}'", product.definition.id, product.definition.storeSpecificId));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (! IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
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
            return;            
        }
    }

    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        //複数商品を購入した場合の処理
        foreach (var p in controller.products.all)
        {
            //処理が終わっていない商品が残っていた場合
            if (p.hasReceipt)
            {
                //処理が終わっていない商品を処理する
                StartCoroutine(ConfirmPendingPurchase(p.definition.id));
            }
        }
    }
    IEnumerator ConfirmPendingPurchase(string id)
    {
        //即時に処理を行わないとエラーになるので
        //少し待ってから処理を行う
        yield return new WaitForSeconds(3f);
        var p = m_StoreController.products.WithID(id);
        if (p != null)
        {
            Debug.Log("ConfirmPendingPurchase()");
            m_StoreController.ConfirmPendingPurchase(p);
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        //Consumable 商品 を 修復 させるのは バグの原因になる
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable120, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            //処理が正常に終わった時の処理
            CheckKounyuu();
            GameControl.diamondControl.AddDiamond(diamond120);
        } 
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable960, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            //処理が正常に終わった時の処理
            CheckKounyuu();
            GameControl.diamondControl.AddDiamond(diamond960);
        } 
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2000, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            //処理が正常に終わった時の処理
            CheckKounyuu();
            GameControl.diamondControl.AddDiamond(diamond2000);
        } 
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable4800, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            //処理が正常に終わった時の処理
            CheckKounyuu();
            GameControl.diamondControl.AddDiamond(diamond4800);
        } 
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable9800, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            //処理が正常に終わった時の処理
            CheckKounyuu();
            GameControl.diamondControl.AddDiamond(diamond9800);
        } 
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        GameControl.googlePlayControl.Save();

        // Indicate we have handled this purchase, we will not be informed of it again.
        return PurchaseProcessingResult.Complete;
    }

    private void CheckKounyuu()
    {
        if (!GameControl.adControl.payHistory)
        {
            GameControl.adControl.payHistory = true;
            current.UninstallDialog.SetActive(true);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    private static string kProductIDConsumable120 = "consumable120";
    private static string kProductIDConsumable960 = "consumable960";
    private static string kProductIDConsumable2000 = "consumable2000";
    private static string kProductIDConsumable4800 = "consumable4800";
    private static string kProductIDConsumable9800 = "consumable9800";

    private static string kProductNameGooglePlayConsumable120 = "consumable120";
    private static string kProductNameGooglePlayConsumable960 = "consumable960";
    private static string kProductNameGooglePlayConsumable2000 = "consumable2000";
    private static string kProductNameGooglePlayConsumable4800 = "consumable4800";
    private static string kProductNameGooglePlayConsumable9800 = "consumable9800";

    private static string kProductNameAppleConsumable120 =  "consumable120";
    private static string kProductNameAppleConsumable960 =  "consumable960";
    private static string kProductNameAppleConsumable2000 =  "consumable2000";
    private static string kProductNameAppleConsumable4800 =  "consumable4800";
    private static string kProductNameAppleConsumable9800 =  "consumable9800";
}
