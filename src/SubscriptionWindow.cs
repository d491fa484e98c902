/*
 * Window that doubles as a subscription store product. OnBuyClick passes the window itself to
 * SwiftPurchaser, so SetProductData must supply the id and price first. A completed purchase sets
 * the subscription to end three days from now. While the subscription is active, it grants the
 * configured gems at most once a day. Show is overridden with an empty body.
 */
using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.View;
using GalaxyMerge.View.UI;
using SwiftGoogleSheetParser;
using UnityEngine;
using UnityEngine.Purchasing;
using Swift.Purchaser;

public class SubscriptionWindow : Window, IProduct
{
    public string ProductId { get; private set; }

    public ProductType ProductType => ProductType.Subscription;

    public string DefaultPrice { get; private set; }

    protected override Type GetWindowType()
    {
        return typeof(SubscriptionWindow);
    }

    public override void Show()
    {
    }

    public void OnBuyClick()
    {
        SwiftPurchaser.Instance.BuyProduct(this);
    }

    public void OnPurchaseCompleted(Product product, bool silent)
    {
        // Dates are written with DateTime.ToString and read back with TryParse, both in local time
        // and the current culture's format.
        ProfileNode<GlobalData.GlobalDataContainer, GlobalData>.Data.SubscriptionEndTime = (DateTime.Now + new TimeSpan(3, 0, 0, 0)).ToString();
        ProfileNode<GlobalData.GlobalDataContainer, GlobalData>.Save();
        bool gotLastDate = DateTime.TryParse(ProfileNode<DailyLoginData.DailyLoginContainer, DailyLoginData>.Data.LastLoginSubscriptionDate, out var lastDate);
        var nowDate = DateTime.Now;
        if (GlobalData.IsSubscribed())
        {
            // A missing or unparsable last date counts as due; otherwise a full day must have
            // passed, so a purchase 23 hours after the last grant gives no gems.
            if (!gotLastDate || (nowDate - lastDate).TotalDays >= 1)
            {
                // The gem amount comes from the first SubscriptionConfig row.
                var gems = SheetDictionarySingleton<SubscriptionConfig, SubscriptionConfigManager>
                    .Instance.Items[0].Gems;
                    
                Window.Get<DailyRewardWindow>().ShowRewardQueue("Your reward for subscription", gems + " gems", null);
                    
                SingletonBehaviour<ShopManager>.Instance.Gems += gems;
                ProfileNode<DailyLoginData.DailyLoginContainer, DailyLoginData>.Data.LastLoginSubscriptionDate = nowDate.ToString();
                ProfileNode<DailyLoginData.DailyLoginContainer, DailyLoginData>.Save();
            }
                
        }
    }

    public void SetProductData(string productID, string price)
    {
        ProductId = productID;
        DefaultPrice = price;
    }
}
