/// <summary>
/// Order entry wrapping one ingredient config, compared by its Config reference.
/// </summary>
public class IngredientData
{
    public IngredientsConfig Config;
}
