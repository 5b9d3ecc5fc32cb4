using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bridges the SPFacebook singleton and one receiver object: every request stores its caller in
/// callBackObj, and all results are delivered to that object by SendMessage, so only one caller
/// gets answers at a time.
/// </summary>
public class SocialBehave : MonoBehaviour {
	
	[System.Serializable]
	public class FacebookSettings {
		public string likedUsPageId;		//Id Pagina Facebook
		public string likedUsPageUrl;		//Url pagina Facebook
	}
	
	[HideInInspector]
	public FacebookSettings fbSettings;		//Opzioni sulla pagina facebook del gioco
	
	[HideInInspector]
	public GameObject callBackObj;
	
	[HideInInspector]
	public bool fbLogged;					//Attualmente loggato su facebook
	[HideInInspector]
	public bool fbPosted;
	[HideInInspector]
	public bool fbScoreSent;
	[HideInInspector]
	public bool fbScoreDeleted;
	[HideInInspector]
	public FacebookUserInfo fbUser;			//Informazioni sull'utente Facebook
	[HideInInspector]
	public List<FacebookUserInfo> fbFriends;//Informazioni sugli amici
	[HideInInspector]
	public int fbUserScore;					//Score dell utente corrente
	[HideInInspector]
	public Dictionary<string, FBScore> fbAllScore;
	
	bool fbSystemLogging;					//Flag di logging
	bool fbSystemLikeUsChecking;			//Flag di like
	
	/////////////////
	//PUNTI DI USCITA DAL COMPONENTE
	//FUNZIONI DI CALLBACK INVIATE AL CALLBACKOBJ
	/////////////////

	/**Awake()
	 * Richiama le componenti
	 * necessarie per interagire con
	 * il componente Facebook SDK.
	 */
	void Awake() {
		
		// Listeners are registered before Init so that the facebook_inited event, and any events
		// it triggers, cannot arrive before a handler exists.
		SA_Singleton<SPFacebook>.instance.addEventListener("facebook_inited", 						OnInit);
		SA_Singleton<SPFacebook>.instance.addEventListener("authentication_succeeded", 				OnAuth);
		// A failed authentication is reported through the same handler as a failed user data load,
		// so the receiver gets FacebookFailure with "OnUserDataLoadFailed" in both cases.
		SA_Singleton<SPFacebook>.instance.addEventListener("authentication_failed", 				OnUserDataLoadFailed);
		SA_Singleton<SPFacebook>.instance.addEventListener("user_data_loaded", 						OnUserDataLoaded);
		SA_Singleton<SPFacebook>.instance.addEventListener("user_data_failed_to_load", 				OnUserDataLoadFailed);
		SA_Singleton<SPFacebook>.instance.addEventListener("friends_data_loaded", 					OnFriendsDataLoaded);
		SA_Singleton<SPFacebook>.instance.addEventListener("friends_failed_to_load", 				OnFriendDataLoadFailed);
		SA_Singleton<SPFacebook>.instance.addEventListener("post_failed", 							OnPostFailed);
		SA_Singleton<SPFacebook>.instance.addEventListener("post_succeeded", 						OnPost);
		SA_Singleton<SPFacebook>.instance.addEventListener("app_request_complete", 					OnAppInviteRequestComplete);
		SA_Singleton<SPFacebook>.instance.addEventListener("game_focus_changed", 					OnFocusChanged);
	
		SA_Singleton<SPFacebook>.instance.addEventListener("likes_list_loaded", 					OnLikesLoaded);
		
		SA_Singleton<SPFacebook>.instance.addEventListener("player_scores_request_complete", 		OnPlayerScoreRequestComplete);
		SA_Singleton<SPFacebook>.instance.addEventListener("app_scores_request_complete", 			OnAppScoreRequestComplete);
		SA_Singleton<SPFacebook>.instance.addEventListener("submit_score_request_complete", 		OnSubmitScoreRequestComplete);
		SA_Singleton<SPFacebook>.instance.addEventListener("delete_scores_request_complete", 		OnDeleteScoreRequestComplete);

		// Until some request sets a caller, callbacks go to this object itself, so it receives the
		// result of the automatic login done at initialization.
		callBackObj = gameObject;

		SA_Singleton<SPFacebook>.instance.Init();
	}
	
	/**LoadFriendsInfo(GameObject caller, int num = 20)
	 * @caller Richiedente
	 * @num Numero di amici da caricare
	 * Richiama il caricamento degli amici
	 * dalla componenete Facebook SDK.
	 */
	public void LoadFriendsInfo(GameObject caller, int num = 20) {

		// Each public request overwrites callBackObj, so a second request made before the first
		// answers redirects both replies to the newer caller.
		callBackObj = caller;

		SA_Singleton<SPFacebook>.instance.LoadFrientdsInfo(num);
	}
	
	/**FacebookLogin(GameObject caller)
	 * Esegue il login Facebook
	 * richiedendo i permessi
	 * email e publish_actions.
	 */
	public void FacebookLogin(GameObject caller) {

		callBackObj = caller;

		SA_Singleton<SPFacebook>.instance.Login("email, publish_actions");
	}
	
	/**FacebookShare(GameObject caller, string flink, string flinkname,
	 		 * string flinkcaption, string flinkdescription, string fpicture)
	 * @caller Richiedente
	 * @flink Link alla condivisione
	 * @flinkname Link alla condivisione, nome gioco
	 * @flinkcaption Link alla condivisione, caption
	 * @flinkdescription Link alla condivisione, descrizione
	 * @fpicture Link alla condivisione, immagine
	 * Resutituisce una condivisione, a seconda
	 * solo dell'avvenuto link.
	 */
	public void FacebookShare(GameObject caller, string flink, string flinkname, string flinkcaption, string flinkdescription, string fpicture) {
		
		callBackObj = caller;

		SA_Singleton<SPFacebook>.instance.PostWithAuthCheck(
			string.Empty
			, flink
			, flinkname
			, flinkcaption
			, flinkdescription
			, fpicture
			, string.Empty
			, string.Empty
			, string.Empty
		);
	}
	
	/**FacebookInvite(GameObject caller, string msg)
	 * @caller Richiedente
	 * @msg Messaggio di richiesta al contatto
	 * Genera la richiesta di invitare
	 * amici nel proprio gioco.
	 * Richiede l'app installata in Facebook.
	 */
	public void FacebookInvite(GameObject caller, string msg) {

		callBackObj = caller;
		
		SA_Singleton<SPFacebook>.instance.AppRequest(msg, null, string.Empty, null, null, string.Empty, string.Empty);
	}
	
	/**FacebookLikePage(GameObject caller)
	 * @caller Richiedente
	 * Controlla se esiste un like sulla pagina
	 * Facebook del gioco.
	 */
	public void FacebookLikePage(GameObject caller) {

		callBackObj = caller;

		// The like state is read from data already loaded; on the first call it may be missing,
		// which is why a false result triggers LoadLikes instead of being reported.
		bool liked = SA_Singleton<SPFacebook>.instance.IsUserLikesPage(SA_Singleton<SPFacebook>.instance.UserId, fbSettings.likedUsPageId);
		
		// When the check was started by opening the page, the result is reported as it stands,
		// true or false, and the flag is cleared so returning to focus does not loop.
		if(fbSystemLikeUsChecking) {
			
			fbSystemLikeUsChecking = false;
			callBackObj.SendMessage("FacebookLikedUsSuccess", liked);
			return;
		}
		
		// Not liked yet, so the likes list is reloaded; OnLikesLoaded continues the flow and may
		// open the page.
		if(!liked) {

			SA_Singleton<SPFacebook>.instance.LoadLikes(SA_Singleton<SPFacebook>.instance.UserId, fbSettings.likedUsPageId);
		} else {

			callBackObj.SendMessage("FacebookLikedUsSuccess", liked);
		}
	}
	
	/**LoadAppScores(GameObject caller)
	 * @caller Richiedente
	 * Carica lo score generale del gioco.
	 */
	public void LoadAppScores(GameObject caller) {

		callBackObj = caller;

		SA_Singleton<SPFacebook>.instance.LoadAppScores();
	}
	
	/**LoadScore(GameObject caller)
	 * @caller Richiedente
	 * Carica lo score utente.
	 */
	public void LoadScore(GameObject caller) {

		callBackObj = caller;
		
		SA_Singleton<SPFacebook>.instance.LoadPlayerScores();
	}
	
	/**SubmitScore(GameObject caller, int score)
	 * @caller Richiedente
	 * @score Punteggio da inviare
	 * Invai uno score Facebook
	 * con il punteggio ricevuto.
	 */
	public void SubmitScore(GameObject caller, int score) {

		callBackObj = caller;
		
		SA_Singleton<SPFacebook>.instance.SubmitScore(score);
	}
	
	/**DeletePlayerScores(GameObject caller)
	 * @caller Richiedente
	 * Elimina un punteggio Facebook.
	 */
	public void DeletePlayerScores(GameObject caller) {

		callBackObj = caller;
		
		SA_Singleton<SPFacebook>.instance.DeletePlayerScores();
	}
	
	/**FacebookShare(string msg, Texture2D texture = null)
	 * @msg Messaggio da condividere
	 * @texture Immagine da condividere
	 * Condivide su Facebook il messaggio
	 * e l'immagine ricevuti.
	 */
	public void FacebookShare(string msg, Texture2D texture = null) {
		
		SPShareUtility.FacebookShare(msg, texture);
	}
	
	
	/**SocialLogin(string email, string username, string password, string social, string avatar)
	 * @email Email di accesso
	 * @username Username di accesso
	 * @password Password di accesso
	 * @social Provenienza del login
	 * @avatar Avatar dell utente loggato
	 * Sfrutta l'azione di login per
	 * salvare il profilo dell utente
	 * sul server; lavora in stretta
	 * connessione con SystemaScript.cs
	 * e NetworkScript.cs.
	 */
	void SocialLogin(string email, string username, string password, string social, string avatar) {

		// Order matters: the receiver of FacebookLoginSuccess reads email, username, password,
		// social and avatar by position.
		string[] datas = { email, username, password, social, avatar };
		
		callBackObj.SendMessage("FacebookLoginSuccess",datas);
	}
	
	/**CheckLikePage()
	 * Riproduce l apertura del link
	 * Facebook per ottenere il like.
	 */
	void CheckLikePage() {

		// Set before leaving the app so that OnApplicationFocus or OnFocusChanged re-runs the like
		// check when the user comes back.
		fbSystemLikeUsChecking = true;
		
		Application.OpenURL(fbSettings.likedUsPageUrl);
	}

	/////////////////
	//EVENTI AUTOMATICI SU COMPLETAMENTO CARICAMENTI
	/////////////////

	/**OnLikesLoaded()
	 * Funzione di controllo del like.
	 * Controlla se l'utente logga appartiene
	 * alla lista Like della pagina Facebook.
	 * In caso negativo, richiede il like.
	 */
	void OnLikesLoaded() {
		
		bool liked = SA_Singleton<SPFacebook>.instance.IsUserLikesPage(SA_Singleton<SPFacebook>.instance.UserId, fbSettings.likedUsPageId);
		
		// Still not liked after a fresh load: the page is opened in the browser and the check
		// resumes on regaining focus.
		if(!liked) {

			CheckLikePage();
		} else {

			callBackObj.SendMessage("FacebookLikedUsSuccess", liked);
		}
	}
	
	/**OnAppInviteRequestComplete(CEvent e)
	 * Se il caricamento delle richieste
	 * d'invio ad amici va a buon fine,
	 * restituisce le informazioni dei
	 * risultati della chiamata Facebook.
	 */
	private void OnAppInviteRequestComplete(CEvent e) {

		callBackObj.SendMessage("FacebookInviteSuccess", e);
	}
	
	/**OnPlayerScoreRequestComplete(CEvent e)
	 * Se il caricamento delle chiamate
	 * dei Player Scores va a buon fine.
	 */
	void OnPlayerScoreRequestComplete(CEvent e)
	{
		// The event data is cast with "as"; a payload that is not an FB_APIResult gives null and
		// the next line throws.
		FB_APIResult result = e.data as FB_APIResult;
		
		if(result.IsSucceeded)
		{
			// Only the score recorded for this game's own app id is kept.
			fbUserScore = SA_Singleton<SPFacebook>.instance.GetCurrentPlayerIntScoreByAppId(FB.AppId);
			
			callBackObj.SendMessage("FacebookUserScoreSuccess", fbUserScore);
		} else {

			callBackObj.SendMessage("FacebookFailure", "OnPlayerScoreRequestComplete");
		}
	}
	
	/**OnAppScoreRequestComplete(CEvent e)
	 * Se il caricamento della chiamata
	 * App Scores va a buon fine.
	 */
	void OnAppScoreRequestComplete(CEvent e)
	{
		FB_APIResult result = e.data as FB_APIResult;
		
		if(result.IsSucceeded)
		{
			fbAllScore = SA_Singleton<SPFacebook>.instance.appScores;
			
			callBackObj.SendMessage("FacebookAppScoreSuccess", fbAllScore);
		} else {

			callBackObj.SendMessage("FacebookFailure", "OnAppScoreRequestComplete");
		}
	}
	
	/**OnSubmitScoreRequestComplete(CEvent e)
	 * Se l'invio dello score è andato a buon fine,
	 * considerato che è avvenuto un
	 * candidamento dell utente corrente.
	 */
	void OnSubmitScoreRequestComplete(CEvent e)
	{
		FB_APIResult result = e.data as FB_APIResult;
		
		if(result.IsSucceeded)
		{
			fbScoreSent = true;
			
			callBackObj.SendMessage("FacebookCurrentUserScoreSuccess", result);
		} else {

			callBackObj.SendMessage("FacebookFailure", "OnSubmitScoreRequestComplete");
		}
	}
	
	/**OnDeleteScoreRequestComplete(CEvent e)
	 * Se la cancellazione dello score è 
	 * andato a buon fine.
	 */
	void OnDeleteScoreRequestComplete(CEvent e)
	{
		FB_APIResult result = e.data as FB_APIResult;
		
		if(result.IsSucceeded)
		{
			fbScoreDeleted = true;
			
			callBackObj.SendMessage("FacebookCurrentUserScoreDeletedSuccess", result);
		} else { 

			callBackObj.SendMessage("FacebookFailure", "OnDeleteScoreRequestComplete");
		}
	}
	
	/**OnApplicationFocus(bool focus)
	 * Funzione preconfigurata Unity.
	 * Richiamo richiesta di like se l'applicazione
	 * riprende il focus durante il controllo del like.
	 */
	void OnApplicationFocus(bool focus) {
		
		if(focus && fbSystemLikeUsChecking) {

			FacebookLikePage(callBackObj);
		}
	}
	
	/**OnFocusChanged(CEvent e)
	 * @e Evento Facebook
	 * Se è cambiato il focus di Facebook,
	 * il gioco va in pausa.
	 * Se il sistema ha richiesto il like,
	 * viene riattivato il FacebookLikePage().
	 */
	void OnFocusChanged(CEvent e) {
		
		// The event data must be a boxed bool; any other payload throws on this cast.
		bool focus = (bool)e.data;
		
		if(!focus) {

			// Game time is frozen while the Facebook overlay has focus and restored when it
			// closes.
			Time.timeScale = 0;
		} else {
	
			Time.timeScale = 1;
			
			if(fbSystemLikeUsChecking) {

				FacebookLikePage(callBackObj);
			}
		}
	}
	
	/**OnPost()
	 * Evento di corretta condivisione.
	 */
	private void OnPost() {
		
		callBackObj.SendMessage("FacebookPostedSuccess", true);
	}
	
	/**OnPostFailed()
	 * Evento di condivisione fallita.
	 */
	private void OnPostFailed() {

		callBackObj.SendMessage("FacebookFailure", "OnPostFailed");
	}
	
	/**OnFriendDataLoadFailed()
	 * Evento di caricamento amici fallito.
	 */
	private void OnFriendDataLoadFailed() {

		callBackObj.SendMessage("FacebookFailure", "OnFriendDataLoadFailed");
	}
	
	/**OnFriendsDataLoaded()
	 * Evento di caricamento amici riuscito.
	 */
	private void OnFriendsDataLoaded() {
		
		fbFriends = SA_Singleton<SPFacebook>.instance.friendsList;

		callBackObj.SendMessage("FacebookFriendsListSuccess", fbFriends);
	}
	
	/**OnUserDataLoadFailed()
	 * Evento di caricamento utente fallito.
	 */
	private void OnUserDataLoadFailed() {

		callBackObj.SendMessage("FacebookFailure", "OnUserDataLoadFailed");
	}
	
	/**OnUserDataLoaded()
	 * Evento di caricamento utente riuscito.
	 * Attiva funcrtion di SocialLogin() per
	 * sincronizzare l'utente sul server.
	 */
	private void OnUserDataLoaded() {
		
		fbUser = SA_Singleton<SPFacebook>.instance.userInfo;
		
		// Every Facebook login sends the same fixed local password string to the receiver.
		string localpassw = "LOCAL_PASSWORD_PLACEHOLDER";
		
		SocialLogin( fbUser.email, fbUser.username,localpassw,"facebook", fbUser.GetProfileUrl(FacebookProfileImageSize.small) );
	}
	
	/**OnAuth()
	 * Evento di autenticazione utente riuscita.
	 * Richiama il caricamento dati.
	 */
	private void OnAuth() {

		fbLogged = true;
		
		SA_Singleton<SPFacebook>.instance.LoadUserData();
	}
	
	/**OnInit()
	 * Evento di inizializzazione.
	 * Se loggato resititusice login riuscito,
	 * altrimenti fbLogged pari a false.
	 */
	private void OnInit() {
		
		if(SA_Singleton<SPFacebook>.instance.IsLoggedIn) {

			// OnAuth also sets fbLogged and starts loading user data, so a session restored at
			// init goes through the same login flow as an explicit login.
			OnAuth();
			fbLogged = true;
		} else {
			
			fbLogged = false;
		}
	}
}
