/*
 * Shows an effect that hides itself one second after StartNoteDraw, except type 14, which stays
 * until something else disables it. OnEnable resets the type to 0, so SetNoteType must come after
 * enabling and before StartNoteDraw for the type-specific scale to apply. Type 23 is scaled to
 * 1.6, and type 11 is scaled to 1.4 and moved to a fixed point.
 */
using UnityEngine;


public class CsRunNoteparticle : MonoBehaviour
{
    private CsNoteManager Cs_NoteMgr;
    private float m_fStartTime;
    private bool m_nOnStart;
    private int mNoteType;

    public CsRunNoteparticle()
    {
    }


    private void Start()
    {

    }



    private void OnEnable()
    {
        m_nOnStart = false;
        mNoteType = 0;
    }



    private void LateUpdate()
    {
        if (!m_nOnStart)
            return;

        if (mNoteType == 14)
        {
            return;
        }

        // The one-second lifetime is measured from the time stamped in StartNoteDraw.
        if (Time.time - m_fStartTime >= 1)
            gameObject.SetActive(false);
    }



    private void StartNoteDraw(Vector3 pos)
    {
        m_nOnStart = true;
        transform.localPosition = pos;
        m_fStartTime = Time.time;

        if (mNoteType == 23)
        {
            transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
        }
        else if (mNoteType == 11)
        {
            transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            transform.localPosition = new Vector3(0f, 200f, 0f);
        }
    }

    private void SetNoteType(int nNote)
    {
        mNoteType = nNote;
    }
}
