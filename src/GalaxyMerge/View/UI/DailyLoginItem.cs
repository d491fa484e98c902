/*
 * One day's entry in the daily login reward list. SetUp fills the day label and description,
 * spawns the reward prefab once, and marks the entry as received when the profile's current day is
 * past it. SetAvailable switches to the claimable look, and RecieveItem grants the reward and
 * switches to the received look. ActivateReward applies the reward by branching on the config's
 * reward type: a booster, an aircraft box, gems or gold.
 */
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class DailyLoginItem : ShopItem<DailyLoginConfig>
    {
        [SerializeField] private Transform _rewardHolder;
        [SerializeField] private Image _recievedImage;
        [SerializeField] private Image _availableImage;
        [SerializeField] private TMP_Text _dayText;
        [SerializeField] private TMP_Text _descText;
        [SerializeField] private bool _recieved;

        private GameObject _rewardGO;
        private DailyLoginConfig _config;

        public override void SetUp(DailyLoginConfig config)
        {
            base.SetUp(config);
            _config = config;

            // The prefab is spawned only on the first SetUp. Later calls keep that instance even
            // if a different config arrives.
            if (_rewardGO == null && config.Prefab != null)
            {
                _rewardGO = Instantiate(config.Prefab, _rewardHolder);
            }
            _dayText.text = "Day " + config.Day;
            _descText.text = config.Description;
            // Days before the current one count as received. With CurrentDay 3, days 1 and 2 are
            // received and day 3 is not.
            _recieved = DailyLoginData.Data.CurrentDay > config.Day;
            _recievedImage.gameObject.SetActive(_recieved);
            // The available marker always starts hidden here, and only SetAvailable turns it on.
            _availableImage.gameObject.SetActive(false);
        }

        public void RecieveItem()
        {
            // Grants the reward through the same hook a purchase uses. The purchase method passed
            // is null because the override below ignores it.
            OnItemPurchaseSuccess(null);
            _recievedImage.gameObject.SetActive(true);
            _availableImage.gameObject.SetActive(false);
        }

        protected override void OnItemPurchaseSuccess(PurchaseMethod<DailyLoginConfig> purchaseMethod)
        {
            _recieved = true;
            ActivateReward();
        }

        private void ActivateReward()
        {
            switch (_config.RewardType)
            {
                case RewardType.Booster:
                    BoosterConfig boosterConfig = BoosterConfigManager.Instance.GetById(_config.RewardId);
                    BoosterController.Instance.ActivateBooster(boosterConfig);
                    break;

                case RewardType.Box:
                    // The box holds the aircraft named as the free aircraft in the config for the
                    // highest level reached, looked up again by that level. The box count rounds
                    // Amount up, so 2.5 gives 3.
                    int freeAircraft = AircraftConfigManager.Instance.GetByLevel(ShopData.Data.HighestAircraftLevel).FreeAircraft;
                    AircraftConfig config = AircraftConfigManager.Instance.GetByLevel(freeAircraft);
                    BoxConfig boxConfig = BoxConfigManager.Instance.GetById(_config.RewardId);
                    AircraftController.Instance.AddAircraftToEmptySlot(config, true, boxConfig, Mathf.CeilToInt(_config.Amount));
                    break;

                case RewardType.Gems:
                    // The BigInteger conversion drops any fraction of Amount, so 2.9 adds 2 gems.
                    ShopManager.Instance.Gems += new System.Numerics.BigInteger(_config.Amount);
                    break;

                case RewardType.Credits:
                    // Credits scale with total gold, so an Amount of 0.5 adds half of TotalGold.
                    ShopManager.Instance.Gold += TotalGoldData.Data.TotalGold.GetValue().MultiplyByFloat(_config.Amount);
                    break;
            }
        }

        public void SetAvailable()
        {
            _recievedImage.gameObject.SetActive(false);
            _availableImage.gameObject.SetActive(true);
        }
    }
}
