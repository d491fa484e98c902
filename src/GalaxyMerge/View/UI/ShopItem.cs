/*
 * Base for a shop entry that owns several purchase methods found among its children. Init collects
 * the methods and the RectTransform, and SetUp assigns the item, enables the methods that apply to
 * it and refreshes prices. OnBuyClick charges through the first active method, then lets the
 * subclass apply the purchase and raises OnItemBought. Subclasses supply OnItemPurchaseSuccess to
 * grant what was bought.
 */
using GalaxyMerge.Configs;
using GalaxyMerge.Managers;
using GalaxyMerge.Profile;
using System;
using UnityEngine;

namespace GalaxyMerge.View.UI
{
    public abstract class ShopItem<T> : MonoBehaviour
    {
        public event Action OnItemBought;
        public RectTransform Rect { get; private set; }
        public bool HasActiveMethods { get; private set; }
        public T Item { get; private set; }

        private PurchaseMethod<T>[] _purchaseMethods;

        public virtual void Init()
        {
            Rect = GetComponent<RectTransform>();
            // Inactive children are included because methods are switched on and off per item.
            // Init must run before any other call uses this array.
            _purchaseMethods = GetComponentsInChildren<PurchaseMethod<T>>(true);
        }

        public bool CanBuy()
        {
            // Every collected method is asked, whether or not it is active for the item.
            foreach (PurchaseMethod<T> mthd in _purchaseMethods)
            {
                if (mthd.CanBuy(Item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CanBuyForFree()
        {
            foreach (PurchaseMethod<T> mthd in _purchaseMethods)
            {
                if (mthd.CanBuy(Item) &&
                    mthd.IsFree)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void SetUp(T item)
        {
            Item = item;

            // Ends up true when at least one method applies to this item.
            HasActiveMethods = false;
            foreach (PurchaseMethod<T> mthd in _purchaseMethods)
            {
                bool isActive = mthd.IsActive(item);
                mthd.SetActive(isActive);
                if (isActive)
                {
                    mthd.SetUp(item);
                    HasActiveMethods = true;
                }
            }

            UpdatePrice();
        }

        public void SetFree(bool free)
        {
            foreach (PurchaseMethod<T> mthd in _purchaseMethods)
            {
                if (mthd.IsActive(Item))
                {
                    mthd.SetFree(free);
                }
            }
        }

        private void UpdatePrice()
        {
            foreach (PurchaseMethod<T> mthd in _purchaseMethods)
            {
                // Runs SetUp on every method, active or not, so active methods are set up twice
                // per SetUp. Methods that are already free are put into free mode.
                mthd.SetUp(Item);

                if (mthd.IsFree)
                {
                    mthd.SetFree(true);
                }
            }
        }

        public void OnBuyClick()
        {
            foreach (PurchaseMethod<T> mthd in _purchaseMethods)
            {
                // Only the first active method in child order is charged, because of the break
                // below.
                if (mthd.IsActive(Item))
                {
                    mthd.Charge(Item, (success) =>
                    {
                        if (success)
                        {
                            OnItemPurchaseSuccess(mthd);
                            OnItemBought?.Invoke();
                        }

                        // The upgrades window's shop items are refreshed after every charge
                        // result, whether or not it succeeded.
                        Window.Get<UpgradesWindow>().UpdateShopItems();
                    });
                    break;
                }
            }
        }

        protected abstract void OnItemPurchaseSuccess(PurchaseMethod<T> purchaseMethod);
    }
}
