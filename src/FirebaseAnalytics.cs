/*
 * Analytics provider that writes each event to the Unity log with a Firebase prefix. The purchase
 * entry carries only the product id and the upgrade entry only the name, leaving out the purchase
 * type and bought level. Both tutorial events have empty bodies.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class FirebaseAnalytics : IAnalyticsProvider
{
	//Analytics
	public void Init()
	{
		Debug.Log("FirebaseAnalytics Init");
	}

	public void SendEventBooster(string boosterName)
	{
		Debug.Log($"Firebase SendEventBooster {boosterName}");
	}

	public void SendEventPlayAd(AdPlaces adPlace)
	{
		Debug.Log($"Firebase SendEventPlayAd {adPlace.ToString()}");
	}

	public void SendEventUnlockPlane(int planeLvl)
	{
		Debug.Log($"Firebase SendEventUnlockPlane {planeLvl.ToString()}");
	}

	public void SendEventRateUsWindow(string result)
	{
		Debug.Log($"Firebase SendEventRateUs {result}");
	}

	public void SendEventInappPurchase(Product product, string type)
	{
		Debug.Log($"Firebase SendEventInappPurchase {product.definition.id}");
	}

	public void SendEventBuyUpgrade(string upgradeName, int boughtLvl)
	{
		Debug.Log($"Firebase SendEventBuyUpgrade {upgradeName}");
	}

    public void SendEventTutorialStepFinished(int tutorialStep)
    {
    }

    public void SendEventTutorialStepLeftGame(int tutorialStep)
    {
    }
}
