using UnityEngine;
using System.Collections.Generic;

// The game's texts: the text table (TextData) of the chosen language, loaded with the data, read by sub code.
public class SYSMgr_Localize
{
    public enum eLanguage
    {
        CH = 0,
        DE,
        EN,
        ES,
        FR,
        JA,
        KO,
        PT,
        RU,
        CHI2,
    }

    public enum eIDXText
    {
        POPUP_ERROR = 1,
        POPUP_ERROR_DESC = 2,
    }

    // The main code of the text table's rows.
    public const int TEXT_MAINCODE = 250;

    static SYSMgr_Localize instance;
    static List<UI2_LocalizeLabel> m_labels = new List<UI2_LocalizeLabel>();

    public eLanguage languageType = eLanguage.KO;

    public static SYSMgr_Localize Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SYSMgr_Localize();
            }
            return instance;
        }
    }

    public static bool IsLoadComplete
    {
        get { return GameMgr.Instance != null && GameMgr.Instance.Database != null && GameMgr.Instance.Database.IsLoad; }
    }

    // Code 0 is no text (a label or popup title that has none), as the loader finds no row for code 0.
    public static string GetText(int code)
    {
        if (!IsLoadComplete || code == 0)
        {
            return string.Empty;
        }
        TextData data = GameMgr.Instance.Database.FindData<TextData>(Myutility.ConvertCodeToInt(TEXT_MAINCODE, code));
        if (data == null)
        {
            return string.Empty;
        }
        return data.GetAttribute(TextData.eStr.Text1);
    }

    public static string TextFormat(int code, object[] args)
    {
        return string.Format(GetText(code), args);
    }

    public static void AddLocalizeLabel(UI2_LocalizeLabel label)
    {
        if (!m_labels.Contains(label))
        {
            m_labels.Add(label);
        }
    }

    public static void RemoveLocalizeLabel(UI2_LocalizeLabel label)
    {
        m_labels.Remove(label);
    }
}
