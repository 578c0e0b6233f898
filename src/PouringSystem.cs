using UnityEngine;

/// <summary>
/// Marks an object that pours; the cup ignores objects that carry one.
/// </summary>
public class PouringSystem : MonoBehaviour
{
}
