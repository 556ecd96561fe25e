/*
 * Animates a four-part crosshair as a short pulse: the top, bottom, left and right parts move
 * outward along the curve, then back, and finally their saved positions are restored exactly. It
 * also tints the parts red or white and swaps between the normal and laser reticle objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReticleScale : MonoBehaviour, IReticleScale
{
    [SerializeField]
    private Image elementTop;

    [SerializeField]
    private Image elementBottom;

    [SerializeField]
    private Image elementLeft;

    [SerializeField]
    private Image elementRight;

    [SerializeField]
    private float speed = 0.2f;

    [SerializeField]
    private float scaleCoeff = 1f;

    [SerializeField]
    private GameObject reticle;

    [SerializeField]
    private GameObject laserReticle;

    [SerializeField]
    private AnimationCurve _curve;

    /// <summary>
    /// True while the pulse coroutine runs, so Scale calls during a pulse are ignored instead of
    /// starting overlapping pulses.
    /// </summary>
    private bool _active;

    private bool currentColor;

    public void Scale()
    {
        if (!_active)
        {
            StartCoroutine(ChangeScale());
        }
    }

    private IEnumerator ChangeScale()
    {
        _active = true;

        float time = Time.time;
        float dt = 0f;

        Vector3 topPos = elementTop.transform.localPosition;
        Vector3 bottomPos = elementBottom.transform.localPosition;
        Vector3 rightPos = elementRight.transform.localPosition;
        Vector3 leftPos = elementLeft.transform.localPosition;

        // Each phase lasts speed seconds, with dt as elapsed time over speed; e.g. 0.1 s into a
        // 0.2 s phase gives 0.5. Each frame adds the curve value × scaleCoeff to the positions, so
        // the offsets build up over the frames of the phase rather than being set directly.
        while (dt < 1f)
        {
            dt = (Time.time - time) / speed;
            float val = _curve.Evaluate(dt) * scaleCoeff;
            
            elementTop.transform.localPosition += new Vector3(0, val, 0);
            elementBottom.transform.localPosition += new Vector3(0, -val, 0);
            elementRight.transform.localPosition += new Vector3(val, 0, 0);
            elementLeft.transform.localPosition += new Vector3(-val, 0, 0);

            yield return null;
        }

        time = Time.time;
        dt = 0f;

        while (dt < 1f)
        {
            dt = (Time.time - time) / speed;
            float val = _curve.Evaluate(dt) * scaleCoeff;

            elementTop.transform.localPosition += new Vector3(0, -val, 0);
            elementBottom.transform.localPosition += new Vector3(0, val, 0);
            elementRight.transform.localPosition += new Vector3(-val, 0, 0);
            elementLeft.transform.localPosition += new Vector3(val, 0, 0);

            yield return null;
        }

        // Restoring the saved positions removes any difference between the outward and inward
        // travel, since the two phases can span different numbers of frames.
        elementTop.transform.localPosition = topPos;
        elementBottom.transform.localPosition = bottomPos;
        elementRight.transform.localPosition = rightPos;
        elementLeft.transform.localPosition = leftPos;

        _active = false;
    }

    internal void SetColor(bool isRed)
    {
        // Colors are reassigned only when the requested tint differs from the last one.
        // currentColor starts false, which maps to white here, so a first call with false changes
        // nothing.
        if (currentColor != isRed)
        {
            var color = isRed ? Color.red : Color.white;
            currentColor = isRed;

            elementTop.color = color;
            elementBottom.color = color;
            elementLeft.color = color;
            elementRight.color = color;
        }
    }

    /// <summary>
    /// The normal and laser reticles are never shown together; the flag picks exactly one.
    /// </summary>
    public void SetLaser(bool val)
    {
        reticle.SetActive(!val);
        laserReticle.SetActive(val);
    }
}
