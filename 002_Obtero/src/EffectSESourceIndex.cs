/// <summary>
/// Three slot values, 0 to 2, for effect sound sources; the default is Index1.
/// </summary>
public enum EffectSESourceIndex
{
    Index1,
    Index2,
    Index3
}
