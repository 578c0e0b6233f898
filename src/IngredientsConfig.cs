/*
 * Ingredient asset made from the asset menu; cups dedupe by Prefab identity, and orders group and
 * compare entries by Type and reference.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/IngredientsConfig")]
public class IngredientsConfig : ScriptableObject
{
    [field: SerializeField] public Sprite Icon { get; private set; }
    [field: SerializeField] public GameObject Prefab { get; private set; }
    [field: SerializeField] public IngredientType Type { get; private set; }
    [field: SerializeField] public SubIngredientType SubingredientType { get; private set; }
}
