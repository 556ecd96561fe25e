/*
 * Shows damage numbers over the HUD. It converts a world position into a canvas-centred anchored
 * position through the main camera's viewport. It then spawns a pooled UIDamageNumber in the
 * container and colors it by damage type.
 */
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class UIDamageNumbers : BaseObj
    {
        [SerializeField] private Transform _container;
        [SerializeField] private RectTransform canvasRectTransform;
        [SerializeField] private Color simpleColor;
        [SerializeField] private Color armorColor;
        [SerializeField] private Color headshotColor;

        public void ShowDamage(Vector3 worldPosition, int damage, DamageNumberType type)
        {
            var viewport = Boot.CamMain.Cam.WorldToViewportPoint(worldPosition);
            // Viewport coordinates run from 0 to 1 starting at the bottom-left, and subtracting
            // half the canvas size re-centres them. For example, on a 1920-wide canvas a viewport
            // x of 0.75 gives 1440 - 960 = 480.
            var anchoredPosition = new Vector2(((viewport.x * canvasRectTransform.sizeDelta.x) - (canvasRectTransform.sizeDelta.x * 0.5f)),
                                        ((viewport.y * canvasRectTransform.sizeDelta.y) - (canvasRectTransform.sizeDelta.y * 0.5f)));
            var view = Boot.Spawn<UIDamageNumber>(_container);
            view.Show(anchoredPosition, damage, GetColorByType(type));
        }

        private Color GetColorByType(DamageNumberType type)
        {
            switch(type)
            {
                case DamageNumberType.Simple:
                    return simpleColor;
                case DamageNumberType.Armor:
                    return armorColor;
                case DamageNumberType.Headshot:
                    return headshotColor;
                // Unknown and unlisted types are logged and get the default color, which is
                // transparent black.
                case DamageNumberType.Unknown:
                    Debug.LogError("Unknown color");
                    return new Color();
                default:
                    Debug.LogError("Unknown color");
                    return new Color();
            }
        }
    }
}
