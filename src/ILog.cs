using System.Text;

// A source of log lines that CsRunLog shows: the lines so far and their count.
public interface ILog
{
    int LogCount { get; }
    StringBuilder LogStringBuilder { get; }
}
