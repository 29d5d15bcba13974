/*
 * Value types that split prices into parts and compute a total, plus a language entry that pairs a
 * code with its display title.
 */
using UnityEngine;

public struct FishSellPriceResult
{
    public int _fishPrice;
    public int _event;
    public int _vip;
    public int _luck;
    public int _guildSKill;
    public int _skill_1;
    public int _marbleSkill;

    public int _totalPrice
    {
        get
        {
            // A plain sum of every part; for example, price 100, event 20, vip 10 and the rest
            // zero give 130.
            return _fishPrice + _event + _vip + _luck + _guildSKill + _skill_1 + _marbleSkill;
        }
    }
}


public struct EnchantPriceResult
{
    public int _originPrice;
    public int _disCountPrice;

    public int _totalPrice
    {
        get
        {
            // The discounted price never drops below the minimum enchant cost; for example, 500
            // minus 600 returns that floor instead of -100.
            return Mathf.Max(_originPrice - _disCountPrice, Define.SYS_ENCHANTNORMAL_MINMONEY);
        }
    }
}

public struct ItemSellPriceResult
{
    public int _originPrice;
    public int _skill;

    public int _totalPrice
    {
        get
        {
            // The original price plus the skill bonus, with no floor or cap.
            return _originPrice + _skill;
        }
    }
}

public struct LanguageData
{
    public SYSMgr_Localize.eLanguage code;
    public string title;

    public LanguageData(SYSMgr_Localize.eLanguage code)
    {
        this.code = code;
        // The title is the enum member's name as text, not a localized label.
        this.title = code.ToString();
    }
}
