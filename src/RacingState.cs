// The race's state. Before the start the yacht idles (IDLE) while the camera and the shark wait (READY):
// one state under the two names its controllers use.
public enum RacingState
{
	READY,
	RACING,
	FINISH,
	IDLE = READY,
}
