/// <summary>
/// Ingredient categories, with None as the zero default value.
/// </summary>
public enum IngredientType
{
    None,
    MainFiller,
    Bubble,
    Syrups,
    Decor
}
