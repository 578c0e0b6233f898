using System.Collections.Generic;

/// <summary>
/// The ingredients of one order, in the order they were added.
/// </summary>
public class Order
{
    private List<IngredientData> _ingredients = new();

    public IReadOnlyList<IngredientData> Ingredients => _ingredients;

    public void AddIngredient(IngredientData ingredient) => _ingredients.Add(ingredient);

    public List<IngredientData> GetIngredientsByType(IngredientType type) =>
        _ingredients.FindAll(x => x.Config.Type == type);
}
