/*
 * String constants for leaderboard, event and achievement IDs. Because they are const, their
 * values are copied into each assembly compiled against them, so changing one requires rebuilding
 * those assemblies.
 */
using UnityEngine;

namespace Velvanex
{
    public static class FishingGround
    {
        public const string leaderboard_1 = "YOUR_LEADERBOARD_ID_1" ;
        public const string event_1 = "YOUR_EVENT_ID_1" ;
        public const string achievement_ = "YOUR_ACHIEVEMENT_ID" ;
        public const string achievement_1 = "YOUR_ACHIEVEMENT_ID_1" ;
        public const string leaderboard_ = "YOUR_LEADERBOARD_ID" ;
        public const string event_ = "YOUR_EVENT_ID" ;
        public const string event_2 = "YOUR_EVENT_ID_2" ;
    }
}
