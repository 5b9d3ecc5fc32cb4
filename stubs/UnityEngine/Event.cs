// Stand-in for Unity's Event (UnityEngine): with nothing drawn, every OnGUI pass is a repaint.
namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public class Event
	{
		static readonly Event s_Current = new Event();

		public static Event current { get { return s_Current; } }
		public EventType type { get { return EventType.Repaint; } }
	}
}
