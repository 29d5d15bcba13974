/// <summary>
/// Names a side, LEFT or RIGHT, with NULL as the default zero value.
/// </summary>
public enum GetTouchRacing
{
	NULL,
	LEFT,
	RIGHT,
}
