/*
 * Plays sounds by id using pooled AudioSource children. PlaySound looks up the SoundSO, takes or
 * reuses a source keyed by the asset's instance id, and plays it; StopSound and StopAllSounds stop
 * those sources and return them to the pool. Initialize must run before any of these, since it
 * creates the pool and the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Pool;

public class SoundManager : SingletonMonobehaviour<SoundManager>
{
    [SerializeField] private List<SoundSO> _sounds = new();

    private ObjectPool<AudioSource> _audioSourcePool;
    private Dictionary<int, AudioSource> _activeAudioSources;
    private float _globalVolume = 1f;

    public void Initialize()
    {
        _activeAudioSources = new Dictionary<int, AudioSource>();
        // At most ten idle sources are kept, and a source released while the pool is full is
        // destroyed through OnAudioSourceDestroy.
        _audioSourcePool = new ObjectPool<AudioSource>(CreateAudioSource, OnAudioSourceGet, OnAudioSourceRelease, OnAudioSourceDestroy, defaultCapacity: 10, maxSize: 10);
    }

    public void PlaySound(SoundId soundId, bool loop)
    {
        SoundSO soundSO = _sounds.Find(x => x.SoundId == soundId);
        if (soundSO == null)
        {
            Debug.LogWarning("No such sound setuped! ID: " + soundId.ToString());
            return;
        }

        // A sound played again restarts on its tracked source, so every source stays tracked and
        // goes back to the pool with StopSound or StopAllSounds.
        if (!_activeAudioSources.TryGetValue(soundSO.GetInstanceID(), out AudioSource audioSource))
            audioSource = _audioSourcePool.Get();
        audioSource.clip = soundSO.Clip;
        // Volume is asset volume times global volume: 0.8 at a global 0.5 plays at 0.4.
        audioSource.volume = soundSO.Volume * _globalVolume;
        audioSource.loop = loop;

        audioSource.Play();

        // Only adds when the sound was not tracked yet; a reused source is already under this key.
        _activeAudioSources.TryAdd(soundSO.GetInstanceID(), audioSource);
    }

    public void StopSound(SoundId soundId)
    {
        SoundSO soundSO = _sounds.Find(x => x.SoundId == soundId);
        if (soundSO == null)
        {
            Debug.LogWarning("No such sound setuped! ID: " + soundId.ToString());
            return;
        }

        if (!_activeAudioSources.ContainsKey(soundSO.GetInstanceID()))
            return;

        AudioSource audioSource = _activeAudioSources[soundSO.GetInstanceID()];
        audioSource.Stop();
        _audioSourcePool.Release(audioSource);
        _activeAudioSources.Remove(soundSO.GetInstanceID());
    }

    public void SetGlobalVolume(float newVolume)
    {
        // Takes effect on the next PlaySound; sources already playing keep their volume.
        _globalVolume = Mathf.Clamp(newVolume, 0, 1);
    }

    public void StopAllSounds()
    {
        foreach (AudioSource audioSource in _activeAudioSources.Values)
        {
            audioSource.Stop();
            _audioSourcePool.Release(audioSource);
        }

        _activeAudioSources.Clear();

        // Clearing the pool destroys the idle sources just released, so the next sounds create
        // fresh ones.
        _audioSourcePool.Clear();
    }

    private AudioSource CreateAudioSource()
    {
        GameObject audioSourceObject = new GameObject("AudioSource");
        // Parented under the manager so created sources share its lifetime.
        audioSourceObject.transform.SetParent(transform);
        AudioSource newAudioSource = audioSourceObject.AddComponent<AudioSource>();
        newAudioSource.playOnAwake = false;
        return newAudioSource;
    }

    private void OnAudioSourceGet(AudioSource audioSource)
    {
        audioSource.gameObject.SetActive(true);
    }

    private void OnAudioSourceRelease(AudioSource audioSource)
    {
        audioSource.gameObject.SetActive(false);
        audioSource.Stop();
    }

    private void OnAudioSourceDestroy(AudioSource audioSource)
    {
        Destroy(audioSource.gameObject);
    }
}
