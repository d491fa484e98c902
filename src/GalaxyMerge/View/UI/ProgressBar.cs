/*
 * Sets an image's fill to a progress value. If an effect is assigned, it moves the effect to the
 * fill's edge and replays it on large enough changes.
 */
using GalaxyMerge.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] protected Image _bar;
        [SerializeField] private ParticleSystem _onBarChangeEffect;
        public float Progress => _bar.fillAmount;

        private float _target;
        private float _prev;

        public virtual void SetProgress(float progress)
        {
            _bar.fillAmount = progress;

            if (_onBarChangeEffect != null)
            {
                // The x position is the fill fraction of the screen width converted to world
                // space, and the bar's own y and z are kept.
                Vector3 pos = new Vector3(Screen.width * _bar.fillAmount, 0f, 0f);
                pos = Cam.Main.ScreenToWorldPoint(pos);
                pos.y = transform.position.y;
                pos.z = transform.position.z;
                _onBarChangeEffect.transform.position = pos;

                if (!_onBarChangeEffect.isPlaying)
                {
                    // Plays when the fill drops below the last played value or rises more than 0.1
                    // past it. From 0.3, a fill of 0.35 does nothing, while 0.45 plays and records
                    // 0.45.
                    if (_prev > _bar.fillAmount || _prev + 0.1f < _bar.fillAmount)
                    {
                        _prev = _bar.fillAmount;
                        _onBarChangeEffect.Play();
                    }
                }
            }
        }
    }
}
