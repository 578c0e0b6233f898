using UnityEngine;

/// <summary>
/// A MonoBehaviour reachable through the static Instance once it has woken.
/// </summary>
public abstract class SingletonMonobehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
