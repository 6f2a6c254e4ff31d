// Stand-in for the Apsalar analytics SDK: events are accepted and dropped.
public static class Apsalar
{
	public static void SendEvent(string eventName) { }
	public static void SendEvent(string eventName, params object[] args) { }
}
