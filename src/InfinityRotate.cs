/*
 * Spins the object at the set degrees per second about each axis. Scaling by deltaTime keeps the
 * speed the same at any frame rate.
 */
using UnityEngine;

public class InfinityRotate : MonoBehaviour
{
    [SerializeField] private float _speedX;
    [SerializeField] private float _speedY;
    [SerializeField] private float _speedZ;
    
    private void Update ()
    {
        transform.Rotate(_speedX * Time.deltaTime, _speedY * Time.deltaTime, _speedZ * Time.deltaTime);
    }
}
