/*
 * Controls the character-select screen over a 3D lounge that holds two characters, indexed 1 and
 * 2. Show builds both character models from inventory parts, picks the player's stored character
 * clamped to 1..2, aims the camera and sets up the buttons, then plays the open animation. Next
 * and previous step between the two indices. SetCharacterIndex swaps between the lock overlay and
 * the select controls, changes the yacht and resets the camera. Unlocking spends cash and syncs
 * with the server, and selecting commits the choice and switches to the main lounge. Set must
 * supply the lounge controller and yacht before Show, since both are used there.
 */
using UnityEngine;
using System.Collections;

public class UI2_CharacterSelectViewController : MonoUI2, UI2_Move
{
    #region Prefab Binding
    [SerializeField] private CharacterSelectLoungeController m_controller;
    YachtScript _yachtScript;
    [SerializeField] private UI2_CharacterSelectView m_view;
    #endregion

    private UI2_TopBackAddViewController m_topView;

    private bool m_isZoomIn;

    /// <summary>
    /// Once set, this is 1 or 2; camera slots use index - 1, while CharacterInfoList is indexed
    /// with the value directly.
    /// </summary>
    private int m_characterIndex;

    public override void Init()
    {
        ViewCode = UI2_ViewCode.CharacterSelectView;
        UIEventListener.Get(m_view.BtnBack).onClick = Act;
        UIEventListener.Get(m_view.BtnCreateCharacter).onClick = Act;
        UIEventListener.Get(m_view.BtnSelectCharacter).onClick = Act;
        UIEventListener.Get(m_view.BtnZoomIn).onClick = Act;
        UIEventListener.Get(m_view.BtnZoomOut).onClick = Act;
        UIEventListener.Get(m_view.BtnNext).onClick = Act;
        UIEventListener.Get(m_view.BtnPreviouse).onClick = Act;
        UIEventListener.Get(m_view.BtnLock).onClick = Act;

		// With no UI stack to go back to, the back button is hidden.
		if (!Uimgr.IsUIStack())
			Myutility.SafeActive(m_view.BtnBack, false);

        m_view.gameObject.SetActive(false);
    }

    public override bool ViewActiveSelf
    {
        get
        {
            return this.m_view.gameObject.activeSelf;
        }
    }

	public void Set(CharacterSelectLoungeController selectLounge, YachtScript _yacht)
	{
		m_controller = selectLounge;
		_yachtScript = _yacht;
	}

	public void Release()
	{
		m_controller = null;
		_yachtScript = null;
	}

    private void Act(GameObject g)
    {
        // Clicks are ignored until IEShow has finished building the screen and once Hide has
        // started.
        if (IsActiveAble == false)
            return;

        if (g == m_view.BtnBack)
        {
            Act_Back(g);
        }
        else if (g == m_view.BtnCreateCharacter)
        {
            Act_SelectCharacter(g);
        }
        else if (g == m_view.BtnSelectCharacter)
        {
            Act_SelectCharacter(g);
        }
        else if (g == m_view.BtnZoomIn)
        {
            Act_Zoom(g);
        }
        else if (g == m_view.BtnZoomOut)
        {
            Act_Zoom(g);
        }
        else if (g == m_view.BtnNext)
        {
            Act_Move(g);
        }
        else if (g == m_view.BtnPreviouse)
        {
            Act_Move(g);
        }
        else if(g == m_view.BtnLock)
        {
            Act_UnLock(g);
        }

    }



    private void Act_Back(GameObject g)
    {
        Uimgr.MovePopUI(ViewCode);
    }

    private void Act_SelectCharacter(GameObject g)
    {
        if (g == m_view.BtnSelectCharacter)
        {
            StartCoroutine(IEAct_SelectCharacter(m_characterIndex));
        }
        else if (g == m_view.BtnCreateCharacter)
        {
        }

   }

    private IEnumerator IEAct_SelectCharacter(int characterIndex)
    {
        PlayerMgrScript player = GameMgr.Instance.Player;

        // Stores the selection locally, syncs it to the server, applies the option setup, then
        // hides this view and opens the main lounge.
        player.SelectChatacter((byte)m_characterIndex);

        using (RequestAsync reqAsync = player.RequestUpdateUserInfo())
        {
            yield return NetworkManager.WaitRequest(reqAsync);

            int reqResult = reqAsync.GetResult();
            if (reqResult != NetworkLib.eResponse.SUCC)
            {
            }

        }
		player.SetAllOptionSetup();

        Uimgr.HideUI(ViewCode, false);
        Uimgr.ShowUI(UI2_ViewCode.MainLoungeView);
    }

    private void Act_Zoom(GameObject g)
    {
        if (g == m_view.BtnZoomIn)
        {
            m_controller.SetCamera(m_characterIndex - 1, CharacterAddInfoController.eCAMERATRANS.ZOOMIN);
        }
        else if (g == m_view.BtnZoomOut)
        {
           m_controller.SetCamera(m_characterIndex-1, CharacterAddInfoController.eCAMERATRANS.ZOOMOUT);
        }
    }

    private void Act_Move(GameObject g)
    {
        if (g == m_view.BtnNext)
        {
            // Clamping keeps the index at 1..2; at 2, next stays on 2, though the button is
            // already hidden there.
            int index = Mathf.Clamp(m_characterIndex + 1, 1, 2);
            SetCharacterIndex(index);
        }
        else if (g == m_view.BtnPreviouse)
        {
            int index = Mathf.Clamp(m_characterIndex - 1, 1, 2);
            SetCharacterIndex(index);
        }
    }

    private void Act_UnLock(GameObject g)
    {
        StartCoroutine(UnLockRoutine());
    }

    IEnumerator UnLockRoutine()
    {
        // The unlock price is read from CharacterInfoList at the current index.
        int price = GameMgr.Instance.Player.CharacterInfoList[m_characterIndex].openCash;

        // With too little cash nothing happens and no message is shown.
        if (GameMgr.Instance.Player.IsCheckingMoneyWithAddValue(DefineEnum.eCashType.CASH, -price))
        {
            // The character is unlocked locally before the cash deduction and server update
            // complete.
            GameMgr.Instance.Player.UnLockCharacter((byte)m_characterIndex);

            yield return StartCoroutine(GameMgr.Instance.Player.ProcessMoneyWithAddActionWithValue(PlayerMgrScript.ActionSort.CHARACTER_UNLOCK, DefineEnum.eCashType.CASH, -price));

            using (RequestAsync reqAsync = GameMgr.Instance.Player.RequestUpdateUserInfo())
            {
                yield return NetworkManager.WaitRequest(reqAsync);

                int reqResult = reqAsync.GetResult();
                if (reqResult != NetworkLib.eResponse.SUCC)
                {
                }
            }
            // Reapplies the index so the lock overlay gives way to the select and zoom buttons.
            SetCharacterIndex(m_characterIndex);
            UI_PopupMgr.CreatePopup(SYSMgr_Localize.GetText((int)eTextID.NOTICE), SYSMgr_Localize.GetText((int)eTextID.COMPLETE_BUY), 0);

        }
    }

    public void SetCharacterIndex(int index)
    {
        GameMgr GM = GameMgr.Instance;

        DefineEnum.eCharacterType selected = (DefineEnum.eCharacterType)(byte)index;

        if (GM.Player.IsCharacterLock(selected))
        {
            NGUITools.SetActive(m_view.LockObject, true);
            NGUITools.SetActive(m_view.BtnSelectCharacter, false);
            NGUITools.SetActive(m_view.BtnZoomIn, false);
            NGUITools.SetActive(m_view.BtnZoomOut, false);

            int unLockLevel = GM.Player.CharacterInfoList[(byte)selected].openLevel;

            DefineEnum.eCashType type = DefineEnum.eCashType.CASH;
            int price = GM.Player.CharacterInfoList[(byte)selected].openCash;

            SetUnLockLevel(unLockLevel);

            m_view.Price.SetPrice((int)type, price);
        }
        else
        {
            NGUITools.SetActive(m_view.LockObject, false);
            NGUITools.SetActive(m_view.BtnSelectCharacter, true);

            NGUITools.SetActive(m_view.BtnZoomIn, true);
            NGUITools.SetActive(m_view.BtnZoomOut, true);
        }


        // The previous button is hidden on the first character and the next button on the last, so
        // the user cannot step past either end.
        if (index == 1)
        {
            m_view.BtnPreviouse.SetActive(false);
        }
        else
        {
            m_view.BtnPreviouse.SetActive(true);
        }

        if (index == 2)
        {

            m_view.BtnNext.SetActive(false);
        }
        else
        {
            m_view.BtnNext.SetActive(true);
        }
        // Stored before the yacht and camera updates below, which read it.
        m_characterIndex = index;

        // The yacht model changes to the yacht part equipped for the newly shown character.
        int list = GameMgr.Instance.Inventory.GetListPartsCodes((byte)m_characterIndex, DefineEnum.eParts.YACHT);

        _yachtScript.ChangeYacht(list);

        // Each change of character resets the camera to the zoomed-in view.
        m_controller.SetCamera(m_characterIndex - 1, CharacterAddInfoController.eCAMERATRANS.ZOOMIN);
            
    }

    void SetUnLockLevel(int level)
    {
        m_view.LabelUnLockLevel.text = string.Format(SYSMgr_Localize.GetText((int)eTextID.NEED_LEVEL), level.ToString());
    }

    #region Page Open & Close
	public void Show()
	{
		// A second Show while the view is visible is ignored.
		if (m_view.gameObject.activeSelf)
			return;

		StartCoroutine(IEShow());
	}

	private IEnumerator IEShow()
	{
		MainLoungeSceneController.Instance.ChangeBasicBGCamera();
		
		m_controller.SetActive(true);
        // Character types 1 and 2 fill CharacterList slots 0 and 1, one after another, each
        // waiting for its model to finish generating.
        for (int i = 1; i < 3; ++i) //1p(꼬마 선장), 2p(청년 선장)
        {
            byte characterType = (byte)i;
            int[] partsCode = GameMgr.Instance.Inventory.GetListPartsCodes((byte)characterType);
            
            yield return StartCoroutine(m_controller.CharacterList[i-1].NewCharacterGenerate(characterType, partsCode, string.Empty)); //안치면 기본 옷 입혀줌.
        }

		// Clamping makes a stored value outside 1..2 open on the nearest valid character.
		int selected = Mathf.Clamp((int)GameMgr.Instance.Player.SelectCharacter, 1, 2);
		
		m_controller.SetCamera(selected - 1, CharacterAddInfoController.eCAMERATRANS.ZOOMIN);
		SetCharacterIndex(selected);
		


        m_view.gameObject.SetActive(true);
        ActiveAnimation.Play(this.m_view.animation, AnimationOrTween.Direction.Forward);
        // Input is enabled last, only after the models, camera and buttons are ready.
        IsActiveAble = true;
    }

    public void Hide()
    {
        if (m_view.gameObject.activeSelf == false)
            return;
        IsActiveAble = false;
        ActiveAnimation.Play(
            this.m_view.animation,
            AnimationOrTween.Direction.Reverse,
            DeActive
            );
    }


    /// <summary>
    /// Runs when the reverse animation ends; it hides the view and reports completion to the UI
    /// manager.
    /// </summary>
    void DeActive(ActiveAnimation anim)
    {
        m_view.gameObject.SetActive(false);

        Uimgr.HideComplete(ViewCode);

      
    }
    #endregion
    #region Page Logic
    public override void UIRefresh()
    {
        // Reapplies the current index to refresh the lock state, price, yacht and camera.
        SetCharacterIndex(m_characterIndex);
    }

    public override void Back()
    {
        // Back behaves like the back button, so it is also ignored while input is disabled.
        Act(m_view.BtnBack);
    }
    #endregion
}
