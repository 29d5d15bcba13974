namespace DefineEnum
{
    // FishBaseData.Type (1 is a freshwater fish): a tagged fish is left out of the fish book.
    public enum eFishType
    {
        TAGGING_ANGLE = 2,
    }
}
