// The sub codes of the clamp table (ClampData): each names a value that the game keeps between a minimum and a maximum.
public enum eCLAMPCODE
{
}
