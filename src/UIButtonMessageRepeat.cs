/*
 * Repeats a button's message while it is held. OnPress tracks the press and schedules the first
 * send after startInterval. Each frame, Update sends functionName to target while held, spaced by
 * firstInterval until changeInterval has passed since the press, then by secondInterval. Start
 * finds the target, UIButton and UIButtonMessage; if any is missing, Update does nothing.
 */
using UnityEngine;

/// <summary>
/// UIButtonMessageの長押し版
/// </summary>
public class UIButtonMessageRepeat : MonoBehaviour
{
	public float startInterval = 0.75f;
	public float firstInterval = 0.25f;
	public float secondInterval = 0.1f;
	public float changeInterval = 2.0f; // firstInterval区間

	private	bool		startedFlag = false;
	private	GameObject	target;
	private	string		functionName;
	private	UIButton	uiButton;
	private	UIButtonMessage	uiButtonMessage;
	
	private	bool	isPress = false;
	private	float	nextPressTime;
	private	float	changeTime;

	// Use this for initialization
	void Start () {
		startedFlag = true;

		if( null==target ){
			target = GameObject.Find("__ButtonMessageCallback");
			functionName = "cbReceiveButtonMessage";
		}
		if( null==uiButton ){
			uiButton = gameObject.GetComponent<UIButton>();
		}
		if( null==uiButtonMessage ){
			uiButtonMessage = gameObject.GetComponent<UIButtonMessage>();
		}
		if( null==target || functionName==null || string.Empty==functionName ||
			null==uiButton || null==uiButtonMessage ){
			startedFlag = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!startedFlag) {
			return;
		}

		// 無効時はisPress差をなかったことにする
		if ( !uiButton.isEnabled) {
			isPress = false;
		}

		if(isPress==true && Time.realtimeSinceStartup >= nextPressTime ){
			target.SendMessage( functionName, uiButtonMessage.gameObject, SendMessageOptions.DontRequireReceiver );
			// Example: pressed at 10s, sends come at 10.75s, then every 0.25s until 12s, then
			// every 0.1s.
			if(Time.realtimeSinceStartup > changeTime) {
				nextPressTime = Time.realtimeSinceStartup + secondInterval;
			} else {
				nextPressTime = Time.realtimeSinceStartup + firstInterval;
			}
		}
	}

	void OnPress (bool isPressNow)
	{
		if(isPress==false && isPressNow==true) {
			// Only a change from released to pressed resets the timers, so repeated OnPress(true)
			// calls don't push the next send later.
			nextPressTime = Time.realtimeSinceStartup + startInterval;
			changeTime = Time.realtimeSinceStartup + changeInterval;
		}
		isPress = isPressNow;
	}
}
