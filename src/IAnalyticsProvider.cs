using UnityEngine.Purchasing;

/// <summary>
/// One analytics backend; AnalyticsManager sends every event to each registered provider.
/// </summary>
public interface IAnalyticsProvider
{
    void Init();

    void SendEventBooster(string boosterName);

    void SendEventPlayAd(AdPlaces adPlace);

    void SendEventUnlockPlane(int planeLvl);

    void SendEventRateUsWindow(string result);

    void SendEventInappPurchase(Product product, string type);

    /// <summary>
    /// lvl is the count of bought levels, 1 after the first purchase, as UpgradeShopItem sends it.
    /// </summary>
    void SendEventBuyUpgrade(string upgradeName, int lvl);

    void SendEventTutorialStepFinished(int tutorialStep);

    void SendEventTutorialStepLeftGame(int tutorialStep);
}
