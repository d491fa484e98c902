/*
 * Decides when the special offer button and window appear. The button is visible once the tutorial
 * reaches step 11 and while some active offer is still unbought, and DoUpdate rechecks this at
 * most once a second. At start the window is queued when the enabled offer differs from the one
 * last popped up. On a gold change it is shown at once when the last pop-up is over a day old and
 * gold can't cover the cheapest gold aircraft.
 */
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using System;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class SpecialOfferController : SingletonBehaviour<SpecialOfferController>, IGlobalControllerListener
    {
        [SerializeField] private int _updateOrder = 60;
        public int UpdateOrder => _updateOrder;
        public void SaveProfile() { }

        [Space(10f)]
        float _prevCheckTime;

        public void Init(GlobalController controller) { }

        public void Prepare()
        {
            ShopManager.Instance.OnGoldAmountChanged += TryToShowOnGoldNotEnough;
            gameObject.SetActive(CanBeShown());
        }

        public void DoUpdate()
        {
            // After a visibility change, the next check waits until more than a second has passed.
            if (Time.time - _prevCheckTime > 1f)
            {
                if (gameObject.activeSelf != CanBeShown())
                {
                    gameObject.SetActive(CanBeShown());
                    _prevCheckTime = Time.time;
                }
            }
        }

        public bool CanBeShown()
        {
            if (GlobalData.IsAllActiveOffersPurchased())
            {
                return false;
            }

            if (TutorialData.Data.Step < 11)
            {
                return false;
            }

            return true;
        }

        public void TryToShowOnStart()
        {
            SpecialOfferWindow window = Window.Get<SpecialOfferWindow>();
            window.SetDefaultEnabledOffer();

            // SetDefaultEnabledOffer runs first, so this compares the last pop-up ID against the
            // default offer.
            if (CanBeShown() && GlobalData.Data.LastSpecialOfferPopUpID != window.GetEnbledOffer())
            {
                Window.AddShowQueue<SpecialOfferWindow>();
            }
        }

        public void TryToShowOnGoldNotEnough(System.Numerics.BigInteger gold)
        {
            // If the stored time doesn't parse, end stays DateTime.MinValue, so the 24-hour check
            // below passes.
            DateTime.TryParse(GlobalData.Data.LastSpecialOfferPopUpTIme, out var end);

            if (!CanBeShown())
            {
                return;
            }

            // Both conditions must hold: a pop-up 25 hours ago and gold below the cheapest gold
            // price together show the window.
            if ((DateTime.Now - end).TotalHours > 24 && gold < AircraftData.GetCurrentGoldPrice(ShopManager.Instance.GetLowestCostAircraftForGold()))
            {
                Window.Get<SpecialOfferWindow>().SetDefaultEnabledOffer();
                Window.Show<SpecialOfferWindow>();
            }
        }
    }
}
