/*
 * Draws a three-column grid of immediate-mode buttons on every GUI pass. Each button calls one
 * PostMessageSNS sharing method with fixed sample text, a sample link and the shared OnSuccess
 * callback. The buttonWidth and buttonHeight fields carry the grid position from one makeButton
 * call to the next, so resetButton must run before the first button in each pass.
 */
using UnityEngine;

/// <summary>
/// UI for Integration Testing.
/// </summary>
public class TestUI : MonoBehaviour {

	/// <summary>
	/// Column index of the next button; buttonHeight holds its row. makeButton advances both.
	/// </summary>
	private int buttonWidth;
	private int buttonHeight;
	private string imageFilename = "image.png";

	private void OnGUI() {


		// Without this reset the position would keep growing across GUI passes and the buttons
		// would drift off screen.
		resetButton();
		if(makeButton("ActionSheet")) {
			PostMessageSNS.PostMessage2ActionSheet("タイトル", "メッセージ", "http://www.google.com", "YOUR_FACEBOOK_APP_ID", OnSuccess);
		}

		if(makeButton("ActionSheet With Mobage")) {
			PostMessageSNS.PostMessage2ActionSheetWithMobage("タイトル", "メッセージ", "http://www.google.com", "YOUR_FACEBOOK_APP_ID", "YOUR_MOBAGE_APP_ID", string.Empty, string.Empty, OnSuccess);
		}

		if(makeButton("LINE")) {
			PostMessageSNS.PostMessage2LINE("メッセージ", "http://www.google.com", OnSuccess);
		}

		if(makeButton("Twitter")) {
			PostMessageSNS.PostMessage2Twitter("メッセージ", "http://www.google.com", OnSuccess);
		}

		if(makeButton("Facebook")) {
			PostMessageSNS.PostMessage2Facebook("タイトル", "メッセージ", "http://www.google.com", "YOUR_FACEBOOK_APP_ID", OnSuccess);
		}

		if(makeButton("Mail")) {
			PostMessageSNS.PostMessage2Mail("タイトル", "メッセージ", "http://www.google.com", OnSuccess);
		}

		if(makeButton("TwitterWithImage")) {
		    // The image path joins persistentDataPath and imageFilename, for example
		    // ".../image.png".
		    PostMessageSNS.PostMessage2TwitterWithImage("メッセージ", "http://www.google.com", Application.persistentDataPath + "/" + imageFilename, OnSuccess);
		}
		
		if(makeButton("FacebookWithImageURL")) {
			PostMessageSNS.PostMessage2FacebookWithImageURL("タイトル", "メッセージ", "http://www.google.com", "YOUR_FACEBOOK_APP_ID", "http://www.photo-ac.com/assets/img/slide/100k_anniv_2/people/003.jpg", OnSuccess);
		}

		if(makeButton("MailWithImage")) {
		    PostMessageSNS.PostMessage2MailWithImage("タイトル", "メッセージ", Application.persistentDataPath + "/" + imageFilename, "http://www.google.com", OnSuccess);
		}



	}

	private void OnSuccess() {
		print ("OnSuccess");
	}
	private void resetButton() {
		buttonWidth = 0;
		buttonHeight = 0;
	}
	
	private bool makeButton(string label) {

		int width = Screen.width;
		int buttonNum = 3;
		// With Screen.width 900, buttons are 298 wide and 43 tall, so the fourth button (column 0,
		// row 1) sits at x=1, y=1+1*44=45.
		int buttonWidthSize = (width / buttonNum) - 2;
		int buttonHeightSize = (width / 20) - 2;
		
		bool result = GUI.Button(new Rect(1 + buttonWidth * (buttonWidthSize + 1), 1 + buttonHeight * (buttonHeightSize + 1), buttonWidthSize, buttonHeightSize), label);
		
		buttonWidth++;
		// After the third button the column wraps to 0 and the row advances.
		if (buttonWidth == buttonNum) {
			buttonWidth = 0;
			buttonHeight++;
		}
		
		return result;
	}
	
	private void makeBox(string label) {
		
		int width = Screen.width;
		int height = Screen.height;
		int buttonHeightSize = (width / 20) - 2;
		// The box starts below the current button row, so it must be drawn after the buttons; it
		// ends 40 pixels above the screen bottom.
		int boxHeight = height - (1 + buttonHeight * (buttonHeightSize + 1)) - 40;
		
		GUI.Box(new Rect(1, 1 + buttonHeight * (buttonHeightSize + 1), width, boxHeight), label);
	}
}
