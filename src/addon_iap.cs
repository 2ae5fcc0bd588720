/*
 * Wraps Unity IAP purchasing with a backend round trip before and after the store. Initialize
 * registers every configured IAP item as a consumable, and OnInitialized keeps the store
 * controller. Purchase asks the backend for a developer payload and only then starts the store
 * purchase. ProcessPurchase sends the receipt's Payload to the backend for verification, and
 * OnPurchaseSuccess grants the reward when the backend reports success. The loading counter raised
 * in Purchase is lowered on backend refusal, in the verification callback, or in OnPurchaseFailed.
 */
using SimpleJSON_Ex;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class addon_iap : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Null until OnInitialized runs; Purchase's callback uses it to start the store purchase.
    /// </summary>
    public IStoreController controller;
    /// <summary>
    /// Holds only the callback of the latest Purchase call; OnPurchaseSuccess runs it.
    /// </summary>
    private Action action_success;
    public void Initialize()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var iap in data.ins.iap.elements)
        {
            builder.AddProduct(iap.name_withoutPrefix, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        MyDebug.Log(error);
    }

    public void Purchase(data_iap_element product, Action action_success)
    {
        // Not signed in: sign-in starts and the method returns, so the player has to buy again
        // afterwards.
        if (!addon.ins.social.isConnected)
        {
            addon.ins.social.SignIn();
            return;
        }

        if (!product.isPurchasable)
        {
            MyDebug.Log("Cannot Purchase");
            return;
        }

        ui.ins.loading.num_loadRequest++;

        this.action_success = action_success;

        JSONNode json = new JSONClass();
        json["userId"] = addon.ins.social.id;
        // The item is sent as its position in data.ins.iap.elements, e.g. 0 for the first element,
        // not by name.
        json["itemId"].AsInt = data.ins.iap.elements.IndexOf(product);
        json["price"].AsInt = (int)product.price;
        MyDebug.print(json.ToString());

        Action<int, string> action = (response_status_code, www_data) =>
        {
            if (response_status_code == 200 && !string.IsNullOrEmpty(www_data))
            {
                JSONNode www_json = JSON.Parse(www_data);
                MyDebug.print(www_json["developerPayLoad"].Value);
                // Loading stays raised here; it is lowered once the store reports back through
                // ProcessPurchase or OnPurchaseFailed.
                controller.InitiatePurchase(product.name_withoutPrefix, www_json["developerPayLoad"].Value);
            }
            else
            {
                MyDebug.print("purchase fail");
                ui.ins.alert.alert("alert_ralvaren_needConnect");
                ui.ins.loading.num_loadRequest--;
            }
        };
        addon.ins.ralvaren.Post(0, "getGooglePayLoad", json.ToString(), action);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Looks up the game item by the store product id.
        data_iap_element product = data.ins.iap.Get_element(e.purchasedProduct.definition.id, false);
        Action<int, string> action = (response_status_code, www_data) =>
        {
            if (response_status_code == 200 && !string.IsNullOrEmpty(www_data))
            {
                JSONNode response = JSON.Parse(www_data);
                MyDebug.print(response.ToString());

                if (response["success"].AsBool)
                {
                    OnPurchaseSuccess(product);
                }
                else
                {
                    MyDebug.print("Purchase Ralvaren Response Action : Failed");
                    ui.ins.alert.alert("alert_ralvaren_needConnect");
                    MyDebug.print(response["detail"]);
                }
            }
            else
            {
                MyDebug.print("Failed Connection!");
                ui.ins.alert.alert("alert_ralvaren_needConnect");
            }
            ui.ins.loading.num_loadRequest--;
        };

        JSONNode sentData = new JSONClass();

        MyDebug.print("android purchase - sending receipt to ralvaren!");
        // Backslashes are stripped so the escaped inner JSON parses as part of the receipt.
        JSONNode receipt_origin = JSON.Parse(e.purchasedProduct.receipt.Replace("\\", ""));

        //receipt origin has, "Payload" = "{"json":"{\"orderId\":\"전체 주문 ID\",\"packageName\":\"패키지 명\",\"productId\":\"아이템(상품) ID\",\"developerPayLoad\":\"랜덤 생성된 임시 ID\",\"purchaseTime\":1468739041939,\"purchaseState\":0,\"purchaseToken\":\"구매토큰Key\"} "}"

        sentData["purchaseData"] = receipt_origin["Payload"];

        MyDebug.print(sentData);
        addon.ins.ralvaren.Post(0, "verifyGooglePayLoad", sentData.ToString(), action);
        // Complete is returned at once; granting waits for the verification callback above.
        return PurchaseProcessingResult.Complete;

    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        MyDebug.print(string.Format("Unity Says - IAP : {0} Failed : {1}", i.metadata.localizedTitle, p));
        ui.ins.loading.num_loadRequest--;
    }

    public void OnPurchaseSuccess(data_iap_element product)
    {
        MyDebug.print("Purchase Success");

        // The reward is mailed only for items that have rewards and are still purchasable; the
        // callback, logging, ad removal and save prompt run regardless.
        if (product.reward != null && product.reward.Count > 0 && product.isPurchasable)
        {
            player.ins.currency.Adds_Mail(product.reward, Vector3.zero, true, stringFormat.get_language("mail_shop_overflow"));
            player.ins.iap.purchased.Add(new player_iap_element(product, true)); //구매한 아이템 리스트
        }

        if (action_success != null)
        {
            action_success();
        }

        addon.ins.facebook.LogPurchase(product);
        // Any successful purchase turns ads off.
        player.ins.setting.Set_RemoveAD();
        addon.ins.ralvaren.Cloud_Save_Warn();
        Refresher.UI.Invoke();
    }
    #endregion
}
