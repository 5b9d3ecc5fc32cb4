/*
 * Wraps Everyplay recording behind a ready flag. The flag is set in Awake, or later when the
 * ReadyForRecording event fires, once recording is supported. Start and stop do nothing until
 * then. Upload completion is forwarded by SendMessage to the last caller of VideoStart.
 */
using UnityEngine;

public class VideoRecording : MonoBehaviour {

	// Callback GameObject
	public GameObject callBackObj;
	
	private bool once;
	private bool ready;

	/// <summary>
	/// The enabled argument is ignored. Readiness depends only on the support checks.
	/// </summary>
	public void OnReadyForRecording(bool enabled) {
		if( Everyplay.IsSupported() && Everyplay.IsRecordingSupported() )
		{
			ready=true;
		}
	}

	public void OnUploadDidComplete(int videoId) {
		callBackObj.SendMessage("VideoReplayUploadedCallBack");
	}
	// Use this for initialization
	void Awake () {
		Everyplay.SetDisableSingleCoreDevices(true);

		Everyplay.ReadyForRecording += OnReadyForRecording;
		Everyplay.UploadDidComplete += OnUploadDidComplete;


		if( Everyplay.IsSupported() && Everyplay.IsRecordingSupported() )
		{
			ready=true;
		}
	}
	
	void OnDestroy () {
		Everyplay.ReadyForRecording -= OnReadyForRecording;
		Everyplay.UploadDidComplete -= OnUploadDidComplete;
	}
	
	public void VideoStart(GameObject caller)
	{
		callBackObj = caller;
		if(ready)
			Everyplay.StartRecording();
	}
	
	public void VideoStop()
	{
		if(ready)
			Everyplay.StopRecording();
	}

	public void VideoShow()
    {
		Everyplay.ShowSharingModal();
	}

	/// <summary>
	/// Keys and values are paired by index, so values must be at least as long as meta.
	/// </summary>
	public void SetMetaData(string[] meta, string[] values)
	{
		for (int i = 0; i < meta.Length; i++)
		{
			Everyplay.SetMetadata(meta[i],values[i]);
		}
	}

}
