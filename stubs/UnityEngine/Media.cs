// Stand-in for the Unity engine: sprites and audio, with no renderer and no sound device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets a flag in this stub, and isPlaying stays true until Stop, unlike Unity,
        /// where it turns false when a clip that does not loop has ended.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Pool
{
    public class ObjectPool<T> where T : class
    {
        private readonly Stack<T> _idle = new();
        private readonly Func<T> _create;
        private readonly Action<T> _onGet, _onRelease, _onDestroy;
        private readonly int _maxSize;

        /// <summary>
        /// collectionCheck is ignored here, whereas Unity's pool throws when an item already in the
        /// pool is released again.
        /// </summary>
        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null,
            Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            _create = createFunc;
            _onGet = actionOnGet;
            _onRelease = actionOnRelease;
            _onDestroy = actionOnDestroy;
            _maxSize = maxSize;
        }

        public T Get()
        {
            T item = _idle.Count > 0 ? _idle.Pop() : _create();
            _onGet?.Invoke(item);
            return item;
        }

        /// <summary>
        /// Keeps the item for reuse, or destroys it when maxSize items are already idle.
        /// </summary>
        public void Release(T item)
        {
            _onRelease?.Invoke(item);
            if (_idle.Count < _maxSize) _idle.Push(item);
            else _onDestroy?.Invoke(item);
        }

        public void Clear()
        {
            while (_idle.Count > 0) _onDestroy?.Invoke(_idle.Pop());
        }
    }
}
