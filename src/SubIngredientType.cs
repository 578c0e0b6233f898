/// <summary>
/// Four variants per ingredient category, in category order, with None first as zero.
/// </summary>
public enum SubIngredientType
{
    None,
    MainFiller1,
    MainFiller2,
    MainFiller3,
    MainFiller4,
    Bubble1,
    Bubble2,
    Bubble3,
    Bubble4,
    Syrups1,
    Syrups2,
    Syrups3,
    Syrups4,
    Decor1,
    Decor2,
    Decor3,
    Decor4
}
