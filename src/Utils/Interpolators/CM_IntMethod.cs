// Interpolation methods and options shared by the CM_*Interpolator classes
public static class CM_IntMethod
{
	public enum InterpolatorType
	{
		IT_LINEAR,
		IT_QUAD_EASE_IN,
		IT_QUAD_EASE_OUT,
		IT_BLINK_AND_PAUSE,		// square wave: blinks, then stays on "to"
		IT_UNDO_SLIDE_HINT,		// waits at "from", slides to "to", waits there
	}

	public enum Options
	{
		OPT_NONE,
		OPT_LOOP,
	}
}
