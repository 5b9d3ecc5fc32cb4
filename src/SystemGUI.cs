using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Draws one overlay at a time in priority order: scene loading first, then the busy indicator,
/// then the popup. The component is enabled only while one of them is active.
/// </summary>
public class SystemGUI : MonoBehaviour {
	
	[System.Serializable]
	public class PopupSettings {
		public Texture bgPopup;								//Texture di background
		public float popupW = 50;							//Larghezza popup percentuale su src_width
		public float popupH = 50;							//Altezza popup percentuale su src_height
		public float popupX = 50;							//Posizione X1 popup percentuale su src_width
		public float popupY = 50;							//Posizione Y1 popup percentuale su src_height
		public Color alphaPopup;
		public float popupBtnH = 10;						//Altezza bottoni percentuale su popupH
		public bool customWindowStyle;						//Stile finestra personalizzata
		public int customWindowIndex;						//Indice della finestra personalizzata
		public bool customLabelStyle;						//Stile testo personalizzata
		public int customLabelIndex;						//Indice testo personalizzata
		public bool customButtonStyle;						//Stile bottone personalizzata
		public int customButtonIndex;						//Indice bottone personalizzata
	}
	
	[System.Serializable]
	public class LoadSettings {
		public Texture loading;								//Immagine di caricamento applicazione Ajax
		public float loadDim = 25;							//Dimensione percentuale immagine caricamento su src_height
		public Texture bgLoad;								//Texture di background
		public Color alphaLoad;
		public Texture[] bgLoadScene;						//Immagini di background per caricamenti di scene
	}
	
	public GUISkin skin;									//GUIStyle di utilizzo
	public PopupSettings popupSettings;						//Impostazioni del popup
	public LoadSettings loadSettings;						//Impostazioni del caricamento
	public bool loadScene;									//Flag caricamento scena in corso
	public bool loadAjax;									//Flag caricamento AJAX in corso
	public bool popup;										//Flag popup aperto
	[HideInInspector]
	public bool boolConfirm;
	[HideInInspector]
	public bool boolCancel;
	[HideInInspector]
	public GUIContent popupTitle;
	[HideInInspector]
	public GUIContent popupMsg;
	[HideInInspector]
	public GUIContent popupConfirm;
	[HideInInspector]
	public GUIContent popupCancel;
	string popupCallbackName;
	GameObject popupCallbackTarget;
	NetworkGalvalixBased networkScript;
	SystemaScript sysScript;
		
	int rndLoadImg;											//Indice usato per randomizzare l'immagine di caricamento
	int rndLoadText;										//Indice usato per randomizzare il testo
	float percWidth;										//Pixel larghezza percentuale
	float percHeight;										//Pixel altezza percentuale
	Rect bgSize;
	Rect loadSize;											//Grandezza immagine di caricamento
	Rect cancelPos;
	Rect confirmPos;
	Vector2 rot;											//Vettore rotazione
	float ang;
	float popupWPerc;
	float popupHPerc;
	float percPopW;
	float percPopH;
	float border;
	float btnDimW;
	float btnDimH;
	
	/**Start()
	 * Inizializza variabili necessarie
	 * per i calcoli della GUI in tempo reale.
	 */
	void Start() {
		
		networkScript = GetComponentInChildren<NetworkGalvalixBased>();
		sysScript = GetComponent<SystemaScript>();
		
		// Picks one background for the scene loading screen per Start; bgLoadScene must not be
		// empty, or OnGUI fails when drawing it.
		rndLoadImg = UnityEngine.Random.Range(0, loadSettings.bgLoadScene.Length);		
		// One percent of the screen in pixels, for example 1080 wide gives 10.8.
		percWidth = Screen.width * 0.01f;
		percHeight = Screen.height * 0.01f;
		
		var dim = loadSettings.loadDim * percHeight;
		
		// Square loading image centered on the screen; with loadDim 25 on a 1920 high screen it is
		// 480 pixels per side.
		loadSize = new Rect(Screen.width * 0.5f - dim * 0.5f, Screen.height * 0.5f - dim * 0.5f, dim, dim);
		
		rot = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		
		// The background is a square as big as the longest side and centered, so it covers the
		// screen without stretching; on 1920x1080 it is 1920x1920 starting at y -420.
		if(Screen.width > Screen.height)
		{
			bgSize = new Rect(0, Screen.height * 0.5f - Screen.width * 0.5f, Screen.width, Screen.width);
		} else {

			bgSize = new Rect(Screen.width * 0.5f - Screen.height * 0.5f, 0, Screen.height, Screen.height);
		}
		
		popupWPerc = popupSettings.popupW * percWidth;
		popupHPerc = popupSettings.popupH * percHeight;
		
		//Se il font non è assegnato non viene visualizzato
		//forzo la presenza del font selezionato.		
		foreach(GUIStyle gs in skin.customStyles) {
			// Clearing the font makes custom styles use the skin's default font, so styles without
			// an assigned font still draw text.
			gs.font = null;
		}
		
		// Popup sizes below are percentages of the popup itself: a 50 percent wide popup on 1080
		// is 540 pixels, percPopW 5.4, and border 54.
		percPopW = popupWPerc * 0.01f;
		percPopH = popupHPerc * 0.01f;
		border = percPopW * 10;
		btnDimH = percPopH * popupSettings.popupBtnH;
	}
	
	/**OnLevelWasLoaded()
	 * Alla fine del caricamento del
	 * Level, chiude tutte le aperture in atto.
	 */
	void OnLevelWasLoaded() {
		
		loadScene = false;
		loadAjax = false;
		popup = false;
	}
	
	/**LoadScene(string sceneName)
	 * @sceneName Nome Level da caricare
	 * Apre la schermata di caricamento di scene
	 * e successivamente lancia il level passato.
	 */
	public void LoadScene(string sceneName) {
		
		loadScene = true;
		// Enabling the component turns OnGUI on so the loading screen draws until the new level
		// loads.
		enabled = true;
		
		StartCoroutine(LoadNewScene(sceneName));
	}
	
	/**LoadNewScene(string sceneName)
	 * @sceneName Nome level da caricare
	 * Funzione che carica il nuovo scene
	 * con ritardo di circa 0.1 secondi.
	 */
	IEnumerator LoadNewScene(string sceneName) {
		
		// The short wait leaves at least one frame for the loading screen to appear before the
		// level load.
		yield return new WaitForSeconds(0.1f);
		
		Application.LoadLevel(sceneName);
	}
	
	/**LoadAjax(bool onoff)
	 * @onoff Imposta il caricamento grafico
	 * di AJax
	 * Apre la schermata di caricamento AJAX.
	 */
	public void LoadAjax(bool onoff) {
		
		loadAjax = onoff;
		
		// The component is switched off only when no popup or scene load still needs OnGUI.
		if(!popup && !loadScene)
		{
			enabled = onoff;
		}
	}
	
	/**OpenPopup(GUIContent msg, GUIContent title, GUIContent confirm, GameObject callbackTarget, string callbackName, GUIContent cancel)
	 * @msg Testo del popup
	 * @title Titolo del popup
	 * @confirm Testo del pulsante di conferma
	 * @callbackTarget Gameobject target che riceverà il segnale del popup
	 * @callbackName Nome del messaggio da inviare al target
	 * 
	 * Esegue una finestra popup, modificabile graficamente
	 * in base alle forme definite dalla classe PopupSettings.
	 * Facoltativo è la mancanza del callbackTarget, che
	 * disattiva totalmente il pulsante di conferma.
	 * Richiede il metodo PopupCallback sul target.
	 */
	public void OpenPopup(GUIContent msg, GUIContent title = null, GUIContent confirm = null, GameObject callbackTarget = null, string callbackName = "", GUIContent cancel = null) {
		
		if(cancel == null) {
			cancel = new GUIContent("Cancel");
		}
		if(title == null) {
		
			title = GUIContent.none;
		}
		
		popupTitle 				= title;
		popupMsg 				= msg;
		popupConfirm 			= confirm;
		popupCallbackTarget 	= callbackTarget;
		popupCallbackName 		= callbackName;
		popupCancel				= cancel;
		
		if(popupCallbackTarget != null) {

			// With a callback target but no confirm text, confirm and cancel are the same content,
			// which leaves a single centered button that fires the callback.
			if(popupConfirm == null || popupConfirm == GUIContent.none) popupConfirm = popupCancel;
		}
		
		popup = true;
		enabled = true;
		
		// The banner is shown with the popup unless the player has the "noads" preference.
		if(!sysScript.ppScript.GetBool("noads")) {
			sysScript.GoogleAdsBannerShow(TextAnchor.LowerCenter, GADBannerSize.BANNER);
		}
	}
	
	/**ClosePopup()
	 * Chiude la finestra popup.
	 */
	void ClosePopup() {

		popup = false;
		enabled = false;
		
		sysScript.GoogleAdsBannerHide();
	}
	
	/**OnGUI()
	 * Visualizza i contenuti in base
	 * allo stato del flag di apertura.
	 */
	void OnGUI() {

		GUI.skin = skin;
		GUI.depth = -10;
		
		if(loadScene) {
			
			GUI.DrawTexture(bgSize, loadSettings.bgLoadScene[rndLoadImg]);
		} else if(loadAjax) {
		
			GUI.color = loadSettings.alphaLoad;
			GUI.DrawTexture(bgSize, loadSettings.bgLoad);
			GUI.color = Color.white;
			
			// A texture twice as tall as wide is read as two stacked frames: the top half spins
			// backward at half speed and the bottom half spins forward, layered.
			if(loadSettings.loading.height == loadSettings.loading.width * 2) {
			
				GUIUtility.RotateAroundPivot(ang * -0.5f, rot);
				GUI.DrawTextureWithTexCoords(loadSize, loadSettings.loading, new Rect(0,0,1,0.5f));
				// The counter-rotation undoes the first rotation before the full-speed one is
				// applied.
				GUIUtility.RotateAroundPivot(ang * 0.5f, rot);
			}
			
			GUIUtility.RotateAroundPivot(ang, rot);
			if(loadSettings.loading.height == loadSettings.loading.width * 2) {
				
				GUI.DrawTextureWithTexCoords(loadSize, loadSettings.loading, new Rect(0,0.5f,1,0.5f));
			} else {
				
				GUI.DrawTexture(loadSize, loadSettings.loading);
			}
			
			// Spins 20 degrees per second.
			ang += (20 * Time.deltaTime);
		} else if(popup) {
			
			if(popupSettings.bgPopup != null) {
				
				GUI.depth = -10;
				GUI.color = popupSettings.alphaPopup;
				GUI.DrawTexture(bgSize, popupSettings.bgPopup);
				GUI.color = Color.white;
			}
			
			GUI.color = Color.white;
			GUI.depth = 1;
			
			GUIStyle gsWindow = skin.window;
			// The custom style indexes must be valid for skin.customStyles, or this throws.
			if(popupSettings.customWindowStyle) gsWindow = skin.customStyles[popupSettings.customWindowIndex];
			
			GUI.Window(0, new Rect( percWidth * popupSettings.popupX - popupWPerc * 0.5f, percHeight * popupSettings.popupY - popupHPerc * 0.5f, popupWPerc, popupHPerc), PopupWindow, popupTitle, gsWindow);
		}
	}
		
	/**PopupWindow(int windowID)
	 * @windowID Id della finestra
	 * Popup generata sopra la GUI.
	 * La forma del popup è possibile
	 * modificarla graficamente.
	 * Deve esserci almeno una callback
	 * per poter visualizzare la Confirm.
	 */
	void PopupWindow(int windowID) {
		
		GUI.color = Color.white;
		
		GUIStyle gsLabel = skin.label;
		if(popupSettings.customLabelStyle) gsLabel = skin.customStyles[popupSettings.customLabelIndex];
		
		GUIStyle gsButton = skin.button;
		if(popupSettings.customButtonStyle) gsButton = skin.customStyles[popupSettings.customButtonIndex];
		
		// One button: it is centered and half the popup wide; with two buttons each is 35 percent
		// wide, set side by side around the center.
		if(popupCallbackTarget == null || (popupCallbackTarget != null && popupConfirm == popupCancel)) {
			
			btnDimW = percPopW * 50;
			
			cancelPos = new Rect(popupWPerc * 0.5f - btnDimW * 0.5f, popupHPerc - btnDimH - border, btnDimW, btnDimH);
			confirmPos = cancelPos;
		} else {
			
			btnDimW = percPopW * 35;
			
			cancelPos = new Rect(popupWPerc * 0.5f + border * 0.5f,	popupHPerc - btnDimH - border, btnDimW, btnDimH);
			confirmPos = new Rect(popupWPerc * 0.5f - btnDimW - border * 0.5f, popupHPerc - btnDimH - border, btnDimW, btnDimH);
		}
		
		var contWidth = popupWPerc - border * 2;
		// The text area leaves a border on each side and room for the buttons: three borders plus
		// the button height are taken off.
		var contHeight = popupHPerc - border * 3 - btnDimH;
		
		GUI.Label(new Rect(popupWPerc * 0.5f - contWidth * 0.5f, border, contWidth, contHeight) , popupMsg, gsLabel);
		
		if(popupCallbackTarget != null && GUI.Button(confirmPos, popupConfirm, gsButton)) {

			popupCallbackTarget.SendMessage("PopupCallback", popupCallbackName);
			
			ClosePopup();
		}
		
		// When confirm and cancel are the same content, no separate cancel button is drawn; the
		// single button shows the same text.
		if(popupConfirm != popupCancel && GUI.Button(cancelPos, popupCancel, gsButton)) {
			
			ClosePopup();
		}
	}
	
	/**GuiEnabling()
	 * Blocca temporaneamente l'attività della
	 * GUI durante il caricamento di nuove
	 * scene, oppure di aperture popup.
	 */
	public void GuiEnabling() {
		
		// Follows the network loading flag once per call: it shows the busy indicator and banner
		// when loading starts and hides them when it ends.
		if(networkScript.isLoading && !loadAjax) {
			
			if(!sysScript.ppScript.GetBool("noads")) {
				sysScript.GoogleAdsBannerShow(TextAnchor.LowerCenter, GADBannerSize.BANNER);
			}
			
			LoadAjax(true);
			
		} else if(!networkScript.isLoading && loadAjax) {
				
			sysScript.GoogleAdsBannerHide();
			
			LoadAjax(false);
		}
		
		// Disables later GUI controls of the caller while any overlay is up, so input goes only to
		// the overlay.
		if(loadAjax || loadScene || popup) GUI.enabled = false;
		
		GUI.depth = 10;
	}
}
