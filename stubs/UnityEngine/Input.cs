// Stand-in for Unity (UnityEngine): Input (a clicked mouse button, queued touches) and Physics (answers what the host points at).
namespace UnityEngine
{
	public static class Input
	{
		internal static Touch[] list = new Touch[0];
		internal static bool down;
		internal static Vector3 mouse;
		public static bool touchSupported { get { return Host.TouchSupported; } }
		public static int touchCount { get { return list.Length; } }
		public static Touch GetTouch(int index) { return list[index]; }
		public static Touch[] touches { get { return (Touch[])list.Clone(); } }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	}

	public struct Touch
	{
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Rigidbody rigidbody;
		public Vector3 point;
		public float distance;
	}

	// No geometry: a ray hits the object the host points at (Host.ClickObject), whatever the ray.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
		/// <summary>
		/// The distance argument is ignored in this stub, unlike Unity, where a hit farther away
		/// fails; the point is the object's position, not where the ray meets its collider.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			GameObject go = Host.Pointed;
			hitInfo = default(RaycastHit);
			if (go == null || !go.activeInHierarchy) return false;
			hitInfo.transform = go.transform;
			hitInfo.rigidbody = go.rigidbody;
			hitInfo.point = go.transform.position;
			hitInfo.distance = Vector3.Distance(ray.origin, hitInfo.point);
			return true;
		}
	}
}
