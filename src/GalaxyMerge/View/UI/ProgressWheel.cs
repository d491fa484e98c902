/*
 * A vertical column of wave-number markers that scrolls as a wave progresses. Init spawns the
 * markers stacked one gap apart and fully transparent, and Prepare subscribes to the wave
 * controller's start and progress events. Each wave start relabels the markers around the current
 * wave, flags boss waves and plays a short effect. DoUpdate, run by the global controller in
 * UpdateOrder, fades each marker by its height through the alpha curve and eases it down by the
 * wave's progress.
 */
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class ProgressWheel : MonoBehaviour, IGlobalControllerListener
    {
        [SerializeField] private int _updateOrder = 40;
        public int UpdateOrder => _updateOrder;
        public void SaveProfile() { }

        [SerializeField] private int _amount = 5;
        [SerializeField] private float _gap = 1f;
        [Space(10f)]
        [SerializeField] private AnimationCurve _alphaCurve;
        [SerializeField] private ProgressWheelItem _itemPrefab;
        [SerializeField] private ParticleSystem _newWaveEffect;

        private ProgressWheelItem[] _items;
        private bool _hasBeenSetUp;
        private float _waveProgress;

        public void Init(GlobalController controller)
        {
            _items = new ProgressWheelItem[_amount];

            for (int i = 0; i < _amount; i++)
            {
                ProgressWheelItem item = Instantiate(_itemPrefab);
                item.Init();
                item.transform.SetParent(transform);
                item.SetAlpha(0f);
                item.transform.localPosition = new Vector3(0f, i * _gap);
                // YPos is the marker's resting height, which OnWaveStarted restores and DoUpdate
                // offsets.
                item.YPos = item.transform.localPosition.y;
                _items[i] = item;
            }

            foreach (ProgressWheelItem it in _items)
            {
                it.Init();
            }

            _itemPrefab.gameObject.SetActive(false);
        }

        public void Prepare()
        {
            WaveController.Instance.OnWaveStarted += OnWaveStarted;
            WaveController.Instance.OnWaveProgressChanged += OnWaveProgressChanged;
            // Markers stay still until the first wave start has labelled them.
            _hasBeenSetUp = false;
        }

        private void OnWaveProgressChanged(float progress)
        {
            _waveProgress = progress;
        }

        List<WaveConfig> GetWaves()
        {
            return WaveConfigManager.Instance.Items;
        }

        private void OnWaveStarted(Wave wave)
        {
            List<WaveConfig> waves = GetWaves();
            int waveNum = (int)WaveData.Data.CurrentWave.GetValue();
            int currWaveIndex = WaveData.Data.WaveIndex;
            int t = 0;

            // Seven markers are filled, from three waves before the current one to three after, so
            // _items needs at least seven entries. Numbers below zero are hidden by the marker
            // itself.
            for (int i = waveNum - 3; i < waveNum + 4; i++)
            {
                ProgressWheelItem item = _items[t++];
                item.transform.localPosition = new Vector3(0f, item.YPos);
                item.SetUp(i);
            }

            t = 0;
            // Boss flags follow the config index, not the wave number. A marker is a boss when its
            // index is the last config entry or -1, the slot just before the first. With 10
            // configs and index 0, the marker at position 2 is a boss.
            for (int i = currWaveIndex - 3; i < currWaveIndex + 4; i++)
            {
                _items[t++].SetAsBoss(i == waves.Count - 1 || i == -1);
            }

            _hasBeenSetUp = true;
            _waveProgress = 0f;
            _newWaveEffect.Play(true);
            // The effect is stopped after 1.5 seconds of scaled time.
            StartCoroutine(StopWaveEffect());
        }

        private IEnumerator StopWaveEffect()
        {
            float t = 0f;
            while (t < 1.5f)
            {
                t += Time.deltaTime;
                yield return null;
            }
            _newWaveEffect.Stop(true);
        }

        public void DoUpdate()
        {
            // Holding Space runs the whole game at five times speed. This line runs even before
            // setup.
            Time.timeScale = Input.GetKey(KeyCode.Space) ? 5 : 1;

            if (!_hasBeenSetUp)
            {
                return;
            }

            foreach (ProgressWheelItem it in _items)
            {
                // Markers for negative waves are skipped and keep the zero alpha set in their
                // SetUp.
                if (it.Number < 0)
                {
                    continue;
                }
                // The marker's height goes through Remap with the ranges 0 to the top marker's
                // height and 0 to 1, and then through the curve to give the marker's alpha.
                it.SetAlpha(_alphaCurve.Evaluate(it.transform.localPosition.y.Remap(0f, (_items.Length - 1) * _gap, 0f, 1f)));
                // Each frame the marker covers deltaTime times 5 of the remaining distance toward
                // YPos minus progress times gap. With a gap of 1 and progress 0.5, a marker
                // resting at 3 heads to 2.5.
                it.transform.localPosition = new Vector3(0f, Mathf.Lerp(it.transform.localPosition.y, it.YPos - _waveProgress * _gap, Time.deltaTime * 5f));
            }
        }
    }
}
