/*
 * Masks whole-word occurrences of a filter word with asterisks, or reports whether such an
 * occurrence exists. SetNotNormalCharacterIndexes must run first to record separator positions in
 * the target. SetFilterStrIndexes then records where the filter word matches.
 * TargetStrToFilteredStr and IsAbleTargetStr combine the two lists: a match at index i counts only
 * when both i-1 and i plus the word length are separator positions. Both index lists are instance
 * state that is reused across calls, and each is cleared by its own setter.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// 굳뒤蕨댕묏，눗왯잚謹틉뺍댕慤隔똥桂자돨잚謹踏炬묏野
/// </summary>
public class FilteredStr
{
    // 콱犢굶꼬록檎橙렀鍋굳뒤角륜눔전굶꼬鑒삼암돨맡桂伎
    private List<int> notNormalCharacterIndexes = new List<int>();
    // 輕念角륜눔궐뇌몹객화숑뒈昑影굳왯돨뒤눗굳뒤伎窟렸녔목駕
    private List<int> filterStrIndexes = new List<int>();


    /// <summary>
    /// 땍屢噶貫櫓꼬록檎隣峎돨曇檎橙折멕宮밑돨盧땡눗왯
    /// </summary>
    /// <param name="targetStr">륜눔눗왯</param>
    public void SetNotNormalCharacterIndexes(string targetStr)
    {
        // Clearing first lets one instance be reused for a new target string.
        notNormalCharacterIndexes.Clear();
        // 숑뒈꼬鑒삼혼없율굳鍋桂膽貫櫓鑒삼돨맡桂伎-1
        AddFirstNotNormalCharacterIndexes();
        // 꼬록角륜눔눗왯櫓念畇눗왯꼇鑒삼鍋盧땡돨맡桂伎
        AddFindNotNormalCharacterIndexes(targetStr);
        // 숑뒈꼬鑒삼혼없율굳鍋桂膽窟狼鑒삼돨맡桂伎륜눔뒤눗눗왯낀똑+1
        AddLastNotNormalCharacterIndexes(targetStr);
    }
    /// <summary>
    /// 숑뒈꼬鑒삼혼없율굳鍋桂膽貫櫓鑒삼돨맡桂伎-1
    /// </summary>
    private void AddFirstNotNormalCharacterIndexes()
    {
        // -1 stands for the position before the first character, so a match at index 0 passes the
        // i-1 check.
        notNormalCharacterIndexes.Add(-1);
    }
    /// <summary>
    /// 꼬록角륜눔눗왯櫓念畇눗왯꼇鑒삼鍋盧땡돨맡桂伎
    /// </summary>
    /// <param name="targetStr">굳뒤목駕</param>
    private void AddFindNotNormalCharacterIndexes(string targetStr)
    {
        // The class matches any non-word character, digit, underscore or whitespace. Letters of
        // any script are word characters and so are never separators. Example: in "a bad,b" the
        // separators are 1 and 5.
        string regexStr = @"[\W \d_ \s]";
        Regex regex = new Regex(regexStr);

        MatchCollection matches = regex.Matches(targetStr);
        foreach (Match match in matches)
        {
            notNormalCharacterIndexes.Add(match.Index);
        }
    }
    /// <summary>
    /// 숑뒈꼬鑒삼혼없율굳鍋桂膽窟狼鑒삼돨맡桂伎륜눔뒤눗눗왯낀똑+1
    /// </summary>
    private void AddLastNotNormalCharacterIndexes(string targetStr)
    {

        // The length stands for the position just after the last character. For "a bad" (length
        // 5), a "bad" match at 2 ends at 5, which this entry makes a separator.
        notNormalCharacterIndexes.Add(targetStr.Length);
    }


    /// <summary>
    /// 교뻐膽촉뒤눗멕촉뒤눗櫓憩唐눗왯
    /// </summary>
    /// <param name="filterStr">빈角륜눔法정돨뒤눗</param>
    public void SetFilterStrIndexes(string targetStr, string filterStr)
    {
        filterStrIndexes.Clear();

        // Backslash is escaped first so the backslashes added by the later replacements are not
        // doubled again. After all replacements the filter word is matched literally rather than
        // as a pattern.
        filterStr = filterStr.Replace(@"\", @"\\");
        filterStr = filterStr.Replace(@".", @"\.");
        filterStr = filterStr.Replace(@"+", @"\+");
        filterStr = filterStr.Replace(@"*", @"\*");
        filterStr = filterStr.Replace(@"?", @"\?");
        filterStr = filterStr.Replace(@"^", @"\^");
        filterStr = filterStr.Replace(@"$", @"\$");
        filterStr = filterStr.Replace(@"[", @"\[");
        filterStr = filterStr.Replace(@"]", @"\]");
        filterStr = filterStr.Replace(@"(", @"\(");
        filterStr = filterStr.Replace(@")", @"\)");
        filterStr = filterStr.Replace(@"{", @"\{");
        filterStr = filterStr.Replace(@"}", @"\}");
        filterStr = filterStr.Replace(@"|", @"\|");

        #region 뒤俚륜눔
        // Case is ignored, so "BAD" in the target matches the filter word "bad". Matches returned
        // by Matches do not overlap.
        Regex regex = new Regex(filterStr, RegexOptions.IgnoreCase);
        MatchCollection matches = regex.Matches(targetStr);
        foreach (Match match in matches)
        {
            filterStrIndexes.Add(match.Index);
        }
        #endregion
    }


    /// <summary>
    /// 俚륜목駕瘻뻣볶굶멕槻댔
    /// (뒈홍서壇=궐檎橙鑒삼+궐檎橙뒤눗*빈角륜눔법정돨뒤눗)
    /// </summary>
    /// <param name="targetStr">륜눔목駕</param>
    /// <returns>槻댔榴檄목駕</returns>
    public string TargetStrToFilteredStr(string targetStr, string filterStr)
    {
        char[] newTargetStrChars = targetStr.ToCharArray();
        // 궐檎橙鑒삼
        for (int i = 0; i < newTargetStrChars.Length; i++)
        {
            // 궐檎橙뒤눗,궐檎橙鑒삼
            if (IsFilterStrIndexes(i))
            {
                // Whole-word test: the character before the match and the one just after it must
                // both be separators. Example: target "a bad b" with filter "bad" has a match at
                // 2; 1 and 5 are separators, so indexes 2 to 4 become '*' and the result is "a ***
                // b". In "abad" the match at 1 fails because index 0 is a letter.
                if (IsNotNormalCharacterIndexes(i - 1))
                {
                    if (IsNotNormalCharacterIndexes(i + filterStr.Length))
                    {
                        // 빈角륜눔法정돨뒤눗
                        for (int j = 0; j < filterStr.Length; j++)
                        {
                            // Masking keeps the string length, so separator indexes taken from the
                            // original string still line up for later filter words.
                            newTargetStrChars[i + j] = '*';
                        }

                    }
                }
            }
        }
        return new string(newTargetStrChars);
    }
    /// <summary>
    /// 角뤠륜눔훨蛟俚륜관휭槻댔
    /// (뒈홍서壇=궐檎橙鑒삼+궐檎橙뒤눗*빈角륜눔법정돨뒤눗)
    /// </summary>
    /// <param name="targetStr">륜눔목駕</param>
    /// <returns>역：false,륜눔목駕槻댔낀；true,륜눔법궐，櫓콱땍屢俚륜관휭槻댔</returns>
    public bool IsAbleTargetStr(string targetStr, string filterStr)
    {
        // Applies the same whole-word test as TargetStrToFilteredStr, but the copied array is used
        // only for its length.
        char[] newTargetStrChars = targetStr.ToCharArray();
        // 궐檎橙鑒삼
        for (int i = 0; i < newTargetStrChars.Length; i++)
        {
            // 궐檎橙뒤눗,궐檎橙鑒삼
            if (IsFilterStrIndexes(i))
            {
                if (IsNotNormalCharacterIndexes(i - 1))
                {
                    if (IsNotNormalCharacterIndexes(i + filterStr.Length))
                    {
                        // The first whole-word match ends the scan with false; true means no
                        // occurrence passed the test.
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 털뙤角뤠槻貫櫓鑒삼
    /// </summary>
    /// <param name="index">눗왯櫓맡桂伎</param>
    /// <returns></returns>
    private bool IsNotNormalCharacterIndexes(int index)
    {
        // Linear scan, so each check costs one pass over the recorded separators.
        for (int i = 0; i < notNormalCharacterIndexes.Count; i++)
        {
            if (notNormalCharacterIndexes[i] == index)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 털뙤角뤠槻겼굶멕돨뒤눗櫓꼬鑒삼
    /// </summary>
    /// <param name="index">눗왯櫓맡桂伎</param>
    /// <returns></returns>
    private bool IsFilterStrIndexes(int index)
    {
        for (int i = 0; i < filterStrIndexes.Count; i++)
        {
            if (filterStrIndexes[i] == index)
            {
                return true;
            }
        }
        return false;
    }




}
