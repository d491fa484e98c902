/*
 * A progress bar variant that only sets the fill and moves the arrow to the bar's position,
 * without the change effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class ProgressBarOffline : ProgressBar
    {
        [SerializeField] private Image _arrow;

        public override void SetProgress(float progress)
        {
            _bar.fillAmount = progress;
            _arrow.rectTransform.position = new Vector3(_bar.rectTransform.position.x, _bar.transform.position.y, _bar.transform.position.z);
        }
    }
}
