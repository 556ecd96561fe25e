/*
 * Fills one offer entry with its sprite, a localized name and an amount label, hiding the name
 * when it is null or empty and hiding the amount unless it is above one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.Offers
{
    public class OfferItem : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Text _name;
        [SerializeField] private Text _amount;

        public void Setup(Sprite img, string name, int amount) 
        {
            _image.sprite = img;
            if (!string.IsNullOrEmpty(name))
            {
                // The name is used as a key for the localization lookup.
                _name.text = global::Battle_Royale.Boot.Localization.Get(name);
            }
            else
            {
                _name.gameObject.SetActive(false);
            }
            // An amount of 1, 0 or a negative value hides the label.
            if (amount > 1)
            {
                _amount.text = amount.ToString();
            }
            else
            {
                _amount.gameObject.SetActive(false);
            }
        }
    }
}
