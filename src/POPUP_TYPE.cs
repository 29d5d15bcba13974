// Layers of UI_PopupMgr.CreatePopup.
public static class POPUP_TYPE
{
    public const int OK = 0;
}
