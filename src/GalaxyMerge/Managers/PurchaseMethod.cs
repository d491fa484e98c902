/*
 * Abstract base for a purchase option's UI, bound to a config of type T. SetUp asks the subclass's
 * CanBuy and dims the listed texts and images to half their original alpha when the item can't be
 * bought. The original alpha is recorded only on the first SetUp, so repeated calls stay relative
 * to it. SetFree can then switch the button to a full-alpha "FREE" state. Subclasses supply the
 * buy check, the charge (which reports success through its callback) and the active state.
 */
using System;
using GalaxyMerge.Controllers;
using GalaxyMerge.View.UI;
using Swift.Ads;
using GalaxyMerge.Profile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GalaxyMerge.Managers
{
    public abstract class PurchaseMethod<T> : MonoBehaviour
    {
        [SerializeField] protected TextMeshProUGUI PriceText;
        [SerializeField] protected TextMeshProUGUI BuyButtonText;
        [SerializeField] protected Button BuyButton;
        [SerializeField] protected ElementWithAlpha[] ElementsWithAlpha;
        public bool IsFree { get; set; }

        /// <summary>
        /// Guards the one-time capture of StartAlpha. Without it, a second SetUp after dimming
        /// would record the dimmed value as the start, and alpha would shrink on every call (1 →
        /// 0.5 → 0.25).
        /// </summary>
        private bool _setUp;
        
        public virtual void SetUp(T config)
        {
            if (!_setUp)
            {
                _setUp = true;
                foreach (var element in ElementsWithAlpha)
                {
                    // When an element has an Image, its alpha wins over the Text's as the single
                    // recorded start value for both.
                    element.StartAlpha = element.Image ? element.Image.color.a : element.Text.color.a;
                }
            }
            
            // CanBuy is evaluated once and drives every element plus the button below.
            var can = CanBuy(config);
            foreach (var element in ElementsWithAlpha)
            {
                if (element.Text)
                {
                    // Halves relative to the recorded start, e.g. StartAlpha 0.8 gives 0.4 when
                    // the item can't be bought and back to 0.8 when it can.
                    element.Text.color = element.Text.color.SetAlpha(can ? element.StartAlpha : element.StartAlpha * 0.5f);
                }
                if (element.Image)
                {
                    element.Image.color = element.Image.color.SetAlpha(can ? element.StartAlpha : element.StartAlpha * 0.5f);
                }
            }
            
            BuyButtonText.text = "BUY";
            // Unlike the elements, the button alpha is absolute (1 or 0.5), not scaled from its
            // original value.
            BuyButton.image.color = can
                ? BuyButton.image.color.SetAlpha(1f)
                : BuyButton.image.color.SetAlpha(0.5f);
        }

        public abstract bool CanBuy(T config);

        public abstract void Charge(T config, Action<bool> callback);

        public abstract bool IsActive(T config);

        /// <summary>
        /// SetFree(false) only records the flag and leaves the visuals as they are. A later SetUp
        /// is what restores "BUY", and calling SetUp after SetFree(true) also overwrites the "FREE"
        /// label.
        /// </summary>
        public virtual void SetFree(bool free)
        {
            IsFree = free;
            if (!free)
            {
                return;
            }

            BuyButton.image.color = BuyButton.image.color.SetAlpha(1f);
            BuyButtonText.text = "FREE";
            // The price text goes to full alpha even if SetUp had dimmed it because CanBuy was
            // false.
            PriceText.color = PriceText.color.SetAlpha(1f);
        }

        public abstract void SetActive(bool active);
    }
}
