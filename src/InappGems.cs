/*
 * Consumable store product that adds a fixed gem amount to ShopManager each time a purchase
 * completes.
 */
using System.Numerics;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using UnityEngine;
using UnityEngine.Purchasing;
using Swift.Purchaser;
using GalaxyMerge.Utils;

public class InappGems : IProduct
{
	[SerializeField]
	private float _gemsToAdd;
	public string productId;
	public string defaultPrice;

	public string ProductId => productId;        
	public ProductType ProductType => ProductType.Consumable;
	public string DefaultPrice => defaultPrice;

	public InappGems(string id, string price, float gems)
	{
		_gemsToAdd = gems;
		productId = id;
		defaultPrice = price;
	}

	public void OnPurchaseCompleted(Product product, bool silent)
	{
		// new BigInteger(float) truncates toward zero, so a value of 2.9 gems adds 2; the silent
		// flag does not affect the grant.
		SingletonBehaviour<ShopManager>.Instance.Gems += new BigInteger(_gemsToAdd);
	}
}
