/// <summary>
/// Contract for objects told when a drag starts and ends.
/// </summary>
public interface IDraggable
{
    void StartDrag();
    void EndDrag();
}
