/*
 * Keeps a label's text in sync with localization. While enabled and once loading has completed, it
 * registers itself with SYSMgr_Localize and sets its text from the code id.
 */
using UnityEngine;


[RequireComponent(typeof(UILabel))]
public class UI2_LocalizeLabel : MonoBehaviour {
    [SerializeField]
    private int                     code;

    private UILabel                 m_label;

    public int Code {
        get { return code; }
        // Setting the code does not refresh the text; call SetLocalize afterwards.
        set { code = value; }
    }

    #region basic
    public void OnEnable() {
        if (!SYSMgr_Localize.IsLoadComplete) {
            return;
        }

        SYSMgr_Localize.AddLocalizeLabel(this);
        SetLocalize();
    }
    private void OnDisable() {
        if (!SYSMgr_Localize.IsLoadComplete) {
            return;
        }

        SYSMgr_Localize.RemoveLocalizeLabel(this);
    }
    #endregion

    public void SetLocalize() {
        if (m_label == null) {
            // Cached lazily, so SetLocalize works even when it is called before OnEnable.
            m_label = this.gameObject.GetComponent<UILabel>();
        }

        if (!SYSMgr_Localize.IsLoadComplete) {
            return;
        }

        m_label.text = SYSMgr_Localize.GetText(code);
    }
}
