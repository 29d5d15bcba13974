/*
 * Confirmation popup with a main and a sub button, each of which can trigger either a plain
 * callback or a coroutine. Each SetPopup overload wires both buttons to Act, fills in the texts,
 * places the sub body below the main body, stores the callbacks and shows the popup with a forward
 * animation. A click goes through Act, which hides the popup once and then runs the matching
 * callback. When the reverse animation ends, DeActive deactivates the object and reports its z
 * index to UI_PopupMgr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI2_TwoButtonPopupView : MonoUI, IF_UIZIndex {
	[SerializeField] protected UILabel m_mainBodyLabel;
	[SerializeField] protected UILabel m_subBodyLabel;
	[SerializeField] protected UILabel m_labelMainBtn;
	[SerializeField] protected UILabel m_labelSubBtn;
	
	[SerializeField] protected GameObject m_mainBtn;
	[SerializeField] protected GameObject m_subBtn;
	[SerializeField] protected UILabel m_labelmainBtn;
	[SerializeField] protected UILabel m_labelsubBtn;
    protected UILabel m_okLabel;
    
    protected System.Action m_mainCallback;
    protected System.Action m_subCallback;

    protected System.Collections.IEnumerator m_ieMainCallback;
    protected System.Collections.IEnumerator m_ieSubCallback;
	
	
    private int m_zIndex;
    private bool _isActive;
    /// <summary>
    /// Each index step moves the popup 20 units along negative z; for example, index 3 gives z =
    /// -60. SetPopup writes m_zIndex directly, so it does not move the popup.
    /// </summary>
    int IF_UIZIndex.ZIndex { get { return m_zIndex; } set {
            m_zIndex = value;
            transform.localPosition = new Vector3(0, 0, m_zIndex * -20);
        } }
        
    public void SetPopup(int zIndex, string mainBodyText, string subText, string okText, string cancleText)
    {
        Init();
        m_zIndex = zIndex;
        m_mainBodyLabel.text = mainBodyText;
		Transform tr = m_mainBodyLabel.gameObject.transform;
		// The sub body starts below the main label by the label's scaled height plus a gap of 2.
		// For example, a y scale of 20 and a relative height of 3 put it 62 units lower. The other
		// two overloads use a gap of 10.
		m_subBodyLabel.transform.localPosition = tr.localPosition - (new Vector3(0.0f, 1.0f, 0.0f)) * (tr.localScale.y * m_mainBodyLabel.relativeSize.y + 2);
        m_subBodyLabel.text = subText;
        m_labelmainBtn.text = okText;
        m_labelsubBtn.text = cancleText;
        
        // Clearing all four callbacks keeps a callback from an earlier use of this popup from
        // firing on the next click.
        m_mainCallback = null;
        m_subCallback = null;
        m_ieMainCallback = null;
        m_ieSubCallback = null;
		
        Show();
    }
    
    public void SetPopup(int zIndex, string mainBodyText, string subText, string okText, string cancleText, System.Action mainCallback, System.Action subCallback)
    {
        Init();
        m_zIndex = zIndex;
        m_mainBodyLabel.text = mainBodyText;
		Transform tr = m_mainBodyLabel.gameObject.transform;
		m_subBodyLabel.transform.localPosition = tr.localPosition - (new Vector3(0.0f, 1.0f, 0.0f)) * (tr.localScale.y * m_mainBodyLabel.relativeSize.y + 10);
        m_subBodyLabel.text = subText;
        m_labelmainBtn.text = okText;
        m_labelsubBtn.text = cancleText;
        
		m_mainCallback = mainCallback;
		m_subCallback = subCallback;
		
		m_ieMainCallback = null;
        m_ieSubCallback = null;
		
        Show();
    }
    
    public void SetPopup(int zIndex, string mainBodyText, string subText, string okText, string cancleText,
		System.Collections.IEnumerator mainCallback, System.Collections.IEnumerator subCallback)
    {
        Init();
        m_zIndex = zIndex;
        m_mainBodyLabel.text = mainBodyText;
		Transform tr = m_mainBodyLabel.gameObject.transform;
		m_subBodyLabel.transform.localPosition = tr.localPosition - (new Vector3(0.0f, 1.0f, 0.0f)) * (tr.localScale.y * m_mainBodyLabel.relativeSize.y + 10);
        m_subBodyLabel.text = subText;
        m_labelmainBtn.text = okText;
        m_labelsubBtn.text = cancleText;
        
        m_mainCallback = null;
        m_subCallback = null;
        
        m_ieMainCallback = mainCallback;
        m_ieSubCallback = subCallback;
		
        Show();
    }    
	
	/// <summary>
	/// 몸체 텍스트 사이즈 --> 폰트가 앨리어스라 멀티플러 함수로 크기 조정시 오류발생
	/// </summary>
	private void SetTextSize()
	{		
	}
	
	/// <summary>
	/// 텍스트 사이즈 계산 AI
	/// </summary>
	private Vector3 GetTextSize(string main, string sub)
	{
		// Example: a main text of 8 or more characters, or a sub text of 4 or more, gives the
		// smaller size of 30. A main text of 5 characters with a sub text of 2 gives 40.
		if(main.Length >= 8 || sub.Length >= 4)
			return new Vector3(30f, 30f, 1f);
		
		return new Vector3(40f, 40f, 1f);
	}
	
    public void Show()
    {
		SetTextSize();
		_isActive = true;
		gameObject.SetActive(true);
        ActiveAnimation.Play(gameObject.animation, AnimationOrTween.Direction.Forward);		
    }
    
    public void Hide()
    {
		_isActive = false;
        ActiveAnimation.Play(gameObject.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }
	
	
    private void DeActive(ActiveAnimation anim)
    {
        gameObject.gameObject.SetActive(false);
        UI_PopupMgr.DestroyedPopup(m_zIndex);
    }
	
	
	protected virtual void Act(GameObject g)
	{
		// The flag is cleared before the callback runs, so a second click or Back during the hide
		// animation does nothing.
		if (!_isActive) return;
		_isActive = false;
		Hide();
		if (g == m_mainBtn) Act_OK();
		else if (g == m_subBtn) Act_Cancle();
	}
	
    private void Act_OK()
    {
        // A plain callback wins when both are set. Coroutines run on GameMgr.Instance because this
        // popup's object is deactivated when its hide animation ends, which would stop any
        // coroutine the popup itself owned.
        if (m_mainCallback != null) m_mainCallback();
        else if (m_ieMainCallback != null) GameMgr.Instance.StartCoroutine(m_ieMainCallback);
		
		
    }
    
    private void Act_Cancle()
    {
        if (m_subCallback != null) m_subCallback();
        else if (m_ieSubCallback != null) GameMgr.Instance.StartCoroutine(m_ieSubCallback);
		
    }
    
    public void Init()
    {
		// Assigning onClick replaces any earlier handler, so calling Init from every SetPopup does
		// not stack handlers.
		UIEventListener.Get(m_mainBtn).onClick = Act;
		UIEventListener.Get(m_subBtn).onClick = Act;
    }
    
    public override void Back()
    {
		Act(m_subBtn);
    }

}
