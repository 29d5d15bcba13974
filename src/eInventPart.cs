
// The equip slots of a character: the five costume parts, then rod, reel and bait.
public enum eInventPart
{
    Head_Accesory = 0,
    Body_Accesory,
    Hand_Accesory,
    Foot_Accesory,
    Strengthen,
    Rod,
    Line_Wheel,
    Bait,
}
