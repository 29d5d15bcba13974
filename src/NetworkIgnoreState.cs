// IGNORE: a lost connection is not reported to the player (the game sets it around scenes that reconnect themselves).
public enum NetworkIgnoreState
{
    NONE,
    IGNORE,
}
