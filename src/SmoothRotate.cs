/*
 * Rotates this object to a fixed angle while the right mouse button is held and back to its start
 * rotation on release, easing along a curve after a short delay. When a draggable is assigned,
 * both directions only react while that object is being dragged.
 */
using UnityEngine;

public class SmoothRotate : MonoBehaviour
{
    [Header("Rotation Settings")]
    [SerializeField] private Vector3 targetRotationEuler = new Vector3(0, 0, 50);
    [SerializeField] private float rotationSpeed = 100f;
    [SerializeField] private float rotationDelay = 0.1f;
    [SerializeField] private bool instantReturn = false;

    [Header("Smoothing Settings")]
    [SerializeField] private AnimationCurve rotationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [Header("Attached Settings")]
    [SerializeField] private DraggableBase _draggableObject;

    private Quaternion startRotation;
    private Quaternion targetRotation;
    private Coroutine rotationCoroutine;

    private void Start()
    {
        startRotation = transform.rotation;
        // The target is an absolute rotation, not one added to the start rotation.
        targetRotation = Quaternion.Euler(targetRotationEuler);
    }

    private void Update()
    {
        if (_draggableObject != null)
        {
            if (Input.GetMouseButtonDown(1) && _draggableObject.IsBeingDragged) StartRotation(targetRotation);
            else if (Input.GetMouseButtonUp(1) && _draggableObject.IsBeingDragged) StartRotation(startRotation);
        }
        else
        {
            if (Input.GetMouseButtonDown(1)) StartRotation(targetRotation);
            else if (Input.GetMouseButtonUp(1)) StartRotation(startRotation);
        }
    }

    private void StartRotation(Quaternion target)
    {
        // Stopping the running turn keeps two coroutines from fighting over the rotation.
        if (rotationCoroutine != null)
        {
            StopCoroutine(rotationCoroutine);
        }
        
        if (instantReturn && target == startRotation)
        {
            transform.rotation = startRotation;
            return;
        }

        rotationCoroutine = StartCoroutine(RotateToTarget(target));
    }

    private System.Collections.IEnumerator RotateToTarget(Quaternion target)
    {
        if (rotationDelay > 0)
        {
            yield return new WaitForSeconds(rotationDelay);
        }

        float elapsedTime = 0f;

        Quaternion initialRotation = transform.rotation;
        // Duration scales with the angle left: 50 degrees at 100 per second takes 0.5 s, and a
        // zero angle skips the loop.
        float totalDuration = Quaternion.Angle(initialRotation, target) / rotationSpeed;

        while (elapsedTime < totalDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / totalDuration;

            transform.rotation = Quaternion.Lerp(initialRotation, target, rotationCurve.Evaluate(t));

            yield return null;
        }

        // The last frame can push t past 1, so the final rotation is set directly.
        transform.rotation = target;
    }
}
