using System;
using UnityEngine;
using TMPro;

namespace GalaxyMerge.View.UI
{
    public class DailyRewardWindow : Window 
    {
        [SerializeField] private TMP_Text _title;
        [SerializeField] private TMP_Text _desc;
        [SerializeField] private Transform _holder;
        [SerializeField] private GameObject _gemPrefab;
        
        /// <summary>
        /// Holds only the latest spawned reward, which OnHide destroys.
        /// </summary>
        private GameObject _rewardGO;
        
        protected override Type GetWindowType() => typeof(DailyRewardWindow);

        public void ShowReward(string titleText, string descText, GameObject rewardPrefab)
        {
            if (rewardPrefab != null)
            {
                _rewardGO = Instantiate(rewardPrefab, _holder);
            }
            else
            {
                _rewardGO = Instantiate(_gemPrefab, _holder);
            }
            
            _title.text = titleText;
            _desc.text = descText;

            Show();
        }
        
        public void ShowRewardQueue(string titleText, string descText, GameObject rewardPrefab)
        {
            if (rewardPrefab != null)
            {
                _rewardGO = Instantiate(rewardPrefab, _holder);
            }
            else
            {
                _rewardGO = Instantiate(_gemPrefab, _holder);
            }
            
            _title.text = titleText;
            _desc.text = descText;

            // Same as ShowReward, but joins the window queue instead of showing at once.
            AddShowQueue<DailyRewardWindow>();
        }

        protected override void OnHide()
        {
            if (_rewardGO != null)
                Destroy(_rewardGO);
            
            base.OnHide();
        }
    }
}
