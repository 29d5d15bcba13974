/// <summary>
/// Racing effect kinds numbered implicitly, from SPEEDUP at 0 to RANDOM at 3.
/// </summary>
public enum eRacingEffectObject
{
    SPEEDUP,
    SPEEDDOWN,
    DISODER,
    RANDOM,
}
