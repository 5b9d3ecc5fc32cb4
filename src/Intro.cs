/*
 * Plays a splash sequence: after one second a logo fades in over white and a sound plays, then a
 * caption fades in. Both hold and fade out, then an optional full-screen movie plays and the first
 * scene loads. Update advances the state through the played flags, and OnGUI draws both halves of
 * one texture at the current alphas.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour
{	
	public string firstScene = "Start";
	public Texture logoTelbeTor;
	public AudioClip yeahSound;
	public string videoName;
	
	private bool playedText, playedLogo, playedBeldedor, once;
	private Texture2D whiteTexture;
	private Rect logoRect, logoLargeRect;
	private float alphaLogo, alphaText, alphaBeldedor, timer =1.5f, alphaWhite = 1f;
	private SystemaScript sysScript;

	void Start()
	{
		sysScript= GameObject.Find( "zSystem" ).GetComponent< SystemaScript > ();
		useGUILayout = false;
		whiteTexture = new Texture2D(1, 1);
		whiteTexture.SetPixel(1,1, Color.white);
		whiteTexture.Apply();
		
		// The rect is a square sized from screen height and centred. For example, 1920x1080 gives
		// a 324-pixel logo at (798, 378).
		logoRect = new Rect (Screen.width * 0.5f - Screen.height *0.15f, Screen.height * 0.5f - Screen.height * 0.15f, Screen.height * 0.3f, Screen.height * 0.3f);
		logoLargeRect = new Rect (Screen.width * 0.5f - Screen.height * 0.25f, Screen.height * 0.5f - Screen.height * 0.25f, Screen.height * 0.5f, Screen.height * 0.5f);
		StartCoroutine (EndOfFrameDelay());
	}

	void Update()
	{
		if(!playedText)
		{
			// The fade-in starts only once EndOfFrameDelay lifts alphaLogo above 0. From 0.01 it
			// reaches 0.99 in about 0.98 s.
			if(!playedLogo && alphaLogo < 0.99f && alphaLogo > 0f )
				alphaLogo+= Time.deltaTime;
			else if(!playedLogo && alphaLogo > 0)
			{
				audio.PlayOneShot(yeahSound);
				alphaLogo = 1f;
				playedLogo = true;
			}
	
			// Setting once when the hold branch is entered keeps this branch skipped from then on,
			// so the fade-out continues after alphaText drops below 0.99.
			if(playedLogo && !playedText && alphaText < 0.99f && !once)
				alphaText+= Time.deltaTime*2;
			else if( playedLogo && !playedText)
			{
				once = true;
				timer -= Time.deltaTime;
				if(timer <= 0)
				{
					if(alphaLogo > 0)
					{
						alphaLogo -= Time.deltaTime*3;
						alphaText -= Time.deltaTime*3;
					}
					else
					{
						playedText = true;
						once = false;
						timer = 1.5f;
					}
				}
			
			}
		}
		else if(!once)
		{
			once = true;
			if(videoName != string.Empty )
				Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
	
			StartCoroutine (WaitforEnd());
		}
		

	}
	
	void OnGUI()
	{
		sysScript.sysGui.GuiEnabling();
		GUI.color = new Color(1,1,1,alphaWhite);
		GUI.DrawTextureWithTexCoords(new Rect(0,0,Screen.width,Screen.height),whiteTexture, new Rect(0,0,1f, 1f));
		
		GUI.color = new Color(1,1,1,alphaLogo);
		// The logo uses the upper half of the texture, and the next draw puts the lower half in
		// the same rect at the caption alpha.
		GUI.DrawTextureWithTexCoords(logoRect,logoTelbeTor, new Rect(0,0.5f,1f, 0.5f));

		GUI.color = new Color(1,1,1,alphaText);
		GUI.DrawTextureWithTexCoords(logoRect,logoTelbeTor, new Rect(0,0f,1f, 0.5f));
	}

	
	private IEnumerator EndOfFrameDelay ()
	{
		yield return new WaitForSeconds (1);
		alphaLogo = 0.01f;
	}

	private IEnumerator WaitforEnd ()
	{
		yield return new WaitForEndOfFrame();
		sysScript.sysGui.LoadScene(firstScene);
	}


}
