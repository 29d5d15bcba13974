namespace DefineEnum
{
    // Text codes of formats: GameType9Text = "{0} ({1} grade or better)", a VS target fish.
    public enum eLocalizeNameSort
    {
        GameType9Text = 1451,
    }
}
