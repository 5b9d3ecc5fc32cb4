/*
 * Sends the game's HTTP requests as Unity coroutines and leaves each outcome in public fields
 * instead of returning it. Most calls build a form with the sibling NetworkGalvalixLogin's
 * FormMaker, wait on a WWW request and parse the reply with SimpleJSON. When the reply's status is
 * ok, the call fills its result field and usually refreshes serverTime. A transport error clears
 * isConnected, and the calls that return an ID set it to -1. Awake has to run before any
 * coroutine, because it fetches loginScript, which the form-building calls use. Callers should
 * yield on a coroutine before reading its fields, since the fields keep their old values until the
 * reply is parsed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using SimpleJSON;

/// <summary>
/// Wraps the game's web calls; each coroutine stores its result in public fields that callers read
/// after it finishes.
/// </summary>
public class NetworkGalvalixBased : MonoBehaviour
{
    /// <summary>
    /// Gates only the optional logs in each call; MultiplayerFromDB logs the raw reply text
    /// whatever this is set to.
    /// </summary>
    public bool debug = true;
    /// <summary>
    /// Every request path is appended to this base with no separator added, so a base without its
    /// trailing slash would run into the path.
    /// </summary>
    public string daUrl = "https://api.example/";
    /// <summary>
    /// Only CheckConnection ever sets isConnected true; every other call can only clear it. Every
    /// call except MultiplayerFromDB sets isLoading true at its start.
    /// </summary>
    public bool isConnected, isLoading;
    /// <summary>
    /// Empty until some call gets an ok reply, so reading index 1 before then throws
    /// IndexOutOfRangeException. LeaderBoard and MultiplayerFromDB never refresh it.
    /// </summary>
    public string[] serverTime;

    /// <summary>
    /// Assigned only by MultiplayerFromDB, and only from an ok reply; it holds the server's
    /// last_update string exactly as sent.
    /// </summary>
    [HideInInspector]
    public string mplast_update;

    /// <summary>
    /// Sent as the game query parameter by FriendsRandom; no code here assigns it.
    /// </summary>
    [HideInInspector]
    public int game;

	public int createID;
    /// <summary>
    /// ReadMessages replaces both arrays with new ones on each ok reply, so a reference taken
    /// before the call still points at the old rows.
    /// </summary>
    public string[,] msgFrom, msgTo;
	public int updateID;
	/// <summary>
	/// DeleteMessage and DeleteBulkMessages both write deleteID, so its value only reflects
	/// whichever of the two finished last.
	/// </summary>
	public int deleteID;
    public int friendAddID;
    /// <summary>
    /// Written by FriendChangeStatus from the reply's new_id, or -1 on failure.
    /// </summary>
    public int friendDelID;
    /// <summary>
    /// Four columns per friend: id, name, avatar and social, filled by FriendsList.
    /// </summary>
    public string[,] friendsList;
    public string[,] friendsSuggest;
    public string[] friendRandom;
    /// <summary>
    /// Four positional columns per row, filled by LeaderBoard without any keys.
    /// </summary>
    public string[,] leaderBoard;

    NetworkGalvalixLogin loginScript;

    void Awake()
    {
        // NetworkGalvalixLogin must sit on the same GameObject; without it loginScript stays null,
        // and every call that builds a form or reads login_user throws.
        loginScript = this.GetComponent<NetworkGalvalixLogin>();
        // Empty arrays rather than null, so readers see a zero length before any response arrives.
        serverTime = new string[0];
        msgFrom = new string[0,0];
        msgTo = new string[0,0];
        friendsList = new string[0,0];
        friendsSuggest = new string[0,0];
        // Fixed at three because FriendsRandom writes exactly three entries.
        friendRandom = new string[3];
        leaderBoard = new string[0,0];
    }

    /// <summary>
    /// Uses a plain GET with no login form, so it can run before any login data exists.
    /// </summary>
    public IEnumerator CheckConnection()
    {
        isLoading = true;

        string url = daUrl + "checkconnection.html";
        WWW wwwcheck = new WWW(url);
        int checks = 0;
        // Polls every 0.5 s for at most 11 checks, about 5.5 s.
        while (wwwcheck.isDone == false && checks <= 10){if(debug){Debug.Log(checks);}yield return new WaitForSeconds(0.5f);checks++;}
        // A reply within 5 checks sets the connection state; a slower reply, or none, counts as
        // offline.
        if (checks < 5)
        {
            // With fewer than 5 checks, the loop can only have ended because the request finished,
            // so this yield returns at once.
            yield return wwwcheck;
            if (wwwcheck.error != null)
            {
                this.isConnected = false;
            }
            else {
                this.isConnected = true; 
            }
        }
        else {
            this.isConnected = false;
        }
    }

    /// <summary>
    /// The server's new_id for the message ends up in createID; status is sent as "1" unless the
    /// caller passes another value.
    /// </summary>
    public IEnumerator CreateMessage(string user_to, string msg, string title, string status = "1")
    {
        isLoading = true;

        string url = daUrl + "web/msg/create";
        // Each call starts from a fresh form from FormMaker and then adds only its own fields.
        WWWForm sync = loginScript.FormMaker();
        sync.AddField("title", title);
        sync.AddField("user_to", user_to);
        sync.AddField("msg", msg);
        sync.AddField("status", status);
        WWW syncload = new WWW(url, sync);
        yield return syncload;

        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            // The parse runs only after a clean transport result; a reply body that is not JSON
            // still reaches the status check below.
            var ajaxsync = JSON.Parse(syncload.text);
            // SimpleJSON's ToString keeps the JSON quotes, so the status is compared against the
            // quoted form.
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                if(debug){
                    Debug.Log(int.Parse(ajaxsync["msg"]["new_id"].ToString().Replace("\"", string.Empty)));
                }
                // Quotes are stripped before parsing; a missing or non-numeric new_id throws here,
                // and the coroutine stops.
                this.createID = int.Parse(ajaxsync["msg"]["new_id"].ToString().Replace("\"", string.Empty));
    
                // Every successful call replaces serverTime with a new two-element array: index 0
                // holds the unix value, index 1 the formatted time read by TimeSetup.
                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];


            }
            else {
                if(debug){
                    Debug.Log(ajaxsync["status"]);
                }
                // A createID of -1 marks a failure; the other ID fields use -1 the same way.
                this.createID = -1;
            }
        }
        else {
            // A transport error also clears isConnected, while a non-ok status leaves it as it is.
            this.isConnected = false;
            this.createID = -1;
        }
    }

    /// <summary>
    /// Fills msgFrom with sent messages and msgTo with received ones; status defaults to "1" and
    /// days to 0, and both are passed through to the server.
    /// </summary>
    public IEnumerator ReadMessages(string status = "1", int days = 0)
    {
        isLoading = true;

        string url = daUrl + "web/msg/read";
        WWWForm sync = loginScript.FormMaker();
        sync.AddField("status", status);
        sync.AddField("days", days);
        WWW syncload = new WWW(url, sync);
        yield return syncload;

        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            var ajaxsync = JSON.Parse(syncload.text);
            if(debug){
                // The whole parsed reply is logged at error level, so it shows up even when the
                // console filters out normal logs.
                Debug.LogError(ajaxsync);
            }
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                
                // The row count comes from the msg_from array itself, so the array is sized
                // exactly to what the server sent.
                int msgfCount = ajaxsync["msg"]["msg_from"].Count;
                // Ten columns per message: id, title, game, user_from, user_to, msg, post_date,
                // status, then a name and avatar looked up by user id.
                msgFrom = new string[msgfCount,10];
                for (int i = 0; i < msgfCount; i++)
                {
                    msgFrom[i,0] = (string)ajaxsync["msg"]["msg_from"][i]["id"];
                    msgFrom[i,1] = (string)ajaxsync["msg"]["msg_from"][i]["title"];
                    msgFrom[i,2] = (string)ajaxsync["msg"]["msg_from"][i]["game"];
                    msgFrom[i,3] = (string)ajaxsync["msg"]["msg_from"][i]["user_from"];
                    msgFrom[i,4] = (string)ajaxsync["msg"]["msg_from"][i]["user_to"];
                    msgFrom[i,5] = (string)ajaxsync["msg"]["msg_from"][i]["msg"];
                    msgFrom[i,6] = (string)ajaxsync["msg"]["msg_from"][i]["post_date"];
                    msgFrom[i,7] = (string)ajaxsync["msg"]["msg_from"][i]["status"];
                    // Sent messages look up the name and avatar in users_from, using the
                    // recipient's user_to id.
                    msgFrom[i,8] = (string)ajaxsync["msg"]["users_from"][(string)ajaxsync["msg"]["msg_from"][i]["user_to"]]["name"];
                    msgFrom[i,9] = (string)ajaxsync["msg"]["users_from"][(string)ajaxsync["msg"]["msg_from"][i]["user_to"]]["avatar"];
                }

                // Received messages use the same ten-column layout as msgFrom, so both arrays can
                // be read with the same indices.
                int msgtCount = ajaxsync["msg"]["msg_to"].Count;
                msgTo = new string[msgtCount,10];
                for (int i = 0; i < msgtCount; i++)
                {
                    msgTo[i,0] = (string)ajaxsync["msg"]["msg_to"][i]["id"];
                    msgTo[i,1] = (string)ajaxsync["msg"]["msg_to"][i]["title"];
                    msgTo[i,2] = (string)ajaxsync["msg"]["msg_to"][i]["game"];
                    msgTo[i,3] = (string)ajaxsync["msg"]["msg_to"][i]["user_from"];
                    msgTo[i,4] = (string)ajaxsync["msg"]["msg_to"][i]["user_to"];
                    msgTo[i,5] = (string)ajaxsync["msg"]["msg_to"][i]["msg"];
                    msgTo[i,6] = (string)ajaxsync["msg"]["msg_to"][i]["post_date"];
                    msgTo[i,7] = (string)ajaxsync["msg"]["msg_to"][i]["status"];
                    // Received messages look up the name and avatar in users_to, using the
                    // sender's user_from id.
                    msgTo[i,8] = (string)ajaxsync["msg"]["users_to"][(string)ajaxsync["msg"]["msg_to"][i]["user_from"]]["name"];
                    msgTo[i,9] = (string)ajaxsync["msg"]["users_to"][(string)ajaxsync["msg"]["msg_to"][i]["user_from"]]["avatar"];
                }
                if(debug){
                    // Length of a two-dimensional array counts every cell, so 3 received messages
                    // log 30, not 3.
                    Debug.Log(msgTo.Length);
                }

                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];

            }
        }
        else {
            this.isConnected = false;
        }
    }

    /// <summary>
    /// Posts every message field, including user_from, and stores the reply's changed_id in
    /// updateID, or -1 on failure.
    /// </summary>
    public IEnumerator UpdateMessage(string post_id, string user_to, string user_from, string msg, string title, string status)
    {
        isLoading = true;

        string url = daUrl + "web/msg/update";
        WWWForm sync = loginScript.FormMaker();
        sync.AddField("id", post_id);
        sync.AddField("title", title);
        sync.AddField("user_to", user_to);
        sync.AddField("user_from", user_from);
        sync.AddField("msg", msg);
        sync.AddField("status", status);
        WWW syncload = new WWW(url, sync);
        yield return syncload;

        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            var ajaxsync = JSON.Parse(syncload.text);
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                if(debug){
                    Debug.Log(int.Parse(ajaxsync["msg"]["changed_id"].ToString().Replace("\"", string.Empty)));
                }
                // Only the quotes are stripped before int.Parse, so a missing or non-numeric
                // changed_id throws and serverTime is not refreshed.
                this.updateID = int.Parse(ajaxsync["msg"]["changed_id"].ToString().Replace("\"", string.Empty));

                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];
            }
            else {
                if(debug){
                    Debug.Log(ajaxsync["status"]);
                }
                this.updateID = -1;
            }
        }
        else {
            this.isConnected = false;
            this.updateID = -1;
        }
    }

	/// <summary>
	/// Deletes one message by id; the reply's changed_id goes into the deleteID shared with
	/// DeleteBulkMessages.
	/// </summary>
	public IEnumerator DeleteMessage(string post_id)
	{
		isLoading = true;

		string url = daUrl + "web/msg/delete";
		WWWForm sync = loginScript.FormMaker();
		sync.AddField("id", post_id);
		WWW syncload = new WWW(url, sync);
		yield return syncload;

		if (syncload != null && string.IsNullOrEmpty(syncload.error))
		{

			var ajaxsync = JSON.Parse(syncload.text);
			if (ajaxsync["status"].ToString() == "\"ok\"")
			{
				if(debug){
					Debug.Log(int.Parse(ajaxsync["msg"]["changed_id"].ToString().Replace("\"", string.Empty)));
				}
				this.deleteID = int.Parse(ajaxsync["msg"]["changed_id"].ToString().Replace("\"", string.Empty));

				this.serverTime = new string[2];
				this.serverTime[0] = (string)ajaxsync["time"]["unix"];
				this.serverTime[1] = (string)ajaxsync["time"]["format"];
			}
			else {
				if(debug){
					Debug.Log(ajaxsync["status"]);
				}
				this.deleteID = -1;
			}
		}
		else {
			this.isConnected = false;
			this.deleteID = -1;
		}
	}

	public IEnumerator DeleteBulkMessages(string post_ids)
	{
		isLoading = true;
		
		string url = daUrl + "web/msg/deletebulk";
		WWWForm sync = loginScript.FormMaker();
		// All ids go out as a single form field, passed exactly as the caller formatted them.
		sync.AddField("ids", post_ids);
		WWW syncload = new WWW(url, sync);
		yield return syncload;
		
		if (syncload != null && string.IsNullOrEmpty(syncload.error))
		{
			
			var ajaxsync = JSON.Parse(syncload.text);
			if (ajaxsync["status"].ToString() == "\"ok\"")
			{
				if(debug){
					// Here changed_id is only logged as text, never parsed, so a non-numeric value
					// cannot throw in this call.
					Debug.Log(ajaxsync["msg"]["changed_id"].ToString().Replace("\"", string.Empty));
				}
				// The bulk delete sets deleteID to 1 on success and does not parse changed_id.
				this.deleteID = 1;
				
				this.serverTime = new string[2];
				this.serverTime[0] = (string)ajaxsync["time"]["unix"];
				this.serverTime[1] = (string)ajaxsync["time"]["format"];
			}
			else {
				if(debug){
					Debug.Log(ajaxsync["status"]);
				}
				this.deleteID = -1;
			}
		}
		else {
			this.isConnected = false;
			this.deleteID = -1;
		}
	}

    //FRIENDS

    public IEnumerator FriendAdd(string friend_id, string social = "inApp", string status = "1")
    {
        // social defaults to inApp and status to "1"; the reply's new_id is stored in friendAddID,
        // or -1 on failure.
        isLoading = true;
        string url = daUrl + "web/msg/friendadd";
        WWWForm sync = loginScript.FormMaker();
        sync.AddField("friend_id", friend_id);
        sync.AddField("social", social);
        sync.AddField("status", status);
        WWW syncload = new WWW(url, sync);
        yield return syncload;

        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            var ajaxsync = JSON.Parse(syncload.text);
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                if(debug){
                    Debug.Log(int.Parse(ajaxsync["msg"]["new_id"].ToString().Replace("\"", string.Empty)));
                }
                this.friendAddID = int.Parse(ajaxsync["msg"]["new_id"].ToString().Replace("\"", string.Empty));

                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];
            }
            else {
                if(debug){
                    Debug.Log(ajaxsync["status"]);
                }
                this.friendAddID = -1;
            }
        }
        else {
            this.isConnected = false;
            this.friendAddID = -1;
        }
    }

	/// <summary>
	/// Sends only the FormMaker fields; the server works out whose friends to return from them.
	/// </summary>
	public IEnumerator FriendsList()
	{
        isLoading = true;
		
        string url = daUrl + "web/msg/friendslist";
        WWWForm sync = loginScript.FormMaker();
        WWW syncload = new WWW(url, sync);
        yield return syncload;

        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            var ajaxsync = JSON.Parse(syncload.text);
            if(debug){
                Debug.Log(ajaxsync);
            }
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {

                // The friends array is rebuilt to exactly the number of entries returned, so an ok
                // reply with no friends leaves an empty 0×4 array.
                int msgCount = ajaxsync["msg"]["friends"].Count;
                this.friendsList = new string[msgCount,4];
                for (int i = 0; i < msgCount; i++)
                {
                    this.friendsList[i,0] = (string)ajaxsync["msg"]["friends"][i]["id"];
                    this.friendsList[i,1] = (string)ajaxsync["msg"]["friends"][i]["name"];
                    this.friendsList[i,2] = (string)ajaxsync["msg"]["friends"][i]["avatar"];
                    this.friendsList[i,3] = (string)ajaxsync["msg"]["friends"][i]["social"];
                }
                if(debug){
                    Debug.Log(msgCount);
                    for (int i = 0; i < msgCount; i++)
                    {
                        // Prints name and social for each row, which are columns 1 and 3.
                        Debug.Log(this.friendsList[i,1]+": "+this.friendsList[i,3]);
                    }
                }

                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];

            }
        }
        else {
            this.isConnected = false;
        }
	}

    /// <summary>
    /// status defaults to "0" here, unlike FriendAdd's "1"; the reply's new_id is stored in
    /// friendDelID, or -1 on failure.
    /// </summary>
    public IEnumerator FriendChangeStatus(string friend_id, string status = "0")
    {
        isLoading = true;

        // The frienddelete endpoint also takes a status, so this call may change a friend's status
        // rather than only remove them.
        string url = daUrl + "web/msg/frienddelete";
        WWWForm sync = loginScript.FormMaker();
        sync.AddField("friend_id", friend_id);
        sync.AddField("status", status);
        WWW syncload = new WWW(url, sync);
        yield return syncload;

        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            var ajaxsync = JSON.Parse(syncload.text);
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                if(debug){
                    Debug.Log(int.Parse(ajaxsync["msg"]["new_id"].ToString().Replace("\"", string.Empty)));
                }
                this.friendDelID = int.Parse(ajaxsync["msg"]["new_id"].ToString().Replace("\"", string.Empty));

                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];
            }
            else {
                if(debug){
                    Debug.Log(ajaxsync["status"]);
                }
                this.friendDelID = -1;
            }
        }
        else {
            this.isConnected = false;
            this.friendDelID = -1;
        }
    }
    
    /// <summary>
    /// A plain GET with only the search name in the query; none of the FormMaker fields are sent.
    /// </summary>
    public IEnumerator FriendsSuggest(string name)
    {
        isLoading = true;

        // The name is escaped, so its reserved characters stay part of the value.
        string url = daUrl + "web/msg/friendsearch?friend_name=" + WWW.EscapeURL(name);
        WWW syncload = new WWW(url);
        yield return syncload;
        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            var ajaxsync = JSON.Parse(syncload.text);
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                if(debug){
                    Debug.Log(ajaxsync);
                }

                // Here msg is itself the array of suggestions, so its Count is the row count; for
                // example, 4 suggestions give a 4×3 array.
                int suggestCount = ajaxsync["msg"].Count;
                // Each suggestion row keeps only the first three positional values, with the
                // quotes removed.
                this.friendsSuggest = new string[suggestCount,3];
                for (int i = 0; i < suggestCount; i++)
                {
                    this.friendsSuggest[i,0] = ajaxsync["msg"][i][0].ToString().Replace("\"", string.Empty);
                    this.friendsSuggest[i,1] = ajaxsync["msg"][i][1].ToString().Replace("\"", string.Empty);
                    this.friendsSuggest[i,2] = ajaxsync["msg"][i][2].ToString().Replace("\"", string.Empty);
                }
                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];

            }
            else {
                if(debug){
                    Debug.Log(ajaxsync["status"]);
                }
            }
        }
        else {
            this.isConnected = false;
        }

        // Only this coroutine and CheckConnection's caller may reset isLoading; the other calls
        // leave it true.
        isLoading = false;
    }

    /// <summary>
    /// Sends game and the login user as query parameters of a GET; no form is built.
    /// </summary>
    public IEnumerator FriendsRandom()
    {
        isLoading = true;

        string url = daUrl + "web/msg/friendrandom?game="+game+"&user="+loginScript.login_user;
        WWW syncload = new WWW(url);
        yield return syncload;

        if (syncload != null && string.IsNullOrEmpty(syncload.error))
        {

            var ajaxsync = JSON.Parse(syncload.text);
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                if(debug){
                    Debug.Log(ajaxsync);
                }
                // Reads exactly three entries, no matter how many the server returns.
                for (int i = 0; i < 3; i++)
                {
                    // Writes into the existing three-slot array instead of allocating a new one,
                    // so references held by callers see the new values.
                    this.friendRandom[i] = ajaxsync["msg"][i].ToString().Replace("\"", string.Empty);
                }
                this.serverTime = new string[2];
                this.serverTime[0] = (string)ajaxsync["time"]["unix"];
                this.serverTime[1] = (string)ajaxsync["time"]["format"];

            }
            else {
                if(debug){
                    Debug.Log(ajaxsync["status"]);
                }
            }
        }
        else {
            this.isConnected = false;
        }
    }

    /// <summary>
    /// The field argument is posted as pp_id; the reply rows go into leaderBoard.
    /// </summary>
    public IEnumerator LeaderBoard(int field)
    {
        isLoading = true;

        WWWForm form = loginScript.FormMaker();
        form.AddField("pp_id", field);
        WWW download = new WWW(daUrl+"web/newleaderboard", form);
        yield return download;

        if (download != null && string.IsNullOrEmpty(download.error))
        {

            var ajaxsync = JSON.Parse(download.text);

            // An ok reply updates leaderBoard only; this call does not touch serverTime.
            if (ajaxsync["status"].ToString() == "\"ok\"")
            {
                if(debug){
                    Debug.Log(ajaxsync);
                }

                // Rows are read by position; the debug log treats column 0 as a label and column 3
                // as a value.
                int msgCount = ajaxsync["msg"].Count;
                this.leaderBoard = new string[msgCount,4];
                for (int i = 0; i < msgCount; i++)
                {
                    leaderBoard[i,0] = (string)ajaxsync["msg"][i][0];
                    leaderBoard[i,1] = (string)ajaxsync["msg"][i][1];
                    leaderBoard[i,2] = (string)ajaxsync["msg"][i][2];
                    leaderBoard[i,3] = (string)ajaxsync["msg"][i][3];
                }
                if(debug){
                    Debug.Log(msgCount);
                    for (int i = 0; i < msgCount; i++)
                    {
                        Debug.Log(leaderBoard[i,0]+": "+leaderBoard[i,3]);
                    }
                }
       
            }
            else if (debug)
            {
                Debug.Log(ajaxsync["status"]);
            }
        }
        else {
            this.isConnected = false;
        }
    }

	/// <summary>
	/// A failed request leaves mplast_update as it was.
	/// </summary>
	public IEnumerator MultiplayerFromDB(bool write = false)
	{
        // Unlike the other calls, this one never sets isLoading.
        WWWForm form = loginScript.FormMaker();
        
        // Without write, the request only reads the stored info back, so calling it does not
        // change the saved update time.
        if (write)
        {
            // With write set, the server is asked to record the update time, which is the save
            // step the refill logic uses.
            form.AddField("last_update", "1");
        }
		
        // daUrl already ends in a slash, so this URL contains a double slash.
        WWW downloader = new WWW(daUrl+"/web/usergame/info", form);
        yield return downloader;

        // The raw reply is logged before the error check, whatever debug is set to.
        Debug.Log(downloader.text);
        if (downloader == null || !string.IsNullOrEmpty(downloader.error))
        {
            this.isConnected = false;
            yield break;
        }

        // Past this point the transport succeeded, but a non-ok status still leaves mplast_update
        // as it was.
        var ajaxparse = JSON.Parse(downloader.text);

        // TimeSetup converts this value to a DateTime, and LeggoAggiornoTacche treats "0000-00-00
        // 00:00:00" as never updated. An error reply has none.
        if (ajaxparse["status"].ToString() == "\"ok\"")
            this.mplast_update=(string)ajaxparse["last_update"];

        if(debug){
            // The notifications fields are read only for this debug line; nothing here stores
            // them.
            Debug.Log((string)ajaxparse["notifications"]["type"]+","+
				(string)ajaxparse["notifications"]["id"]+","+
				(string)ajaxparse["notifications"]["value"]+","+
                (string)ajaxparse["status"]  +","+mplast_update+","+ (string)ajaxparse["msg"]   );
        }
		
	}
}
