/*
 * Keeps isVisible in step with whether any camera renders this object, using Unity's visibility
 * callbacks.
 */
using UnityEngine;

public class IlluminatorMeshRenderer : MonoBehaviour
{
    public Renderer renderer;
    public bool isVisible;

    private void OnBecameVisible()
    {
        isVisible = true;
    }

    private void OnBecameInvisible()
    {
        isVisible = false;
    }
}
