/*
 * Holds a color name, a sound name and a step time as public per-object values.
 */
using UnityEngine;

public class MyName : MonoBehaviour {

	// color
    public string color;

    //Sound
    public string myNameForSound;
	public float stepTime;

	void Start () {
	
	}
}
