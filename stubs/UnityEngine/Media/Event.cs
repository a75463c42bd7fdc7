// Stand-in for Unity's GUI Event: the current event, set by the player before OnGUI.
namespace UnityEngine
{
	public class Event
	{
		public static Event current = new Event(EventType.Repaint);
		public EventType type;

		public Event(EventType type) { this.type = type; }
	}
}
