/*
 * Drives the main menu and weapon shop, keeping all progress in PlayerPrefs: cash, owned weapons
 * keyed by each WeaponBase's weapon string, the selected index under "weaponno", per-weapon video
 * progress and the music flag. Start seeds first-run cash, picks which panel and which of the
 * continue or play buttons show, and starts a self-rescheduling animation cycle. Update redraws
 * the cash label and the video fill every frame, and marks a weapon owned once its video progress
 * reaches 1. The next, previous and buy handlers index weaponslist and weaponsamt by the same
 * stored index, so weaponsamt needs an entry for every weapon.
 */
using UnityEngine;

public class mainmenuscript : MonoBehaviour {
	public Animator[] animarray;
	public int[] numarrays;
	public GameObject menu, weapons, buy, musicon, musicoff, canvasu;
	public GameObject ratings;
	public GameObject one, two;

	public GameObject Discount;
	public GameObject Rate, Watchavideobtn, Unlockweaponpopup;

	public GameObject CONTINUE_BTN, _PlayBtn;

	public UILabel totalcash;
	public GameObject[] weaponslist;
	public int[] weaponsamt;
	/// <summary>
	/// Index of the animator that startanim enables next; it wraps to 0 after the last one.
	/// </summary>
	int animno;
	void Start()
	{
		// A zero "installed" marks a first run, which grants 100 starting cash once.
		if (PlayerPrefs.GetInt ("installed") == 0) {
			PlayerPrefs.SetInt ("installed",1);
			PlayerPrefs.SetInt ("totalcash",100);
		}
		// The discount panel shows only on a Start that finds "Discount" at 0; later Starts,
		// including those from BackDiscount, show the menu instead.
		if (PlayerPrefs.GetInt ("Discount") == 0) {
			PlayerPrefs.SetInt ("Discount", 1);
			Discount.SetActive (true);
		} else {
			canvasu.SetActive (true);
			weapons.SetActive (false);
			menu.SetActive (true);
			Discount.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("music") == 1) {
			musicoff.SetActive(true);
			musicon.SetActive(false);
		}
		else
		{
			musicoff.SetActive(false);
			musicon.SetActive(true);
		}
		startanim ();
		// Continue shows only while "Gambling" is 0 and the remote flag reads exactly "false";
		// Continue_Btn sets "Gambling" to 1, so every later Start shows Play.
		if(PlayerPrefs.GetInt("Gambling")==0 && MTSReadXML.startbutton=="false"){
			CONTINUE_BTN.SetActive(true);
			_PlayBtn.SetActive(false);
		}else{
			CONTINUE_BTN.SetActive(false);
			_PlayBtn.SetActive(true);
		}
	}

	public void Continue_Btn(){
		CONTINUE_BTN.SetActive(false);
		_PlayBtn.SetActive(true);
		PlayerPrefs.SetInt("Gambling",1);
	}

	public void BackDiscount(){
		// Start calls startanim again, so the pending Invoke is cancelled first to keep a single
		// animation chain running.
		CancelInvoke ("startanim");
		Start ();
	}

	public void startanim()
	{
		// One animator is enabled per tick; with three animators the order is 0, 1, 2, 0, a step
		// every 1.5 seconds.
		for (int a = 0; a < animarray.Length; a++) {
			animarray [a].enabled= false;
		}
		animarray [animno].enabled = true;
		animno += 1;
		if (animno >= animarray.Length) {
			animno = 0;
		}
		Invoke ("startanim",1.5f);
	}
	void Update()
	{
		// Video progress is stored per weapon index under "Video" plus the index, for example
		// "Video2"; two Watch_videounlock calls at 0.5 each bring it to 1.
		Watchavideobtn.transform.GetChild (0).transform.GetComponent<UISprite>().fillAmount = PlayerPrefs.GetFloat ("Video" + PlayerPrefs.GetInt ("weaponno"));
		if(Watchavideobtn.transform.GetChild (0).transform.GetComponent<UISprite>().fillAmount==1)
		{
			Watchavideobtn.SetActive (false);
			PlayerPrefs.SetInt(weaponslist[PlayerPrefs.GetInt("weaponno")].GetComponentInChildren<WeaponBase>().weapon,1);
			buy.SetActive (false);
		}
		else
		{
			Watchavideobtn.SetActive (true);
		}
		// A "ticks" value of 3, set by Rate5star and ok, hides both the buy and video options.
		if(PlayerPrefs.GetInt("ticks")==3){
			buy.SetActive(false);
			Watchavideobtn.SetActive(false);
		}	
		totalcash.text=string.Empty+PlayerPrefs.GetInt("totalcash");
	}
	public void playbtn()
	{	
		// A remote flag of "false" opens the unlock popup; "true" opens the rating panel unless
		// "ticks" is already 3, in which case it goes straight to the shop through cancel_rate.
		// Any other value does nothing.
		if (MTSReadXML.ratingpop == "false") {
			menu.SetActive (false);
			canvasu.SetActive(false);
			weapons.SetActive (false);
			Rate.SetActive (false);
			Unlockweaponpopup.SetActive (true);
		} else if (MTSReadXML.ratingpop == "true") {
			if(PlayerPrefs.GetInt("ticks")!=3){
				menu.SetActive (false);
				canvasu.SetActive(false);
				weapons.SetActive (false);
				Rate.SetActive (true);
				Unlockweaponpopup.SetActive (false);
			}else{
				cancel_rate();
			}

		}
	}
	public void Watch_videounlock()
	{
		PlayerPrefs.SetFloat ("Video"+PlayerPrefs.GetInt("weaponno"),PlayerPrefs.GetFloat ("Video"+PlayerPrefs.GetInt("weaponno"))+0.5f);
	}
	public void prevweapon()
	{
		for (int a = 0; a < weaponslist.Length; a++) {
			weaponslist[a].SetActive (false);
		}
		// The index wraps from 0 to the last weapon; with 13 weapons, 0 becomes 12.
		PlayerPrefs.SetInt ("weaponno", PlayerPrefs.GetInt ("weaponno")-1);
		if (PlayerPrefs.GetInt ("weaponno") < 0) {
			PlayerPrefs.SetInt("weaponno", weaponslist.Length-1);
		}
		weaponslist [PlayerPrefs.GetInt("weaponno")].SetActive (true);
		// Buy shows only when the weapon's key in PlayerPrefs does not hold 1.
		if(PlayerPrefs.GetInt (weaponslist [PlayerPrefs.GetInt ("weaponno")].GetComponentInChildren<WeaponBase> ().weapon)==1)
		{
			buy.SetActive (false);
		}
		else{
			buy.SetActive (true);
		}

	}

	public void cancel_rate()
	{
		menu.SetActive (false);
		canvasu.SetActive(false);
		weapons.SetActive (true);
		Rate.SetActive (false);
		Unlockweaponpopup.SetActive (false);
		// A stored "purchased1" unlocks the weapons at indices 11 and 12, so the list must hold at
		// least 13 entries.
		if(PlayerPrefs.GetInt("purchased1")==1){
			PlayerPrefs.SetInt(weaponslist [12].GetComponentInChildren<WeaponBase> ().weapon,1);
			PlayerPrefs.SetInt(weaponslist [11].GetComponentInChildren<WeaponBase> ().weapon,1);
		}
		// The rating prompt returns at most four times, counted in "counts", and only while "asim"
		// is 1; showrating resets "asim" to 0.
		if(PlayerPrefs.GetInt("asim")==1 && PlayerPrefs.GetInt("counts")<4 && PlayerPrefs.GetInt("ticks")!=3){
			PlayerPrefs.SetInt("counts", PlayerPrefs.GetInt("counts")+1);
			showrating();
		}
		for (int a = 0; a < weaponslist.Length; a++) {
			weaponslist[a].SetActive (false);
		}
		// The shop always reopens on weapon 0, and selects it.
		PlayerPrefs.SetInt ("weaponno", 0);
		weaponslist [0].SetActive (true);
		if(PlayerPrefs.GetInt (weaponslist [0].GetComponentInChildren<WeaponBase> ().weapon)==1)
		{
			buy.SetActive (false);
		}
		else{
			buy.SetActive (true);
		}
	}

	public void Rate5star()
	{	Application.OpenURL("https://play.google.com/store/apps/details?id=com.altaren.sanandreasmafiacriminal");
		for (int a = 0; a <= 12; a++) {
			weaponslist [a].GetComponentInChildren<WeaponBase> ().weapon="1";
		}
		PlayerPrefs.SetInt("ticks",3);
		PlayerPrefs.SetInt("purchased2", 1);

		for(int o=1;o<=13;o++){
			PlayerPrefs.SetInt("Gun"+o,1);
		}
	}

	public void nextweapon()
	{
		for(int a=0;a<weaponslist.Length;a++)
		{
			weaponslist[a].SetActive(false);
		}
		PlayerPrefs.SetInt("weaponno",PlayerPrefs.GetInt("weaponno")+1);
		// The index wraps from the last weapon back to 0.
		if(PlayerPrefs.GetInt("weaponno")==weaponslist.Length){PlayerPrefs.SetInt("weaponno",0);}
		weaponslist[PlayerPrefs.GetInt("weaponno")].SetActive(true);
		if(PlayerPrefs.GetInt(weaponslist[PlayerPrefs.GetInt("weaponno")].GetComponentInChildren<WeaponBase>().weapon)==1)
		{
			buy.SetActive(false);
		}
		else
		{
			buy.SetActive(true);
		}
	}
	public void buybtn()
	{
		// The purchase goes through only when the price is at most the cash; a price of 100 with
		// 150 cash leaves 50. Otherwise nothing changes.
		if(weaponsamt[PlayerPrefs.GetInt("weaponno")]<=PlayerPrefs.GetInt("totalcash"))
		{
			PlayerPrefs.SetInt(weaponslist[PlayerPrefs.GetInt("weaponno")].GetComponentInChildren<WeaponBase>().weapon,1);
			PlayerPrefs.SetInt("totalcash",PlayerPrefs.GetInt("totalcash")-weaponsamt[PlayerPrefs.GetInt("weaponno")]);
			buy.SetActive(false);
		}

	}
	public void backbtn()
	{
		weapons.SetActive(false);
		canvasu.SetActive(true);
		menu.SetActive(true);
		// A "from" value of 1 gives one rating prompt on return, then it is cleared.
		if(PlayerPrefs.GetInt("from")==1 && PlayerPrefs.GetInt("ticks")!=3){
			PlayerPrefs.SetInt("from",0);
			showrating();
		}

	}
	public void weaponplaybtn()
	{
		Application.LoadLevel("loadingscene");
	}

	void OnApplicationQuit()
	{
		// The selection resets to 0 on quit and on destroy, so the shop opens on the first weapon
		// next time.
		PlayerPrefs.SetInt ("weaponno", 0);
	}


	void OnDestroy()
	{
		PlayerPrefs.SetInt ("weaponno", 0);
	}

	/// <summary>
	/// A "music" value of 1 means muted: musicscript disables its AudioSource while it holds.
	/// </summary>
	public void musicoffo()
	{
		musicon.SetActive(true);
		PlayerPrefs.SetInt ("music", 0);
		musicoff.SetActive(false);

	}
	public void musicono()
	{
		PlayerPrefs.SetInt ("music", 1);
		musicon.SetActive(false);
		musicoff.SetActive(true);
	}
	public void ok()
	{
		ratings.SetActive (false);
		// Setting "ticks" to 3 stops further rating prompts and hides the buy and video options in
		// Update.
		PlayerPrefs.SetInt ("ticks", 3);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.Pelvivik.saropehero");
	}
	public void cancel()
	{
		ratings.SetActive (false);
	}
	public void showrating()
	{
		ratings.SetActive (true);
		PlayerPrefs.SetInt ("asim",0);
		// Range with int bounds excludes the upper bound, so variant is 0 or 1 and one of the two
		// variants shows.
		int variant=Random.Range(0,2);
		if (variant == 0) {
			one.SetActive (true);
			two.SetActive (false);
		} else {
			two.SetActive (true);
			one.SetActive (false);
		}
	}
	public void fblike(){
		Application.OpenURL ("https://www.facebook.com/pelvivik");
	}
}
