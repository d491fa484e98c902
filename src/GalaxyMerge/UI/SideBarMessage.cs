using System.Collections;
using TMPro;
using UnityEngine;

namespace GalaxyMerge.UI
{
    /// <summary>
    /// A short message at the side of the screen that disappears by itself.
    /// </summary>
    public class SideBarMessage : SingletonBehaviour<SideBarMessage>
    {
        [SerializeField] private TMP_Text _text;

        private Coroutine _hiding;

        /// <summary>
        /// Shows message for duration seconds.
        /// </summary>
        public void ShowMessage(string message, float duration, float offset)
        {
            _text.text = message;
            _text.gameObject.SetActive(true);

            // A running timer is stopped, so an earlier message's timer cannot hide this one
            // early. Each message gets its full duration.
            if (_hiding != null)
            {
                StopCoroutine(_hiding);
            }

            _hiding = StartCoroutine(HideAfter(duration));
        }

        private IEnumerator HideAfter(float duration)
        {
            yield return new WaitForSeconds(duration);
            _text.gameObject.SetActive(false);
            // Cleared so the next call does not stop a finished coroutine.
            _hiding = null;
        }
    }
}
