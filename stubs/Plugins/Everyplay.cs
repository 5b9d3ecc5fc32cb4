// Stand-in for the Everyplay video recording plugin: keeps the recording state and answers uploads of the recorded video.
using System;
using System.Collections.Generic;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void UploadDidCompleteDelegate(int videoId);
	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event UploadDidCompleteDelegate UploadDidComplete;

	public static bool DisableSingleCoreDevices;
	public static bool IsRecording;
	/// <summary>Videos recorded and not yet shared, and the ids of those uploaded from the sharing modal.</summary>
	public static int VideosRecorded;
	public static readonly List<int> Uploaded = new List<int>();
	public static bool SharingModalShown;
	public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

	public static bool IsSupported() { return true; }
	public static bool IsRecordingSupported() { return !DisableSingleCoreDevices || Environment.ProcessorCount > 1; }

	public static void SetDisableSingleCoreDevices(bool disable)
	{
		DisableSingleCoreDevices = disable;
		if (ReadyForRecording != null) ReadyForRecording(IsRecordingSupported());
	}

	public static void StartRecording() { IsRecording = IsRecordingSupported(); }

	public static void StopRecording()
	{
		if (IsRecording) VideosRecorded++;
		IsRecording = false;
	}

	public static void SetMetadata(string key, object value) { Metadata[key] = value; }

	/// <summary>The player shares what was recorded: each video uploads and UploadDidComplete answers with its id, to the
	/// listeners still alive (an app restart drops those of the run before, as a new process would).</summary>
	public static void ShowSharingModal()
	{
		SharingModalShown = true;
		for (; VideosRecorded > 0; VideosRecorded--) {
			Uploaded.Add(Uploaded.Count + 1);
			foreach (UploadDidCompleteDelegate d in UploadDidComplete == null ? new Delegate[0] : UploadDidComplete.GetInvocationList())
				if (d.Target is UnityEngine.Object o && o == null) UploadDidComplete -= d; else d(Uploaded.Count);
		}
	}
}
