namespace Aquarelle
{
    // A living thing of the aquarium. Grades count from 1 (the feeding prices of Define.SYS_AQU_FEEDINGPRICE_NORMAL
    // are by grade - 1); a dinosaur neither eats nor grows.
    public class MarineLife
    {
        public enum eGrade
        {
            NORMAL = 1,
            RARE,
            EPIC,
            LEGEND,
            DINOSAUR,
        }
    }
}
