/// <summary>
/// Identifiers for music, sound effects and outcome sounds; None is zero.
/// </summary>
public enum SoundId
{
    None,
    MenuMusic,
    GameMusic,
    Background,
    Click,
    Boiling,
    BubblePop,
    Drop,
    Pulling,
    Pouring,
    Liquid1,
    Liquid2,
    Liquid3,
    Success,
    Loss
}
