// The boat's moving direction.
public enum MovingVector
{
    BACK = -1,
    NONE = 0,
    FRONT = 1,
}
