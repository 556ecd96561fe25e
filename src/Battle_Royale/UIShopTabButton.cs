/*
 * Tab button that switches between selected and unselected artwork and forwards clicks of its
 * ButtonAdvanced to its own OnClick event. A real click forwards the event and then marks this tab
 * selected. Unselecting is left to callers through SetSelected(false).
 */
namespace Battle_Royale
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// RequireComponent guarantees the ButtonAdvanced that Start fetches with GetComponent.
    /// </summary>
    [RequireComponent(typeof(ButtonAdvanced))]
    public class UIShopTabButton : BaseUI
    { 
        private ButtonAdvanced button;
        [SerializeField] Vector3 iconScaleDefault = new Vector3(1, 1, 1);
        [SerializeField] Vector3 textScaleDefault = new Vector3(1, 1, 1);
        [SerializeField] Vector3 iconPositonDefault = new Vector3(0, 0, 0);
        [SerializeField] Vector3 iconScaleSelected = new Vector3(1.3f, 1.3f, 1.3f);
        /// <summary>
        /// Label scale used when selected; it pairs with textScaleDefault.
        /// </summary>
        [SerializeField] Vector3 testScaleSelected = new Vector3(1.1f, 1.1f, 1.1f);
        [SerializeField] Vector3 iconPositonSelected = new Vector3(0, 0, 0);
        [SerializeField] private Image selected;
        [SerializeField] protected Image nonSelected;
        [SerializeField] private RectTransform iconTransform;
        [SerializeField] private RectTransform textTransform;
        [SerializeField] protected Image icon;
        public event ButtonHandler OnClick;

        /// <summary>
        /// Raises OnClick with a null button and, unlike a real click, leaves the selection state
        /// unchanged.
        /// </summary>
        public void TriggerOnClickBase()
        {
            OnClick?.Invoke(null);
        }

        protected virtual void Start()
        {
            button = GetComponent<ButtonAdvanced>();
            // Subscribers run before this tab switches to its selected look.
            button.OnClick += (ButtonAdvanced button) =>
            {
                OnClick?.Invoke(button);
                SetSelected(true);
            };
        }

        /// <summary>
        /// Swaps the selected and non-selected images and applies the matching icon position and
        /// scale and label scale. The icon and label transforms are optional.
        /// </summary>
        public virtual void SetSelected(bool isSelected)
        {
            // selected and nonSelected are used without null checks, so both must be assigned.
            selected.gameObject.SetActive(isSelected);
            nonSelected.gameObject.SetActive(!isSelected);
            if (isSelected)
            {
                if (iconTransform != null) iconTransform.localPosition = iconPositonSelected;
                if (iconTransform != null) iconTransform.localScale = iconScaleSelected;
                if (textTransform != null) textTransform.localScale = testScaleSelected;
            }
            else
            {
                if (iconTransform != null) iconTransform.localPosition = iconPositonDefault;
                if (iconTransform != null) iconTransform.localScale = iconScaleDefault;
                if (textTransform != null) textTransform.localScale = textScaleDefault;
            }
        }
    }
}
