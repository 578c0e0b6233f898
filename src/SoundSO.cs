/*
 * Sound asset from the asset menu that maps an id to a clip and a volume from 0 to 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Sound")]
public class SoundSO : ScriptableObject
{
    [field: SerializeField] public SoundId SoundId { get; private set; }
    [field: SerializeField] public AudioClip Clip { get; private set; }
    [field: SerializeField, Range(0f, 1f)] public float Volume { get; private set; } = 1f;
}
