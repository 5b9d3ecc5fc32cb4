// Stand-in for Dark Tonic's MasterAudio plugin: no sound, records the custom events fired and the playlist volume.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		/// <summary>The last custom events fired, oldest first (at most MaxEvents).</summary>
		public static readonly List<string> LastEvents = new List<string>();
		public const int MaxEvents = 32;

		public static float PlaylistMasterVolume { get; set; } = 1f;

		public static void FireCustomEvent(string customEventName, Transform originObject = null)
		{
			LastEvents.Add(customEventName);
			if (LastEvents.Count > MaxEvents) LastEvents.RemoveAt(0);
		}
	}
}
