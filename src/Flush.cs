/*
 * Blinks an Image by fading its alpha up, waiting, then fading it down, half a second per step,
 * for as long as the component stays enabled. OnEnable starts the loop and OnDisable stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flush : MonoBehaviour 
{
    [SerializeField] private Image _image;

    private Coroutine _flushCoroutine;

    private void OnEnable()
    {
        _flushCoroutine = StartCoroutine(DoFlush());
    }

    private void OnDisable()
    {
        if (_flushCoroutine != null)
            StopCoroutine(_flushCoroutine);
    }

    private IEnumerator DoFlush()
    {
        // A single wait object is reused on every pass. It lasts as long as each fade, so each
        // fade ends before the next one starts.
        WaitForSeconds duration = new WaitForSeconds(0.5f);
        while (true)
        {
            // The true argument makes the fade ignore the time scale. The scaled WaitForSeconds
            // still pauses the loop when the time scale is zero.
            _image.CrossFadeAlpha(1,0.5f,true);

            yield return duration;

            _image.CrossFadeAlpha(0, 0.5f, true);

            yield return duration;

        }
    }
}
