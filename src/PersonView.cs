/*
 * Moves a person sprite between three scene markers: each move snaps to its start marker and
 * slides to the next one over one second.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PersonView : MonoBehaviour
{
    public Transform _leftPosition;
    public Transform _stopPosition;
    public Transform _rightPosition;
    private SpriteRenderer _spriteRenderer;

    private void Start()
    {
        // SetPersonSprite needs this to have run, since the renderer is only fetched here.
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void MoveLeftToStop()
    {
        transform.position = _leftPosition.position;
        StartCoroutine(MoveSprite(_stopPosition.position));
    }

    public void MoveStopToRight()
    {
        transform.position = _stopPosition.position;
        StartCoroutine(MoveSprite(_rightPosition.position));
    }

    private IEnumerator MoveSprite(Vector3 targetPosition)
    {
        float duration = 1f;
        Vector3 startPosition = transform.position;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            // At 60 frames per second the slide takes about 60 steps, and t stays under 1 inside
            // the loop.
            transform.position = Vector3.Lerp(startPosition, targetPosition, elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Snaps exactly onto the target, which the last lerp step can fall short of.
        transform.position = targetPosition;
    }

    public void SetPersonSprite(Sprite sprite)
    {
        _spriteRenderer.sprite = sprite;
    }
}
