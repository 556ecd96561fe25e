using UnityEngine;

public class InfinityRotation : MonoBehaviour
{
    [SerializeField] private float _speedX;
    [SerializeField] private float _speedY;
    [SerializeField] private float _speedZ;

    // Update is called once per frame
    void Update () {
        // Only _speedY is read, and it spins the object around its local Z axis.
        transform.Rotate(0, 0, _speedY * Time.deltaTime);
    }
}
