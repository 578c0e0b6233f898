/*
 * Liquid piece holding its ingredient config, which CupContents records, and switching its body
 * type through EnableRigidbody.
 */
using UnityEngine;

public class Liquid : MonoBehaviour
{
    [SerializeField] private IngredientsConfig _config;
    [SerializeField] private Rigidbody2D _rigidbody2D;

    public IngredientsConfig Config => _config;

    private void Start()
    {
        // Start replaces the serialized body with this object's own Rigidbody2D.
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    public void Initialize(IngredientsConfig config) => _config = config;

    public void EnableRigidbody(bool active)
    {
        if (active)
        {
            _rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        }
        else
        {
            _rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
