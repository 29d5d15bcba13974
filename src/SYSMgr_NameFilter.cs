/*
 * Lazily creates one shared filter on the first GetInstance call and loads the name word lists
 * into it.
 */
using UnityEngine;

/// <summary>
/// 츰俚窟넋繫법땍屢
/// </summary>
public class SYSMgr_NameFilter : SYSMgr_Filter
{
    private static SYSMgr_NameFilter instance = null;
    public static SYSMgr_NameFilter GetInstance()
    {
        if (instance == null)
        {
            instance = new SYSMgr_NameFilter();
            instance.Init("NameFilter/NameFilter_");
        }
        return instance;
    }

}
