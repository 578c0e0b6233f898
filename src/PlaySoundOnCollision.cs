using UnityEngine;

/// <summary>
/// Plays a sound on impact when the body's vertical velocity is above the threshold.
/// </summary>
public class PlaySoundOnCollision : MonoBehaviour
{
    [SerializeField] private SoundId _soundId;
    [SerializeField] private Rigidbody2D _rigidbody;
    [SerializeField] private float _thresholdVelocityY = 1f;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (_rigidbody.linearVelocity.y > _thresholdVelocityY)
        {
            SingletonMonobehaviour<SoundManager>.Instance.PlaySound(_soundId, false);
        }
    }
}
