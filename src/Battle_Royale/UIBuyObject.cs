/*
 * Purchase button for one in-app product. On start it shows the store price for inappId, or
 * "unavailable" when the price comes back null or empty, and each click starts a purchase with an
 * empty completion callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIBuyObject : MonoBehaviour
    {
		[SerializeField] int inappId;

		[SerializeField] Text priceView;
		ButtonAdvanced btn;

		void Awake()
		{
			btn = GetComponent<ButtonAdvanced>();
		}

		void Start()
		{
            string price = Boot.Purchaser.GetPrice(inappId, true);
			priceView.text = string.IsNullOrEmpty(price) ? "unavailable" : price;

			btn.OnClick += (ButtonAdvanced) =>
			{
				Boot.Purchaser.BuyProduct(inappId, () =>
                {
                });
			};
		}
    }
}
