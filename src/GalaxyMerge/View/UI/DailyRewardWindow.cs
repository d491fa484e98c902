using System;
using GalaxyMerge.Utils;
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
        /// Holds the spawned reward, on screen or waiting in the window queue, which OnHide
        /// destroys.
        /// </summary>
        private GameObject _rewardGO;
        
        protected override Type GetWindowType() => typeof(DailyRewardWindow);

        public void ShowReward(string titleText, string descText, GameObject rewardPrefab)
        {
            if (ShowAfterCurrent(() => ShowReward(titleText, descText, rewardPrefab)))
            {
                return;
            }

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
            if (ShowAfterCurrent(() => ShowRewardQueue(titleText, descText, rewardPrefab)))
            {
                return;
            }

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

        /// <summary>
        /// While a reward is on screen or waits in the window queue, the show waits until it
        /// closes (and the queue has moved on, a frame later); returns whether it waits.
        /// </summary>
        private bool ShowAfterCurrent(Action show)
        {
            if (!IsShown && _rewardGO == null)
            {
                return false;
            }

            Action onClosed = null;
            onClosed = () =>
            {
                OnWindowClosed -= onClosed;
                SwiftRoutine.WaitForMainThread(show);
            };
            OnWindowClosed += onClosed;
            return true;
        }

        protected override void OnHide()
        {
            if (_rewardGO != null)
                Destroy(_rewardGO);
            _rewardGO = null;
            
            base.OnHide();
        }
    }
}
