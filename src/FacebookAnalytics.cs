/*
 * Analytics provider whose Init only writes a log line. Every event method, including
 * OnApplicationPause, has an empty body, so events forwarded by AnalyticsManager stop here with no
 * effect.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class FacebookAnalytics : IAnalyticsProvider
{
	//Analytics
	public void Init()
	{
		Debug.Log("FacebookAnalytics Init");
	}

	public void SendEventBooster(string boosterName)
	{
	}

	private void OnApplicationPause(bool pauseStatus)
	{
	}

	public void SendEventPlayAd(AdPlaces adPlace)
	{
	}

	public void SendEventUnlockPlane(int planeLvl)
	{
	}

	public void SendEventRateUsWindow(string result)
	{
	}

	public void SendEventInappPurchase(Product product, string type)
	{
	}

	public void SendEventBuyUpgrade(string upgradeName, int lvl)
	{
	}

    public void SendEventTutorialStepFinished (int tutorialStep)
    {
    }

    public void SendEventTutorialStepLeftGame (int tutorialStep)
    {
    }
}
