/*
 * Analytics provider that only writes events to the Unity log with a Fabric prefix. The purchase
 * entry carries just the product id and the upgrade entry just the name, so the type and level
 * arguments are not logged. Both tutorial events have empty bodies.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class FabricAnalytics : IAnalyticsProvider
{
	//Analytics
	public void Init()
	{
		Debug.Log("FabricAnalytics Init");
	}

	public void SendEventBooster(string boosterName)
	{
		Debug.Log($"Fabric SendEventBooster {boosterName}");
	}

	public void SendEventPlayAd(AdPlaces adPlace)
	{
		Debug.Log($"Fabric SendEventPlayAd {adPlace.ToString()}");
	}

	public void SendEventUnlockPlane(int planeLvl)
	{
		Debug.Log($"Fabric SendEventUnlockPlane {planeLvl.ToString()}");
	}

	public void SendEventRateUsWindow(string result)
	{
		Debug.Log($"Fabric SendEventRateUs {result}");
	}

	public void SendEventInappPurchase(Product product, string type)
	{
		Debug.Log($"Fabric SendEventInappPurchase {product.definition.id}");
	}

	public void SendEventBuyUpgrade(string upgradeName, int lvl)
	{
		Debug.Log($"Fabric SendEventBuyUpgrade {upgradeName}");
	}

    public void SendEventTutorialStepFinished (int tutorialStep)
    {
    }

    public void SendEventTutorialStepLeftGame (int tutorialStep)
    {
    }
}
