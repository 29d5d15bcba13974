// A user's platform (GF) sign-in id, as the game server maps it from an account id; empty when the user has none.
public class GfIDData
{
    public int accID;
    public string gfID;
}
