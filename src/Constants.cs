/// <summary>
/// String constants naming the draggable and liquid tags.
/// </summary>
public static class Constants
{
    public const string DRAGGABLE_TAG = "Draggable";
    public const string LIQUID_TAG = "Liquid";
}
