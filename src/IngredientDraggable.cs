/*
 * Ingredient piece that can be dragged and carries its config; it is static while held and dynamic
 * once released.
 */
using UnityEngine;

public class IngredientDraggable : DraggableBase
{
    [SerializeField] private IngredientsConfig _config;

    public IngredientsConfig Config => _config;

    public void Initialize(IngredientsConfig config)
    {
        // Main filler configs are ignored, so the serialized config stays in place.
        if (config.Type == IngredientType.MainFiller)
            return;

        _config = config;
    }

    public void ActivatePhysics(bool active)
    {
        if (active)
        {
            _rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            _rigidbody2D.bodyType = RigidbodyType2D.Static;
        }
    }

    public void SetDraggable(bool condition)
    {
        // CupContents sets this to false once the piece lands in a cup.
        _isDraggable = condition;
    }

    public override void StartDrag()
    {
        base.StartDrag();
        ActivatePhysics(false);
    }

    public override void EndDrag()
    {
        base.EndDrag();
        ActivatePhysics(true);
    }
}
