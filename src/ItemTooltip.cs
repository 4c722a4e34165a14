/*
 * One shared tooltip shows an item's name, count and description beside a world position and hides
 * itself after five seconds. ShowTooltip resets the timer, colors the title by quality, and places
 * the frame and arrow through SetTooltipPos. It then sizes the frame from the text it has just
 * written, so the text must be set before GetTextWidth runs.
 */
using UnityEngine;

public class ItemTooltip : SingletonMono<ItemTooltip> {

	public	GameObject		tooltip;
	public	UIWidget		frame;
	public	UILabel			title;
	public	UILabel			content;
	
	public	GameObject		left;
	public	GameObject		right;
	public	GameObject		up;
	public	GameObject		down;
	
	private float		sumTime;
	private float		duration = 5.0f;
	
	private object		caller;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( tooltip.activeSelf ){
			// ShowTooltip zeroes sumTime, so the five seconds count from the latest show.
			if( sumTime < duration ){
				sumTime += Time.deltaTime;
			}else{
				tooltip.SetActive( false );
			}
		}
	}
	
	int GetContentHeight(){
		return ( Util.GetLineCount( content.text )+1 ) * content.height;
	}
	
	public void ShowTooltip( Vector3 pos, ItemInfo itemInfo, object caller, float offsetFactor=1.0f ){
		this.caller = caller;
		if( itemInfo.itemID == ItemID.None ){
			DisappearTooltip();
			return;
		}
		
		sumTime = 0;
		tooltip.SetActive( true );
		frame.width = 0;
		
		// Normal is white, Rare green, Epic magenta and Legend red; any other quality keeps the
		// previous title color.
		if( itemInfo.itemQuality == ItemQuality.Normal ){
			title.color = new Color( 1, 1, 1 );
		}else if( itemInfo.itemQuality == ItemQuality.Rare ){
			title.color = new Color( 0, 1, 0 );
		}else if( itemInfo.itemQuality == ItemQuality.Epic ){
			title.color = new Color( 1, 0, 1 );
		}else if( itemInfo.itemQuality == ItemQuality.Legend ){
			title.color = new Color( 1, 0, 0 );
		}
		
		SetTooltipPos( pos, offsetFactor );
		
		title.text = string.Format( "{0}({1})", itemInfo.GetItemName(), itemInfo.GetCountText() );
		
		content.text = itemInfo.GetTooltip( false );
		frame.width = GetTextWidth();
	}
	
	public void DisappearTooltip(){
		tooltip.SetActive( false );
	}
	
	int GetTextWidth(){
		float width1, width2;
		// Each text gets seven units per counted character, and the wider one wins. For example, a
		// title of 10 and content of 30 give max(70, 210) = 210.
		width1 = Util.GetTextLength( title.text )*7;
		width2 = Util.GetTextLength( content.text )*7;
		
		if( width1 > width2 ){
			return Mathf.RoundToInt( width1 );
		}
		
		return Mathf.RoundToInt( width2 );
	}

	void SetTooltipPos( Vector3 pos, float offsetFactor ){
		Vector3 startPin = pos;
		TooltipDirection dir = TooltipDirection.Left;
		
		// A position left of x -13.5 puts the tooltip to its right with the left arrow. A position
		// right of -11.7 puts it to its left with the right arrow. In the band between, y decides:
		// (-12.5, -4) with factor 1 becomes Down and moves to (-12.29, -3.3).
		if( pos.x < -13.5f ){
			dir = TooltipDirection.Left;
			pos.x += 0.7f*offsetFactor;
			frame.pivot = UIWidget.Pivot.Left;
		}else if( pos.x > -11.7f ){
			dir = TooltipDirection.Right;
			pos.x -= 0.35f*offsetFactor;
			frame.pivot = UIWidget.Pivot.Right;
		}else if( pos.y < -3.3f ){
			dir = TooltipDirection.Down;
			// This is an exact float comparison, so only a factor of 1 takes these offsets. The
			// vertical-case offsets are not scaled by offsetFactor.
			if( offsetFactor == 1 ){
				pos.x += 0.21f;
				pos.y += 0.7f;	
			}else{
				pos.x -= 0.07f;
				pos.y += 0.8f;	
			}
			frame.pivot = UIWidget.Pivot.Center;
		}else{
			dir = TooltipDirection.Up;
			if( offsetFactor == 1 ){
				pos.x += 0.21f;
				pos.y -= 0.7f;	
			}else{
				pos.x -= 0.07f;
				pos.y -= 0.8f;	
			}
			frame.pivot = UIWidget.Pivot.Center;
		}
		
		SetActiveArrow( dir );
		tooltip.transform.position = pos;
	}
	
	void SetActiveArrow( TooltipDirection dir ){
		left.SetActive( false );
		right.SetActive( false );
		up.SetActive( false );
		down.SetActive( false );
		
		switch( dir ){
		case TooltipDirection.Left:
			left.SetActive( true );
			break;
		case TooltipDirection.Right:
			right.SetActive( true );
			break;
		case TooltipDirection.Up:
			up.SetActive( true );
			break;
		case TooltipDirection.Down:
			down.SetActive( true );
			break;
		}
	}
}
