/*
 * Implements IAnalyticsProvider by writing one Debug.Log line per call, made of a label, the event
 * name and its arguments. Each method only logs; nothing else is done with the values.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Logs each event to the Unity console.
/// </summary>
public class AppsFlyerAnalytics : IAnalyticsProvider
{
    public void Init()
    {
        Debug.Log("AppsFlyerAnalytics Init");
    }

    public void SendEventBooster(string boosterName)
    {
        Debug.Log($"AppsFlyer SendEventBooster {boosterName}");
    }

    public void SendEventPlayAd(AdPlaces adPlace)
    {
        // ToString on the enum logs the member name, for example Timewarp.
        Debug.Log($"AppsFlyer SendEventPlayAd {adPlace.ToString()}");
    }

    public void SendEventUnlockPlane(int planeLvl)
    {
        Debug.Log($"AppsFlyer SendEventUnlockPlane {planeLvl.ToString()}");
    }

    public void SendEventRateUsWindow(string result)
    {
        // The logged label reads SendEventRateUs, so a search of the log by the method name finds
        // nothing.
        Debug.Log($"AppsFlyer SendEventRateUs {result}");
    }

    public void SendEventInappPurchase(Product product, string type)
    {
        // Only the product's definition id is logged, and a null product throws here.
        Debug.Log($"AppsFlyer SendEventInappPurchase {product.definition.id} {type}");
    }

    public void SendEventBuyUpgrade(string upgradeName, int lvl)
    {
        Debug.Log($"AppsFlyer SendEventBuyUpgrade {upgradeName} {lvl.ToString()}");
    }

    public void SendEventTutorialStepFinished(int tutorialStep)
    {
        Debug.Log($"AppsFlyer SendEventTutorialStepFinished {tutorialStep.ToString()}");
    }

    public void SendEventTutorialStepLeftGame(int tutorialStep)
    {
        Debug.Log($"AppsFlyer SendEventTutorialStepLeftGame {tutorialStep.ToString()}");
    }
}
