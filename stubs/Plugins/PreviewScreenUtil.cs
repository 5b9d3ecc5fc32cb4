// Stand-in for the PreviewScreenUtil helper of Stan's Assets: an object's rectangle on screen, there being no renderer.
using System;
using UnityEngine;

public static class PreviewScreenUtil
{
	/// <summary>The object taken as a unit cube at its position, rotation and scale: the screen rect of its corners through
	/// the main camera (world units as pixels when there is no camera).</summary>
	public static Rect getObjectBounds(GameObject obj)
	{
		Transform t = obj.transform;
		Vector3 s = t.localScale;
		for (Transform p = t.parent; p != null; p = p.parent) s = Vector3.Scale(p.localScale, s);
		Camera cam = Camera.main;
		float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
		for (int i = 0; i < 8; i++) {
			Vector3 c = t.position + t.rotation * new Vector3(((i & 1) - 0.5f) * s.x, ((i >> 1 & 1) - 0.5f) * s.y, ((i >> 2 & 1) - 0.5f) * s.z);
			if (cam != null) c = cam.WorldToScreenPoint(c);
			x0 = Math.Min(x0, c.x); y0 = Math.Min(y0, c.y); x1 = Math.Max(x1, c.x); y1 = Math.Max(y1, c.y);
		}
		return new Rect(x0, y0, x1 - x0, y1 - y0);
	}
}
