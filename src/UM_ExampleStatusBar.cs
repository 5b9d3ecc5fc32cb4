/*
 * Singleton holding status text. The static text property reads and writes the shared instance's
 * field, and Awake builds an italic, right-aligned white style.
 */
using UnityEngine;


public class UM_ExampleStatusBar : SA_Singleton<UM_ExampleStatusBar> {
	
	public string _text;
	
	GUIStyle style;
	float 	h = 50f;

	
	void Awake() {
		
		style =  new GUIStyle ();
		style.fontSize = 18;
		style.fontStyle = FontStyle.Italic;
		style.alignment = TextAnchor.MiddleRight;
		style.normal.textColor = Color.white;


	}
	
	public static string text {
		get {
			return instance._text;
		}
		set {
			instance._text = value;
		}
	}
	
}
