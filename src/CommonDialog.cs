/*
 * Shows a modal dialog assembled from shared UI templates: a window with text, a row of buttons,
 * and optionally a text box, icon, banner and long-text button, then reports the chosen button.
 * Callers use only the Mediator from getMediator; its calls are stored as setting objects and
 * replayed in order by settingUpdate during initialize and at the start of every update. update
 * runs a phase machine that waits for queued textures, plays In, polls input, and once a result is
 * fixed plays Out and raises close. Draw depth for every part comes from one priority number
 * shared through the dialog manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonDialog : Base2DObject
{
	/// <summary>
	/// Caller-facing handle. Setters take effect on the dialog's next settingUpdate, in the order
	/// they were called. Button-indexed setters (text box empty rule, button type, position, text,
	/// enable) must follow the setupDialog call that creates those buttons, because they index into
	/// the button array.
	/// </summary>
	public interface Mediator
	{
		/// <summary>
		/// Becomes true once a valid button is clicked, a linked banner is clicked, or closeRequest
		/// runs; the dialog then starts closing on its next Wait-phase update.
		/// </summary>
		bool resultFix
		{
			get;
		}

		/// <summary>
		/// Button index from the clicked button's packed user value, the back-button number for
		/// Back or banner links, or the value passed to closeRequest (default -1). It is written
		/// even for a click on an invalid button, so read it only after resultFix is true.
		/// </summary>
		int result
		{
			get;
		}

		/// <summary>
		/// Set only after the Out animation has finished, in the same update that deactivates the
		/// dialog and requests its removal.
		/// </summary>
		bool close
		{
			get;
		}

		/// <summary>
		/// Copied from the text box during the Wait phase whenever it differs, so it lags typing by
		/// at most one update and stays empty when there is no text box.
		/// </summary>
		string inputText
		{
			get;
		}

		/// <summary>
		/// True only when a banner button was clicked while the banner was set up with its link
		/// flag on.
		/// </summary>
		bool goLink
		{
			get;
		}

		void setToneDown(bool toneDown);

		/// <summary>
		/// Same as the overload below with an empty under-text.
		/// </summary>
		void setupDialog(Vector2 size, string text, bool isTextBox, bool isTradingAct, params string[] buttonTexts);

		void setupDialog(Vector2 size, string text, string textUnder, bool isTextBox, bool isTradingAct, params string[] buttonTexts);

		void setTextBoxEnable(bool enable);

		void setTextBoxText(string text);

		void setTextBoxInputMax(int max);

		void setTextBoxOneLine(bool oneLine);

		/// <summary>
		/// valid = false makes the button usable only while the text box is non-empty; buttons not
		/// listed stay governed by their own enabled state.
		/// </summary>
		void setTextBoxEmptyValid(int buttonIndex, bool valid);

		void setButtonType(int buttonIndex, ButtonType buttonType);

		void setWindowSize(Vector2 size);

		void setText(string text);

		void setTextUnder(string text);

		/// <summary>
		/// Lays buttons out from the current window height and button count; later setWindowSize
		/// calls do not move buttons unless this is queued again.
		/// </summary>
		void calcButtonPos();

		void setButtonPos(int index, Vector2 pos);

		void setButtonText(int index, string text);

		/// <summary>
		/// Fixes the result immediately without any button validity check.
		/// </summary>
		void closeRequest(int result = -1);

		/// <summary>
		/// A negative priority means one above the last priority any dialog set through the shared
		/// manager.
		/// </summary>
		void setPriority(int priority);

		/// <summary>
		/// Button number reported when Back is pressed; while it is -1, Back is consumed and
		/// ignored. Linked banner clicks also report this number.
		/// </summary>
		void setBackButton(int buttonNo);

		void setButtonEnable(int index, bool enable);

		/// <summary>
		/// imageNo 0 loads nothing. Call before setIconPos, which is ignored while no icon object
		/// exists.
		/// </summary>
		void setIcon(eImageType imageType, uint imageNo);

		void setIconPos(Vector2 pos);
        /// <summary>
        /// imageNo 0 loads nothing. Call before setBannerPos, which is ignored while no banner
        /// object exists.
        /// </summary>
        void setBanner(eImageType imageType, uint imageNo, eLayoutType layoutType, bool linkButtonFlag);

		void setBannerPos(Vector2 pos);
	}

	/// <summary>
	/// Records calls instead of applying them, so callers can configure the dialog before
	/// initialize has built its UI. The dialog writes the result fields directly.
	/// </summary>
	private class MediatorLocal : Mediator
	{
		public string inputText_ =  string.Empty;

		public bool resultFix_;

		public int result_;

		public bool close_;

		public bool goLink_;

		/// <summary>
		/// Pending commands; settingUpdate drains it and then clears it, so each recorded call is
		/// applied exactly once.
		/// </summary>
		public List<SettingBase> settingList_ = new List<SettingBase>();

		public bool resultFix
		{
			get
			{
				return this.resultFix_;
			}
		}

		public int result
		{
			get
			{
				return this.result_;
			}
		}

		public bool close
		{
			get
			{
				return this.close_;
			}
		}

		public string inputText
		{
			get
			{
				return this.inputText_;
			}
		}

		public bool goLink
		{
			get
			{
				return this.goLink_;
			}
		}

		public void setToneDown(bool toneDown)
		{
			SettingToneDown settingToneDown = new SettingToneDown();
			settingToneDown.toneDown = toneDown;
			this.settingList_.Add(settingToneDown);
		}

		public void setupDialog(Vector2 size, string text, bool isTextBox, bool isTradingAct, params string[] buttonTexts)
		{
			SettingSetupDialog settingSetupDialog = new SettingSetupDialog();
			settingSetupDialog.windowSize = size;
			settingSetupDialog.text = text;
			// The empty under-text overwrites any text left on the under label from an earlier
			// setupDialog.
			settingSetupDialog.textUnder = string.Empty;
			settingSetupDialog.isTextBox = isTextBox;
			settingSetupDialog.buttonTexts = buttonTexts;
			settingSetupDialog.isTradingAct = isTradingAct;
			this.settingList_.Add(settingSetupDialog);
		}

		public void setupDialog(Vector2 size, string text, string textUnder, bool isTextBox, bool isTradingAct, params string[] buttonTexts)
		{
			SettingSetupDialog settingSetupDialog = new SettingSetupDialog();
			settingSetupDialog.windowSize = size;
			settingSetupDialog.text = text;
			settingSetupDialog.textUnder = textUnder;
			settingSetupDialog.isTextBox = isTextBox;
			settingSetupDialog.buttonTexts = buttonTexts;
			settingSetupDialog.isTradingAct = isTradingAct;
			this.settingList_.Add(settingSetupDialog);
		}

		public void setTextBoxEnable(bool enable)
		{
			SettingTextBoxEnable settingTextBoxEnable = new SettingTextBoxEnable();
			settingTextBoxEnable.enable = enable;
			this.settingList_.Add(settingTextBoxEnable);
		}

		public void setTextBoxText(string text)
		{
			SettingTextBoxText settingTextBoxText = new SettingTextBoxText();
			settingTextBoxText.text = text;
			this.settingList_.Add(settingTextBoxText);
		}

		public void setTextBoxInputMax(int max)
		{
			SettingTextBoxInputMax settingTextBoxInputMax = new SettingTextBoxInputMax();
			settingTextBoxInputMax.max = max;
			this.settingList_.Add(settingTextBoxInputMax);
		}

		public void setTextBoxOneLine(bool oneLine)
		{
			SettingTextBoxOneLine settingTextBoxOneLine = new SettingTextBoxOneLine();
			settingTextBoxOneLine.oneLine = oneLine;
			this.settingList_.Add(settingTextBoxOneLine);
		}

		public void setTextBoxEmptyValid(int buttonIndex, bool valid)
		{
			SettingTextBoxEmptyValid settingTextBoxEmptyValid = new SettingTextBoxEmptyValid();
			settingTextBoxEmptyValid.buttonIndex = buttonIndex;
			settingTextBoxEmptyValid.valid = valid;
			this.settingList_.Add(settingTextBoxEmptyValid);
		}

		public void setButtonType(int buttonIndex, ButtonType buttonType)
		{
			SettingButtonType settingButtonType = new SettingButtonType();
			settingButtonType.buttonIndex = buttonIndex;
			settingButtonType.buttonType = buttonType;
			this.settingList_.Add(settingButtonType);
		}

		public void setWindowSize(Vector2 size)
		{
			SettingWindowSize settingWindowSize = new SettingWindowSize();
			settingWindowSize.windowSize = size;
			this.settingList_.Add(settingWindowSize);
		}

		public void setText(string text)
		{
			SettingText settingText = new SettingText();
			settingText.text = text;
			this.settingList_.Add(settingText);
		}

		public void setTextUnder(string text)
		{
			SettingTextUnder settingTextUnder = new SettingTextUnder();
			settingTextUnder.text = text;
			this.settingList_.Add(settingTextUnder);
		}

		public void calcButtonPos()
		{
			SettingCalcButtonPos item = new SettingCalcButtonPos();
			this.settingList_.Add(item);
		}

		public void setButtonPos(int index, Vector2 pos)
		{
			SettingButtonPos settingButtonPos = new SettingButtonPos();
			settingButtonPos.index = index;
			settingButtonPos.pos = pos;
			this.settingList_.Add(settingButtonPos);
		}

		public void setButtonText(int index, string text)
		{
			SettingButtonText settingButtonText = new SettingButtonText();
			settingButtonText.index = index;
			settingButtonText.text = text;
			this.settingList_.Add(settingButtonText);
		}

		/// <summary>
		/// -1 is the default result when no button number is given.
		/// </summary>
		public void closeRequest(int result = -1)
		{
			SettingCloseRequest settingCloseRequest = new SettingCloseRequest();
			settingCloseRequest.result = result;
			this.settingList_.Add(settingCloseRequest);
		}

		public void setPriority(int priority)
		{
			SettingPriority settingPriority = new SettingPriority();
			settingPriority.priority = priority;
			this.settingList_.Add(settingPriority);
		}

		public void setBackButton(int buttonNo)
		{
			SettingBackButton settingBackButton = new SettingBackButton();
			settingBackButton.buttonNo = buttonNo;
			this.settingList_.Add(settingBackButton);
		}

		public void setButtonEnable(int index, bool enable)
		{
			SettingButtonEnable settingButtonEnable = new SettingButtonEnable();
			settingButtonEnable.index = index;
			settingButtonEnable.enable = enable;
			this.settingList_.Add(settingButtonEnable);
		}

		public void setIcon(eImageType imageType, uint imageNo)
		{
			SettingIcon settingIcon = new SettingIcon();
			settingIcon.imageType = imageType;
			settingIcon.imageNo = imageNo;
			this.settingList_.Add(settingIcon);
		}

		public void setIconPos(Vector2 pos)
		{
			SettingIconPos settingIconPos = new SettingIconPos();
			settingIconPos.pos = pos;
			settingList_.Add(settingIconPos);
		}

		public void setBanner(eImageType imageType, uint imageNo, eLayoutType layoutType, bool linkButtonFlag)
		{
			SettingBanner settingBanner = new SettingBanner();
			settingBanner.imageType = imageType;
			settingBanner.imageNo = imageNo;
			settingBanner.layoutType = layoutType;
			settingBanner.linkButtonFlag = linkButtonFlag;
			settingList_.Add(settingBanner);
		}

		public void setBannerPos(Vector2 pos)
		{
			SettingBannerPos settingBannerPos = new SettingBannerPos();
			settingBannerPos.pos = pos;
			settingList_.Add(settingBannerPos);
		}
	}

	/// <summary>
	/// Each command reports its own SettingType so settingUpdate can pick the matching cast and
	/// handler.
	/// </summary>
	private interface SettingBase
	{
		SettingType type
		{
			get;
		}
	}

	private enum SettingType
	{
		ToneDown = 0,
		SetupDialog = 1,
		TextBoxEnable = 2,
		TextBoxText = 3,
		TextBoxInputMax = 4,
		TextBoxOneLine = 5,
		TextBoxEmptyValid = 6,
		ButtonType = 7,
		WindowSize = 8,
		Text = 9,
		TextUnder = 10,
		CalcButtonPos = 11,
		ButtonPos = 12,
		ButtonText = 13,
		CloseRequest = 14,
		Priority = 15,
		BackButton = 16,
		TradingAct = 17,
		ButtonEnable = 18,
		Icon = 19,
		IconPos = 20,
		Banner = 21,
		BannerPos = 22
	}

	private class SettingToneDown : SettingBase
	{
		public bool toneDown;

		public SettingType type
		{
			get
			{
				return SettingType.ToneDown;
			}
		}
	}

	/// <summary>
	/// Replayed as one setupDialog call, which rebuilds window size, text box, texts, long-text
	/// button and buttons together.
	/// </summary>
	private class SettingSetupDialog : SettingBase
	{
		public Vector2 windowSize;

		public string text;

		public string textUnder;

		public bool isTextBox;

		public string[] buttonTexts;

		public bool isTradingAct;

		public SettingType type
		{
			get
			{
				return SettingType.SetupDialog;
			}
		}
	}

	private class SettingTextBoxEnable : SettingBase
	{
		public bool enable;

		public SettingType type
		{
			get
			{
				return SettingType.TextBoxEnable;
			}
		}
	}

	private class SettingTextBoxText : SettingBase
	{
		public string text;

		public SettingType type
		{
			get
			{
				return SettingType.TextBoxText;
			}
		}
	}

	private class SettingTextBoxInputMax : SettingBase
	{
		public int max;

		public SettingType type
		{
			get
			{
				return SettingType.TextBoxInputMax;
			}
		}
	}

	private class SettingTextBoxOneLine : SettingBase
	{
		public bool oneLine;

		public SettingType type
		{
			get
			{
				return SettingType.TextBoxOneLine;
			}
		}
	}

	private class SettingTextBoxEmptyValid : SettingBase
	{
		public int buttonIndex;

		public bool valid;

		public SettingType type
		{
			get
			{
				return SettingType.TextBoxEmptyValid;
			}
		}
	}

	private class SettingButtonType : SettingBase
	{
		public int buttonIndex;

		public ButtonType buttonType;

		public SettingType type
		{
			get
			{
				return SettingType.ButtonType;
			}
		}
	}

	private class SettingWindowSize : SettingBase
	{
		public Vector2 windowSize;

		public SettingType type
		{
			get
			{
				return SettingType.WindowSize;
			}
		}
	}

	private class SettingText : SettingBase
	{
		public string text;

		public SettingType type
		{
			get
			{
				return SettingType.Text;
			}
		}
	}

	private class SettingTextUnder : SettingBase
	{
		public string text;

		public SettingType type
		{
			get
			{
				return SettingType.TextUnder;
			}
		}
	}

	private class SettingCalcButtonPos : SettingBase
	{
		public SettingType type
		{
			get
			{
				return SettingType.CalcButtonPos;
			}
		}
	}

	private class SettingButtonPos : SettingBase
	{
		public int index;

		public Vector2 pos;

		public SettingType type
		{
			get
			{
				return SettingType.ButtonPos;
			}
		}
	}

	private class SettingButtonText : SettingBase
	{
		public int index;

		public string text;

		public SettingType type
		{
			get
			{
				return SettingType.ButtonText;
			}
		}
	}

	private class SettingCloseRequest : SettingBase
	{
		public int result;

		public SettingType type
		{
			get
			{
				return SettingType.CloseRequest;
			}
		}
	}

	private class SettingPriority : SettingBase
	{
		public int priority;

		public SettingType type
		{
			get
			{
				return SettingType.Priority;
			}
		}
	}

	private class SettingBackButton : SettingBase
	{
		public int buttonNo;

		public SettingType type
		{
			get
			{
				return SettingType.BackButton;
			}
		}
	}

	private class SettingButtonEnable : SettingBase
	{
		public int index;

		public bool enable;

		public SettingType type
		{
			get
			{
				return SettingType.ButtonEnable;
			}
		}
	}

	private class SettingIcon : SettingBase
	{
		public eImageType imageType;

		public uint imageNo;

		public SettingType type
		{
			get
			{
				return SettingType.Icon;
			}
		}
	}

	private class SettingIconPos : SettingBase
	{
		public Vector2 pos;

		public SettingType type
		{
			get
			{
				return SettingType.IconPos;
			}
		}
	}

	private class SettingBanner : SettingBase
	{
		public eImageType imageType;

		public uint imageNo;

		public eLayoutType layoutType;

		public bool linkButtonFlag;

		public SettingType type
		{
			get
			{
				return SettingType.Banner;
			}
		}
	}

	private class SettingBannerPos : SettingBase
	{
		public Vector2 pos;

		public SettingType type
		{
			get
			{
				return SettingType.BannerPos;
			}
		}
	}

	// ボタンの並び(setupDialog に渡した文字列の順). result、setButtonType、setBackButton の番号.
	public enum eButtonID
	{
		Left = 0,
		Right,
		Num
	}

	/// <summary>
	/// Default, ColorRed and ColorBlue select a sprite name in setButtonType; Max and any other
	/// value leave the sprite unchanged.
	/// </summary>
	public enum ButtonType
	{
		Default = 0,
		ColorRed = 1,
		ColorBlue = 2,
		Max = 3
	}

	public enum eImageType
	{
		None = 0,
		IconItem = 1,
		IconEquip = 2,
		IconChara = 3,
		IconDiamond = 4,
		IconMoney = 5,
		IconHawk = 6,
		IconFP = 7,
		IconKey = 8,
        IconMedal = 9,
        IconTicket = 10,
		/// <summary>
		/// IconMax and BannerHome share the value 11, so the IconMax case in loadProcUpdate also
		/// catches BannerHome.
		/// </summary>
		IconMax = 11,
        BannerHome = 11,
        BannerEvent = 12,
        BannerRanking = 13,
        BannerRaid = 14,
        BannerGacha = 15,
        BannerLimitedLoginBonus = 16,
		IconExtension = 17,
		Max = 18
	}

	/// <summary>
	/// Picks which banner button and which banner texture object are used; BannerFesta maps to the
	/// ranking objects (button index 2, texture index 6).
	/// </summary>
	public enum eLayoutType
	{
		None = 0,
		Icon = 1,
		BannerHome = 2,
		BannerEvent = 3,
		BannerFesta = 4,
		BannerGacha = 5
	}

	/// <summary>
	/// Positions match szUiWindowObjectName and the window's managed-object indices; only Text (0)
	/// and TextUnder3 (5) stay active after initialize.
	/// </summary>
	private enum EUiWindowObject
	{
		Text = 0,
		TextOver2 = 1,
		TextOver3 = 2,
		TextUnder1 = 3,
		TextUnder2 = 4,
		TextUnder3 = 5
	}

	private enum EUiButtonObject
	{
		Background = 0,
		Text = 1
	}

	private enum EUiTextBoxObject
	{
		Text = 0
	}

	private enum EUiTradingActObject
	{
		Background = 0,
		Text = 1
	}

	private enum EUiIconObject
	{
		Texture = 0,
		Frame = 1,
		Bg = 2
	}

	/// <summary>
	/// The first four entries are the clickable banner buttons toggled by createBanner, the last
	/// four the textures loaded into by loadProcUpdate.
	/// </summary>
	private enum EUiBannerObject
	{
		ButtonHome = 0,
		ButtonEvent = 1,
		ButtonRanking = 2,
		ButtonGachaL = 3,
		Home = 4,
		Event = 5,
		Ranking = 6,
		GachaL = 7
	}

	/// <summary>
	/// Match the iLocalId_ values tested in sendButtonMessage: 1 is a normal button, 2 the
	/// long-text button, 4 to 7 the banner buttons.
	/// </summary>
	private enum EButtonLocalId
	{
		Button = 1,
		LongTextButton = 2,
        BannerHome = 4,
        BannerEvent = 5,
        BannerRanking = 6,
        BannerGachaL = 7
	}
	/// <summary>
	/// Runs in order; OpenInit holds until textures are loaded, and Wait is the only phase that
	/// reacts to resultFix.
	/// </summary>
	private enum Phase
	{
		OpenInit = 0,
		Open = 1,
		WaitInit = 2,
		Wait = 3,
		CloseInit = 4,
		Close = 5
	}

	/// <summary>
	/// LoadInit starts texture requests, Load polls them, and Wait means nothing is pending;
	/// OpenInit needs Wait.
	/// </summary>
	private enum LoadPhase
	{
		LoadInit = 0,
		Load = 1,
		Wait = 2
	}

	/// <summary>
	/// Preset window sizes, all 600 wide. Small and Large are also the clamp bounds of GetAutoSize.
	/// </summary>
	public static readonly Vector2 Small = new Vector2(600f, 360f);

	public static readonly Vector2 SmallTradingAct = new Vector2(600f, 400f);

	public static readonly Vector2 SmallRaid = new Vector2(600f, 512f);

	public static readonly Vector2 Midium = new Vector2(600f, 600f);

	public static readonly Vector2 Large = new Vector2(600f, 840f);

    public static readonly Vector2 LimitedTimeLoginNotice = new Vector2(600f, 700f);

	/// <summary>
	/// Child names looked up by setupManageObjects; a name's position is the index later passed to
	/// getManageGameObject.
	/// </summary>
	private static readonly string[] szUiWindowObjectName = new string[]
	{
		"UI_00_text",
		"UI_00_text_over_02",
		"UI_00_text_over_03",
		"UI_00_text_under_01",
		"UI_00_text_under_02",
		"UI_00_text_under_03"
	};

	private static readonly string[] szUiButtonObjectName = new string[]
	{
		"Background",
		"UI_Button_txst"
	};

	private static readonly string[] szUiTextBoxObjectName = new string[]
	{
		"UI_00_bar_text"
	};

	private static readonly string[] szUiTradingActObjectName = new string[]
	{
		"long_text_Button_01",
		"long_text"
	};

	private static readonly string[] szUiIconObjectName = new string[]
	{
		"icon_texture",
		"icon_plate",
		"icon_plate_bg"
	};

	private static readonly string[] szUiBannerObjectName = new string[]
	{
		"banner_home_button",
		"banner_event_button",
		"banner_ranking_button",
		"banner_gacha_L_button",
		"banner_home",
		"banner_event",
		"banner_ranking",
		"banner_gacha_L"
	};

	/// <summary>
	/// Equals the 85 used in calcButtonPos: the button row sits this far above the window's bottom
	/// edge.
	/// </summary>
	private const float BUTTON_OFFSET_BOTTOM = 85f;

	/// <summary>
	/// Raises the long-text button above the button row; calcButtonPos adds it to the row's y.
	/// </summary>
	private float TRADING_ACT_BUTTON_OFFSET = 100f;

	/// <summary>
	/// Equals the 120 used in calcButtonPos as the horizontal offset of the side buttons.
	/// </summary>
	private const float BUTTON_OFFSET_SIDE = 120f;

	/// <summary>
	/// Equals the length of the y-scale curve of the In clip built by AddInOutAnimation.
	/// </summary>
	public const float IN_TIME = 0.1f;

	/// <summary>
	/// Equals the 1/15 second length of the Out clip's scale curves.
	/// </summary>
	public const float OUT_TIME = 0.06666667f;

    /// <summary>
    /// Target alpha of the half-fade backdrop at the end of its In clip.
    /// </summary>
    public const float TONE_DOWN_ALPHA = 0.5f;

	/// <summary>
	/// Offsets within one dialog's block of 13 depths; setPriority adds these values to priority *
	/// 13 so parts of one dialog never interleave with another's.
	/// </summary>
	private enum Depth
	{
		HalfFade = 0,
		Window = 1,
        Banner = 2,
		IconBg = 3,
		Icon = 4,
		IconFrame = 5,
		Button = 6,
		TextBox = 7,
		WindowText = 8,
		ButtonText = 9,
		TextBoxText = 10,
		TradingActButton = 11,
		TradingActButtonText = 12,
		Max = 13
	}

	/// <summary>
	/// Window frame holding the title and under labels; created in initialize and never null
	/// afterwards.
	/// </summary>
	private Base2DObject windowObject_;

	private Base2DObject textBoxObject_;

	private Base2DObject tradingActObject_;

	private Base2DObject halfFadeObject_;

	private Base2DObject iconObject_;
    
    private Base2DObject bannerObject_;


	/// <summary>
	/// One entry per button text; resizeButton keeps it the same length as the last setupDialog's
	/// button list.
	/// </summary>
	private Base2DObject[] buttons_ = new Base2DObject[0];

	private MediatorLocal mediator_ = new MediatorLocal();

	/// <summary>
	/// Starts true so initialize creates the half-fade unless a queued setting turned it off.
	/// </summary>
	private bool toneDown_ = true;

	/// <summary>
	/// -1 until setPriority picks a value; creators of later parts re-run setPriority only once it
	/// is non-negative.
	/// </summary>
	private int priority_ = -1;

	/// <summary>
	/// -1 means no back button; see setBackButton in the interface.
	/// </summary>
	private int buttonNo_ = -1;

	/// <summary>
	/// Holds the texture request ids so release can free them together.
	/// </summary>
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

	private Phase phase_;

	private LoadPhase loadPhase_;

	/// <summary>
	/// True between the In and Out phases; lets setToneDown fade immediately while the dialog is
	/// showing.
	/// </summary>
	private bool toneDownExist_;

	/// <summary>
	/// Created lazily by setTextBoxEmptyValid with the button count at that moment; null means
	/// every button may be used with an empty text box.
	/// </summary>
	private bool[] inputEmptyValid_;

	/// <summary>
	/// Read by OnValidate while typing; it does not alter text already in the box.
	/// </summary>
	private bool oneLine_;

	/// <summary>
	/// Guards TradingActProc against opening the document twice before its callback.
	/// </summary>
	private bool bTradingActOpen = false;

	/// <summary>
	/// Zero while no icon texture is requested; loadProcUpdate skips zero ids.
	/// </summary>
	private uint iconTexResId_;

	private eImageType iconImageType_;

	private uint iconImageNo_;

	private uint bannerTexResId_;

	private eImageType bannerImageType_;

	private uint bannerImageNo_;
	
	private bool bannerLinkButtonFlag_;

	private eLayoutType layoutType_;

	public CommonDialog()
	{
	}

	/// <summary>
	/// Estimates a window size from the label's printed height plus 198 for frame and buttons,
	/// clamped to Small..Large. For a printed height of 300, 498 gives (600, 498); 100 gives 298,
	/// below 360, so Small is returned.
	/// </summary>
	public static Vector2 GetAutoSize(string msg)
	{
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		GameObject gameObject = Utility.findChildObjectPath(ui00Dialog.getGameObject(), "Camera/Anchor/UI_Common_win_00/" + szUiWindowObjectName[0]);
		UILabel component = gameObject.GetComponent<UILabel>();
		// Borrows the shared template label to measure the text, then clears it so no text stays
		// on the template.
		component.text = msg;
		float num = 198f + (float)component.printedSize.y;
		component.text = string.Empty;
		if (num < Small.y)
		{
			return Small;
		}
		if (num > Large.y)
		{
			return Large;
		}
		return new Vector2(600f, num);
	}

	/// <summary>
	/// Adds In and Out scale clips only if missing, so calling it again on the same object is
	/// harmless. In grows x over 0.05 s and y over 0.1 s; Out holds x at 1 until 1/30 s and shrinks
	/// it by 1/15 s, while y shrinks over the full 1/15 s.
	/// </summary>
	public static void AddInOutAnimation(GameObject obj)
	{
		Animation animation = Utility.getOrAddComponent<Animation>(obj);
		if (animation.GetClip("In") == null)
		{
			AnimationClip animationClip = new AnimationClip();
			AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 0.05f, 1f);
			animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.x", curve);
			curve = AnimationCurve.EaseInOut(0f, 0f, 0.1f, 1f);
			animationClip.SetCurve(string.Empty, typeof(Transform), "localScale.y", curve);
			animation.AddClip(animationClip, "In");
		}
        if (animation.GetClip("Out") == null)
        {
            AnimationClip animationClip2 = new AnimationClip();
            AnimationCurve curve2 = AnimationCurve.EaseInOut(0.033333335f, 1f, 1f / 15f, 0f);
            animationClip2.SetCurve(string.Empty, typeof(Transform), "localScale.x", curve2);
            curve2 = AnimationCurve.EaseInOut(0f, 1f, 1f / 15f, 0f);
            animationClip2.SetCurve(string.Empty, typeof(Transform), "localScale.y", curve2);
            animation.AddClip(animationClip2, "Out");
        }
	}

	public Mediator getMediator()
	{
		return mediator_;
	}

	/// <summary>
	/// Builds the window under this object, applies settings queued before creation, then fixes
	/// priority and tone-down and hides everything until the OpenInit phase.
	/// </summary>
	public override void initialize()
	{
		getGameObject().layer = 16;
		BoxCollider boxCollider = getGameObject().AddComponent<BoxCollider>();
		// Collider of twice the screen width and height on the dialog object, on layer 16.
		boxCollider.size = new Vector3((float)SystemManager.getScreenWidth() * 2f, (float)SystemManager.getScreenHeight() * 2f, 1f);
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		// Paired with UseEnd in release.
		ui00Dialog.UseStart();
		BaseScreen currentScreen = SystemManager.getCurrentScreen();
		Transform transform = pUsedObject_.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		windowObject_ = ui00Dialog.getManageObject(1, "window");
		uint iObjectId = addObject(windowObject_, windowObject_.getRootGameObject(), true);
		currentScreen.initializeImmediate(iObjectId);
		Utility.setGameObjectHierarchyParentFixTransform(windowObject_.getGameObject(), pUsedObject_);
		windowObject_.setupManageObjects(szUiWindowObjectName);
		// Hides the text-over and first two under labels; only the title label and
		// UI_00_text_under_03 are used.
		windowObject_.getManageGameObject(1).SetActive(false);
        windowObject_.getManageGameObject(2).SetActive(false);
        windowObject_.getManageGameObject(3).SetActive(false);
        windowObject_.getManageGameObject(4).SetActive(false);
        AddInOutAnimation(pUsedObject_);
		// Set before settingUpdate so a queued setIcon or setBanner can move it to LoadInit.
		loadPhase_ = LoadPhase.Wait;
		settingUpdate();
		// Usually already assigned by a queued setupDialog; otherwise picks one above the last
		// dialog.
		if (priority_ < 0)
		{
			setPriority(priority_);
		}
		// toneDown_ is cleared first because setToneDown returns early when the value is
		// unchanged, which would skip building the fade object.
		if (toneDown_)
		{
			toneDown_ = false;
			setToneDown(true);
		}
		setActiveFlag(false);
		phase_ = Phase.OpenInit;
	}

	/// <summary>
	/// Roots this object at the shared dialog root and gives it a name unique per object id before
	/// the base setup runs.
	/// </summary>
	public override void _initialize()
	{
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		setRootGameObject(ui00Dialog.getManageGameObject(0));
		setUsedGameObjectName("window_" + iObjectId_.ToString(), true);
		base._initialize();
	}

	public override void update()
	{
		// Settings queued since the last frame are applied first, then loads advance, so a setIcon
		// this frame is requested before the phase check.
		settingUpdate();
		loadProcUpdate();
		switch (phase_)
		{
		case Phase.OpenInit:
			// The dialog stays hidden until any icon or banner texture is loaded.
			if (loadPhase_ != LoadPhase.Wait)
			{
				break;
			}
			setActiveFlag(true);
			pUsedObject_.animation.Play("In");
			if (toneDown_)
			{
				toneDownOn();
			}
			toneDownExist_ = true;
			phase_ = Phase.Open;
			break;
		case Phase.Open:
			if (!pUsedObject_.animation.isPlaying)
			{
				phase_ = Phase.WaitInit;
			}
			break;
		case Phase.WaitInit:
			phase_ = Phase.Wait;
			break;
		case Phase.Wait:
			// Keeps the mediator's inputText in step with what the user typed.
			if (textBoxObject_ != null)
			{
				UIInput component2 = textBoxObject_.getGameObject().GetComponent<UIInput>();
				if (mediator_.inputText_ != component2.value)
				{
					mediator_.inputText_ = component2.value;
				}
			}
			// Re-evaluates every button each frame so empty-text rules follow typing; buttons
			// without such a rule keep their own enabled state because isValidButton reads it
			// back.
			for (int i = 0; i < buttons_.Length; i++)
			{
				UIButton component3 = buttons_[i].getGameObject().GetComponent<UIButton>();
				component3.isEnabled = isValidButton(i);
			}
			// A result fixed during the open animation is acted on only once Wait is reached.
			if (mediator_.resultFix)
			{
				phase_ = Phase.CloseInit;
			}
			break;
		case Phase.CloseInit:
			pUsedObject_.animation.Play("Out");
			if (toneDown_)
			{
				toneDownOff();
			}
			toneDownExist_ = false;
			phase_ = Phase.Close;
			break;
		case Phase.Close:
			if (!pUsedObject_.animation.isPlaying)
			{
				// close is raised only after Out has finished, so callers see it after the dialog
				// has visually gone.
				mediator_.close_ = true;
				setActiveFlag(false);
				requestDead();
			}
			break;
		}
	}

	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	public override void prepareProg()
	{
		base.prepareProg();
	}

	public override bool dead()
	{
		return true;
	}

	public override void release()
	{
		resourceIdContainer_.ReleaseResourceAll();
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		ui00Dialog.UseEnd();
	}

	/// <summary>
	/// Click handler. A system Back click becomes a press of the back-button number, or is
	/// swallowed if none is set. Dialog buttons carry (object id &lt;&lt; 16) | index; only the
	/// dialog whose low 16 id bits match takes the click. Example: id 3, index 1 gives 196609;
	/// shifting right by 16 yields 3 and masking by 0xFFFF yields result 1.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if (pParam.iInputType_ == eInputType.Click)
		{
			bool flag = false;
			if (pParam.iId_ == 1)
			{
				eButtonSystemLocalId eButtonSystemLocalId = (eButtonSystemLocalId)pParam.iLocalId_;
				if (eButtonSystemLocalId == eButtonSystemLocalId.Back)
				{
					if (buttonNo_ != -1)
					{
						flag = true;
					}
					else
					{
						return true;
					}
				}
			}
			if (pParam.iId_ == 2 || flag)
			{
				if (pParam.iLocalId_ == 1 || flag)
				{
					uint num = (uint)pParam.iUserValue_ >> 16;
					// Other dialogs' buttons share the same ids, so the packed object id keeps one
					// dialog from reacting to another's buttons.
					if (num == (iObjectId_ & (uint)(byte.MaxValue|byte.MaxValue << 8)) || flag)
					{
						if (flag)
						{
							mediator_.result_ = buttonNo_;
						}
						else
						{
							mediator_.result_ = pParam.iUserValue_ & (byte.MaxValue|byte.MaxValue<<8);
						}
						// An invalid button still records its index in result_ and plays the
						// sound, but does not close the dialog.
						if (isValidButton(mediator_.result_))
						{
							mediator_.resultFix_ = true;
						}
						GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
						return true;
					}
				}
				// Long-text button opens the external document instead of closing.
				if (pParam.iLocalId_ == 2)
				{
					TradingActProc();
					return true;
				}
				// Banner clicks are always consumed; they close the dialog only when the link flag
				// is on, reporting the back-button number.
				if (pParam.iLocalId_ == 4 || pParam.iLocalId_ == 5 || pParam.iLocalId_ == 6 || pParam.iLocalId_ == 7)
				{
					if(bannerLinkButtonFlag_)
					{
						GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
						mediator_.result_ = buttonNo_;
						mediator_.resultFix_ = true;
						mediator_.goLink_ = true;
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Resource requests are tracked by id; zero means none. Both textures must finish before
	/// either is assigned, and the state then returns to Wait, which lets OpenInit proceed.
	/// </summary>
	private void loadProcUpdate()
	{
		switch (loadPhase_)
		{
		case LoadPhase.LoadInit:
			loadPhase_ = LoadPhase.Wait;
			// Unmatched image types give no name and leave the state at Wait, so an unknown type
			// shows no texture rather than blocking.
			if (iconImageNo_ != 0)
			{
				string downLoadResourceName = null;
				switch (iconImageType_)
				{
				case eImageType.IconItem:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_ItemPng, (int)iconImageNo_);
					break;
				case eImageType.IconEquip:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, (int)iconImageNo_);
					break;
				case eImageType.IconChara:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (int)iconImageNo_);
					break;
				case eImageType.IconDiamond:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_DiamondPng, (int)iconImageNo_);
					break;
				case eImageType.IconMoney:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_MoneyPng, (int)iconImageNo_);
					break;
				case eImageType.IconHawk:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_HawkPng, (int)iconImageNo_);
					break;
				case eImageType.IconFP:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_FriendPng, (int)iconImageNo_);
					break;
				case eImageType.IconKey:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_KeyPng, (int)iconImageNo_);
					break;
				case eImageType.IconMedal:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_MedalPng, (int)iconImageNo_);
					break;
				case eImageType.IconTicket:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_TicketItemPng, (int)iconImageNo_);
					break;
				case eImageType.IconExtension:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_ExtensionItemPng, (int)iconImageNo_);
					break;
				}
				if (downLoadResourceName != null)
				{
					iconTexResId_ = resourceIdContainer_.Add(ResourceManager.requestLoadCache(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
					loadPhase_ = LoadPhase.Load;
				}
			}
			if (bannerImageNo_ != 0)
			{
				string downLoadResourceName = null;
				switch (bannerImageType_)
				{
				case eImageType.IconMax:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.Banner, (int)bannerImageNo_);
					break;
				case eImageType.BannerEvent:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.EventQuestBanner, (int)bannerImageNo_);
					break;
				case eImageType.BannerRanking:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.EventRankingBanner, (int)bannerImageNo_);
					break;
				case eImageType.BannerRaid:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.EventRaidBanner, (int)bannerImageNo_);
					break;
				case eImageType.BannerGacha:
					downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.Gacha, (int)bannerImageNo_);
					break;
                case eImageType.BannerLimitedLoginBonus:
                    downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.LimitedLoginBonusBanner, (int)bannerImageNo_);
                    break;
				}
				if (downLoadResourceName != null)
				{
					bannerTexResId_ = resourceIdContainer_.Add(ResourceManager.requestLoadCache(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
					loadPhase_ = LoadPhase.Load;
				}
			}
			break;
		case LoadPhase.Load:
			// Breaking here keeps the Load state, so the check repeats next update until both
			// textures are ready.
			if (iconTexResId_ != 0 && !ResourceManager.isLoaded(iconTexResId_))
			{
				break;
			}
			if (bannerTexResId_ != 0 && !ResourceManager.isLoaded(bannerTexResId_))
			{
				break;
			}
			if (iconTexResId_ != 0)
			{
				UITexture component = iconObject_.getManageGameObject(0).GetComponent<UITexture>();
				component.mainTexture = ResourceManager.getTexture(iconTexResId_);
			}

			if (bannerTexResId_ != 0)
			{
				// Defaults to the home banner texture (index 4) for layouts not listed;
				// BannerFesta uses the ranking texture at 6.
				int index=4;
				switch (layoutType_)
				{
				case eLayoutType.BannerHome:
					index=4;
					break;
				case eLayoutType.BannerEvent:
					index=5;
					break;
				case eLayoutType.BannerFesta:
					index=6;
					break;
                case eLayoutType.BannerGacha:
					index=7;
					break;
				}
				UITexture component = bannerObject_.getManageGameObject(index).GetComponent<UITexture>();
				component.mainTexture = ResourceManager.getTexture(bannerTexResId_);
			}
			loadPhase_ = LoadPhase.Wait;
			break;
		case LoadPhase.Wait:
			break;
		}
	}

	/// <summary>
	/// Replays recorded mediator calls in order. The handlers called here are this class's private
	/// methods, not the mediator's, so nothing is added to the list while it is enumerated; it is
	/// cleared afterwards.
	/// </summary>
	private void settingUpdate()
	{
		if (mediator_.settingList_.Count <= 0)
		{
			return;
		}
		foreach (SettingBase setting in mediator_.settingList_)
		{
			switch (setting.type)
			{
			case SettingType.ToneDown:
			{
				SettingToneDown settingToneDown = setting as SettingToneDown;
				setToneDown(settingToneDown.toneDown);
				break;
			}
			case SettingType.SetupDialog:
			{
				SettingSetupDialog settingSetupDialog = setting as SettingSetupDialog;
				setupDialog(settingSetupDialog.windowSize, settingSetupDialog.text, settingSetupDialog.textUnder, settingSetupDialog.isTextBox, settingSetupDialog.isTradingAct, settingSetupDialog.buttonTexts);
				break;
			}
			case SettingType.TextBoxEnable:
			{
				SettingTextBoxEnable settingTextBoxEnable = setting as SettingTextBoxEnable;
				setTextBoxEnable(settingTextBoxEnable.enable);
				break;
			}
			case SettingType.TextBoxText:
			{
				SettingTextBoxText settingTextBoxText = setting as SettingTextBoxText;
				setTextBoxText(settingTextBoxText.text);
				break;
			}
			case SettingType.TextBoxInputMax:
			{
				SettingTextBoxInputMax settingTextBoxInputMax = setting as SettingTextBoxInputMax;
				setTextBoxInputMax(settingTextBoxInputMax.max);
				break;
			}
			case SettingType.TextBoxOneLine:
			{
				SettingTextBoxOneLine settingTextBoxOneLine = setting as SettingTextBoxOneLine;
				setTextBoxOneLine(settingTextBoxOneLine.oneLine);
				break;
			}
			case SettingType.TextBoxEmptyValid:
			{
				SettingTextBoxEmptyValid settingTextBoxEmptyValid = setting as SettingTextBoxEmptyValid;
				setTextBoxEmptyValid(settingTextBoxEmptyValid.buttonIndex, settingTextBoxEmptyValid.valid);
				break;
			}
			case SettingType.ButtonType:
			{
				SettingButtonType settingButtonType = setting as SettingButtonType;
				setButtonType(settingButtonType.buttonIndex, settingButtonType.buttonType);
				break;
			}
			case SettingType.WindowSize:
			{
				SettingWindowSize settingWindowSize = setting as SettingWindowSize;
				setWindowSize(settingWindowSize.windowSize);
				break;
			}
			case SettingType.Text:
			{
				SettingText settingText = setting as SettingText;
				setText(settingText.text);
				break;
			}
			case SettingType.TextUnder:
			{
				SettingTextUnder settingTextUnder = setting as SettingTextUnder;
				setTextUnder(settingTextUnder.text);
				break;
			}
			case SettingType.CalcButtonPos:
				calcButtonPos();
				break;
			case SettingType.ButtonPos:
			{
				SettingButtonPos settingButtonPos = setting as SettingButtonPos;
				setButtonPos(settingButtonPos.index, settingButtonPos.pos);
				break;
			}
			case SettingType.ButtonText:
			{
				SettingButtonText settingButtonText = setting as SettingButtonText;
				setButtonText(settingButtonText.index, settingButtonText.text);
				break;
			}
			case SettingType.CloseRequest:
			{
				SettingCloseRequest settingCloseRequest = setting as SettingCloseRequest;
				closeRequest(settingCloseRequest.result);
				break;
			}
			case SettingType.Priority:
			{
				SettingPriority settingPriority = setting as SettingPriority;
				setPriority(settingPriority.priority);
				break;
			}
			case SettingType.BackButton:
			{
				SettingBackButton settingBackButton = setting as SettingBackButton;
				setBackButton(settingBackButton.buttonNo);
				break;
			}
			case SettingType.ButtonEnable:
			{
				SettingButtonEnable settingButtonEnable = setting as SettingButtonEnable;
				setButtonEnable(settingButtonEnable.index, settingButtonEnable.enable);
				break;
			}
			case SettingType.Icon:
			{
				SettingIcon settingIcon = setting as SettingIcon;
				setIcon(settingIcon.imageType, settingIcon.imageNo);
				break;
			}
			case SettingType.IconPos:
			{
				SettingIconPos settingIconPos = setting as SettingIconPos;
				setIconPos(settingIconPos.pos);
				break;
			}
                case SettingType.Banner:
                {
                    SettingBanner settingBanner = setting as SettingBanner;
                    setBanner(settingBanner.imageType, settingBanner.imageNo, settingBanner.layoutType,settingBanner.linkButtonFlag);
                    break;
                }

            case SettingType.BannerPos:
                {
                    SettingBannerPos settingBannerPos = setting as SettingBannerPos;
                    setBannerPos(settingBannerPos.pos);
                    break;
                }
			}
		}
		mediator_.settingList_.Clear();
	}

	/// <summary>
	/// Builds or destroys the half-fade backdrop. It is parented to the shared dialog root rather
	/// than to the window, so the window's scale animation does not resize it. Its In clip fades
	/// alpha 0 to 0.5 in 0.1 s and Out 0.5 to 0 in 1/15 s.
	/// </summary>
	private void setToneDown(bool toneDown)
	{
		if (toneDown == toneDown_)
		{
			return;
		}
		if (toneDown)
		{
			if (halfFadeObject_ == null)
			{
				CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
				BaseScreen currentScreen = SystemManager.getCurrentScreen();
				halfFadeObject_ = ui00Dialog.getManageObject(4, "FadeHalf_" + iObjectId_.ToString());
				uint iObjectId = addObject(halfFadeObject_, halfFadeObject_.getRootGameObject(), true);
				currentScreen.initializeImmediate(iObjectId);
				Utility.setGameObjectHierarchyParentFixTransform(halfFadeObject_.getGameObject(), ui00Dialog.getManageGameObject(0));
				Animation animation = halfFadeObject_.getGameObject().AddComponent<Animation>();
				AnimationClip animationClip = new AnimationClip();
				AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 0.1f, TONE_DOWN_ALPHA);
				animationClip.SetCurve(string.Empty, typeof(UIWidget), "mColor.a", curve);
				animation.AddClip(animationClip, "In");
				animationClip = new AnimationClip();
				curve = AnimationCurve.EaseInOut(0f, TONE_DOWN_ALPHA, 1f / 15f, 0f);
				animationClip.SetCurve(string.Empty, typeof(UIWidget), "mColor.a", curve);
				animation.AddClip(animationClip, "Out");
				// Starts transparent so nothing shows before the In clip plays in OpenInit.
				halfFadeObject_.setAlpha(0f);
				if (priority_ >= 0)
				{
					setPriority(priority_);
				}
			}
		}
		else if (halfFadeObject_ != null)
		{
			halfFadeObject_.requestDead();
			halfFadeObject_ = null;
		}
		toneDown_ = toneDown;
		// Before the dialog opens, OpenInit plays the fade instead; after it is open, the change
		// plays at once.
		if (toneDownExist_)
		{
			if (toneDown)
			{
				toneDownOn();
			}
			else
			{
				toneDownOff();
			}
		}
	}
    
	/// <summary>
	/// Order matters: window size before texts and button layout because both read it, the
	/// long-text button before calcButtonPos so it is placed, buttons resized before their texts,
	/// and setPriority last so new parts get depths.
	/// </summary>
	private void setupDialog(Vector2 size, string text, string textUnder, bool isTextBox, bool isTradingAct, params string[] buttonTexts)
	{
		setWindowSize(size);
		setTextBoxEnable(isTextBox);
		setText(text);
		setTextUnder(textUnder);
		setTradingAct(isTradingAct);
		resizeButton(buttonTexts.Length);
		for (int i = 0; i < buttonTexts.Length; i++)
		{
			setButtonText(i, buttonTexts[i]);
		}
		calcButtonPos();
		setPriority(priority_);
	}

	/// <summary>
	/// Creates the long-text button once and sets its label from message START_AUTO entry 4; false
	/// destroys it.
	/// </summary>
	private void setTradingAct(bool isTradingAct)
	{
		if (isTradingAct)
		{
			if (tradingActObject_ == null)
			{
				CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
				BaseScreen currentScreen = SystemManager.getCurrentScreen();
				tradingActObject_ = ui00Dialog.getManageObject(5, "tradingAct");
				uint iObjectId = addObject(tradingActObject_, tradingActObject_.getRootGameObject(), true);
				currentScreen.initializeImmediate(iObjectId);
				Utility.setGameObjectHierarchyParentFixTransform(tradingActObject_.getGameObject(), pUsedObject_);
				tradingActObject_.setupManageObjects(szUiTradingActObjectName);
				if (priority_ >= 0)
				{
					setPriority(priority_);
				}
				UILabel component = tradingActObject_.getManageGameObject(1).GetComponent<UILabel>();
				component.text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 4);
			}
		}
		else if (tradingActObject_ != null)
		{
			tradingActObject_.requestDead();
			tradingActObject_ = null;
		}
	}

	/// <summary>
	/// Input filter for the text box. Returning '\0' rejects the character, so both halves of
	/// surrogate pairs (characters outside the Basic Multilingual Plane) are refused, and in
	/// one-line mode so are CR and LF.
	/// </summary>
	private char OnValidate(string text, int charIndex, char addedChar)
	{
		if (char.IsSurrogate(addedChar))
		{
			return '\0';
		}
		if (oneLine_)
		{
			switch (addedChar)
			{
			case '\n':
			case '\r':
				return '\0';
			}
		}
		return addedChar;
	}

	/// <summary>
	/// Creates the text box once, with an empty placeholder and the validator attached; false
	/// destroys it. The new box is cleared through setTextBoxText so button states are refreshed at
	/// once.
	/// </summary>
	private void setTextBoxEnable(bool enable)
	{
		if (enable)
		{
			if (textBoxObject_ == null)
			{
				CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
				BaseScreen currentScreen = SystemManager.getCurrentScreen();
				textBoxObject_ = ui00Dialog.getManageObject(3, "textBox");
				uint iObjectId = addObject(textBoxObject_, textBoxObject_.getRootGameObject(), true);
				currentScreen.initializeImmediate(iObjectId);
				Utility.setGameObjectHierarchyParentFixTransform(textBoxObject_.getGameObject(), pUsedObject_);
				textBoxObject_.setupManageObjects(szUiTextBoxObjectName);
				UIInput component = textBoxObject_.getGameObject().GetComponent<UIInput>();
				component.defaultText = string.Empty;
				component.onValidate = OnValidate;
				setTextBoxText(string.Empty);
				if (priority_ >= 0)
				{
					setPriority(priority_);
				}
			}
		}
		else if (textBoxObject_ != null)
		{
			textBoxObject_.requestDead();
			textBoxObject_ = null;
		}
	}

	/// <summary>
	/// Ignored without a text box. Button states are refreshed because empty-text rules depend on
	/// the value.
	/// </summary>
	private void setTextBoxText(string text)
	{
		if (textBoxObject_ != null)
		{
			UIInput component = textBoxObject_.getGameObject().GetComponent<UIInput>();
			component.value = text;
			for (int i = 0; i < buttons_.Length; i++)
			{
				UIButton component2 = buttons_[i].getGameObject().GetComponent<UIButton>();
				component2.isEnabled = isValidButton(i);
			}
		}
	}

	/// <summary>
	/// Ignored without a text box. The current value is written back after the limit changes.
	/// </summary>
	public void setTextBoxInputMax(int max)
	{
		if (textBoxObject_ != null)
		{
			UIInput component = textBoxObject_.getGameObject().GetComponent<UIInput>();
			component.characterLimit = max;
			component.value = component.value;
		}
	}

	/// <summary>
	/// Affects only characters typed after this; existing line breaks stay.
	/// </summary>
	public void setTextBoxOneLine(bool oneLine)
	{
		oneLine_ = oneLine;
	}

	/// <summary>
	/// The array is sized to the buttons existing now, with every entry true, so this must follow
	/// setupDialog. An index outside that size throws.
	/// </summary>
	private void setTextBoxEmptyValid(int buttonIndex, bool valid)
	{
		if (inputEmptyValid_ == null)
		{
			inputEmptyValid_ = new bool[buttons_.Length];
			for (int i = 0; i < buttons_.Length; i++)
			{
				inputEmptyValid_[i] = true;
			}
		}
		inputEmptyValid_[buttonIndex] = valid;
		if (textBoxObject_ != null)
		{
			UIButton component = buttons_[buttonIndex].getGameObject().GetComponent<UIButton>();
			component.isEnabled = isValidButton(buttonIndex);
		}
	}

	/// <summary>
	/// Indexes at or beyond the button count are ignored.
	/// </summary>
	private void setButtonType(int buttonIndex, ButtonType buttonType)
	{
		if (buttonIndex < buttons_.Length)
		{
			string text = null;
			switch (buttonType)
			{
			case ButtonType.Default:
				text = "button-Cm_green";
				break;
			case ButtonType.ColorRed:
				text = "button-Cm_red";
				break;
			case ButtonType.ColorBlue:
				text = "button-Cm_blue";
				break;
			}
			if (text != null)
			{
				buttons_[buttonIndex].getGameObject().GetComponent<UIButton>().normalSprite = text;
			}
		}
	}

	/// <summary>
	/// A button with an empty-text rule is valid exactly when the text box has text, whatever its
	/// UIButton says. Otherwise validity is the button's current isEnabled, and indexes past the
	/// end are invalid. Example: rule on button 0, text "" gives false, "a" gives true.
	/// </summary>
	private bool isValidButton(int buttonIndex)
	{
		if (textBoxObject_ != null && inputEmptyValid_ != null && buttonIndex < inputEmptyValid_.Length && !inputEmptyValid_[buttonIndex])
		{
			UIInput component = textBoxObject_.getGameObject().GetComponent<UIInput>();
			if (string.IsNullOrEmpty(component.value))
			{
				return false;
			}
			return true;
		}
		if (buttonIndex < buttons_.Length)
		{
			GameObject gameObject = buttons_[buttonIndex].getGameObject();
			if (gameObject != null)
			{
				return gameObject.GetComponent<UIButton>().isEnabled;
			}
		}
		return false;
	}

	/// <summary>
	/// Also keeps the title label 30 units below the window's top edge; for height 360 it sits at y
	/// = 150.
	/// </summary>
	private void setWindowSize(Vector2 size)
	{
		windowObject_.setSpriteSize(size);
		GameObject manageGameObject = windowObject_.getManageGameObject(0);
		manageGameObject.transform.localPosition = new Vector3(0f, size.y * 0.5f - 30f, 0f);
	}

	private void setText(string text)
	{
		GameObject manageGameObject = windowObject_.getManageGameObject(0);
		UILabel component = manageGameObject.GetComponent<UILabel>();
		component.text = text;
	}

	/// <summary>
	/// Writes to UI_00_text_under_03, the only under label left active.
	/// </summary>
	private void setTextUnder(string text)
	{
		GameObject manageGameObject = windowObject_.getManageGameObject(5);
		UILabel component = manageGameObject.GetComponent<UILabel>();
		component.text = text;
	}

	/// <summary>
	/// Button row y is -(height / 2 - 85), 85 above the bottom edge; for height 360 that is -95.
	/// One button is centred, two sit at x = -120 and 120, three at -120, 0, 120, and any other
	/// count stacks all at x = 0. The long-text button goes 100 above the row, at y = 5 here.
	/// </summary>
	private void calcButtonPos()
	{
		float x = -120f;
		float num = 0f - (windowObject_.getSpriteSize().y * 0.5f - 85f);
		switch (buttons_.Length)
		{
		case 1:
			setButtonPos(0, new Vector2(0f, num));
			break;
		case 2:
			setButtonPos(0, new Vector2(x, num));
			setButtonPos(1, new Vector2(0f - x, num));
			break;
		case 3:
			setButtonPos(0, new Vector2(x, num));
			setButtonPos(1, new Vector2(0f, num));
			setButtonPos(2, new Vector2(0f - x, num));
			break;
		default:
			for (int i = 0; i < buttons_.Length; i++)
			{
				setButtonPos(i, new Vector2(0f, num));
			}
			break;
		}
		if (tradingActObject_ != null)
		{
			Vector3 pos = tradingActObject_.getPos();
			pos.y = num + TRADING_ACT_BUTTON_OFFSET;
			tradingActObject_.setPos(pos);
		}
	}

	/// <summary>
	/// No bounds check; the index must be within the current button count.
	/// </summary>
	private void setButtonPos(int index, Vector2 pos)
	{
		buttons_[index].setPos(pos);
	}

	private void setButtonText(int index, string text)
	{
		GameObject manageGameObject = buttons_[index].getManageGameObject(1);
		UILabel component = manageGameObject.GetComponent<UILabel>();
		component.text = text;
	}

	/// <summary>
	/// Same effect as a button press with no validity check; the dialog closes once it reaches the
	/// Wait phase.
	/// </summary>
	private void closeRequest(int result)
	{
		mediator_.result_ = result;
		mediator_.resultFix_ = true;
	}

	/// <summary>
	/// Each dialog owns 13 depths starting at priority * 13, one per Depth entry. For priority 2
	/// the fade gets 26, window 27, banners 28, button text 35, long-text label 38; priority 3
	/// starts at 39, so stacked dialogs never interleave. The value is then stored as the manager's
	/// last priority.
	/// </summary>
	public void setPriority(int priority)
	{
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		if (priority < 0)
		{
			priority = ui00Dialog.oldPriority + 1;
		}
		priority_ = priority;
		int num = priority * 13;
		if (windowObject_ != null)
		{
			Utility.setDepth(windowObject_.getGameObject(), num + 1);
			Utility.setDepth(windowObject_.getManageGameObject(0), num + 8);
			Utility.setDepth(windowObject_.getManageGameObject(1), num + 8);
			Utility.setDepth(windowObject_.getManageGameObject(2), num + 8);
			Utility.setDepth(windowObject_.getManageGameObject(3), num + 8);
			Utility.setDepth(windowObject_.getManageGameObject(4), num + 8);
			Utility.setDepth(windowObject_.getManageGameObject(5), num + 8);
		}
		for (int i = 0; i < buttons_.Length; i++)
		{
			Utility.setDepth(buttons_[i].getManageGameObject(0), num + 6);
			Utility.setDepth(buttons_[i].getManageGameObject(1), num + 9);
		}
		if (textBoxObject_ != null)
		{
			Utility.setDepth(textBoxObject_.getGameObject(), num + 7);
			Utility.setDepth(textBoxObject_.getManageGameObject(0), num + 10);
		}
		if (halfFadeObject_ != null)
		{
			Utility.setDepth(halfFadeObject_.getGameObject(), num);
		}
		if (tradingActObject_ != null)
		{
			Utility.setDepth(tradingActObject_.getManageGameObject(0), num + 11);
			Utility.setDepth(tradingActObject_.getManageGameObject(1), num + 12);
		}

        if (iconObject_ != null)
        {
            Utility.setDepth(iconObject_.getManageGameObject(1), num + 5);
            Utility.setDepth(iconObject_.getManageGameObject(0), num + 4);
            Utility.setDepth(iconObject_.getManageGameObject(2), num + 3);
        }

        if (bannerObject_ != null)
        {
            Utility.setDepth(bannerObject_.getManageGameObject(4), num + 2);
            Utility.setDepth(bannerObject_.getManageGameObject(5), num + 2);
            Utility.setDepth(bannerObject_.getManageGameObject(6), num + 2);
            Utility.setDepth(bannerObject_.getManageGameObject(7), num + 2);
        }
		ui00Dialog.oldPriority = priority_;
	}

	private void setBackButton(int buttonNo)
	{
		buttonNo_ = buttonNo;
	}

	/// <summary>
	/// The Wait-phase loop keeps this state, since isValidButton reads isEnabled back for buttons
	/// without an empty-text rule.
	/// </summary>
	private void setButtonEnable(int index, bool enable)
	{
		UIButton component = buttons_[index].getGameObject().GetComponent<UIButton>();
		component.isEnabled = enable;
	}

	/// <summary>
	/// Keeps existing buttons up to the new count, removes the extras, and creates any missing
	/// slot. Example: 3 to 2 keeps buttons 0 and 1 and removes 2; 1 to 3 keeps 0 and creates 1 and
	/// 2.
	/// </summary>
	private void resizeButton(int newSize)
	{
		if (newSize != buttons_.Length)
		{
			Base2DObject[] array = buttons_;
			buttons_ = new Base2DObject[newSize];
			if (buttons_.Length < array.Length)
			{
				for (int i = 0; i < buttons_.Length; i++)
				{
					buttons_[i] = array[i];
				}
				for (int j = buttons_.Length; j < array.Length; j++)
				{
					if (array[j] != null)
					{
						array[j].requestDead();
						array[j] = null;
					}
				}
			}
			else
			{
				for (int k = 0; k < array.Length; k++)
				{
					buttons_[k] = array[k];
				}
			}
		}
		for (int l = 0; l < buttons_.Length; l++)
		{
			if (buttons_[l] == null)
			{
				createButton(l);
			}
		}
	}

	private void createButton(int index)
	{
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		BaseScreen currentScreen = SystemManager.getCurrentScreen();
		buttons_[index] = ui00Dialog.getManageObject(2, "button_" + index);
		uint iObjectId = addObject(buttons_[index], buttons_[index].getRootGameObject(), true);
		currentScreen.initializeImmediate(iObjectId);
		Utility.setGameObjectHierarchyParentFixTransform(buttons_[index].getGameObject(), pUsedObject_);
		buttons_[index].setupManageObjects(szUiButtonObjectName);
		UIButtonMessage component = buttons_[index].getGameObject().GetComponent<UIButtonMessage>();
		// Packs this dialog's object id in the high 16 bits and the button index in the low 16
		// bits; sendButtonMessage unpacks both.
		component.SetValue((int)(((iObjectId_ << 16) | index)));
	}

	private void setIconPos(Vector2 pos)
	{
		if (iconObject_==null)
		{
			return;
		}
		iconObject_.setPos(pos);
	}

	/// <summary>
	/// Queues the texture request for the next loadProcUpdate; OpenInit then waits for it.
	/// </summary>
	private void setIcon(eImageType imageType, uint imageNo)
	{
		createIcon();
		iconImageType_ = imageType;
		iconImageNo_ = imageNo;
		loadPhase_ = LoadPhase.LoadInit;
	}
    

	/// <summary>
	/// The shared icon template is switched on only while the copy is taken and set up, then
	/// switched off again.
	/// </summary>
	private void createIcon()
	{
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		BaseScreen currentScreen = SystemManager.getCurrentScreen();
		ui00Dialog.getManageGameObject(6).SetActive(true);
		iconObject_ = ui00Dialog.getManageObject(6, "icon");
		uint iObjectId = addObject(iconObject_, iconObject_.getRootGameObject(), true);
		currentScreen.initializeImmediate(iObjectId);
		Utility.setGameObjectHierarchyParentFixTransform(iconObject_.getGameObject(), pUsedObject_);
		iconObject_.setupManageObjects(szUiIconObjectName);
		ui00Dialog.getManageGameObject(6).SetActive(false);
		if (priority_ >= 0)
		{
			setPriority(priority_);
		}
	}
    
    private void setBannerPos(Vector2 pos)
	{
		if (bannerObject_==null)
		{
			return;
		}
		bannerObject_.setPos(pos);
	}
    
	/// <summary>
	/// layoutType_ is stored before createBanner runs because createBanner reads it to pick the
	/// visible banner button.
	/// </summary>
	private void setBanner(eImageType imageType, uint imageNo, eLayoutType layoutType, bool linkButtonFlag)
	{
		bannerImageType_ = imageType;
		bannerImageNo_ = imageNo;
		layoutType_ = layoutType;
		bannerLinkButtonFlag_ = linkButtonFlag;
		loadPhase_ = LoadPhase.LoadInit;
		createBanner();
	}

	private void createBanner()
	{
		CommonDialogManageObject ui00Dialog = GameManager.getScreenResident().getUi00Dialog();
		BaseScreen currentScreen = SystemManager.getCurrentScreen();
		ui00Dialog.getManageGameObject(7).SetActive(true);
		bannerObject_ = ui00Dialog.getManageObject(7, "banner");
		uint iObjectId = addObject(bannerObject_, bannerObject_.getRootGameObject(), true);
		currentScreen.initializeImmediate(iObjectId);
		Utility.setGameObjectHierarchyParentFixTransform(bannerObject_.getGameObject(), pUsedObject_);
		bannerObject_.setupManageObjects(szUiBannerObjectName);
		// Only the button matching the layout stays active; BannerFesta turns on the ranking
		// button, and other layouts leave all four off.
		bannerObject_.getManageGameObject(0).SetActive(layoutType_==eLayoutType.BannerHome);
        bannerObject_.getManageGameObject(1).SetActive(layoutType_==eLayoutType.BannerEvent);
        bannerObject_.getManageGameObject(2).SetActive(layoutType_==eLayoutType.BannerFesta);
        bannerObject_.getManageGameObject(3).SetActive(layoutType_==eLayoutType.BannerGacha);
        ui00Dialog.getManageGameObject(7).SetActive(false);

		if (priority_ >= 0)
		{
			setPriority(priority_);
		}
	}

	private void toneDownOn()
	{
		if (halfFadeObject_ != null)
		{
			halfFadeObject_.getGameObject().animation.Play("In");
		}
	}

	private void toneDownOff()
	{
		if (halfFadeObject_ != null)
		{
			halfFadeObject_.getGameObject().animation.Play("Out");
		}
	}

	/// <summary>
	/// Disables the dialog's buttons while the external document is open; the callback restores
	/// them, and the flag blocks a second open meanwhile.
	/// </summary>
	private void TradingActProc()
	{
		if (!bTradingActOpen)
		{
			ButtonEnable(false);
			bTradingActOpen = true;
			GameManager.openMobageDocument(GameManager.eMobageDocumentKind.TRADING_ACT, EndTradingAct);
		}
	}

	private void EndTradingAct()
	{
		ButtonEnable(true);
		bTradingActOpen = false;
	}
	
	/// <summary>
	/// Toggles the components' enabled flags rather than UIButton.isEnabled, so the Wait-phase
	/// loop, which rewrites isEnabled each frame, does not undo it.
	/// </summary>
	private void ButtonEnable(bool flg)
	{
		foreach (Base2DObject b in buttons_)
		{
			b.getGameObject().GetComponent<UIButton>().enabled = flg;
			b.getGameObject().GetComponent<UIButtonMessage>().enabled = flg;
		}
		if (tradingActObject_ != null)
		{
			tradingActObject_.getGameObject().GetComponent<UIButton>().enabled = flg;
			tradingActObject_.getGameObject().GetComponent<UIButtonMessage>().enabled = flg;
		}
	}
}
