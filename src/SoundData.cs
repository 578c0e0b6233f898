/// <summary>
/// Plain holder for a single SoundSO reference in a public field.
/// </summary>
public class SoundData
{
    public SoundSO soundSO;
}
