using UnityEngine;

/// <summary>
/// Plays a sound on impact when the body's vertical speed, up or down, is above the threshold.
/// </summary>
public class PlaySoundOnCollision : MonoBehaviour
{
    [SerializeField] private SoundId _soundId;
    [SerializeField] private Rigidbody2D _rigidbody;
    [SerializeField] private float _thresholdVelocityY = 1f;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (Mathf.Abs(_rigidbody.linearVelocity.y) > _thresholdVelocityY)
        {
            SingletonMonobehaviour<SoundManager>.Instance.PlaySound(_soundId, false);
        }
    }
}
