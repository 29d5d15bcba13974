/*
 * Drives the shop lounge screen. A plain view class resolves its buttons, top bar and package
 * texture by child path, and the controller routes button clicks to moves between shop screens.
 * Init builds the view and a top-bar controller that handles back. Show plays the opening
 * animation and then starts a guide, and Hide plays it in reverse before DeActive reports
 * completion to Uimgr. Clicks are ignored while IsActiveAble is false.
 */
using UnityEngine;

/// <summary>
/// Not a component: it wraps a root GameObject, looks up each child once in the constructor and
/// exposes them through read-only properties.
/// </summary>
public class UI2_ShopMainView {
    public UI2_ShopMainView( GameObject root )
    {
        this.root = root;
        _topView = Myutility.FindChildrenByPath<UI2_TopStateView_AddBack>(this.root, "TOP/PREFAB_TOP_BACK");
        _packgeImange = Myutility.FindChildrenByPath<UITexture>( this.root, "BOTTOM/AD/Texture" );
        // Buttons are found by their Transform and stored as the GameObject, so Act can compare
        // the clicked object against them directly.
        _btnPackageBuy = Myutility.FindChildrenByPath<Transform>( this.root, "BOTTOM/AD/BUTTON_BUY" ).gameObject;
        _btnFishingEquipShop = Myutility.FindChildrenByPath<Transform>( this.root, "RIGHT/BTNZ/A_GEAR/Button" ).gameObject;
        _btnCostumShop = Myutility.FindChildrenByPath<Transform>( this.root, "RIGHT/BTNZ/B_CLOTH/Button" ).gameObject;
        _btnSocketEidt = Myutility.FindChildrenByPath<Transform>( this.root, "RIGHT/BTNZ/C_SOCKET/Button" ).gameObject;
        _btnRelicItemEdit = Myutility.FindChildrenByPath<Transform>( this.root, "RIGHT/BTNZ/D_RELICS/Button" ).gameObject;
    }

    GameObject root { get; set; }

    public UI2_TopStateView_AddBack _topView { get; private set; }
    public UITexture _packgeImange { get; private set; }
    public GameObject _btnPackageBuy { get; private set; }
    public GameObject _btnFishingEquipShop { get; private set; }
    public GameObject _btnCostumShop { get; private set; }
    public GameObject _btnSocketEidt { get; private set; }
    public GameObject gameObject { get { return root; } }
    /// <summary>
    /// Uses the root's legacy animation accessor, which ActiveAnimation.Play drives for show and
    /// hide.
    /// </summary>
    public Animation animation { get { return root.animation; } }
    public GameObject _btnRelicItemEdit { get; private set; }

}

public class UI2_ShopMainViewController : MonoUI2, UI2_Move
{
    private UI2_ShopMainView m_view;
    private UI2_TopBackAddViewController m_topViewController;

    public override void Init()
    {
        m_view = new UI2_ShopMainView(Myutility.FindChildrenByPath(this.gameObject, "03_UI_SHOP_LOUNGE"));
        // The top-bar controller is built from the view's top bar and this controller's ViewCode,
        // with Act_Back as its back callback.
        m_topViewController = new UI2_TopBackAddViewController( m_view._topView, ViewCode );
        m_topViewController.onBackCallback = Act_Back;

        ActionInit();
        m_view.gameObject.SetActive(false);
    }

    public override bool ViewActiveSelf
    {
        get { return m_view.gameObject.activeSelf; }
    }

    void ActionInit()
    {
        UIEventListener.Get( m_view._btnCostumShop ).onClick = Act;
        UIEventListener.Get( m_view._btnFishingEquipShop ).onClick = Act;
        UIEventListener.Get( m_view._btnPackageBuy ).onClick = Act;
        UIEventListener.Get( m_view._btnSocketEidt ).onClick = Act;
        UIEventListener.Get( m_view._btnRelicItemEdit ).onClick = Act;
    }

    void Act(GameObject btn)
    {
        if( IsActiveAble == false )
            return;

        if( btn == m_view._btnPackageBuy) {   Act_PackageBuy();  }
        else if( btn == m_view._btnFishingEquipShop) { Act_MoveFIshingEquipShop();}
        else if( btn == m_view._btnCostumShop) { Act_MoveCostumeShop();}
		else if( btn == m_view._btnSocketEidt) { Act_MoveSocketEditShop(); }
		else if( btn == m_view._btnRelicItemEdit) { Act_MoveRelicItemEditShop(); }
    }

    void Act_Back()
    {

    }

    void Act_PackageBuy()
    {

    }

    void Act_MoveFIshingEquipShop()
    {
        // Each move hides this screen first and then shows the target through Uimgr.
        Uimgr.HideUI(ViewCode);
        Uimgr.ShowUI(UI2_ViewCode.Shop_Gear);
    }

    void Act_MoveCostumeShop()
    {
        Uimgr.HideUI(ViewCode);
        Uimgr.ShowUI(UI2_ViewCode.Shop_Cloth);
    }

	void Act_MoveSocketEditShop()
	{
		Uimgr.HideUI(ViewCode);
		UI2_MarbleSocketEditViewController editController = Uimgr.GetUIController<UI2_MarbleSocketEditViewController>(UI2_ViewCode.Shop_MarbleEdit);
		// The target controller is fetched and set to its first tab before ShowUI, so the screen
		// opens on tab 0 whenever it is reached from here.
		editController.selectedTabIndex = 0;
		Uimgr.ShowUI(UI2_ViewCode.Shop_MarbleEdit);
	}
	void Act_MoveRelicItemEditShop()
	{
		Uimgr.HideUI(ViewCode);
		UI2_TMShopRelicViewController editController = Uimgr.GetUIController<UI2_TMShopRelicViewController>(UI2_ViewCode.Shop_Relics);
		editController.selectedTabIndex = 0;
		Uimgr.ShowUI(UI2_ViewCode.Shop_Relics);
	}

    void SetData()
    {

    }

    public void Show()
    {
        if( m_view.gameObject.activeSelf)
            return;

        SetData();
        m_view.gameObject.SetActive(true);
        // ShowComplete runs when the forward animation ends, so the guide starts only after the
        // screen has finished opening.
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Forward, ShowComplete );
        IsActiveAble = true;
    }

    void ShowComplete( ActiveAnimation anim )
    { 
        GameMgr.Instance.Guide.StartGuid( 13100140 );
    }

    public void Hide()
    {
        if( m_view.gameObject.activeSelf == false )
            return;

        IsActiveAble = false;
        ActiveAnimation.Play(m_view.animation, AnimationOrTween.Direction.Reverse, DeActive);
    }

    void DeActive( ActiveAnimation anim )
    {
        Uimgr.HideComplete(ViewCode);
        m_view.gameObject.SetActive(false);
    }

    public override void UIRefresh()
    {
    }

    public override void Back()
    {
        // Back is passed to the top-bar controller's Act_Back with a null sender.
        m_topViewController.Act_Back( null );
    }

}
