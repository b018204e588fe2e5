/*
 * Drives the main menu's panels in order: main menu, vehicle, mode, level (mode 2 only) and
 * controls, then loads scene 2. Each choice is saved to PlayerPrefs under modeSelected,
 * levelSelected and controlsSelected, and the gameplay scene reads these keys. While enabled, the
 * class also listens for billing results. A successful purchase or restore sets inAppPurchased to
 * 1 and hides the banner ad. OnGUI dims the screen with a "please wait" message while a purchase
 * or restore is pending.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters;

public class MainMenuUIManager : MonoBehaviour {
	public GameObject mainMenu;
	public GameObject selectVehicle;
	public GameObject selectMode;
	public GameObject selectLevel;
	public GameObject selectControls;
	public GameObject levelSelectUnlockAllButton;
	public GameObject carsGameObject;
	/// <summary>
	/// Set to true when a purchase or restore starts and back to false when either billing callback
	/// arrives; it gates the overlay in OnGUI.
	/// </summary>
	bool showPurchaseMessage;

	/// <summary>
	/// Built once, the first time InitStyles runs, and reused every frame after that.
	/// </summary>
	GUIStyle				currentStyle					=	null;
	// Use this for initialization
	void Start () {
		mainMenu.SetActive(true);
		// Logs the lock flags for levels 1 through 15.
		for (int i = 1; i < 16; i++) {
			
			 Debug.Log (PlayerPrefs.GetInt ("Level" + i + "Locked"));
		}
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon ();


	}
	void Update(){
		if (mainMenu.activeInHierarchy && Input.GetKeyDown (KeyCode.Escape)) {
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager>().displayApplicationQuitPopup ();
			FindObjectOfType<AdsInappManager>().showInterstitialAd ();

		}
	}
	public void playPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		mainMenu.SetActive (false);
		selectVehicle.SetActive(true);
		GetComponent<SelectVehicleManager> ().enabled = true;
		// With i from 0 to 3, PreviousArrowPressed is called four times.
		for (int i = 0; i <= 3; i++) {
			GetComponent<SelectVehicleManager> ().PreviousArrowPressed ();
		}
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion>().hideCPIcon ();

	}
	public void RestorePurchasesPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
	}
	public void AppOfTheDayPressed(){
	}
	public void RateUsPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		FindObjectOfType<AdsInappManager>().showRateUs ();
	}
	public void MoreGamesPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		FindObjectOfType<AdsInappManager>().showMoreApps ();
	}
	public void modeSelected(int modeNumber){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		PlayerPrefs.SetInt ("modeSelected", modeNumber);
		PlayerPrefs.Save ();
		// Only mode 2 leads to the level panel. Every other mode fixes levelSelected at 1 and goes
		// straight to the controls panel.
		if (modeNumber == 2) {
			selectMode.SetActive (false);
			selectLevel.SetActive (true);
			checkForLevelsLocking ();
		} else {
			PlayerPrefs.SetInt ("levelSelected",1);
			PlayerPrefs.Save ();
			selectMode.SetActive (false);
			selectControls.SetActive (true);
		}
	}
	public void modeBackButtonPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		selectMode.SetActive (false);
		selectVehicle.SetActive(true);
		carsGameObject.SetActive (true);
		GetComponent<SelectVehicleManager> ().enabled = true;
		FindObjectOfType<AdsInappManager> ().showInterstitialAd ();
	}
	/// <summary>
	/// Walks the children of selectLevel in order. count only advances when a child is named
	/// Level&lt;count&gt;, so other children are skipped, but a gap in the sequence stops every
	/// later level from matching; for example, Level1 followed by Level3 leaves Level3 unchecked. A
	/// lock is hidden when its flag is 0, and a missing key also reads as 0. No lock is ever shown
	/// again here.
	/// </summary>
	public void checkForLevelsLocking(){
		int count = 1;
		foreach(Transform level in selectLevel.transform){
			if (level.gameObject.name == ("Level" + count)) {
				foreach (Transform lockContainer in level) {
					if ((lockContainer.gameObject.name == "LockContainer")&&(PlayerPrefs.GetInt ("Level" + count + "Locked") == 0)) {
						lockContainer.gameObject.SetActive (false);
						PlayerPrefs.SetInt ("Level" + count + "Locked", 0);
						PlayerPrefs.Save ();
					}

				}
				count++;
			}
		}
	}
	public void levelSelected(int levelNumber){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		// Only a stored 1 counts as locked, so a level with no saved flag can be selected.
		if (PlayerPrefs.GetInt ("Level" + levelNumber+"Locked")==1) {
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().popUpHeadingText.text = "LOCKED";
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().popUpMessageText.text = "This level is locked! Complete previous levels to unlock this level.";
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().DisplayPopUp ();

		} else {
			
			PlayerPrefs.SetInt ("levelSelected", levelNumber);
			PlayerPrefs.Save ();
			selectLevel.SetActive (false);
			selectControls.SetActive (true);

		}
	}
	public void levelBackPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		selectLevel.SetActive (false);
		selectMode.SetActive (true);
	}
	/// <summary>
	/// Mirrors the branches in modeSelected: mode 2 returns to the level panel, and any other mode
	/// returns to the mode panel.
	/// </summary>
	public void controlBackButtonPressed(){
		if (PlayerPrefs.GetInt ("modeSelected") == 2) {
			selectControls.SetActive (false);
			selectLevel.SetActive (true);
		} else {
			selectControls.SetActive (false);
			selectMode.SetActive (true);
		}
	}
	public void controlSelected(int num){
		PlayerPrefs.SetInt ("controlsSelected",num);
		PlayerPrefs.Save();
		Application.LoadLevel (2);
	}
	public void PrivacyButtonPressed(){
		FindObjectOfType<AdsInappManager> ().ShowPrivacyPolicy ();
	}
	/// <summary>
	/// OnDisable removes the same three handlers that are added here, so billing events are only
	/// handled while this menu is enabled.
	/// </summary>
	void OnEnable(){
		
		//Request for Billing Products
		NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
		
		//Register for callbacks
		Billing.DidFinishRequestForBillingProductsEvent	+=	OnDidFinishRequestForBillingProducts;
		Billing.DidFinishProductPurchaseEvent			+=	OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent		+=	OnDidFinishRestoringPurchases;
	}
	
	void OnDisable(){
		//Un Register for callbacks
		Billing.DidFinishRequestForBillingProductsEvent	-=	OnDidFinishRequestForBillingProducts;
		Billing.DidFinishProductPurchaseEvent			-=	OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent		-=	OnDidFinishRestoringPurchases;
	}
	//	Request billing products
	private void OnDidFinishRequestForBillingProducts (BillingProduct[] _products, string _error)
	{
		Debug.Log (string.Format ("Billing products request finished. Error = {0}.", _error));
		if (_products != null)
		{
			// Lets now print product informations
			Debug.Log (string.Format("Totally {0} billing products information were received.", _products.Length));
			foreach (var _product in _products)
				Debug.Log (_product.ToString ());
		}
	}
	
	// Transaction Finished
	private void OnDidFinishTransaction (BillingTransaction _transaction)
	{
		showPurchaseMessage = false;
		// Both a SUCCESS verification and a PURCHASED state are needed. Any other result only
		// clears the overlay and shows no message.
		if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED)
		{
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().popUpHeadingText.text = "Success";
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().popUpMessageText.text = "Removed Ads Successfully!";
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().DisplayPopUp ();

			FindObjectOfType<AdsInappManager> ().hideBannerAd ();
			PlayerPrefs.SetInt ("inAppPurchased",1);


			PlayerPrefs.Save ();
		}
	}
	
	// On Restore Purchases
	private void OnDidFinishRestoringPurchases (BillingTransaction[] _transactions, string _error)
	{
		showPurchaseMessage = false;
		// Only the first transaction's state is checked. A null or empty array just clears the
		// overlay.
		if(_transactions != null && _transactions.Length > 0 && _transactions[0].TransactionState == eBillingTransactionState.RESTORED )
		{
			PlayerPrefs.SetInt ("inAppPurchased",1);
			PlayerPrefs.Save ();
			FindObjectOfType<AdsInappManager> ().hideBannerAd ();
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().popUpHeadingText.text = "Success";
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().popUpMessageText.text = "Removed Ads Successfully!";
			GameObject.Find ("PopupCanvas").GetComponent<PopUpManager> ().DisplayPopUp ();

		}
	}
	public void removeAdsClicked()
	{
		showPurchaseMessage = true;
		// Products[0] is the only product this menu buys.
		NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[0]);
	}
	public void restorePurchaseClicked(){
		showPurchaseMessage = true;
		NPBinding.Billing.RestorePurchases ();
	}
	void OnGUI(){
		if (showPurchaseMessage) {
			InitStyles ();
			
			GUI.Box ( new Rect (0,0,Screen.width,Screen.height), string.Empty, currentStyle);
			string message = "Please wait while processing your purchase...";
			float referenceSizeMultiplier = 768;
			// The font size scales with screen height against a 768-pixel reference. At a height
			// of 1536, 1536/768*42 = 84. The label itself is always placed at x 10, y 500.
			GUI.skin.label.fontSize = Mathf.RoundToInt (Screen.height / referenceSizeMultiplier * 42);
			GUI.Label (new Rect (10, 500, Screen.width, Screen.height),message);
		}

	}

	void InitStyles ()
	{
		if( currentStyle == null)
		{
			// Copies the skin's box style and gives it a 10×10 background of black at 75% alpha,
			// which GUI.Box stretches over the whole screen.
			currentStyle			= new GUIStyle( GUI.skin.box );
			currentStyle.normal.background = MakeTex( 10, 10, new Color( 0f, 0f, 0f, 0.75f ) );

		}
	}
	Texture2D MakeTex( int width, int height, Color col )
	{
		// Every one of the width*height pixels gets the same colour, and Apply uploads them to the
		// texture.
		Color[] pix = new Color[width * height];
		for( int i = 0; i < pix.Length; i++ )
			pix[ i ] = col;

		Texture2D result = new Texture2D( width, height );
		result.SetPixels( pix );
		result.Apply();

		return result;
	}
}
