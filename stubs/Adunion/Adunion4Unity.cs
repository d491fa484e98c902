// Stand-in for the ad SDK: no ads are fetched or shown. A rewarded video is always ready, "plays"
// and is reported finished through AdVedioCallBack on a later frame; interstitials are only logged
// and counted.

using System.Collections;
using UnityEngine;

namespace Adunion
{
    public class Adunion4Unity
    {
        private static Adunion4Unity _instance;

        private AdunionRunner _runner;

        public static Adunion4Unity Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Adunion4Unity();
                }

                return _instance;
            }
        }

        // Stand-in only: a test sets this to have the next video reported as skipped (false); it
        // resets after that video.
        public static bool NextVideoSkipped { get; set; }

        // Stand-in only: how many interstitials were shown.
        public static int InterstitialsShown { get; set; }

        public void ShowVideoAd(string adId)
        {
            Debug.Log("Adunion: video ad " + adId);
            bool finished = !NextVideoSkipped;
            NextVideoSkipped = false;
            if (_runner == null)
            {
                var runnerObject = new GameObject("AdunionRunner");
                Object.DontDestroyOnLoad(runnerObject);
                _runner = runnerObject.AddComponent<AdunionRunner>();
            }
            _runner.StartCoroutine(_runner.PlayVideo(finished));
        }

        public bool IsVideoReadyPlay()
        {
            return true;
        }

        public void AndroidFullAd(string adId)
        {
            Debug.Log("Adunion: interstitial ad " + adId);
            InterstitialsShown++;
        }

        public void CloseWindow()
        {
            Debug.Log("Adunion: close window");
        }
    }

    // Hidden object whose coroutine reports the end of a video on a later frame.
    internal class AdunionRunner : MonoBehaviour
    {
        public IEnumerator PlayVideo(bool finished)
        {
            yield return null;
            AdVedioCallBack.Instance.OnVideoEnded(finished);
        }
    }
}
