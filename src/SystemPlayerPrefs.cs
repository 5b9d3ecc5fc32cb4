using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Wraps PreviewLabs PlayerPrefs with key checks; keys must exist before they are set, and Blanker
/// rebuilds the full set of defaults.
/// </summary>
public class SystemPlayerPrefs : MonoBehaviour {
	
	[HideInInspector]
	public int game;
	
	
	public Hashtable ppStrings;
	
	public Hashtable ppBools;
	
	public Hashtable ppInts;
	
	public Hashtable ppFloats;
	
	public Hashtable ppAchievements;
	
	public Hashtable ppAchievementsCounts;
   
	
	
	/**sysPrefStrings()
	 * Un elenco delle principali
	 * impostazioni necessari per
	 * il corretto funzionamento del
	 * sistema.
	 */
	public Hashtable sysPrefStrings() {
		
		Hashtable pps = new Hashtable();
		
		pps.Add("player_email", "");
		pps.Add("player_name", "");
		pps.Add("player_password", "");
		pps.Add("player_udid", "");
		pps.Add("player_social", "inApp");
		pps.Add("player_avatar", "0");
		
		return pps;
	}
	
	/**SetString(string name, string value, bool flush)
	 * @name Nome della chiave da impostare
	 * @value Valore stringa da impostare
	 * @flush Facoltativo. Flag di salvataggio automatico. In caso negativo, utilize PreviewLabs.PlayerPrefs.Flush()
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * 
	 * Imposta un valore di tipo stringa
	 * ad una chiave. Visualizza errore se la chiave è inesistente.
	 */
	public void SetString(string name, string value, bool flush = true, bool nocontrol = false) {
		
		// Only keys that already exist can be written; new keys need nocontrol, otherwise the
		// write is logged as an error and dropped.
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			return;
		}
		
		PreviewLabs.PlayerPrefs.SetString(name, value);
		
		if(flush) {
			PreviewLabs.PlayerPrefs.Flush();
		}
	}
	
	/**SetInt(string name, int value, bool flush)
	 * @name Nome della chiave da impostare
	 * @value Valore intero da impostare
	 * @flush Facoltativo. Flag di salvataggio automatico. In caso negativo, utilize PreviewLabs.PlayerPrefs.Flush()
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * 
	 * Imposta un valore di tipo intero
	 * ad una chiave. Visualizza errore se la chiave è inesistente.
	 */
	public void SetInt(string name, int value, bool flush = true, bool nocontrol = false) {
		
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			return;
		}
		
		PreviewLabs.PlayerPrefs.SetInt(name, value);
		
		if(flush) {
			PreviewLabs.PlayerPrefs.Flush();
		}
	}
	
	/**SetFloat(string name, float value, bool flush)
	 * @name Nome della chiave da impostare
	 * @value Valore decimale da impostare
	 * @flush Facoltativo. Flag di salvataggio automatico. In caso negativo, utilize PreviewLabs.PlayerPrefs.Flush()
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * 
	 * Imposta un valore di tipo decimale
	 * ad una chiave. Visualizza errore se la chiave è inesistente.
	 */
	public void SetFloat(string name, float value, bool flush = true, bool nocontrol = false) {
		
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			return;
		}
		
		PreviewLabs.PlayerPrefs.SetFloat(name, value);
		
		if(flush) {
			PreviewLabs.PlayerPrefs.Flush();
		}
	}
	
	/**SetBool(string name, bool value, bool flush)
	 * @name Nome della chiave da impostare
	 * @value Valore boleano da impostare
	 * @flush Facoltativo. Flag di salvataggio automatico. In caso negativo, utilize PreviewLabs.PlayerPrefs.Flush()
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * 
	 * Imposta un valore di tipo boleano
	 * ad una chiave. Visualizza errore se la chiave è inesistente.
	 */
	public void SetBool(string name, bool value, bool flush = true, bool nocontrol = false) {
		
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			return;
		}
		
		PreviewLabs.PlayerPrefs.SetBool(name, value);
		
		if(flush) {
			PreviewLabs.PlayerPrefs.Flush();
		}
	}
	
	/**GetString(string name)
	 * @name Nome della chiave da controllare
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * Restituisce il valore con tipo
	 * stringa della chiave selezionata.
	 * Visualizza errore se la chiave
	 * è inesistente.
	 */
	public string GetString(string name, bool nocontrol = false) {
		
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			// A missing key returns this marker string instead of throwing, so callers must
			// compare against it.
			return "!ERROR!";
		}
		
		return PreviewLabs.PlayerPrefs.GetString(name);
	}
	
	/**GetInt(string name)
	 * @name Nome della chiave da controllare
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * Restituisce il valore con tipo
	 * intero della chiave selezionata.
	 * Visualizza errore se la chiave
	 * è inesistente.
	 */
	public int GetInt(string name, bool nocontrol = false) {
		
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			return 0;
		}
		
		return PreviewLabs.PlayerPrefs.GetInt(name);
	}
	
	/**GetFloat(string name)
	 * @name Nome della chiave da controllare
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * Restituisce il valore con tipo
	 * decimale della chiave selezionata.
	 * Visualizza errore se la chiave
	 * è inesistente.
	 */
	public float GetFloat(string name, bool nocontrol = false) {
		
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			return 0f;
		}
		
		return PreviewLabs.PlayerPrefs.GetFloat(name);
	}
	
	/**GetBool(string name)
	 * @name Nome della chiave da controllare
	 * @nocontrol Facoltativo. Solo in casi eccessionali, ignora il controllo sulla chiave ricevuta.
	 * Restituisce il valore con tipo
	 * boleano della chiave selezionata.
	 * Visualizza errore se la chiave
	 * è inesistente.
	 */
	public bool GetBool(string name, bool nocontrol = false) {
		
		if(!nocontrol && !HasKey(name)) {
			
			Debug.LogError("Non esiste la chiave: " + name);
			return false;
		}
		
		return PreviewLabs.PlayerPrefs.GetBool(name);
	}
	
	/**HasKey(string name)
	 * @name Chiave da cercare
	 * Restituisce la presenza della
	 * chiave all'iterno dei PlayerPrefs.
	 */
	public bool HasKey(string name) {
		
		return PreviewLabs.PlayerPrefs.HasKey(name);
	}
	
	/**Blanker()
	 * Resetta tutte le impostazioni
	 * riportandole ai valori iniziali
	 * come da elenco prefatto nel lavoro.
	 */
	public void Blanker() {

		// The language is read before the full delete so it survives the reset.
		string loc = string.Empty;
		bool hasLoc = HasKey("language");
		if(hasLoc) loc = PreviewLabs.PlayerPrefs.GetString("language");
	
		//Azzera tutte le impostazioni
		PreviewLabs.PlayerPrefs.DeleteAll();
		
		//Ricrea le impostazioni di sistema
		PreviewLabs.PlayerPrefs.SetBool("install", true);
		// The install flag and the saved language are written back first, so defaults from the
		// tables below can still override them.
		if(hasLoc) PreviewLabs.PlayerPrefs.SetString("language", loc);

	    foreach(DictionaryEntry pps in sysPrefStrings()) {

   			// System strings come before the component tables, so a table entry with the same key
   			// overrides them.
   			PreviewLabs.PlayerPrefs.SetString(pps.Key.ToString(), pps.Value.ToString());
	    }
	    
	    //Ricrea le impostazioni definite nel prefs principale
	    foreach(DictionaryEntry pps in ppBools) {

   			PreviewLabs.PlayerPrefs.SetBool(pps.Key.ToString(), Convert.ToBoolean(pps.Value));
	    }
	    foreach(DictionaryEntry pps in ppStrings) {

   			PreviewLabs.PlayerPrefs.SetString(pps.Key.ToString(), pps.Value.ToString());
	    }
	    foreach(DictionaryEntry pps in ppInts) {

   			// Values are parsed from their text form; a value that does not parse as a number
   			// throws and stops the reset before the final Flush.
   			PreviewLabs.PlayerPrefs.SetInt(pps.Key.ToString(), int.Parse(pps.Value.ToString()));
	    }
	    foreach(DictionaryEntry pps in ppFloats) {

	   		PreviewLabs.PlayerPrefs.SetFloat(pps.Key.ToString(), float.Parse(pps.Value.ToString()));
	    }
	    foreach(DictionaryEntry pps in ppAchievements) {

	   		PreviewLabs.PlayerPrefs.SetBool(pps.Key.ToString(), Convert.ToBoolean(pps.Value));
	    }
	    foreach(DictionaryEntry pps in ppAchievementsCounts) {

	   		PreviewLabs.PlayerPrefs.SetInt(pps.Key.ToString(), int.Parse(pps.Value.ToString()));
		}

		// One flush at the end writes the whole rebuilt set together.
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	void OnApplicationPause () {
    	// Flushing on pause and quit saves writes made with flush set to false.
    	PreviewLabs.PlayerPrefs.Flush();
	}
	
	void OnApplicationQuit () {
    	PreviewLabs.PlayerPrefs.Flush();
	}
}
