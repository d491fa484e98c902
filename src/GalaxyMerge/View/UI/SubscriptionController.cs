/*
 * Controls the subscription button and the damage booster icon. The button is visible once the
 * tutorial reaches step 11 while there is no subscription. DoUpdate rechecks this and swaps the
 * gameplay window's booster icon between its default and improved sprites based on subscription
 * state. TryToShow queues the subscription window under the same condition.
 */
using GalaxyMerge.Controllers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class SubscriptionController : SingletonBehaviour<SubscriptionController>, IGlobalControllerListener
    {
        [SerializeField] private int _updateOrder = 60;
        public int UpdateOrder => _updateOrder;
        public void SaveProfile() { }

        [SerializeField] private Sprite _damageBoosterDefaultIcon;
        [SerializeField] private Sprite _damageBoosterImprovedIcon;

        [Space(10f)]
        private float _prevCheckTime;

        public void Init(GlobalController controller)
        {
        }

        public void Prepare()
        {
            gameObject.SetActive(CanBeShown());
        }

        public bool CanBeShown()
        {
            if (GlobalData.IsSubscribed())
            {
                return false;
            }

            if (TutorialData.Data.Step < 11)
            {
                return false;
            }

            return true;
        }

        public void DoUpdate()
        {
            // The icon is set only when this gate opens, which happens more than a second after
            // the last visibility change.
            if (Time.time - _prevCheckTime > 1f)
            {
                Window.Get<GamePlayWindow>().DamageBoosterIcon.sprite = GlobalData.IsSubscribed() ? _damageBoosterImprovedIcon : _damageBoosterDefaultIcon;

                if (gameObject.activeSelf != CanBeShown())
                {
                    gameObject.SetActive(CanBeShown());
                    _prevCheckTime = Time.time;
                }
            }
        }

        public void TryToShow()
        {
            if (CanBeShown())
            {
                Window.AddShowQueue<SubscriptionWindow>();
            }
        }
    }
}
