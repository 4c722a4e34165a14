/*
 * A modal system popup covers version updates, a server outage and a connection failure. ShowPopup
 * stores the type, resets the transform, saves the UI camera's event mask and limits events to
 * layer 9. OnClickButton then acts by type. Close restores the mask, raises closePopupEvent,
 * clears Util.isShowSystemPopup and destroys the object.
 */
using UnityEngine;

public class PopupSystem : MonoBehaviour {

	public static event CloseEventHandler closePopupEvent;
	
	public	GameObject	closeButton;
	public	UILabel		title;
	public	UILabel		content;
	public	UILabel		buttonTitle;
	
	LayerMask	prevMask;
	
	SystemPopupType	pt;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ShowPopup( SystemPopupType pt, string description="" ){
		this.pt = pt;
		transform.position = Vector3.zero;
		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3( 1, 1, 1 );
		UICamera cam = GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();
		prevMask = cam.eventReceiverMask;
		// The mask 1<<9 equals 512, so UI events reach only objects on layer 9.
		cam.eventReceiverMask = 1<<9;
		if( pt == SystemPopupType.Upgrade ){
			title.text = "New Version Ready";
			content.text = Locale.Text("You have to download the latest version.");
			buttonTitle.text = Locale.Text("Download");
			
			// Upgrade and ServerDown hide the close button, which leaves the main button as the
			// only way out.
			closeButton.gameObject.SetActive( false );
		}else if( pt == SystemPopupType.ShallYouDownload ){
			title.text = "New Version Ready";
			content.text = Locale.Text("The latest version available.");
			buttonTitle.text = Locale.Text("Download Now");
		}else if( pt == SystemPopupType.Change ){
			title.text = "New Version Ready";
			content.text = Locale.Text("It is changed into Mini RPG.\r\nWould you like to get the new game now?\r\n(* Keep your game data)");
			buttonTitle.text = Locale.Text("Download Now");
		}else if( pt == SystemPopupType.ServerDown ){
			title.text = "Server Down";
			content.text = description;
			buttonTitle.text = Locale.Text("Quit");
			
			closeButton.gameObject.SetActive( false );
		}else if( pt == SystemPopupType.ConnectError ){
			title.text = "Connect Error";
			content.text = Locale.Text("Connect to server failed. Try to connect again.");
			buttonTitle.text = Locale.Text("Try to connect");
		}
	}
	
	public void OnClickClose(){
		Close();
	}
	
	public void OnClickButton(){
		// Only ShallYouDownload and other types close the popup. Upgrade and Change open a link
		// and stay up, ServerDown quits the app, and ConnectError reloads scene 0.
		if( pt == SystemPopupType.Upgrade ){
			Application.OpenURL( Global.DOWNLOAD_URL );
		}else if( pt == SystemPopupType.Change ){
			Application.OpenURL( Global.CHANGE_URL );
		}else if( pt == SystemPopupType.ShallYouDownload ){
			Application.OpenURL( Global.DOWNLOAD_URL );
			Close();
		}else if( pt == SystemPopupType.ServerDown ){
			Application.Quit();
		}else if( pt == SystemPopupType.ConnectError ){
			Application.LoadLevel(0);
		}else{
			Close();
		}
	}
	
	void Close(){
		// The event is raised before the mask is restored and the object is destroyed.
		if( closePopupEvent != null ){
			closePopupEvent();
		}
		UICamera cam = GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();
		cam.eventReceiverMask = prevMask;
		Util.isShowSystemPopup = false;
		gameObject.SetActive( false );
		Destroy( gameObject );
	}
}
