/*
 * Holds the enchant result effect's parts: a success object and a failure object, each with its
 * own progress bar, exposed through read-write properties for other code to drive.
 */
using UnityEngine;

public class UI2_ItemEnhanceEffectView : MonoBehaviour {


    [SerializeField]
    GameObject m_objectSuccess;

    public GameObject ObjectSuccess
    {
        get { return m_objectSuccess; }
        set { m_objectSuccess = value; }
    }

    [SerializeField]
    GameObject m_objectFail;

    public GameObject ObjectFail
    {
        get { return m_objectFail; }
        set { m_objectFail = value; }
    }

    [SerializeField]
    UI2_ProgressBar m_successProgressBar;

    public UI2_ProgressBar SuccessProgressBar
    {
        get { return m_successProgressBar; }
        set { m_successProgressBar = value; }
    }

    [SerializeField]
    UI2_ProgressBar m_failProgressBar;
    public UI2_ProgressBar FailProgressBar
    {
        get { return m_failProgressBar; }
        set { m_failProgressBar = value; }
    }
}
