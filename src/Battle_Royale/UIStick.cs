/*
 * On-screen joystick that appears where a drag begins and moves its knob with the pointer, clamped
 * to the contour radius. It reports a 2D input whose length is 0 to 1. Update republishes the
 * input and raises StickChanged every frame, including while idle. Ending a drag or a network
 * disconnect hides the stick and zeroes the input.
 */
namespace Battle_Royale
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class UIStick : BaseUI, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
    {
        public EventHandler StickChanged;
        [SerializeField] private Image contour;
        [SerializeField] private Image circle;
        private RectTransform rectTransform;
        private float radius;
        private Vector3 start;
        private Vector3 pos;
        private Vector3 vec;
        private Vector3 dir;
        private float len;
        private float val;
        private Vector3 tar;
        private Vector3 set;
        private Vector2 drag;
        private Vector2 input;

        public Vector2 Input => input;
        public float Val => val;

        protected override void OnSpawn()
        {
            rectTransform = transform as RectTransform;
            contour.gameObject.SetActive(false);
            circle.gameObject.SetActive(false);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            contour.gameObject.SetActive(true);
            circle.gameObject.SetActive(true);
            start = Utils.GetDragWorldPos(rectTransform, eventData);
            contour.transform.position = start;
            circle.transform.position = start;
            // The radius is read from the contour's width on every drag start, so a resized
            // contour takes effect on the next touch.
            radius = (contour.transform as RectTransform).rect.width / 2;
            drag = Vector2.zero;
            input = drag;
        }

        public void OnDrag(PointerEventData eventData)
        {
            pos = Utils.GetDragWorldPos(rectTransform, eventData);
            vec = pos - start;
            dir = vec.normalized;
            len = vec.magnitude;
            // Example: radius 100 and the pointer 150 units right give val 1, input (1, 0) and the
            // knob held 100 units right; at 50 units the input is (0.5, 0).
            val = Mathf.Clamp01(len / radius);
            tar = dir * val;
            set = start + tar * radius;
            drag = new Vector2(tar.x, tar.y);
            circle.transform.position = set;
            input = drag;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            contour.gameObject.SetActive(false);
            circle.gameObject.SetActive(false);
            drag = Vector2.zero;
            input = drag;
        }

        public void Update()
        {
            input = drag;
            StickChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            // Passing null works because OnEndDrag never reads its event data.
            OnEndDrag(null);
        }

        public void SetDependencies(NetGame netGame)
        {
            // After this, a disconnect releases the stick.
            Boot.NetGame.Disconnected += OnDisconnected;
        }
    }
}
