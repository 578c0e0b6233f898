using UnityEngine;

/// <summary>
/// Keeps a target at a fixed offset from this object, measured once in Start; moving the target
/// elsewhere is overwritten next frame.
/// </summary>
public class MoveWithOffset : MonoBehaviour
{
    // Target transform you want to move and follow this object
    [SerializeField] private Transform targetObject;

    // Offsets for movement
    private Vector3 positionOffset = Vector3.zero;

    /// <summary>
    /// With no target assigned the offset stays zero and LateUpdate does nothing.
    /// </summary>
    private void Start()
    {
        // Set the initial position offset
        if (targetObject == null)
        {
            Debug.LogError("No target object assigned!");
            return;
        }
        
        // Calculate the initial offset between the target and this object
        positionOffset = targetObject.position - transform.position;
    }

    /// <summary>
    /// LateUpdate runs after all Update calls, so the target follows this object's final position
    /// for the frame.
    /// </summary>
    private void LateUpdate()
    {
        // Ensure a target object is assigned
        if (targetObject == null)
            return;

        // Update the target's position based on the current position of this object plus the initial offset
        targetObject.position = transform.position + positionOffset;
    }
}
