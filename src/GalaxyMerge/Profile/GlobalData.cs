/*
 * Keeps purchase, subscription and rating state that applies across the game. It answers discount
 * and offer queries from that state; GetDiscount combines the stored extra sale with the
 * subscription discount while a subscription is running.
 */
using System;
using System.Collections.Generic;
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using SwiftGoogleSheetParser;

namespace GalaxyMerge.Profile
{
    public class GlobalData : ProfileNode<GlobalData.GlobalDataContainer, GlobalData>
    {
        [Serializable]
        public class GlobalDataContainer
        {
            public List<string> PurchasedOffers;
            public bool RatedApp;
            public string LastSpecialOfferPopUpTIme;
            public string LastSpecialOfferPopUpID;
            public bool UseDevBalance;
            public float ExtraSale;
            public string SubscriptionEndTime;
            public int NotClaimedBoxes;
        }

        public override GlobalDataContainer GetDefaultData()
        {
            return new GlobalDataContainer
            {
                RatedApp = false,
                PurchasedOffers = new List<string>(),
                ExtraSale = 0f,
                NotClaimedBoxes = 0
            };
        }

        /// <summary>
        /// Example: an ExtraSale of 0.05 plus a subscription discount of 0.2 gives 0.25 while
        /// subscribed, so AircraftData scales prices by 0.75. The subscription value comes from the
        /// first SubscriptionConfig item.
        /// </summary>
        public static float GetDiscount()
        {
            return IsSubscribed() ? Data.ExtraSale + SheetDictionarySingleton<SubscriptionConfig, SubscriptionConfigManager>.Instance.Items[0].Discount : Data.ExtraSale;
        }

        /// <summary>
        /// A null or unparsable end time counts as not subscribed. The end moment itself still
        /// counts as subscribed.
        /// </summary>
        public static bool IsSubscribed()
        {
            if (DateTime.TryParse(Data.SubscriptionEndTime, out var time))
            {
                return DateTime.Now <= time;
            }

            return false;
        }

        public static bool IsAnyOfferPurchased()
        {
            return Data.PurchasedOffers.Count > 0;
        }
        
        /// <summary>
        /// Compares the number of stored entries, not distinct ids, with the number of special
        /// offer configs.
        /// </summary>
        public static bool IsAllOffersPurchased()
        {
            return Data.PurchasedOffers.Count >= SpecialOfferConfigManager.Instance.Items.Count;
        }

        /// <summary>
        /// Checks only these two fixed offer ids.
        /// </summary>
        public static bool IsAllActiveOffersPurchased()
        {
            var result = IsOfferPurchased("special_offer_2") && IsOfferPurchased("special_offer_3");

            return result;
        }

        public static bool IsOfferPurchased(string id)
        {
            return Data.PurchasedOffers.Contains(id);
        }
    }
}
