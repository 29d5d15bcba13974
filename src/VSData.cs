// One side of a VS game: who plays it and the score that the rule counts.
public class VSData
{
    public int AccID;
    public string Nickname = string.Empty;
    public int WinPoint;
    public int Score;

    public void Clear()
    {
        AccID = 0;
        Nickname = string.Empty;
        WinPoint = 0;
        Score = 0;
    }
}
