// Stand-in for the touch-gesture plug-in (Gesture, PinchInfo): no gesture ever happens.
public class PinchInfo
{
	public float magnitude;
}

#pragma warning disable 0067 // the event is never raised: no gesture happens
public static class Gesture
{
	public delegate void PinchHandler(PinchInfo info);
	public static event PinchHandler onPinchE;
}
