// The treasure mode's start points (TM_Stage's START_POS / START_ROT by index).
public enum eStartPointType
{
    START_POINT1,
    START_POINT2,
    START_POINT3,
    START_POINT4,
}
