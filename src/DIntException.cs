// A guarded value (DInt) found altered: the game catches it around DInt arithmetic and answers with the hacking alert.
public class DIntException : System.Exception
{
    public DIntException(string message) : base(message)
    {
    }
}
