using UnityEngine;

public class PartyEditDebug : MonoBehaviour {
	
	private GUIStyle style;
	/// <summary>
	/// Public but replaced in Awake, so colours set in the Inspector are overwritten.
	/// </summary>
	public GUIStyleState styleState;
	public Rect drawpos;
	
	public int board1_depth;
	public int board2_depth;
	public int board3_depth;
	public int board4_depth;
	public int board5_depth;
	public int board6_depth;
	public int icon1_depth;
	public int icon2_depth;
	public int icon3_depth;
	public int icon4_depth;
	public int icon5_depth;
	public int icon6_depth;

	public int sw1;
	public int sw2;
	public int sw3;
	public int sw4;
	public int sw5;
	public int sw6;

	void Awake ()
	{
		//create a new GUIState
		styleState = new GUIStyleState ();
		style = new GUIStyle ();
		
		//give the normal state of this GUIStyle a magenta text color
		styleState.textColor = new Color(1.0f, 0f, 0.5f);
		
		//Let the drawing position be at the left edge, near the bottom of the screen
		int xOffset = 0;
		// The row is fixed at 78% of the screen height read once in Awake, e.g. 1080 * 0.78 = 842;
		// a later resize does not move it.
		int yOffset = (int)(Screen.height*0.78);
		drawpos = new Rect (xOffset, yOffset, 800, 30);
		
		//Sets the fontsize of this GUIStyle
		style.fontSize = 18;

		// Every value starts at 0, so the line reads twelve zeros and six "no" until other code
		// sets these fields.
		board1_depth = 0;
		board2_depth = 0;
		board3_depth = 0;
		board4_depth = 0;
		board5_depth = 0;
		board6_depth = 0;
		icon1_depth = 0;
		icon2_depth = 0;
		icon3_depth = 0;
		icon4_depth = 0;
		icon5_depth = 0;
		icon6_depth = 0;
		
		sw1 = 0;
		sw2 = 0;
		sw3 = 0;
		sw4 = 0;
		sw5 = 0;
		sw6 = 0;
	}

	void OnGUI()
	{
		//assigning the state before telling Unity to use this style
		style.normal = styleState;
		
		// sw1..sw6 index this array directly, so each must be 0 ("no") or 1 ("ok"); any other
		// value throws IndexOutOfRangeException and stops the label drawing.
		string[] boolList = new string[2] { "no","ok" };

		//========
		// 画面描画
		//--------
		GUI.Label (drawpos,
		           board1_depth.ToString()+"  "+ board2_depth.ToString()+"  "+ board3_depth.ToString()+"  "+ board4_depth.ToString()+"  "+ board5_depth.ToString()+"  "+ board6_depth.ToString()
		           +"  "+icon1_depth.ToString()+"  "+ icon2_depth.ToString()+"  "+ icon3_depth.ToString()+"  "+ icon4_depth.ToString()+"  "+ icon5_depth.ToString()+"  "+ icon6_depth.ToString()
		           +"  "+ boolList[sw1]+"  "+ boolList[sw2]+"  "+ boolList[sw3]+"  "+ boolList[sw4]+"  "+ boolList[sw5]+"  "+ boolList[sw6]
		           , style);
	}
}
