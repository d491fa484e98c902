/*
 * Forwards each game event to a list of analytics providers. Start registers four providers,
 * calling Init on each before it joins the list. Every SendEvent method then loops over that list
 * in registration order and passes its arguments through unchanged. Until Start has run the list
 * is empty, so events sent earlier reach no provider.
 */
using System.Collections.Generic;
using GalaxyMerge.Utils;
using UnityEngine.Purchasing;

public class AnalyticsManager : SingletonBehaviour<AnalyticsManager>
{
	private List<IAnalyticsProvider> _providers = new List<IAnalyticsProvider>();

	public  void Start()
	{
		AddAnalytics(new FabricAnalytics());
		AddAnalytics(new FacebookAnalytics());
		AddAnalytics(new AppsFlyerAnalytics());
		AddAnalytics(new FirebaseAnalytics());
	}

	/// <summary>
	/// Init runs before the add, so a provider whose Init throws is never added, and the
	/// registrations after it in Start do not run.
	/// </summary>
	private void AddAnalytics(IAnalyticsProvider provider)
	{
		provider.Init();
		_providers.Add(provider);
	}

	public void SendEventUnlockPlane(int planeNum)
	{
		for (int i = 0; i < _providers.Count; i++)
		{
			_providers[i].SendEventUnlockPlane(planeNum);
		}
	}

	public void SendEventPlayAd(AdPlaces adPlace)
	{
		for (int i = 0; i < _providers.Count; i++)
		{
			_providers[i].SendEventPlayAd(adPlace);
		}
	}

	public void SendEventBooster(string boosterName)
	{
		for (int i = 0; i < _providers.Count; i++)
		{
			_providers[i].SendEventBooster(boosterName);
		}
	}

	public void SendEventInappPurchase(Product product, string type)
	{
		for (int i = 0; i < _providers.Count; i++)
		{
			_providers[i].SendEventInappPurchase(product, type);
		}
	}

	/// <summary>
	/// The provider method here is SendEventRateUsWindow, and tutorial completion below maps to
	/// SendEventTutorialStepFinished, so the names differ between the two layers.
	/// </summary>
	public void SendEventRateUs(string result)
	{
		for (int i = 0; i < _providers.Count; i++)
		{
			_providers[i].SendEventRateUsWindow(result);
		}
	}

	public void SendEventBuyUpgrade(string upgradeName, int upgradeLvl)
	{
		for (int i = 0; i < _providers.Count; i++)
		{
			_providers[i].SendEventBuyUpgrade(upgradeName, upgradeLvl);
		}
	}

    public void SendEventTutorialStepCompleted(int tutorialStep)
    {
        for (int i = 0; i < _providers.Count; i++)
        {
            _providers[i].SendEventTutorialStepFinished(tutorialStep);
        }
    }

    public void SendEventTutorialStepLeftGame(int tutorialStep)
    {
        for (int i = 0; i < _providers.Count; i++)
        {
            _providers[i].SendEventTutorialStepLeftGame(tutorialStep);
        }
    }
}
