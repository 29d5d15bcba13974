/*
 * Loads line-separated word lists from text resources for every language suffix into one shared
 * list, then checks or rewrites input strings against each entry through a per-call FilteredStr.
 * Init must run first; with an empty list, rewriting returns the input unchanged and checking
 * returns true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 굳뒤蕨係숭
/// </summary>
public class SYSMgr_Filter
{
    /// <summary>
    /// Each name before COUNT becomes a resource suffix through ToString, so the ten values select
    /// ten files; COUNT only bounds the loop.
    /// </summary>
    protected enum eLanguage : int
    {
        CH = 0,     // 櫓匡
        DE,         // 탠匡
        EN,         // 渠匡  
        ES,         // 嘉華櫓匡
        FR,         // 랜暠匡
        JA,         // 휑匡  
        KO,         // 쵱匡  
        PT,         // 팷脈企채 
        RU,         // 윈醵엥
        CHI2,       // 학匡
        COUNT,      // 길훙
    }
    /// <summary>
    /// Entries from all languages are concatenated, and duplicates are kept.
    /// </summary>
    private List<string> filterStrs = new List<string>();

    protected void Init(string path)
    {
        // Clearing makes a repeated Init replace the list instead of appending to it.
        filterStrs.Clear();
        for (int i = 0; i < (int)eLanguage.COUNT; ++i)
        {
            // For example, path "Filter" loads "Localize/FilterCH" through "Localize/FilterCHI2".
            TextAsset text = Resources.Load<TextAsset>("Localize/" + path + ((eLanguage)i).ToString());
            // Splitting on '\r' and '\n' separately, with empty entries removed, accepts both CRLF
            // and LF files and skips blank lines: "a\r\nb\n\n" gives "a" and "b".
            filterStrs.AddRange(text.text.Split("\r\n".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries));
        }
    }

    /// <summary>
    /// 俚륜목駕瘻뻣볶굶멕槻댔
    /// </summary>
    /// <param name="targetStr">륜눔목駕</param>
    /// <returns>槻댔榴檄목駕</returns>
    public string TargetStrToFilteredStr(string targetStr)
    {
        // A new FilteredStr is created per call, so no state carries over between calls.
        FilteredStr filteredStr = new FilteredStr();
        // 菱땡뺏뺌灌鑒맡桂
        filteredStr.SetNotNormalCharacterIndexes(targetStr);

        // 角륜눔總담굳뒤눗몹盧땡角뤠俚륜
        for (int i = 0; i < filterStrs.Count; i++)
        {
            // 혜땡빈触멕촉뒤눗혼떼삣낀
            filteredStr.SetFilterStrIndexes(targetStr, filterStrs[i]);
            // 俚륜榴檄롸竟
            targetStr = filteredStr.TargetStrToFilteredStr(targetStr, filterStrs[i]);
        }

        // Each entry works on the previous entry's output, so list order can affect the result.
        return targetStr;
    }

    /// <summary>
    /// 角뤠륜눔목駕角뤠콱땍屢俚륜관휭槻댔땡榴檄目駕(뒈홍서壇=궐檎橙鑒삼+궐檎橙뒤눗*빈角륜눔법정돨뒤눗)
    /// </summary>
    /// <param name="targetStr">륜눔목駕</param>
    /// <returns>榴檄목駕槻댔</returns>
    public bool IsAbleTargetStr(string targetStr)
    {
        FilteredStr filteredStr = new FilteredStr();
        // 菱땡뺏뺌灌鑒맡桂
        filteredStr.SetNotNormalCharacterIndexes(targetStr);

        // 角륜눔總담굳뒤눗몹盧땡角뤠俚륜
        for (int i = 0; i < filterStrs.Count; i++)
        {
            // 혜땡빈触멕촉뒤눗혼떼삣낀
            filteredStr.SetFilterStrIndexes(targetStr, filterStrs[i]);
            // 관휭槻댔
            if (filteredStr.IsAbleTargetStr(targetStr, filterStrs[i]) == false)
            {
                // Returns at the first entry that fails, without checking later entries.
                return false;
            }
        }

        return true;
    }
}
