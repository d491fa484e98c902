/*
 * A settings popup that shows the saved sound and music flags on two sliders. Toggling a flag
 * saves it and makes the matching audio manager recheck. Ten restart presses in a row set a wipe
 * flag and quit the app. The reset slider doubles as the press counter, and SetSliders sets it
 * back to zero on every show, hide and toggle, so the ten presses must come in one showing with no
 * toggle between them. A running sum fed through AddCheatNum switches on developer mode and the
 * cheats button.
 */
using System.Collections;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalaxyMerge.View.UI
{
    public class SettingsWindow : Window
    {
        [SerializeField]
        private Slider _soundSlider;
        [SerializeField]
        private Slider _musicSlider;
        [SerializeField]
        private Slider _resetSlider;
        [SerializeField]
        private GameObject cheatsButton;


        /// <summary>
        /// The unlock needs the running total to land exactly on 259. For example, 256 then 3
        /// works, but 256 then 4 gives 260 and does not count.
        /// </summary>
        private int requiredSum = 256 + 3;
        private int currentSum = 0;
        
        protected override System.Type GetWindowType()
        {
            return typeof (SettingsWindow);
        }

        protected override void OnShow()
        {
            base.OnShow();
            SetSliders();

            // The cheats button comes on when developer mode is already active or when running in
            // the editor.
            if (GlobalController.Instance.UseDev||Application.isEditor)
            {
                cheatsButton.SetActive(true);
            }
        }

        protected override void OnHide()
        {
            // SetSliders runs before hiding, so the reset counter goes back to zero. Clearing
            // currentSum also drops any partial cheat input.
            SetSliders();
            base.OnHide();
            currentSum = 0;
        }

        private void SetSliders()
        {
            _musicSlider.value = SettingsData.Data.EnableMusic ? 1 : 0;
            _soundSlider.value = SettingsData.Data.EnableSound ? 1 : 0;
            _resetSlider.value = 0;
        }

        public void OnRestartClick()
        {
            // Each press moves the reset slider one step as visible progress. Presses one to nine
            // return early, and the tenth writes the wipe flag to PlayerPrefs.
            _resetSlider.value++;
            if (_resetSlider.value < 10)
            {
                return;
            }

            PlayerPrefs.SetInt("wipe", 1);
            
            Hide();
            // In the editor the window only hides instead of quitting.
            if (!Application.isEditor)
            {
                Application.Quit();
            }
        }

        public void OnContactClick()
        {
            Hide();
        }
        public void OnDevelopersClick()
        {
            Hide();
        }

        public void ToggleSound()
        {
            SettingsData.Data.EnableSound = !SettingsData.Data.EnableSound;
            SettingsData.Save();

            SetSliders();
            SoundManager.Instance.CheckSound();
        }

        private void SendEmail()
        {
        }

        public void ToggleMusic()
        {
            SettingsData.Data.EnableMusic = !SettingsData.Data.EnableMusic;
            SettingsData.Save();
            
            SetSliders();
            MusicManager.Instance.CheckMusic();
        }

        private IEnumerator RestartingScene()
        {
            var asyncLoading = SceneManager.LoadSceneAsync(0);
            yield return asyncLoading;
            yield return new WaitForSeconds(0.5f);
            LoadingManager.StartLoading(GlobalController.Instance.Init);
        }

        public void AddCheatNum(int num)
        {
            // Input is only added, and the check runs after each addition.
            currentSum+=num;
            if (currentSum == requiredSum)
            {
                cheatsButton.SetActive(true);
                GlobalController.Instance.UseDev = true;
            }
        }
    }
}
