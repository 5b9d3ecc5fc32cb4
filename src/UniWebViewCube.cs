using UnityEngine;

/// <summary>
/// A demo script, attached to cube.
/// </summary>
public class UniWebViewCube : MonoBehaviour {
	
	public UniWebDemo webViewDemo;			// A member to refer to the script which will run on webview.

	private float startTime;				// Start time
	private bool firstHit = true;			// If cube hit target first time.

	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
    /// <summary>
    /// Callback when collider entered.
    /// </summary>
    /// <param name="col">
    /// The collision object.
    /// </param>
	void OnCollisionEnter(Collision col) {

		// Matches the object's name, not its Unity tag.
		if (col.gameObject.name == "Target") {
			// Passes the seconds elapsed since Start. firstHit is true only on the first contact.
			webViewDemo.ShowAlertInWebview(Time.time - startTime, firstHit);
			firstHit = false;
		}

	}

}
