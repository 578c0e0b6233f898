/*
 * Collects what enters the cup's trigger. Draggable ingredients are made undraggable, and liquids
 * have their body type switched. Both have their config recorded once per prefab, and their object
 * is kept so that ClearAll can destroy them and reset the ingredient list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CupContents : MonoBehaviour
{
    public List<IngredientsConfig> Ingredients => _ingredients;

    private List<IngredientsConfig> _ingredients = new();
    private List<GameObject> _gameObjects = new();

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Colliders carrying a PouringSystem are skipped before any tag check.
        if (collision.GetComponent<PouringSystem>() != null)
            return;

        if (collision.CompareTag(Constants.DRAGGABLE_TAG))
        {
            IngredientDraggable ingredient = collision.GetComponent<IngredientDraggable>();
            if (ingredient != null)
            {
                // An ingredient without a config is neither recorded nor locked.
                if (ingredient.Config == null)
                {
                    return;
                }

                // Locking stops Hand from grabbing the piece again, since TryGrabItem and
                // SetObject both check IsDraggable.
                ingredient.SetDraggable(false);

                // Duplicates are detected by prefab; every piece is tracked for ClearAll.
                if (_ingredients.Find(x => x.Prefab.GetInstanceID() == ingredient.Config.Prefab.GetInstanceID()) == null)
                {
                    _ingredients.Add(ingredient.Config);
                }

                _gameObjects.Add(ingredient.gameObject);
            }
        }

        if (collision.CompareTag(Constants.LIQUID_TAG))
        {
            Liquid liquid = collision.GetComponent<Liquid>();
            if (liquid != null)
            {
                liquid.EnableRigidbody(false);

                if (_ingredients.Find(x => x.Prefab.GetInstanceID() == liquid.Config.Prefab.GetInstanceID()) == null)
                {
                    _ingredients.Add(liquid.Config);
                }

                _gameObjects.Add(liquid.gameObject);
            }
        }
    }

    public void ClearAll()
    {
        if (_gameObjects.Count == 0)
        {
            return;
        }

        foreach (var obj in _gameObjects)
        {
            Destroy(obj.gameObject);
        }

        // Both lists are emptied together, so Ingredients never names configs whose objects are
        // gone.
        _gameObjects.Clear();
        _ingredients.Clear();
    }
}
