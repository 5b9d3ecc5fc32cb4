using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Energy bars ("tacche") that refill from server time; the field values are read from a
/// NetworkGalvalixBased on the same "zSystem/Core" object.
/// </summary>
public class MultiplayerTaccheScript : MonoBehaviour {

	public  TimeSpan unixTimeDaServer;
	public  TimeSpan unixTimeUser;
	public  TimeSpan lastKnownUpdate;
	public  int unixTimeRiporto;
	public string[] chiaviPP;
	public bool test;
	public bool starter;

	public int tacchedapp=10;
	public int maxTacche = 15;
	public float timeToRefillOne = 60.0f;
	public int taccheComprate;

	NetworkGalvalixBased networkScript;
	NetworkGalvalixLogin nlogin;


	void Start () {
		networkScript = GameObject.Find("zSystem/Core").GetComponent<NetworkGalvalixBased>();
		nlogin = GameObject.Find("zSystem/Core").GetComponent<NetworkGalvalixLogin>();
	}

	public void CheckForUpdatedRecharge()
	{
		// TimeSetup must run first because it reads serverTime[1] and mplast_update into the two
		// times the refill compares.
		if(networkScript.mplast_update != "0000-00-00 00:00:00") TimeSetup();
		// One coroutine per key; only the last key gets dasave true, so the save request goes out
		// once per check.
		for(int i = 0; i < chiaviPP.Length; i++)
		{
			bool dasave = false;
			if(i+1 == chiaviPP.Length)
			{
				dasave = true;
			}
			StartCoroutine(LeggoAggiornoTacche(chiaviPP[i], dasave));
		}
	}

	public void HandleTaccheString(int tacca, string key)
	{
		Debug.LogError("La chiave - "+key+" - ora è a: "+tacca);
	}

	public void UsoTacca(int differenza, string key)
	{
		StartCoroutine(networkScript.MultiplayerFromDB(true));
		tacchedapp -= differenza;
		if(tacchedapp < 0)
		{
			tacchedapp = 0;
		}
		HandleTaccheString(tacchedapp, key);
	}
	
	void FillOneBar(int tacche)
	{
		Debug.LogWarning("Salva su playerPrefs che le nuove tacche sono: "+tacche);
	}
	
	IEnumerator LeggoAggiornoTacche(string key, bool salva)
	{
		if(networkScript.mplast_update != "0000-00-00 00:00:00")
		{
			double diff = unixTimeDaServer.Subtract(unixTimeUser).TotalSeconds;
			float secondsToWait = timeToRefillOne;
			
			// Only the saving coroutine refills the shared bars, once per check, and only when below
			// the cap and at least one full interval has passed; e.g. 150 s elapsed with 60 s per
			// bar gives division 2.
			if(salva && tacchedapp < maxTacche && diff+unixTimeRiporto > secondsToWait)
			{
				int division = Mathf.FloorToInt((float)(diff+unixTimeRiporto) / secondsToWait);
				for(int i = 0; i < division; i++)
				{
					if(tacchedapp < maxTacche)
					{
						tacchedapp++;
						FillOneBar(tacchedapp);
					}
				}
				// The remainder carries leftover seconds past the saved update to the next check;
				// e.g. 130 s elapsed plus 20 carried, modulo 60, leaves 30.
				unixTimeRiporto = (int)((diff+unixTimeRiporto)%secondsToWait);
				if(tacchedapp == maxTacche)
				{
					unixTimeRiporto = 0;
				}
				if(salva)
				{
					yield return StartCoroutine( networkScript.MultiplayerFromDB(true));
				}
				HandleTaccheString(tacchedapp, key);
			}
		}
		else
		{
			if(salva)
			{
				StartCoroutine(networkScript.MultiplayerFromDB(true));
			}
			Debug.Log("save on DB perchè il time era 00000000");
		}

	}
	
	void TimeSetup()
	{
		unixTimeUser = Convert.ToDateTime(networkScript.mplast_update).Subtract(new DateTime(1970,1,1));
		unixTimeDaServer = Convert.ToDateTime(networkScript.serverTime[1]).Subtract(new DateTime(1970,1,1));
	}

			

}
