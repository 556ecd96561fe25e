/*
 * A shop slot that shows a lock overlay with a price while the slot costs more than zero; its buy
 * button reports the slot index to the caller's callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UISlotShopButton : BaseUI
    {
        [SerializeField]
        private GameObject LockLayer;

        [SerializeField]
        private Text PriceText;

        [SerializeField]
        private ButtonAdvanced BuyButton;

        public void Init(int price, int idx, Action<int> buyCallback)
        {
            if (price > 0)
            {
                LockLayer.gameObject.SetActive(true);
                PriceText.text = price.ToString();
            }
            else if (LockLayer != null)
            {
                LockLayer.gameObject.SetActive(false);
            }
            // The lambda captures idx, so each click reports the index given to this Init call;
            // every Init call adds one more handler.
            BuyButton.OnClick += (btn) =>
            {
                buyCallback(idx);
            };
        }

        public void Unlock()
        {
            LockLayer.SetActive(false);
        }
    }
}
