/*
 * Turns pointer drags into a rotation input that speeds up while the drag keeps moving and slows
 * down after it stops. OnPointerDown starts one coroutine, which sends the drag direction scaled
 * by angularSpeed to OnRotatorActive each frame. It ends once the pointer is up and the speed has
 * reached zero. Three input fields let the sensitivity and acceleration values be changed at
 * runtime.
 */
using Battle_Royale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIHangarRotator : BaseUI, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Vector3 prevPosition;

    [SerializeField] private float rotationSense;
    [SerializeField] private float rotationDelay;

    private bool rotatorActive = false;
    private Coroutine rotatorCoroutine;
    private float angularSpeed;
    [SerializeField] private float plusAngularSpeed;
    [SerializeField] private float minusAngularSpeed;

    Vector2 direction;
    Vector2 prevDirection;

    public event System.Action<Vector2> OnRotatorActive;

    [SerializeField] public InputField testSense;
    [SerializeField] public InputField testPlusAngularSpeed;
    [SerializeField] public InputField testMinusAngularSpeed;

    protected override void OnSpawn()
    {
        base.OnSpawn();

        // A failed parse leaves the out value at 0, so text that is not a number sets the value to
        // zero.
        testSense.onValueChanged.AddListener(value =>
        {
            float sense;
            float.TryParse(value, out sense);

            rotationSense = sense;
        });
        testPlusAngularSpeed.onValueChanged.AddListener(value =>
        {
            float speed;
            float.TryParse(value, out speed);

            plusAngularSpeed = speed;
        });
        testMinusAngularSpeed.onValueChanged.AddListener(value =>
        {
            float speed;
            float.TryParse(value, out speed);

            minusAngularSpeed = speed;
        });
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only the latest drag delta is kept. It is not cleared on release, so the direction stays
        // the same afterward and the speed decays.
        direction = new Vector2(eventData.delta.x * rotationSense, eventData.delta.y * rotationSense);
    }

    private System.Collections.IEnumerator RotatorEventCoroutine()
    {
        // While no listener is attached, the loop only waits a frame, and angularSpeed does not
        // change.
        while (rotatorActive || angularSpeed > 0)
        {
            if(OnRotatorActive == null)
            {
                yield return null;
                continue;
            }

            OnRotatorActive(direction * angularSpeed);

            // An unchanged direction counts as no new drag. Example with plus 0.25 and minus 0.1:
            // four changing frames raise the speed from 0 to 1, and ten unchanged frames bring it
            // back to 0.
            if (prevDirection == direction)
            {
                if (angularSpeed > 0)
                {
                    angularSpeed -= minusAngularSpeed;
                }
                if(angularSpeed < 0)
                {
                    angularSpeed = 0;
                }
            }
            else
            {
                if(angularSpeed < 1)
                {
                    angularSpeed += plusAngularSpeed;
                }
                if(angularSpeed > 1)
                {
                    angularSpeed = 1;
                }
            }

            prevDirection = direction;
            yield return null;
        }

        // Clearing the handle lets the next pointer press start a fresh coroutine.
        rotatorCoroutine = null;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        rotatorActive = true;

        // A press during the slowdown reuses the running coroutine instead of starting a second
        // one.
        if (rotatorCoroutine == null)
        {
            rotatorCoroutine = StartCoroutine(RotatorEventCoroutine());
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        rotatorActive = false;
    }
}
