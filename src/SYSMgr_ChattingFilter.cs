/*
 * Lazily creates one shared filter on the first GetInstance call and loads the chat word lists
 * into it.
 */
using UnityEngine;

/// <summary>
/// 葵諳틉뺍繫법땍屢
/// </summary>
public class SYSMgr_ChattingFilter : SYSMgr_Filter
{
    private static SYSMgr_ChattingFilter instance = null;
    public static SYSMgr_ChattingFilter GetInstance()
    {
        if (instance == null)
        {
            instance = new SYSMgr_ChattingFilter();
            instance.Init("ChattingFilter/ChattingFilter_");
        }
        return instance;
    }

}
