/*
 * Developer overlay showing ideal DPS, measured DPS, total gold and ad readiness. Other code
 * reports planes through AddPlane and RemovePlane, which recompute IdealDamage as the sum of each
 * tracked plane's configured DPS. Dealt damage is added straight into CurrentDamage. Update
 * redraws the texts every frame, and about once a second it publishes and clears CurrentDamage.
 * The activated flag gates Update and plane tracking, and Start sets it from the dev setting.
 */
using System.Collections.Generic;
using System.Numerics;
using GalaxyMerge;
using GalaxyMerge.Behaviours;
using GalaxyMerge.Controllers;
using GalaxyMerge.Model;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Swift.Ads;

public class DebugDamageInfo : SingletonBehaviour<DebugDamageInfo>
{
	[SerializeField] private TMP_Text idealDPS;
	[SerializeField] private TMP_Text currentDPS;
	[SerializeField] private TMP_Text totalGold;
	[SerializeField] private TMP_Text intReady;
	[SerializeField] private TMP_Text rewReady;
	[SerializeField] private TMP_Text damageFormula;

	[SerializeField] private bool activated = true;
	
	public List<AircraftBehaviour> ActivePlanes = new List<AircraftBehaviour>();
	public BigInteger IdealDamage = 0;
	public BigInteger CurrentDamage = 0;
	float timer;
	void Start()
	{
		if (!activated)
		{
			idealDPS.gameObject.SetActive(false);
			currentDPS.gameObject.SetActive(false);
			totalGold.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}
		
		// The dev setting overrides the serialized flag: with UseDev on, the panel is re-enabled
		// even when activated was false; otherwise it is switched off.
		if (GlobalController.Instance.UseDev)
		{
			ActivateInfo();
			gameObject.SetActive(true);
		}
		else
		{
			activated = false;
			gameObject.SetActive(false);
		}
	}

	public void ActivateInfo()
	{
		activated = true;
		idealDPS.gameObject.SetActive(true);
		currentDPS.gameObject.SetActive(true);
		totalGold.gameObject.SetActive(true);
		gameObject.SetActive(true);
		damageFormula.gameObject.SetActive(true);
	}

	void Update()
	{
		if (!activated) return;

		timer += Time.deltaTime;
		idealDPS.text = "Ideal DPS: " + IdealDamage.ToPrettyString();
		var gold = TotalGoldData.Data.TotalGold;
		// Only the local variable is replaced, so a zero or negative balance is displayed as 10000
		// while the stored total is left as it was.
		if (gold.GetValue() <= 0) gold = new SerializedBigInteger(new BigInteger(10000));
		totalGold.text = "Total Gold: " + gold.GetValue().ToPrettyString();
		// CurrentDamage covers roughly one second. The timer is reset to zero rather than reduced
		// by one, so a frame that ends at 1.02 s drops the extra 0.02 s.
		if (timer >= 1f)
		{
			currentDPS.text = "Current DPS: " + CurrentDamage.ToPrettyString();
			timer = 0;
			CurrentDamage = 0;
		}

		rewReady.text = "rew ready " + Ad.IsAdReady(AdType.Rewarded);
		intReady.text = "int ready " + Ad.IsAdReady(AdType.Interstitial);
	}

	public void AddPlane(AircraftBehaviour plane)
	{
		if (!activated) return;
		// A plane that is already tracked is ignored, so it counts only once in IdealDamage.
		if (ActivePlanes.Contains(plane)) {return;}
		
		ActivePlanes.Add(plane);
		UpdatePlanes();
	}

	public void RemovePlane(AircraftBehaviour plane)
	{
		if (!activated) return;
		if (ActivePlanes.Count == 0) return;
		
		ActivePlanes.Remove(plane);
		UpdatePlanes();
	}

	public void SetFormula(string baseHp, BigInteger baseMult, BigInteger hardMult, string totalHp)
	{
		damageFormula.text = baseHp + " * " + baseMult.ToPrettyString() + " * " + hardMult.ToPrettyString() + " = " + totalHp;
	}
	public void UpdatePlanes()
	{
		if (!activated) return;
		IdealDamage = 0;

		
		for (int i = 0; i < ActivePlanes.Count; i++)
		{
			IdealDamage += ActivePlanes[i].Config.DPS.GetValue();
		}
	}
	
}
