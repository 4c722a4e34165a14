/*
 * An options menu pauses battle while it is open. It lets the player toggle music and sound, sign
 * in or out of Google Play, and open the leaderboard, achievements, review page or a site. Start
 * fills the label array once from Locale, and ShowPopup refreshes the three toggle labels on every
 * open. Each toggle handler flips a DataManager flag, saves it and rewrites its label.
 */
using UnityEngine;

public class MenuPopup : MonoBehaviour {
	private bool showPopup;
	public	UILabel		loginID;
	
	public	UILabel	 	sound;
	public	UILabel	 	music;
	public	UILabel	 	login;
	
	bool	clickReview = false;
	
	public	UILabel[]	label;
	
	public	GameObject	site;

	// Use this for initialization
	void Start () {
		// The label indices are positional and must match the array order: 0–3 are ranking and
		// achievement, 4–7 are music and sound with their state labels, 8–9 are review, and 10–11
		// are login.
		label[0].text = Locale.Text("Ranking");
		label[1].text = Locale.Text("View");
		label[2].text = Locale.Text("Achievement");
		label[3].text = Locale.Text("View");
		label[4].text = Locale.Text("Music");
		
		// The toggle labels name the action a tap will take, so music that is on shows Off.
		if( Singleton<DataManager>.Instance.musicOn ){
			label[5].text  = Locale.Text("Off");
		}else{
			label[5].text  = Locale.Text("On");
		}
		
		label[6].text = Locale.Text("Sound");
		
		if( Singleton<DataManager>.Instance.soundOn ){
			label[7].text  = Locale.Text("Off");
		}else{
			label[7].text  = Locale.Text("On");
		}
		
		label[8].text = Locale.Text("Write Review");
		label[9].text = Locale.Text("Review");
		
		
		label[10].text = Locale.Text("Google Play Login");
		if(GPGSManager.Instance.IsLogon()){
			label[11].text = Locale.Text("Connected");
		}else{
			label[11].text = Locale.Text("Login");
		}
		
		if( DataManager.language == SystemLanguage.Korean ){
			// The site entry is activated only for Korean; for other languages it keeps its active
			// state from the scene.
			site.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
		if( showPopup ){
			// The ID label is rewritten every frame once ShowPopup has set showPopup, which
			// nothing in this class sets back to false.
			loginID.text = "아이디:" + GPGSManager.Instance.GetID();		
		}
	}
	
	void OnEnable(){
		if( clickReview ){
		}
	}
	
	void SetMusicLabel(){
		if( Singleton<DataManager>.Instance.musicOn ){
			music.text = Locale.Text("Off");
		}else{
			music.text = Locale.Text("On");
		}
	}
	
	void SetSoundLabel(){
		if( Singleton<DataManager>.Instance.soundOn ){
			sound.text = Locale.Text("Off");
		}else{
			sound.text = Locale.Text("On");
		}
	}
	
	void SetLoginLabel(){
		if (GPGSManager.Instance.IsLogon ()) {
			login.text = Locale.Text ("Connected");
		} else {
			login.text = Locale.Text ("Login");
		}
	}
	
	public void ShowPopup(){
		// The menu does not open while the character popup is open.
		if( PopupCharacter.Instance.IsOpen() ){
			return;
		}
		GameObject obj = GameObject.Find("/UI Root/Popup/PopupMenu/Popup");
		UIManager.Instance.PopupAnimation( obj, PopupAnimationType.Open, 0.0f );

		GameManager.Instance.SetPausePlayBattle( true );
		
		showPopup = true;
		
		SetMusicLabel();
		SetSoundLabel();
		SetLoginLabel();
	}

	public void OnClickClose(){
		
		GameManager.Instance.SetPausePlayBattle( false );
		
		GameObject obj = GameObject.Find("/UI Root/Popup/PopupMenu/Popup");
		UIManager.Instance.PopupAnimation( obj, PopupAnimationType.Close, 0.0f );
	}
	
	public void OnClickReview(){
		clickReview = true;
		Application.OpenURL( Global.REVIEW_URL );
		Singleton<DataManager>.Instance.userData.CheckReview();
	}
	
	
	public void OnClickRanking(){
		GPGSManager.Instance.ShowLeaderboardUI();
	}

	public void OnClickArchive(){
		GPGSManager.Instance.ShowAchiveUI();
	}

	public void OnClickMusic(){
		if( Singleton<DataManager>.Instance.musicOn ){
			// Both branches flip and save the flag; they differ only in stopping or starting the
			// background music.
			Singleton<DataManager>.Instance.musicOn = !Singleton<DataManager>.Instance.musicOn;
			Singleton<DataManager>.Instance.SaveToPrefab();
			SoundManager.instance.StopBGM();
		}else{
			Singleton<DataManager>.Instance.musicOn = !Singleton<DataManager>.Instance.musicOn;
			Singleton<DataManager>.Instance.SaveToPrefab();
			SoundManager.instance.PlayBGM( 0, 1.0f );
		}
		SetMusicLabel();
	}
	
	public void OnClickSound(){
		if( Singleton<DataManager>.Instance.soundOn ){
			// Effects are paused or resumed from the flag's old value, before it is flipped: on
			// leads to pause and off leads to resume.
			SoundManager.instance.PauseEffectSound();
		}else{
			SoundManager.instance.ResumeEffectSound();
		}
		
		Singleton<DataManager>.Instance.soundOn = !Singleton<DataManager>.Instance.soundOn;
		Singleton<DataManager>.Instance.SaveToPrefab();
		SetSoundLabel();
	}


	public void OnClickLogin(){
		if( GPGSManager.Instance.IsLogon() ){
			GPGSManager.Instance.DoLogout();
		}else{
			GPGSManager.Instance.DoLogin();
		}
		// The label reflects IsLogon right after the call, and ShowPopup reads it again on the
		// next open.
		SetLoginLabel();
	}
	
	
	public void OnClickClearAsset(){
		Singleton<DataManager>.Instance.userData.ClearAsset();
	}
	
	public void OnClickSite(){
		Application.OpenURL( "https://game.example/miniwarrior" );
	}

}
