/*
 * Shows a combo count label at a given position, plays its animation, and hides the label once the
 * animation stops. OnEnable resets the armed flag, caches scene references and resolves the label
 * and animation children. StartNoteDraw writes the text, restarts the animation and arms mOnStart,
 * and LateUpdate then deactivates the object when playback ends.
 */
using UnityEngine;
using NoteConstant;

public class CsLabelCombo : MonoBehaviour {

    private const float ENDTIME = 1.0f;
    public bool mOnStart = false;

    public Animation mAni;

    private GameObject mFish;
    private CsNoteManager Cs_NoteMgr;
    private Camera mCamera;
    private Camera mCameraUI;
    private int mNoteType;
    private int mCount;

    public UILabel mLabel;
    private float duringTime = 0.0f;

    void Start()
    {
    }

    protected virtual void OnEnable()
    {
        mOnStart = false;

        mFish = FishingSceneController.Instance.fish;
        mCamera = FishingSceneController.Instance.cameras[0];
        mCameraUI = FishingSceneController.Instance.cameras[1];

        Cs_NoteMgr = FishingSceneController.Instance.Cs_NoteMgr;

        SetGameObject();
    }

    public virtual void SetGameObject()
    {
        // Children are looked up only when no reference was assigned in the Inspector, so
        // serialized references take precedence.
        if(mLabel == null)
        {
            mLabel = Myutility.FindChildrenByPath<UILabel>(gameObject, "Judge/Label");
        }

        if(mAni == null)
        {
            mAni = Myutility.FindChildrenByPath<Animation>(gameObject, string.Empty);
        }

    }

    public virtual void LateUpdate()
    {

        // Without this guard, a freshly enabled label whose animation is not playing yet would
        // hide itself before StartNoteDraw runs.
        if (mOnStart == false) return;

        if(mAni.isPlaying == false)
        {
            transform.gameObject.SetActive(false);
        }
    }

    public virtual void StartNoteDraw(Vector3 pos)
    {
        transform.localPosition = pos;

        // Shows the stored mCount, not an argument; for example, mCount 12 renders as COMBO, a run
        // of spaces, then 12.
        SetDamege(mCount);

        mAni.Stop();
        mAni.Play();

        duringTime = 0.0f;

        mOnStart = true;
    }

    private void SetNoteType(int nType) { mNoteType = nType; }
    private void SetCount(int nDmg) { mCount = nDmg; }


    public virtual void SetDamege(int nDmg)
    {
        mLabel.text = string.Format("COMBO          {0}", nDmg.ToString());
    }
}
