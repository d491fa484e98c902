/*
 * A shop tile for an in-app product. SetUp shows the icon, the amount, the store price, a profit
 * badge and a popular star according to the config. It also turns the particle effect off for
 * anything other than gem packs. A successful purchase only writes a log line here.
 */
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using Swift.Purchaser;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class InappShopItem : ShopItem<InappConfig>
    {
        [SerializeField] private Image _icon;
        [SerializeField] private GameObject _valueGo;
        [SerializeField] private TMP_Text _valueText;
        [SerializeField] private TMP_Text _priceText;
        [SerializeField] private GameObject _profitGo;
        [SerializeField] private TMP_Text _profitText;
        [SerializeField] private GameObject _starGo;
        [SerializeField] private GameObject _particleGo;

        public override void SetUp(InappConfig config)
        {
            base.SetUp(config);

            _icon.sprite = config.Icon;

            // The amount is hidden when Value is 0 or below, though its label is still written.
            _valueGo.SetActive(config.Value > 0);
            _valueText.text = config.Value.ToString();

            _priceText.text = SwiftPurchaser.Instance.GetPriceString(config.Product);

            _profitGo.SetActive(config.Profit > 0);
            // A Profit of 20 reads "+20%", and the badge shows only when Profit is above 0.
            _profitText.text = "+" + config.Profit + "%";

            _starGo.SetActive(config.Popular > 0);

            // Particles are only switched off here, never on, so gem packs keep whatever state the
            // prefab has.
            if (config.InappType != InappType.Gems)
            {
                _particleGo.SetActive(false);
            }
        }

        protected override void OnItemPurchaseSuccess(PurchaseMethod<InappConfig> purchaseMethod)
        {
            Debug.Log("Inapp was bought");
        }
    }
}
