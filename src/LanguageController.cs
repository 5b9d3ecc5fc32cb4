/*
 * Loads translation tables from JSON resources, chooses and saves the active language, and returns
 * translated strings. Awake builds the tables first, then restores the saved language or detects
 * one, then applies its font. SetLanguage, NextLanguage and Translate share the lang field and the
 * table dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class LanguageController : MonoBehaviour
{

	public string lang;
	public string[] availableLang;
	private Dictionary<string, JSONNode> allTranslation;

	public Font[] fonts;
	private int currentFontInd;

	private SystemaScript sysScript;
	private SystemPlayerPrefs ppScript;
	private SystemGUI sysGui;

	// Use this for initialization
	void Awake ()
	{
		sysGui = transform.parent.GetComponent<SystemGUI>();
		ppScript = GetComponent<SystemPlayerPrefs>();
		JSONtoArray ();
	
		lang = ppScript.GetString ("language", true);
		if (String.IsNullOrEmpty (lang)) {
			SetLanguage ();
		}
		SetFont ();
	}
	/// <summary>
	/// With no argument, the system language is mapped to a loaded code or to "en". An explicit
	/// code is taken as given and its font is applied. Either way, the result is saved under
	/// "language".
	/// </summary>
	public string SetLanguage (string newLang = "")
	{
		if (newLang == string.Empty) {
			if (Application.systemLanguage.ToString () != "Unknown" && Application.systemLanguage.ToString () != "English") {
				// Example: Japanese gives "ja", which is remapped below to "jp".
				lang = Application.systemLanguage.ToString ().Substring (0, 2);
				lang = lang.ToLower ();
				switch (lang) {
				case "ch":
					lang = "zh";
					break;
				case "ja":
					lang = "jp";
					break;
				case "sp":
					lang = "es";
					break;
				case "po":
					// Polish shares its first two letters with Portuguese.
					lang = Application.systemLanguage == SystemLanguage.Polish ? "pl" : "pt";
					break;
				case "es":
					// Only Estonian starts with "es"; Spanish is "sp".
					lang = "et";
					break;
				}
			}
			bool isref = false;
			foreach (KeyValuePair <string, JSONNode> entry in allTranslation) {
				if (entry.Key == lang) {
					isref = true;
				}
			}
			// English and Unknown skip the mapping, so lang keeps its earlier value, which in
			// Awake is empty and becomes "en" here.
			if (isref == false) {
				lang = "en";
			}
			
		}
		else{
			lang = newLang;
			SetFont();
		}
		ppScript.SetString ("language", lang, false, true);
		return lang;
	}
	private void SetFont(){

		// Chinese and Japanese need fonts at indexes 1 and 2, and every other code uses fonts[0].
		switch (lang) {
			case "zh" :
				currentFontInd = 1;
			break;
			case "jp" :
				currentFontInd = 2;
			break;
		default :
			currentFontInd = 0;
			break;
		}

		if(sysGui.skin != null )sysGui.skin.font = CurrentFont();
	}

	public Font CurrentFont(){

		return fonts[currentFontInd];
	}

	private void JSONtoArray ()
	{
		allTranslation = new Dictionary<string, JSONNode> ();

		TextAsset[] info = Resources.LoadAll<TextAsset> ("Languages/");
		foreach (var item in info) {
			if(item.name.Length == 2)
				allTranslation.Add (item.name, JSON.Parse (item.text));
		}
		
		TextAsset[] system = Resources.LoadAll<TextAsset> ("Languages/System");
		foreach (var item in system) {
			
			// A five-character name merges its keys into the base table named by its first two
			// characters and overwrites equal keys. Files with no base table are ignored.
			if(item.name.Length == 5 ){
				string currLang = item.name.Substring(0,2);
				if(allTranslation.ContainsKey( currLang )){
				JSONNode ver = JSON.Parse (item.text);
				
				foreach (var key in ver.Keys) {
					
					allTranslation[currLang][key] = ver[key];
				
				
				}
				}
			}
		}
		
		availableLang = new string[allTranslation.Keys.Count];
		int counter = 0;
		
		foreach (KeyValuePair< string, JSONNode> curKey in allTranslation) {
			
			
			availableLang[counter] = curKey.Key;
			counter++;
		}
	}
	
	public void NextLanguage ()
	{
		int languageID = 0;
		for (int i = 0; i < availableLang.Length; i++) {
			if (availableLang[i] == lang) {
				languageID = i;
			}
		}
		// Example: with {"en","it","zh"} and lang "zh", index 2 becomes 3 and wraps to 0, giving
		// "en". An unlisted lang counts as index 0.
		int nextLanguageID = languageID + 1;
		if (nextLanguageID >= availableLang.Length) {
			nextLanguageID = 0;
		} 
		SetLanguage (availableLang[nextLanguageID]);
	}
	public string Translate (string key)
	{
		// An empty value is logged with its key but still returned.
		if(allTranslation[lang][key].Value == string.Empty)
			Debug.LogError("Chiave di traduzione errata o mancante: "+key);
		return allTranslation [lang][key].Value;
	}

}
