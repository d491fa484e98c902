/*
 * Shows the player's gold and gem totals as formatted text. Awake subscribes to both of
 * ShopManager's change events so each new amount goes straight to its label. It then calls
 * UpdateTexts once so the labels hold the current values before any change arrives.
 */
using GalaxyMerge.Managers;
using GalaxyMerge.Utils;
using TMPro;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public class CurrencyPanel : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _goldText;
        [SerializeField] private TextMeshProUGUI _gemText;

        private void Awake()
        {
            ShopManager.Instance.OnGoldAmountChanged += SetGoldText;
            ShopManager.Instance.OnGemAmountChanged += SetGemText;

            UpdateTexts();
        }

        private void SetGoldText(System.Numerics.BigInteger amount)
        {
            _goldText.text = amount.ToPrettyString();
        }

        private void SetGemText(System.Numerics.BigInteger amount)
        {
            _gemText.text = amount.ToPrettyString();
        }

        /// <summary>
        /// Reads both totals directly instead of waiting for an event, so outside code can call it
        /// to bring both labels back in line with ShopManager.
        /// </summary>
        public void UpdateTexts()
        {
            _goldText.text = ShopManager.Instance.Gold.ToPrettyString();
            _gemText.text = ShopManager.Instance.Gems.ToPrettyString();
        }
    }
}
