/*
 * Static helpers that format log text into one shared StringBuilder and clear it at the start of
 * each call. The ErrorLog overloads send the built text to Unity's error log.
 */
using UnityEngine;
using System.Text;

public static class DebugMsg
{
    /// <summary>
    /// A reused buffer; setting Length to 0 empties it before each new message.
    /// </summary>
    static StringBuilder sb = new StringBuilder();
    public static void Log(GameObject obj)
    {
        sb.Length = 0;
        sb.AppendFormat("Log: {0}", obj.ToString());
    }

    public static void LogStart()
    {
        sb.Length = 0;
        sb.AppendFormat("start---------------------------------------------------");
    }

    public static void LogEnd()
    {
        sb.Length = 0;
        sb.AppendFormat("end-----------------------------------------------------");
    }

    public static void Log(int obj)
    {
        sb.Length = 0;
        sb.AppendFormat("Log: {0}", obj.ToString());
    }

    public static void Log(float obj)
    {
        sb.Length = 0;
        sb.AppendFormat("Log: {0}", obj.ToString());
    }

    public static void ErrorLog (int caseIndex)
    {
        sb.Length = 0;
        // Indices other than 0 and 1 leave the buffer empty, so an empty error line is logged.
        switch (caseIndex)
        {
            case 0:
                sb.AppendFormat("Error : Index Range");
                break;
            case 1:
                sb.AppendFormat("Error : case");
                break;
        }

        UnityEngine.Debug.LogError(sb.ToString());
    }

    public static void ErrorLog(string str)
    {
        sb.Length = 0;
        sb.Append(str);
        UnityEngine.Debug.LogError(sb.ToString());
    }
}
