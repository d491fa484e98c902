/*
 * Asks for a store rating after certain aircraft unlocks. Init builds five star widgets and, three
 * seconds later, subscribes to the unlock window's close event. Each close checks the highest
 * aircraft level and shows the prompt at levels 10, 15 and 20, as long as the app is not yet
 * marked rated. Star taps fill the row up to the chosen star. On voting, one to three stars just
 * close the window, while four or five stars mark the app rated and open the store page.
 */
using System;
using System.Collections.Generic;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class RateUsWindow : Window
    {
        [SerializeField]
        private GameObject _starPrefab;
        [SerializeField]
        private Transform _starHolder;

        private List<Star> _stars = new List<Star>();
        /// <summary>
        /// Zero-based index of the tapped star; it stays -1 until a star is pressed, and the vote
        /// button does nothing while it is -1.
        /// </summary>
        private int _selectedStar = -1;

        protected override Type GetWindowType()
        {
            return typeof(RateUsWindow);
        }

        protected override void Init()
        {
            base.Init();
            for (int i = 0; i < 5; i++)
            {
                // The Star component sits on the first child of each instantiated prefab, not on
                // its root.
                _stars.Add(Instantiate(_starPrefab, _starHolder).transform.GetChild(0).GetComponent<Star>());
                _stars[i].Index = i;
                _stars[i].StarImage.sprite = _stars[i].EmptyStar;
            }

            _starPrefab.gameObject.SetActive(false);

            Invoke("DelayBeforeSubscribing", 3f);
        }

        private void DelayBeforeSubscribing()
        {
            Get<AircraftUnlockWindow>().OnWindowClosed += OnNewAircraftUnlock;
        }

        private void OnNewAircraftUnlock()
        {
            int highestAircraft = ShopData.Data.HighestAircraftLevel;
            switch (highestAircraft)
            {
                case (10):
                case (15):
                case (20):
                    if (!GlobalData.Data.RatedApp)
                    {
                        Show();
                    }
                    break;
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
        }

        protected override void OnHide()
        {
            base.OnHide();
            AnalyticsManager.Instance.SendEventRateUs("ClosedWindow");
        }

        public void OnStarPress(Star star)
        {
            _selectedStar = star.Index;
            for (int i = 0; i < 5; i++)
            {
                // Fills every star up to and including the pressed one: pressing index 2 fills
                // stars 0, 1 and 2, a three-star rating.
                _stars[i].StarImage.sprite = i <= _selectedStar ? _stars[i].FullStar : _stars[i].EmptyStar;
            }
        }

        public void OnVoteButton()
        {
            if (_selectedStar == -1)
            {
                return;
            }
            // Ratings are counted from 1: index 2 is a 3 and only closes the window, while indexes
            // 3 and 4 (four or five stars) go through Vote first.
            if (_selectedStar + 1 < 4)
            {
                Hide();
            }
            if (_selectedStar + 1 >= 4)
            {
                Vote();
                Hide();
            }
            // The analytics event carries the 1-based rating, for example "5" for the last star.
            AnalyticsManager.Instance.SendEventRateUs((_selectedStar + 1).ToString());
        }

        private void Vote()
        {
            string link = string.Empty;
            switch (Application.platform)
            {
                case (RuntimePlatform.Android):
                    link = "market://details?id=" + Application.identifier;
                    break;
            }
            // The app is marked rated and saved before the store opens, which stops the prompt at
            // later unlock levels. In the editor the link is only logged.
            GlobalData.Data.RatedApp = true;
            GlobalData.Save();
            Debug.Log(link);

            if (Application.isEditor)
            {
                return;
            }

           Application.OpenURL(link);  
        }

        
    }
}
