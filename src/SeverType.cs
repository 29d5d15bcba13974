// The game's four servers; the login server's address is a setting (NetworkManager), the others come in the login answer.
public enum SeverType
{
    LOGIN,
    GAME,
    CHAT,
    BATTLE,
}
