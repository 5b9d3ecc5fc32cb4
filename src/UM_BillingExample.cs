/*
 * Example billing screen that passes purchase-manager events back to whichever GameObject made the
 * latest request. Awake subscribes both handlers. StartIAP or BuyProduct records the caller before
 * calling the manager. The handlers then answer that caller through SendMessage with the purchase
 * result or the connection success flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UM_BillingExample : BaseIOSFeaturePreview {

	public const string CONSUMABLE_PRODUCT_ID 		= "ConsumableExample";
	public const string NON_CONSUMABLE_PRODUCT_ID 	= "NonConsumableExample";


	[HideInInspector]
	public GameObject callBackObj;
	[HideInInspector]
	public bool ready  = false;
	[HideInInspector]
	public UM_PurchaseResult result;




	void Awake() {

		UM_ExampleStatusBar.text = "Unified billing exmple scene loaded";
		UM_InAppPurchaseManager.instance.addEventListener ("on_purchase_flow_finished", OnPurchaseFinished);
		UM_InAppPurchaseManager.instance.addEventListener ("on_billing_connect_finished", OnConnectFinished);
	}

	public void StartIAP(GameObject caller) {
		callBackObj = caller;
		UM_InAppPurchaseManager.instance.Init ();
	}

	public List<UM_InAppProduct> ProductResult() {
		return UltimateMobileSettings.Instance.InAppProducts;
	}

	public void BuyProduct(string prodID, GameObject caller) {
		callBackObj = caller;
		UM_InAppPurchaseManager.instance.Purchase (prodID);
	}

	public void IosRestorePurchases() {
		IOSInAppPurchaseManager.instance.restorePurchases ();
	}

	private void OnPurchaseFinished (CEvent e) {
		
		// The `as` cast gives null if the event data is of another type. The value is kept in the
		// public result field as well as forwarded.
		result = e.data as UM_PurchaseResult;
		
		callBackObj.SendMessage ("InAppProductsBoughtCallBack", result);
	}

	private void OnConnectFinished (CEvent e) {
		
		UM_BillingConnectionResult result = e.data as UM_BillingConnectionResult;
		callBackObj.SendMessage ("InAppProductsReadyCallBack", result.isSuccess);

	}
		
}
