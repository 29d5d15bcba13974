// Stand-in for the Google Play Games plugin's manager, written from the game's callers (the network wait window):
// there is no Play Games service here, so it never is connecting.
public class GooglePlayGamesManager
{
    public static bool isConnecting;
}
