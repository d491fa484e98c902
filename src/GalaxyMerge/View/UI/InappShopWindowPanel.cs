/*
 * In-app shop that lists purchasable items in a grid, with separate tiles for the special offer
 * and the subscription. GetConfigs gives the grid every configured item except special offers and
 * subscriptions. OnShow then counts the visible tiles and sizes the scrolling container to fit
 * them. It also prepares the special offer tile and blocks merge dragging while the shop is open.
 */
using System;
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using GalaxyMerge.Visuals;
using SwiftGoogleSheetParser;
using Swift.Ads;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;


namespace GalaxyMerge.View.UI
{
	public class InappShopWindowPanel : ShopWindow<InappConfig, InappShopItem>
	{

        [SerializeField]
	    private float _baseHeigh = 238f;
	    [SerializeField]
	    private float _containerSize = 566f;
         
        [SerializeField]
        private RectTransform _supportContainer;
        [SerializeField]
        private RectTransform _commonContainer;
        [SerializeField]
        private InappShopOffer _specialOffer;

        [SerializeField] private GameObject _subscription;

        /// <summary>
        /// Reused list that each GetConfigs call refills; OnShow reads its count as the number of
        /// regular tiles.
        /// </summary>
        private List<InappConfig> _configs = new List<InappConfig>();
        
        protected override Type GetWindowType()
		{
			return typeof(InappShopWindowPanel);
		}

		protected override List<InappConfig> GetConfigs()
		{
			_configs.Clear();
			_configs.AddRange(InappConfigManager.Instance.Items
				.FindAll(c => c.InappType != InappType.SpecialOffer && c.InappType != InappType.Subscription));

			return _configs;
		}

		public void OnSpecialOfferClick()
		{
			Hide();
			Show<SpecialOfferWindow>();
		}

		public void OnSubscriptionClick()
		{
			Hide();
			Show<SubscriptionWindow>();
		}

		protected override void OnShow()
		{
			base.OnShow();
			// Count of tiles in the grid: regular items (the no-ads tile among them) plus the offer
			// and subscription tiles that are visible.
			var count = _configs.Count;
			if (!GlobalData.IsAllActiveOffersPurchased())
			{
				count++;
				var window = Get<SpecialOfferWindow>();
				window.SetDefaultEnabledOffer();
				_specialOffer.Init(window.GetEnbledOffer());
			}

			if (!GlobalData.IsSubscribed()) count++;
			if (ProfileNode<AdsData.AdsDataContainer, AdsData>.Data.adsDisabled)
			{
				// After ads are removed, the no-ads tile is hidden and drops out of the tile
				// count.
				Items.Find(i => i.Item.InappType == InappType.NoAds).gameObject.SetActive(false);
				count--;
			}
			
			_specialOffer.gameObject.SetActive(!GlobalData.IsAllActiveOffersPurchased());
			
			_subscription.SetActive(!GlobalData.IsSubscribed());
			// Three tiles per row. For example, 7 regular items plus an unbought offer and no
			// subscription give 9 tiles, or 8 after hiding no-ads. That is ceil(8/3) = 3 rows, for
			// a height of 238 + 566 * 3 = 1936 with the default field values.
			float height = _baseHeigh + _containerSize * Mathf.CeilToInt(count / 3f);
			_commonContainer.sizeDelta = new Vector2(_commonContainer.sizeDelta.x, height);
			SwiftMerger.MergeController.Instance.CanDrag = false;

            // Scrolls back to the top each time the shop opens.
            GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;
		}
	}
}
