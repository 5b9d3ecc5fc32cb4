/*
 * Routes in-app purchases through the shared system script and reacts to the result. Start caches
 * GUIChess and its sysMain, then AppPurchase fills fixed product slots, which CheckInappPurchase
 * reads to buy by slot index. A successful result matching any slot saves pref 7, rechecks
 * unlocked armies and returns to challenge1.
 */
using UnityEngine;

public class ChessPurchase : MonoBehaviour{
	private SystemaScript s;
	private GUIChess g;
	//=============================
	private SystemaScript.InAppProds[] inappProdArray;
	// Use this for initialization
	void Start () {
		g = GetComponent("GUIChess") as GUIChess;
		s = g.sysMain;
	}
	public bool AppPurchase(){
		if(s.inappProds != null && s.inappProds.Count > 0){
			SetProductsList();
			return true;
		}
		return false;
	}
	public void SetProductsList(){
		// Slot positions are fixed by id: noAds 0, Undeads 1, Humans 2; other ids are skipped.
		inappProdArray = new SystemaScript.InAppProds[s.inappProds.Count];
		foreach(SystemaScript.InAppProds _inApps in s.inappProds){
			if(_inApps.id == "noAds"){
				inappProdArray[0] = _inApps;
			}else if(_inApps.id == "Undeads"){
				inappProdArray[1] = _inApps;
			}else if(_inApps.id == "Humans"){
				inappProdArray[2] = _inApps;
			}
		}
	}
	public void CheckInappPurchase(int whatApp){//0=noAds, 1=Undeads, 2=Humans
		if(whatApp <= 2){//max 2
			if(s.inappProds != null && inappProdArray.Length > 0){
				s.inapp.BuyProduct(inappProdArray[whatApp].id, gameObject);
			}else{
				g.popGUI.Set(GUIChess.pop.noConnection2);
			}
		}else{
			Debug.LogError("Scelta acquisto non valida");
		}
	}
		
	public void InAppProductsBoughtCallBack(UM_PurchaseResult result){
		if(result.isSuccess) {
			for(int i = 0; i < inappProdArray.Length; i++){
				// Each matching slot runs the same unlock, so the outcome does not depend on which
				// product was bought.
				if(result.product.id == inappProdArray[i].id){
					g.setPref.SetPP(7);		g.getPref.ChkArmyUnlocked();
						
					g.SwitchStatM(GUIChess.s.challenge1);
					g.indexSpecies = g.indexButBuy = g.indexCustomBuy = 0;
				}
			}
		}else{
			Debug.Log("Purchase Fail");
		}
	}
}
