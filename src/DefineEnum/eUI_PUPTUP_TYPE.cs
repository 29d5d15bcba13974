namespace DefineEnum
{
    // Layers of UI_PopupMgr.CreatePopup.
    public enum eUI_PUPTUP_TYPE
    {
        PUPUP_OK = 0,
    }
}
