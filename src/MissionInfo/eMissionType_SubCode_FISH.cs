namespace MissionInfo
{
    // Sub codes of the fish missions' main code (eMissionType): the way the fish was dealt with.
    public enum eMissionType_SubCode_FISH
    {
        /// <summary>
        /// The only sub code; zero is also the enum's default value.
        /// </summary>
        NORMAL = 0,
    }
}
