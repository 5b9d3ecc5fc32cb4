/*
 * Rescales the object so its screen width becomes XMaxSize percent of the screen width. It runs on
 * Awake and, unless calulateStartOnly is set, every FixedUpdate.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {

	public bool scaleDownOnly = false;
	public bool calulateStartOnly = false;
	public float XMaxSize = 10f;

	void Awake() {
		Calculate ();
	}
	
	void FixedUpdate() {
		if(!calulateStartOnly) {
			Calculate ();
		}
	}
	
	public void Calculate() {

		Rect bounds = PreviewScreenUtil.getObjectBounds (gameObject);

		float ProcentOffSetSize = (Screen.width / 100f * XMaxSize);

		// With scaleDownOnly set, objects narrower than the target keep their size, so they are
		// only ever shrunk.
		if(bounds.width < ProcentOffSetSize && scaleDownOnly) {
			return;
		}

		// For example, an 800px screen with XMaxSize 10 gives an 80px target, so a 40px-wide
		// object gets mult 2.
		float mult = ProcentOffSetSize / bounds.width;

		transform.localScale = transform.localScale * mult;
	}

}
