/*
 * Non-consumable product that turns ads off when bought. On completion it sets adsDisabled, saves
 * the ads node and then the whole profile, so the flag persists; the silent flag changes nothing.
 */
using GalaxyMerge.Controllers;
using GalaxyMerge.Profile;
using UnityEngine;
using UnityEngine.Purchasing;
using Swift.Purchaser;
using GalaxyMerge.Utils;

public class InappNoAds : IProduct
{
    public readonly string productId;
    public readonly string defaultPrice;

    public string ProductId => productId;

    public ProductType ProductType => ProductType.NonConsumable;

    public string DefaultPrice => defaultPrice;

    public InappNoAds(string id, string price)
    {
        productId = id;
        defaultPrice = price;
    }

    public void OnPurchaseCompleted(Product product, bool silent)
    {
        ProfileNode<AdsData.AdsDataContainer, AdsData>.Data.adsDisabled = true;
        ProfileNode<AdsData.AdsDataContainer, AdsData>.Save();
        SingletonBehaviour<GlobalController>.Instance.SaveProfile();
        Debug.Log("ads removed");
    }
}
