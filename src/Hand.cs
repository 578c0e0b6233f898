/*
 * Turns left-mouse input into dragging and throwing. A press raycasts at the cursor for a
 * draggable item, holding moves it every frame and every physics step, and release ends the drag
 * and throws it with the cursor's last measured velocity. Only one item is held at a time, and
 * HasItem and _isDragging carry that state between Update, FixedUpdate and the release path.
 */
using UnityEngine;

public class Hand : SingletonMonobehaviour<Hand>
{
    [Header("Dragging Settings")]
    [SerializeField] private LayerMask _dragLayerMask;
    [SerializeField] private float _grabDistance = 10f;

    [Header("Throw Settings")]
    [SerializeField] private float _maxThrowSpeed = 5f;
    [SerializeField] private float _throwMultiplier = 0.2f;
    [SerializeField] private ForceMode2D _throwMode = ForceMode2D.Impulse;

    [Header("Camera Settings")]
    [SerializeField] private float _zOffset = 100f;

    private Camera _mainCamera;

    private bool _isDragging = false;
    private Vector3 _lastMousePosition = Vector3.zero;
    private Vector3 _mouseVelocity = Vector3.zero;
    private Vector3 _offset;
    private DraggableBase _currentItem;

    public bool HasItem => _currentItem != null;

    private void Start()
    {
        _mainCamera = Camera.main;
    }

    private void Update()
    {
        Vector3 mouseWorldPosition = GetMouseWorldPosition();

        if (Input.GetMouseButtonDown(0))
        {
            TryGrabItem(mouseWorldPosition);
        }

        if (Input.GetMouseButton(0) && _isDragging)
        {
            MoveObjectToCursor(mouseWorldPosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            ReleaseItem();
        }
    }

    private void FixedUpdate()
    {
        if (_isDragging)
        {
            Vector3 mousePosition = GetMouseWorldPosition();

            // Velocity per physics step: moving 0.1 units in a 0.02 s step gives 5 units per
            // second.
            _mouseVelocity = (mousePosition - _lastMousePosition) / Time.fixedDeltaTime;
            _lastMousePosition = mousePosition;

            _currentItem.Rigidbody2D.MovePosition(mousePosition + _offset);
        }
    }

    public void SetObject(DraggableBase item)
    {
        if (item == null || !item.IsDraggable)
        {
            return;
        }

        _currentItem = item;
        _currentItem.StartDrag();

        _isDragging = true;

        // Reset here so the first velocity sample doesn't jump from an old position, and a release
        // before any sample doesn't throw with the last drag's velocity.
        _lastMousePosition = GetMouseWorldPosition();
        _mouseVelocity = Vector3.zero;

        // The offset keeps the grab point under the cursor: an item at (2,1) grabbed at (1,1)
        // stays one unit to the right of the cursor.
        _offset = _currentItem.transform.position - _lastMousePosition;
    }

    private void TryGrabItem(Vector3 mouseWorldPosition)
    {
        if (HasItem) return;

        // A zero direction makes the cast a point test, so only colliders under the cursor and on
        // the layer mask are hit.
        var hit = Physics2D.Raycast(mouseWorldPosition, Vector2.zero, _grabDistance, _dragLayerMask);

        if (hit.collider == null)
        {
            return;
        }

        if (hit.collider.CompareTag(Constants.DRAGGABLE_TAG))
        {
            DraggableBase draggable = hit.collider.GetComponent<DraggableBase>();

            if (draggable == null || !draggable.IsDraggable)
            {
                return;
            }

            SetObject(draggable);
        }
    }

    private void MoveObjectToCursor(Vector3 mouseWorldPosition)
    {
        if (!HasItem)
            return;

        _currentItem.transform.position = mouseWorldPosition + _offset;
    }

    private void ReleaseItem()
    {
        if (!HasItem) return;

        _isDragging = false;

        // EndDrag runs before the throw so the body is dynamic again, because forces do not move a
        // kinematic or static body.
        _currentItem?.EndDrag();

        ThrowObject();

        _currentItem = null;
    }

    private void ThrowObject()
    {
        if (_currentItem?.Rigidbody2D == null)
            return;

        // With the defaults, 5 units per second times 0.2 gives an impulse of 1, and anything over
        // 5 is cut to 5.
        Vector3 clampedVelocity = Vector3.ClampMagnitude(_mouseVelocity * _throwMultiplier, _maxThrowSpeed);

        Vector3 mouseWorldPosition = GetMouseWorldPosition();
        _currentItem.Rigidbody2D.AddForceAtPosition(clampedVelocity, mouseWorldPosition, _throwMode);
    }

    private Vector3 GetMouseWorldPosition()
    {
        Vector3 mousePosition = Input.mousePosition;
        // The z value sets how far in front of the camera the returned world point lies.
        mousePosition.z = _zOffset;

        return _mainCamera.ScreenToWorldPoint(mousePosition);
    }
}
