/*
 * Signs a player in to a web game service and keeps their account and saved preferences in step
 * with it. Awake loads the stored account from SystemPlayerPrefs into currentUser. Login, the
 * change coroutines and RemindPassword then post forms to daUrl, most of them built by FormMaker
 * from currentUser plus a token made by EncryptString. Login either pulls the server's prefs onto
 * a device whose saved email is empty, or pushes every local pref up with each name and value
 * encrypted. The coroutines set networkScript.isLoading while a request runs and report through
 * the public _ok flags, so callers run them with StartCoroutine and read the flags afterwards.
 */
using System;
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Text;
using System.IO;
using System.Security.Cryptography;

public class NetworkGalvalixLogin : MonoBehaviour {
	NetworkGalvalixBased networkScript;
	SystemPlayerPrefs ppScript;
	LanguageController langScript;
	[Serializable]
	public class CurrentUser {
		public string email;
		public string username;
		public string password;
		public string udid;   
		public string avatar;  
		public Texture avatarTexture;
		public string social = string.Empty;
	}

	/// <summary>
	/// EncryptString and DecryptString use the UTF-8 bytes of these two strings as cipher key and
	/// IV. With the 256-bit block size set there, the IV must encode to exactly 32 bytes.
	/// </summary>
	private string aKey = "KEY_PLACEHOLDER_32_CHARACTERS___";
	private string aiv = "IV_PLACEHOLDER_32_CHARACTERS____";

	[HideInInspector] public int game;
	/// <summary>
	/// login_user and login_type hold the "user" and "msg" fields of the last ok login reply, with
	/// quotes removed. Login compares login_type with "login" to choose download or upload.
	/// </summary>
	public string login_user;
	public string login_type;
	public bool login_ok=false;
	public bool changeUser_ok = false;
	public bool retrievePwd_ok = false;
	
	public bool debug = true;
	public string daUrl = "https://gamenetwork.example/";
	
	public CurrentUser currentUser;
	
	void Awake(){
		networkScript = GetComponent<NetworkGalvalixBased>();
		langScript = GetComponent<LanguageController>();
		ppScript = GetComponent<SystemPlayerPrefs>();
		// Only loads a user when a non-empty email is saved. Otherwise currentUser keeps its
		// serialized values.
		if(ppScript.HasKey("player_email") && ppScript.GetString("player_email") .Length >0)
			BlankUser();
	}

	public void BlankUser(){
		// Slot order must match what SetCurrentUser reads: email, name, password, social, avatar.
		string[] savedUser = new string[5];
			savedUser[0] = ppScript.GetString("player_email");
			savedUser[1] = ppScript.GetString("player_name");
			savedUser[2] = ppScript.GetString("player_password");
			savedUser[3] = ppScript.GetString("player_social");
			savedUser[4] = ppScript.GetString("player_avatar");
		SetCurrentUser(savedUser);
	}
	
	/// <summary>
	/// info needs at least five entries in the order BlankUser builds. The udid comes from prefs,
	/// not from info.
	/// </summary>
	public void SetCurrentUser(string[] info){
		currentUser.email = info[0];
		currentUser.username = info[1];
		currentUser.password = info[2];
		currentUser.social = info[3];
		currentUser.avatar = info[4];
		// The device keeps the udid saved at its last login; a new one is made only when none is saved.
		currentUser.udid = ppScript.GetString("player_udid") != string.Empty ? ppScript.GetString("player_udid") : System.Guid.NewGuid().ToString();
	}
	
	public IEnumerator Login() {
		
		yield return StartCoroutine(networkScript.CheckConnection());
		// With no connection the coroutine ends here, and login_ok keeps its previous value.
		if(!networkScript.isConnected) { networkScript.isLoading = false; yield break; }
		
		networkScript.isLoading = true;
		string url = daUrl + "web/newlogin";
		WWWForm sync = FormMaker();
		WWW syncload = new WWW(url, sync);
		yield return syncload;
		
		if (syncload!= null && string.IsNullOrEmpty(syncload.error)){
			JSONNode ajaxsync = JSON.Parse(syncload.text);
			// SimpleJSON's ToString returns a string value wrapped in quotes, so the comparison
			// includes them, and the fields below strip them.
			if(ajaxsync["status"].ToString() == "\"ok\""){
				if (debug) Debug.Log(ajaxsync.ToString());
				login_ok = true;
				login_type = ajaxsync["msg"].ToString().Replace("\"",string.Empty);
				login_user = ajaxsync["user"].ToString().Replace("\"",string.Empty);
				currentUser.username = ajaxsync["msg2"].ToString().Replace("\"",string.Empty);
				// This must be read before player_email is written below. Otherwise every login
				// would look like an existing install.
				bool newInstall = ppScript.GetString("player_email") == string.Empty;
				ppScript.SetString("player_name",currentUser.username);
				ppScript.SetString("player_email",currentUser.email);
				ppScript.SetString("player_password",currentUser.password);
				ppScript.SetString("player_udid",currentUser.udid);
				ppScript.SetString("player_social",currentUser.social);
				ppScript.SetString("player_avatar",currentUser.avatar,true);
				
				// A download happens only for a device with no saved email whose server reply says
				// "login". Every other ok login uploads the local prefs instead.
				if(newInstall &&  login_type == "login"){
					// scarico direttamente le playerprefs e le metto al loro posto
					
					string urlsync = daUrl+"/web/syncdownload";
				WWWForm syncedown = FormMaker();
				WWW syncloadedown = new WWW(urlsync, syncedown);
				yield return syncloadedown;
				// A failed download leaves the prefs as they are.
				JSONNode ajaxsyncDown = string.IsNullOrEmpty(syncloadedown.error) ? JSON.Parse(syncloadedown.text) : new JSONClass();
				if(debug)
					Debug.LogError(ajaxsyncDown);
				// setto le prefs
				
					for(int i=0;i<ajaxsyncDown["playerprefs"].Count;i++){
					// Trim removes only the quotes at each end that ToString added, not any inside
					// the value.
					string key = ajaxsyncDown["playerprefs"][i]["key"].ToString().Trim(new char[]{'"'});
					string val = ajaxsyncDown["playerprefs"][i]["value"].ToString().Trim(new char[]{'"'});
					
					if(ppScript.ppBools.ContainsKey(key))
						ppScript.SetBool(key, Convert.ToBoolean(val));
					else if(ppScript.ppStrings.ContainsKey(key))
						ppScript.SetString(key, val);
					else if(ppScript.ppFloats.ContainsKey(key))
						ppScript.SetFloat(key, float.Parse(val));
					else if(ppScript.ppInts.ContainsKey(key))
						ppScript.SetInt(key, int.Parse(val));
					else if(ppScript.ppAchievementsCounts.ContainsKey(key))
						ppScript.SetInt(key, int.Parse(val));
						
				}
				
					for(int i=0;i<ajaxsyncDown["achievements"].Count;i++){
					string key = ajaxsyncDown["achievements"][i]["key"].ToString().Trim(new char[]{'"'});
					string val = ajaxsyncDown["achievements"][i]["value"].ToString().Trim(new char[]{'"'});
					
					if(ppScript.ppAchievements.ContainsKey(key))
						ppScript.SetBool(key, Convert.ToBoolean(val));
						
				}
				
				} else {
					
					string urlsync = daUrl+"/web/newsync";
					
					WWWForm synced = FormMaker();
						// Each field name is "playerprefs_" plus the encrypted pref key, and each
						// value encrypts "key_udid_value". The fixed key and IV give the same
						// ciphertext for the same text, so a pref always gets the same field name.
						foreach (DictionaryEntry pp in ppScript.ppStrings) { 
							synced.AddField("playerprefs_" + EncryptString(pp.Key.ToString()),  EncryptString(pp.Key.ToString() +"_"+ currentUser.udid + "_" + ppScript.GetString(pp.Key.ToString())));
						};
						
						
						foreach (DictionaryEntry pp in ppScript.ppInts) { 
							synced.AddField("playerprefs_" + EncryptString(pp.Key.ToString()),  EncryptString(pp.Key.ToString() +"_"+ currentUser.udid + "_" + ppScript.GetInt(pp.Key.ToString())));
						};
						
						
						foreach (DictionaryEntry pp in ppScript.ppFloats) { 
							synced.AddField("playerprefs_" + EncryptString(pp.Key.ToString()),  EncryptString(pp.Key.ToString() +"_"+ currentUser.udid + "_" + ppScript.GetFloat(pp.Key.ToString())));
						};
						
						
						foreach (DictionaryEntry pp in ppScript.ppBools) { 
							synced.AddField("playerprefs_" + EncryptString(pp.Key.ToString()),  EncryptString(pp.Key.ToString() +"_"+ currentUser.udid + "_" + ppScript.GetBool(pp.Key.ToString())));
						};
						
						
						foreach (DictionaryEntry pp in ppScript.ppAchievements) { 
							// Achievements alone use the "achievement_" prefix. Achievement counts
							// below are sent as ints under "playerprefs_".
							synced.AddField("achievement_" + EncryptString(pp.Key.ToString()),  EncryptString(pp.Key.ToString() +"_"+ currentUser.udid + "_" + ppScript.GetBool(pp.Key.ToString())));
						};
						
						foreach (DictionaryEntry pp in ppScript.ppAchievementsCounts) { 
							synced.AddField("playerprefs_" + EncryptString(pp.Key.ToString()),  EncryptString(pp.Key.ToString() +"_"+ currentUser.udid + "_" + ppScript.GetInt(pp.Key.ToString())));
						};
						
					WWW syncloaded = new WWW(urlsync, synced);
					yield return syncloaded;
					if(debug) {
						// The upload reply is parsed and logged only when debug is on. Otherwise
						// the result is not checked.
						JSONNode ajaxsyncUp = JSON.Parse(syncloaded.text);
						Debug.Log(ajaxsyncUp);
						}
					
				
				}
				
			} else {
				// A reply whose status is not ok clears login_ok. A transport error below leaves
				// login_ok untouched and marks the network as disconnected.
				if (debug) Debug.Log(ajaxsync["status"] + " : " + ajaxsync["error"] + ":");
				login_ok = false;
			}
		} else {
			networkScript.isConnected = false;
		}
		// Reached on every path after a connection was found, so isLoading is cleared whether the
		// login succeeded or not.
		networkScript.isLoading = false;
	}
	
	public void Logout() {
		// currentUser is rebuilt from whatever the prefs hold after Blanker runs.
		ppScript.Blanker();
		BlankUser();
	}
	
	public IEnumerator AjaxChangeUsername(string newUsername)
	{ 
		changeUser_ok = false;
		networkScript.isLoading = true;
		// The in-memory name changes before the request, so it stays changed even on failure. Only
		// the saved pref and changeUser_ok wait for an ok reply.
		currentUser.username = newUsername;
		WWWForm form = FormMaker();
		form.AddField("name",newUsername);
		WWW syncload = new WWW (daUrl+"/web/changeusername", form);
		
		yield return syncload;
		if (syncload != null && string.IsNullOrEmpty (syncload.error)) {
			JSONNode ajaxsync = JSON.Parse (syncload.text);
			if (ajaxsync ["status"].ToString () == "\"ok\"") {
				ppScript.SetString ("player_name", newUsername, true);
				changeUser_ok = true;
			}
			if (debug)
				Debug.Log (ajaxsync ["status"]);
		}
		networkScript.isLoading = false;
	}
	
	/// <summary>
	/// Unlike the other coroutines, this one sets no success flag, so callers can only tell the
	/// outcome from player_avatar.
	/// </summary>
	public IEnumerator AjaxChangeAvatar(string newAvatar)
	{ 
		networkScript.isLoading = true;
		currentUser.avatar = newAvatar;
		WWWForm form = FormMaker();
		form.AddField("avatar",newAvatar);
		WWW download = new WWW(daUrl+"/web/changeavatar", form);
		yield return download;
		
		if (download != null && string.IsNullOrEmpty (download.error)) {
			JSONNode ajaxsync = JSON.Parse (download.text);
			if (ajaxsync ["status"].ToString () == "\"ok\"") {
				ppScript.SetString("player_avatar",newAvatar, true);
			}
			if(debug) Debug.Log(ajaxsync ["status"]);
		}
		
		Debug.Log("CHECKARE QUESTO!");
		networkScript.isLoading = false;
	}
	
	public IEnumerator RemindPassword(string email) {
		retrievePwd_ok = false;
		networkScript.isLoading = true;
		// Built by hand rather than by FormMaker, so only the email and the translated mail title
		// and text are posted, with no account fields or token.
		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("title", langScript.Translate("passemailtitle"));
		form.AddField("text", langScript.Translate("passemailtext"));
		
		WWW syncload = new WWW(daUrl+"/web/forgotpassword", form);
		yield return syncload;
		
		
		if(syncload!= null && string.IsNullOrEmpty(syncload.error)){
			JSONNode ajaxsync = JSON.Parse(syncload.text);
			if(ajaxsync["status"].ToString() == "\"ok\"")
				retrievePwd_ok = true;
			if(debug)Debug.Log(ajaxsync["status"]);
		}
		
		networkScript.isLoading = false;
	}
	
	public WWWForm FormMaker()
	{
		WWWForm form = new WWWForm();
		
		form.AddField("name", currentUser.username);
		form.AddField("email", currentUser.email);
		form.AddField("password", currentUser.password);
		form.AddField("udid", currentUser.udid);
		// game is an int. WWWForm sends it as its decimal text.
		form.AddField("game", game);
		form.AddField("social", currentUser.social);
		form.AddField("avatar", currentUser.avatar);
		
		
		// The token encrypts "token_udid_email", so it changes whenever the udid or email changes.
		string token = EncryptString("token_"+currentUser.udid+"_"+ currentUser.email);
		form.AddField("token", token);
		return form;
	}
	
	public string EncryptString(string message)
	{
		byte[] key = Encoding.UTF8.GetBytes(aKey);
		byte[] IV = Encoding.UTF8.GetBytes(aiv);
	 
		string encrypted = null;
		RijndaelManaged rcipher = new RijndaelManaged();
		// A 256-bit block is Rijndael, not AES, so only a matching Rijndael setup with the same
		// key and IV can decrypt the result.
		rcipher.BlockSize = 256;
		rcipher.Key = key;
		rcipher.IV = IV;
		rcipher.Mode = CipherMode.CBC;
	 
		try
		{
			using (MemoryStream msEncrypt = new MemoryStream())
			  {
			    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, rcipher.CreateEncryptor(key, IV), CryptoStreamMode.Write))
			        {
			            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
			            {
			                swEncrypt.Write(message);
			                // Closing the writer flushes the final padded block through the
			                // CryptoStream into msEncrypt. ToArray still works after the stream is
			                // closed.
			                swEncrypt.Close();
			            }
			            csEncrypt.Close();
			        }
			        encrypted = Convert.ToBase64String(msEncrypt.ToArray());
					msEncrypt.Close();
			  }
		}
		catch (CryptographicException e)
		{
			Console.WriteLine("A Cryptographic error occurred: {0}", e.Message);
			// Callers get null here. FormMaker and the upload loops would then send the plain
			// prefix, or an empty value.
			return null;
		}
		finally
		{
			rcipher.Clear();
		}
	 
		// Return the encrypted bytes from the memory stream.
		return encrypted;
	}
	
	public string DecryptString(string message)
	{
		byte[] key = Encoding.UTF8.GetBytes(aKey);
		byte[] IV = Encoding.UTF8.GetBytes(aiv);
		string decrypted = null;
		RijndaelManaged rcipher = new RijndaelManaged();
		rcipher.BlockSize = 256;
		rcipher.Key = key;
		rcipher.IV = IV;
		rcipher.Mode = CipherMode.CBC;
	 
		// Input that is not valid Base64 throws here, and a wrong key or bad padding throws at
		// FlushFinalBlock. Neither case is caught in this method.
		byte[] encrypted = Convert.FromBase64String(message);
	 
		using (MemoryStream msDecrypt = new MemoryStream())
		{
	    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, rcipher.CreateDecryptor(), CryptoStreamMode.Write))
	    {
	        csDecrypt.Write(encrypted, 0, encrypted.Length);
	        csDecrypt.FlushFinalBlock();
	        // Read before the streams close, once FlushFinalBlock has written the last block
	        // without its padding.
	        decrypted = Encoding.UTF8.GetString(msDecrypt.ToArray());
	    	csDecrypt.Close();
	    }
	    msDecrypt.Close();
	    
		}
	 
		return decrypted;
	}
	
}
