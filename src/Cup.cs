/*
 * Draggable cup that turns kinematic while held and dynamic when let go, then notifies its release
 * subscribers; its CupContents collects whatever lands inside.
 */
using UnityEngine;

public class Cup : DraggableBase
{
    [SerializeField] private CupContents _contents;

    private event System.Action _onRelease;

    public CupContents Contents => _contents;

    public void EnablePhysics()
    {
        _rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
    }

    public void DisablePhysics()
    {
        _rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
    }

    public override void StartDrag()
    {
        base.StartDrag();

        DisablePhysics();
    }

    public override void EndDrag()
    {
        base.EndDrag();

        EnablePhysics();

        // Raised after physics is back on, so listeners see a dynamic body.
        _onRelease?.Invoke();
    }

    public void SubscribeOnRelease(System.Action action) => _onRelease += action;

    public void UnsubscribeOnRelease(System.Action action) => _onRelease -= action;
}
