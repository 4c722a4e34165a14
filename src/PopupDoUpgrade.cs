/*
 * Runs a timed item-upgrade popup. Show resets the state and opens it, Update fills the bar and
 * then runs the upgrade once to show its result, and OnClickClose closes it and refreshes the
 * inventory.
 */
using UnityEngine;

public class PopupDoUpgrade : SingletonMono<PopupDoUpgrade> {

	public	UILabel content;
	
	public	GameObject	progrssContainer;
	public	UIProgressBar	progress;
	public	UIButton	button;
	
	float	sumtime;
	/// <summary>
	/// Set once the timer ends, so the upgrade runs only once per Show.
	/// </summary>
	bool	overTime;
	bool	isOpen;
	
	/// <summary>
	/// Seconds until the bar is full.
	/// </summary>
	private float 	duration = 10.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
		if( !isOpen ){
			return;
		}
		
		if( sumtime < duration ){
			sumtime += Time.deltaTime;
			// For example, after 5 of 10 seconds the bar reads 0.5.
			float rate = sumtime/duration;
			progress.value = rate;			
		}else if( !overTime ){
			overTime = true;
			button.isEnabled = true;
			progrssContainer.SetActive( false );
			content.gameObject.SetActive( true );
			PopupUpgrade.Instance.ExecuteUpgrade();
			
			// This flag is read after ExecuteUpgrade, so that call must come first.
			if( PopupUpgrade.Instance.upgradeSuccess ){
				content.text = Locale.Text( "The item upgrade was successful." );
			}else{
				content.text = Locale.Text( "The item upgrade was failed." );
			}
		}	
	}
	
	
	public void Show( ItemInfo item ){
		isOpen = true;
		overTime = false;
		// Closing stays blocked until the upgrade has run.
		button.isEnabled = false;
		progrssContainer.SetActive( true );
		content.gameObject.SetActive( false );
		progress.value = 0.0f;
		sumtime = 0.0f;
		
		GameObject gobj = GameObject.Find("/UI Root/Popup/PopupDoUpgrade/Popup");
		UIManager.Instance.PopupAnimation( gobj, PopupAnimationType.Open, 0.0f );
	}
	
	public void OnClickClose(){
		isOpen = false;
		GameObject gobj = GameObject.Find("/UI Root/Popup/PopupDoUpgrade/Popup");
		UIManager.Instance.PopupAnimation( gobj, PopupAnimationType.Close, 0.0f );
		
		Inventory.Instance.SetItemUpgrade();
	}
}
