/*
 * Runs the Pro upgrade purchase and restore flow through the Soomla store. Start wires the buttons
 * and store events; buyPro and restorePurchase show a connecting overlay and call the store, and
 * the store event handlers route to success or failure methods. Those methods stop the dots
 * animation, show a result message, set the "Pro" preference to 7 on success, and after 2 seconds
 * hand purchaseSuccesful back to the caller menu and hide the overlay. The caller field is shared
 * state, set by openProMenu or restorePurchase and read by the exit methods.
 */
using UnityEngine;
using System;
using Soomla.Store;
using System.Collections.Generic;


public class iTunesConnectorScript : MonoBehaviour {

	public GameObject blackBg;
	public GameObject connectToItunesLabel;
	public GameObject buyProMenuObject;
	public GameObject buyProUnlockButtonObject;
	public GameObject buyProReturnButtonObject;
	public GameObject proPriceObject;
	
	private static iTunesConnectorScript s_Instance = null;
	/// <summary>
	/// Finds the scene instance on first access and caches it; when none exists it returns null and
	/// searches again on the next access.
	/// </summary>
	public static iTunesConnectorScript getConnector {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof (iTunesConnectorScript)) as iTunesConnectorScript;
			}
			return s_Instance;
		}
	}

	UILabel connectingLabel;
	UILabel proPriceLabel;
	bool isConnecting;
	float timer;
	bool purchaseSuccesful;
	/// <summary>
	/// Menu that receives returnFromItunes when a purchase or restore screen closes; it must be
	/// non-null by the time an exit method runs.
	/// </summary>
	CustomMenu caller;

	// Use this for initialization
	void Start () {
		connectingLabel = connectToItunesLabel.GetComponent<UILabel>();
		UIEventListener.Get(buyProUnlockButtonObject).onClick += buyPro;
		UIEventListener.Get(buyProReturnButtonObject).onClick += closeProMenu;
		proPriceLabel = proPriceObject.GetComponent<UILabel>();
		
		// Skips initialization when the store is already initialized.
		if (!SoomlaStore.isInit())
            SoomlaStore.Initialize(new Soomla.Store.MyStore.CustomStore());

		// Store outcomes arrive only through these events, not through the return of BuyItem or
		// RestoreTransactions.
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketCancelled;
		StoreEvents.OnMarketItemsRefreshFinished += onMarketRefreshFinished;
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
	}
	
	public void onUnexpectedErrorInStore(string message) {
		connectionProblem();
	}
	
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
		// With no caller set, the purchase sets the Pro flag and hides "proButton" if it is found.
		if(caller == null){
			PlayerPrefs.SetInt("Pro",7);
			GameObject proButtonObject = GameObject.Find("proButton");
			if(proButtonObject != null){
				proButtonObject.SetActive(false);
			}
		}else{
			proPurchaseSuccess();
		}
	}
	
	public void onMarketCancelled(PurchasableVirtualItem pvi) {
		proPurchaseFail();
	}
	public void onRestoreTransactionsFinished(bool success) {
		if(success) restoreSuccess(); else restoreFail();
	}
	public void onMarketRefreshFinished(List<MarketItem> mItems) {
		string fetchedPriceString = string.Empty;
		foreach (MarketItem mi in mItems) {
			// If several items match pro_id the last one wins; with no match the label is set to
			// an empty string.
			if(mi.ProductId.CompareTo("pro_id") == 0){
				fetchedPriceString = mi.MarketPriceAndCurrency;
			}
		}
		proPriceLabel.text = fetchedPriceString;
	}

	

	public void openProMenu(CustomMenu c){
		caller = c;
		buyProMenuObject.SetActive(true);
	}

	/// <summary>
	/// Shows the connecting screen and asks the store to restore; its answer arrives in
	/// onRestoreTransactionsFinished.
	/// </summary>
	public void restorePurchase(CustomMenu c){
		caller = c;
		purchaseSuccesful = false;
		showConnectingBlackScreen();
		SoomlaStore.RestoreTransactions();
	}

	/// <summary>
	/// Takes a GameObject only to fit the UIEventListener click signature; it hides the menu
	/// without notifying caller.
	/// </summary>
	void closeProMenu(GameObject g){
		buyProMenuObject.SetActive(false);
	}

	/// <summary>
	/// Does not set caller, so the result goes to whichever menu was last passed to openProMenu or
	/// restorePurchase.
	/// </summary>
	void buyPro(GameObject g){
		showConnectingBlackScreen();
		purchaseSuccesful = false;
		StoreInventory.BuyItem("pro_id");
	}

	
	
	/// <summary>
	/// Shows one to four dots, one more every half second; between 2 and 3 seconds the label keeps
	/// four dots, and once timer passes 3 it restarts at 0, so timer 1.2 shows three dots.
	/// </summary>
	void Update () {
		if(isConnecting){
			timer +=Time.deltaTime;
			if(timer < 0.5f)
				connectingLabel.text = "CONNECTING STORE\n.";
			else if(timer < 1f)
				connectingLabel.text = "CONNECTING STORE\n. .";
			else if(timer < 1.5f)
				connectingLabel.text = "CONNECTING STORE\n. . .";
			else if(timer < 2f)
				connectingLabel.text = "CONNECTING STORE\n. . . .";
			else if(timer>3f)
				timer =0;
		}
	}

	void showConnectingBlackScreen(){
		connectToItunesLabel.SetActive(true);
		blackBg.SetActive(true);
		isConnecting = true;
		timer = 0;
	}

	void hideConnectingBlackScreen(){
		connectToItunesLabel.SetActive(false);
		blackBg.SetActive(false);
		isConnecting = false;
		timer = 0;
	}

	/// <summary>
	/// Stops the dots but leaves the overlay up with the message; Invoke finds the exit method by
	/// its name string, so renaming it breaks the delayed call.
	/// </summary>
	void proPurchaseFail(){
		isConnecting = false;
		timer = 0;
		connectingLabel.text = "PURCHASE FAILED";
		purchaseSuccesful = false;
		Invoke("exitConnectionScreenOnFailure",2.0f);
	}
	/// <summary>
	/// Also closes the Pro menu, which the failure path leaves open.
	/// </summary>
	void proPurchaseSuccess(){
		isConnecting = false;
		timer = 0;
		connectingLabel.text = "PURCHASE SUCCESFUL";
		PlayerPrefs.SetInt("Pro",7);
		purchaseSuccesful = true;
		buyProMenuObject.SetActive(false);
		Invoke("exitConnectionScreenOnSuccess",2.0f);
	}

	void restoreFail(){
		isConnecting = false;
		timer = 0;
		connectingLabel.text = "RESTORE FAILED";
		purchaseSuccesful = false;
		Invoke("exitConnectionScreenOnFailure",2.0f);
	}
	void restoreSuccess(){
		isConnecting = false;
		timer = 0;
		connectingLabel.text = "RESTORE COMPLETE";
		PlayerPrefs.SetInt("Pro",7);
		purchaseSuccesful = true;
		Invoke("exitConnectionScreenOnSuccess",2.0f);
	}

	/// <summary>
	/// Both exit methods pass the current purchaseSuccesful flag to caller before hiding the
	/// overlay.
	/// </summary>
	void exitConnectionScreenOnSuccess(){
		caller.returnFromItunes(purchaseSuccesful);
		hideConnectingBlackScreen();
	}
	void exitConnectionScreenOnFailure(){
		caller.returnFromItunes(purchaseSuccesful);
		hideConnectingBlackScreen();
	}

	/// <summary>
	/// Unlike the purchase and restore results, this path hides the overlay after 2 seconds without
	/// calling caller.
	/// </summary>
	void connectionProblem(){
		isConnecting = false;
		timer = 0;
		connectingLabel.text = "CONNECTION ERROR";
		purchaseSuccesful = false;
		Invoke("hideConnectingBlackScreen",2.0f);
	}

	public void retrieveProductSuccess(){
	}
	/// <summary>
	/// Same as connectionProblem except that purchaseSuccesful is left unchanged.
	/// </summary>
	public void retrieveProductFail(){
		isConnecting = false;
		timer = 0;
		connectingLabel.text = "CONNECTION ERROR";
		Invoke("hideConnectingBlackScreen",2.0f);
	}


}
