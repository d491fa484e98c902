/*
 * One marker on the wave progress wheel. It shows a 1-based wave number, fades its texts and icons
 * together, and switches between a boss look and a regular look.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class ProgressWheelItem : MonoBehaviour
    {
        [SerializeField] private TextMeshPro _waveNumberText;
        [SerializeField] private TextMeshPro _bossText;
        [SerializeField] private SpriteRenderer[] _icons;
        [SerializeField] private GameObject _boss;
        [SerializeField] private GameObject _regular;

        public float YPos { get; set; }
        /// <summary>
        /// Hides the component's transform behind a cached copy that stays null until Init runs, so
        /// Init must come before any use.
        /// </summary>
        public new Transform transform { get; private set; }
        public System.Numerics.BigInteger Number { get; private set; }
        public TextMeshPro WaveNumberText => _waveNumberText;

        public void Init()
        {
            transform = base.transform;
        }

        public void SetAlpha(float alpha)
        {
            _waveNumberText.color = _waveNumberText.color.SetAlpha(alpha);
            _bossText.color = _bossText.color.SetAlpha(alpha);

            foreach (SpriteRenderer sr in _icons)
            {
                sr.color = sr.color.SetAlpha(alpha);
            }
        }

        public void SetUp(System.Numerics.BigInteger number)
        {
            // Negative numbers go fully transparent. The label still shows the number plus one, so
            // wave 0 reads "1".
            Number = number;
            if (number < 0)
            {
                SetAlpha(0f);
            }
            _waveNumberText.text = (number + 1).ToPrettyString();
        }

        public void SetAsBoss(bool boss)
        {
            _boss.SetActive(boss);
            _regular.SetActive(!boss);
        }
    }
}
