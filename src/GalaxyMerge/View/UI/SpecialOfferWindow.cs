/*
 * A popup for one special-offer product. SetEnabledOffer or SetDefaultEnabledOffer picks the
 * product and fills in its reward texts, prices and header sprite. Show saves when and which offer
 * was displayed, and OnBuyClick passes that same product to the purchaser. An offer must be set
 * before Show, because Show reads its product id.
 */
using System;
using GalaxyMerge.Configs;
using GalaxyMerge.Controllers;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using GalaxyMerge.Utils;
using Swift.Purchaser;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.View.UI
{
    public class SpecialOfferWindow : Window
    {
        [SerializeField]
        private Image _headerImage;
        
        [SerializeField]
        private TextMeshProUGUI _goldText;
        [SerializeField]
        private TextMeshProUGUI _gemsText;
        [SerializeField]
        private TextMeshProUGUI _upgradesText;
        [SerializeField]
        private TextMeshProUGUI _boxesText;
        [SerializeField]
        private TextMeshProUGUI _discounteImageText;
        [SerializeField]
        private TextMeshProUGUI _discounteText;
        [SerializeField]
        private TextMeshProUGUI _priceText;
        [SerializeField]
        private TextMeshProUGUI _priceBeforeDiscount;
        
        [Space(10f)]
        [SerializeField]
        private HeaderVariants[] _headers;


        /// <summary>
        /// The product currently on display. It is null until an offer is set.
        /// </summary>
        private IProduct _offer;
        public string GetEnbledOffer ()
        {
            return _offer.ProductId;
        }
        protected override System.Type GetWindowType()
        {
            return typeof(SpecialOfferWindow);
        }

        public override void Show()
        {
             // The time and offer id are saved before the window opens.
             GlobalData.Data.LastSpecialOfferPopUpTIme = DateTime.Now.ToString();
             GlobalData.Data.LastSpecialOfferPopUpID = GetEnbledOffer();
             GlobalData.Save();

            base.Show();
            
           
        }

        public void SetDefaultEnabledOffer()
        {
            // Picks the first offer, in config order, that has not been purchased. If every offer
            // is purchased, _offer keeps its earlier value.
            foreach (SpecialOfferConfig item in SpecialOfferConfigManager.Instance.Items)
            {
                if (!GlobalData.IsOfferPurchased(item.Id))
                {
                    SetEnabledOffer(SwiftPurchaser.Get(item.Id));
                    return;
                }
            }
        }

        public void SetEnabledOffer(IProduct inappSpecialOffer) 
        {
            InappSpecialOffer spOffer = null;
            _offer = inappSpecialOffer;
            // A product that is not an InappSpecialOffer is stored but leaves the texts unchanged.
            if ((spOffer = _offer as InappSpecialOffer)!=null)
            {
                _goldText.text = spOffer.GoldPrize.ToPrettyString();
                _gemsText.text = spOffer.GemsPrize.ToString();
                _upgradesText.text = $"+{spOffer.UpgradesUp} level";
                
                _boxesText.text = spOffer.Boxes.ToString();
                // Discount is a fraction, so 0.35 shows as "-35%" on the badge and "35%" in the
                // text.
                _discounteImageText.text = $"-{spOffer.Discount*100f:G7}%";
                _discounteText.text = $"{spOffer.Discount*100f:G7}%";
                _priceText.text = SwiftPurchaser.Instance.GetPriceString(_offer);

                float price = SwiftPurchaser.Instance.GetPrice(_offer);

                // Stripping digits, dots and commas leaves only the currency symbols of the
                // localized price, so "$4.99" becomes "$". The old price shown is four times the
                // store price, here "$19.96".
                string replacedPrice = Regex.Replace(_priceText.text, "[0-9.,]", "");
                float priceBeforeDiscount = price * 4;

                _priceBeforeDiscount.text = replacedPrice + priceBeforeDiscount.ToString("0.00");

                for (int i = 0; i < _headers.Length; i++)
                {
                    // The first header whose ID equals the product id wins. With no match, the
                    // previous sprite stays.
                    if (spOffer.ProductId.Equals(_headers[i].ID))
                    {
                        _headerImage.sprite = _headers[i].HeaderImage;
                        break;
                    }
                }

            }
        }

        public void OnBuyClick()
        {
            SwiftPurchaser.Instance.BuyProduct(_offer);
        }
    }
}
