/*
 * Drag state shared by draggable objects; overrides of StartDrag and EndDrag call the base so that
 * IsBeingDragged, read by SmoothRotate, tracks the drag.
 */
using UnityEngine;

public abstract class DraggableBase : MonoBehaviour, IDraggable
{
    [SerializeField] protected bool _isDraggable = true;
    [SerializeField] protected Rigidbody2D _rigidbody2D;
    protected bool _isBeingDragged = false;

    public bool IsDraggable => _isDraggable;
    public bool IsBeingDragged => _isBeingDragged;
    public Rigidbody2D Rigidbody2D => _rigidbody2D;

    public virtual void StartDrag() => _isBeingDragged = true;
    public virtual void EndDrag() => _isBeingDragged = false;
}
