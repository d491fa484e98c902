/*
 * Startup loading screen. On init it darkens its background, shows the version string and binds
 * its progress bar to the loading manager, hiding itself when loading finishes. FakeLoad moves the
 * bar partway over two seconds before starting the real load. On hide it requests a full-screen ad
 * unless ads were removed or the player is subscribed.
 */
using System;
using System.Collections;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using System.Collections.Generic;
using Adunion;
using GalaxyMerge.Configs;
using GalaxyMerge.Profile;
using SwiftGoogleSheetParser;
using TMPro;
using UnityEngine;
using Image = UnityEngine.UI.Image;

namespace GalaxyMerge.View.UI
{
    public class LoadingWindow : Window
    {
        [SerializeField] private ProgressBar _bar;
        [SerializeField] private TMP_Text _versionText;
        [SerializeField] private TMP_Text _devBuild;

        protected override Type GetWindowType()
        {
            return typeof(LoadingWindow);
        }

        protected override void Init()
        {
            Adunion4Unity.Instance.CloseWindow();
            // Only the first child image named Bg is recoloured; the loop stops at the first
            // match.
            foreach (var item in gameObject.GetComponentsInChildren<Image>())
            {
                if (item.gameObject.name=="Bg")
                {
                    item.color=Color.black;
                    break;
                }
            }
            base.Init();
            // The development label below reuses this text, so it has to be set first.
            _versionText.text = Application.version + "." + GlobalConfigManager.Main.Version;
            _bar.SetProgress(0);
            LoadingManager.OnProgressChanged += _bar.SetProgress;
            LoadingManager.OnFinished += Hide;
            if (GlobalController.Instance.UseDev)
            {
                _devBuild.gameObject.SetActive(true);
                _devBuild.text = "DEVELOPMENT BUILD\nVERSION " + _versionText.text;
            }
        }

        public IEnumerator FakeLoad()
        {
            float progress = 0f;
            // Runs for two seconds of frame time but shows progress / 3, so the bar stops near two
            // thirds; for example it reads 0.33 after one second.
            while (progress < 2f)
            {
                progress += Time.deltaTime;
                _bar.SetProgress(progress/3);
                yield return null;
            }
            
            GlobalController.Instance.StartLoad();
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Either condition skips the full-screen ad, so removed ads and subscribers both close
            // the loading screen with no ad.
            if (ProfileNode<AdsData.AdsDataContainer, AdsData>.Data.adsDisabled || GlobalData.IsSubscribed())
            {
                return;
            }
            Adunion4Unity.Instance.AndroidFullAd("10");
        }
    }
}
