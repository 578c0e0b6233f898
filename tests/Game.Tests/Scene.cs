/*
 * Shared base for the test classes. Its constructor resets the engine, and its factories assemble
 * draggables, configs and sounds with their serialized fields set by name. Its input helpers
 * change the button state, move the cursor and then run one frame. Every test drives the one
 * static Engine and Input, so the assembly attribute turns off parallel test runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds objects as a scene would hold them and drives the mouse through the engine stand-in.
/// </summary>
public abstract class Scene
{
    /// <summary>
    /// The Hand's mask is 1 &lt;&lt; 8, so only objects on this layer can be picked.
    /// </summary>
    public const int DragLayer = 8;

    /// <summary>
    /// Null until AddHand runs; Press, MoveMouse and ReleaseAt need it.
    /// </summary>
    protected Camera Camera;

    protected Scene() => Engine.Reset();

    protected void AddHand()
    {
        // Tagged MainCamera and placed 10 units back, so it views the z = 0 plane where the
        // objects sit.
        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera = cameraObject.AddComponent<Camera>();
        Engine.Set(new GameObject("Hand").AddComponent<Hand>(), "_dragLayerMask", (LayerMask)(1 << DragLayer));
    }

    /// <summary>
    /// Each draggable gets a collider so a pick can hit it, and its own Rigidbody2D set in the
    /// field.
    /// </summary>
    protected static T Draggable<T>(Vector3 position, string tag = Constants.DRAGGABLE_TAG) where T : DraggableBase, new()
    {
        var gameObject = new GameObject(typeof(T).Name) { tag = tag, layer = DragLayer };
        gameObject.transform.position = position;
        gameObject.AddComponent<BoxCollider2D>();
        T draggable = gameObject.AddComponent<T>();
        Engine.Set(draggable, "_rigidbody2D", gameObject.AddComponent<Rigidbody2D>());
        return draggable;
    }

    protected static IngredientsConfig Config(IngredientType type, GameObject prefab = null)
    {
        var config = ScriptableObject.CreateInstance<IngredientsConfig>();
        Engine.Set(config, "Type", type);
        Engine.Set(config, "Prefab", prefab ?? new GameObject("Prefab"));
        // Each config gets a new Sprite, so icon checks can tell configs apart.
        Engine.Set(config, "Icon", new Sprite());
        return config;
    }

    protected static SoundManager Sounds(params SoundSO[] sounds)
    {
        SoundManager soundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
        Engine.Set(soundManager, "_sounds", new List<SoundSO>(sounds));
        // Unlike the bootstrap test, these managers are initialized here.
        soundManager.Initialize();
        return soundManager;
    }

    protected static SoundSO Sound(SoundId id, float volume = 1f)
    {
        var sound = ScriptableObject.CreateInstance<SoundSO>();
        Engine.Set(sound, "SoundId", id);
        Engine.Set(sound, "Clip", new AudioClip());
        Engine.Set(sound, "Volume", volume);
        return sound;
    }

    protected static List<AudioSource> Playing(SoundManager soundManager) =>
        Children<AudioSource>(soundManager).FindAll(x => x.isPlaying);

    protected static GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    protected void Press(Vector3 world, int button = 0)
    {
        // The button changes before the move, so the frame that the move runs sees the press at
        // the new point.
        Input.Press(button);
        MoveMouse(world);
    }

    protected void MoveMouse(Vector3 world)
    {
        Input.MoveMouse(Camera.WorldToScreenPoint(world));
        Engine.Frame();
    }

    /// <summary>
    /// Moves the cursor and lets go within one frame, which flicks what is held.
    /// </summary>
    protected void ReleaseAt(Vector3 world, int button = 0)
    {
        Input.Release(button);
        MoveMouse(world);
    }

    /// <summary>
    /// Vectors within 0.001 of each other count as equal.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.001f, $"expected {expected}, got {actual}");

    /// <summary>
    /// Takes the component of type T from each direct child in index order.
    /// </summary>
    protected static List<T> Children<T>(Component parent) where T : Component
    {
        var children = new List<T>();
        for (int i = 0; i < parent.transform.childCount; i++)
            children.Add(parent.transform.GetChild(i).GetComponent<T>());
        return children;
    }
}
