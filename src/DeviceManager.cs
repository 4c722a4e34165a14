/*
 * Turns per-frame input into game events: Escape either opens the quit popup or closes the open
 * popup, a 0.3 second hold raises longTouchEvent once, and a fast-moving first touch raises
 * wipeEvent once per movement. Update does all the work, and the private fields carry hold time
 * and swipe state between frames.
 */
using UnityEngine;

public enum SwipeType
{
	PRESS, LONG_PRESS, DRAG, SWIPE
}

public enum SwipeDirection
{
	Up, Down, Left, Right
}

public delegate void LongTouchEventHandler(Vector2 point);

public delegate void WipeEventHandler(SwipeDirection arg);

public class DeviceManager : SingletonMono<DeviceManager>
{
	public static event LongTouchEventHandler longTouchEvent;
	public static event WipeEventHandler wipeEvent;

	void Start()
	{
		
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// With no popup open, Escape asks for the quit popup; with one open, it closes it
			// unless the game is over, so after game over Escape does nothing while a popup shows.
			if (!SingletonMono<UIManager>.Instance.IsExistActivePopup())
			{
				SingletonMono<GameManager>.Instance.GameQuitPopup();
			}
			else if (!SingletonMono<GameManager>.Instance.isGameOver)
			{
				SingletonMono<UIManager>.Instance.CloseActivePopup();
			}
			
		}
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			//マウス処理
			if (Input.GetMouseButton(0))
			{
				//長押し
				if (sumTime < 0.3f)
				{
					// Time only builds up until it reaches 0.3; longTouch then stays true while
					// held, so the event fires once per hold.
					sumTime += Time.deltaTime;
				}
				else if (longTouch==false)
				{
					//LongTouchイベント発行
					longTouch=true;
					if (longTouchEvent != null)
					{
						longTouchEvent(Input.mousePosition);
					}
				}
			}
			else
			{
				// Letting go resets both, so the next press starts a fresh count.
				sumTime=0.0f;
				longTouch=false;
			}
		}
		else
		{
			if (Input.touchCount > 0)
			{
				Touch touch=Input.GetTouch(0);
			
				if( Input.GetTouch(0).phase==TouchPhase.Stationary)
				{
					//長押し
					if (sumTime < 0.3f)
					{
						sumTime += Time.deltaTime;
					}
					else if (longTouch==false)
					{
						//LongTouchイベント発行
						longTouch=true;
						if (longTouchEvent != null)
						{
							longTouchEvent(touch.position);
						}
					}
				}
				else if(Input.GetTouch(0).phase==TouchPhase.Ended)
				{
					sumTime=0.0f;
					longTouch=false;	
				}
				else if(Input.GetTouch(0).phase==TouchPhase.Moved)
				{
					sumTime=0.0f;
					longTouch=false;	
				}
				else if(Input.GetTouch(0).phase==TouchPhase.Began)//タッチ開始
				{
					sumTime=0.0f;
					longTouch=false;
				}
			
				//ワイプ
				if (Input.GetTouch(0).deltaPosition.sqrMagnitude > 5)
				{
					//タッチしているのかつワイプ判定が出ていない
					if (swiping == false)
					{
						// The first fast frame only records the start point and returns early,
						// skipping the rest of Update; direction is measured on a later frame.
						swiping = true;
						lastPosition = Input.GetTouch(0).position;
						return;
					}
					
					//スワイプのイベント発行
					if (eventSent == false)
					{
						Vector2 delta = Input.GetTouch(0).position - lastPosition;
						SwipeDirection direction = SwipeDirection.Left;
						// For example, delta (-20, 5) is mostly horizontal with negative x, so it
						// gives Right.
						if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
						{
							if (delta.x < 0)
							{
								direction = SwipeDirection.Right;
							}
							else
							{
								direction = SwipeDirection.Left;
							}
						}
						else
						{
							if (delta.y < 0)
							{
								direction = SwipeDirection.Up;
							}
							else
							{
								direction = SwipeDirection.Down;
							}
						}
						
						//イベント発行
						if (wipeEvent != null)
						{
							wipeEvent(direction);
						}
						
						eventSent = true;
					}
				}
				else
				{
					// A frame moving by a squared distance of 5 or less ends the swipe, allowing a
					// new event.
					swiping = false;
					eventSent = false;
				}
			}
		}
	}

	private bool swiping;
	private bool eventSent;
	private Vector2 lastPosition;
	/// <summary>
	/// Seconds held, built up from frame times up to the 0.3 threshold.
	/// </summary>
	private float sumTime=0f;
	private bool longTouch=false;
}
