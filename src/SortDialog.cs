/*
 * Runs a modal sort-selection dialog for either units or equipment, built from a shared UI object
 * that the current screen hands out. A caller gets a Mediator from getMediator and sets
 * buttonTexts before initialize and sortType before the first update. It then polls resultFix,
 * result and close. _initialize picks the root object, and initialize wires the window, collider,
 * scale animations and labels. update then steps through phases: scale in, wait for a click
 * handled by sendButtonMessage, scale out, then raise close and request removal. result holds a
 * zero-based sort index, or -1 for cancel.
 */
using UnityEngine;

public class SortDialog : Base2DObject
{
	/*************************************************************************
	 * 定数.
	 *************************************************************************/

	private const float IN_TIME = 0.1f;
	/// <summary>
	/// IN_TIME and OUT_TIME are in seconds and set the length of the scale-in and scale-out curves
	/// built in initialize.
	/// </summary>
	private const float OUT_TIME = 0.06666667f;

	/// <summary>
	/// Button and label count per kind; update and WriteButtonText loop over this many entries, so
	/// buttonTexts must hold at least this many strings.
	/// </summary>
	private const int NUM_UNIT_BUTTON = 11;
	private const int NUM_EQUIP_BUTTON = 14;

	private const int DIALOG_LAYER = 15;

	/// <summary>
	/// Indexes into the shared manage object: _initialize uses the root index and initialize uses
	/// the window index.
	/// </summary>
	private const int UNIT_ROOT_OBJECT_INDEX = 0;
	private const int UNIT_WINDOW_OBJECT_INDEX = 1;
	private const int EQUIP_ROOT_OBJECT_INDEX = 24;
	private const int EQUIP_WINDOW_OBJECT_INDEX = 25;

	/// <summary>
	/// Local button ids on the shared UI. The sort ranges are half-open, so the unit range covers 7
	/// to 16 and the equipment range covers 29 to 42; 17 and 43 fall outside both ranges and act as
	/// close buttons.
	/// </summary>
	private const int UNIT_SORT_BUTTON_ID_BEGIN = 7;
	private const int UNIT_SORT_BUTTON_ID_END = 17;
	private const int UNIT_EQUIP_BUTTON_ID = 44;
	private const int UNIT_CLOSE_BUTTON_ID = 17;
	private const int UNIT_CLOSE_BUTTON_ID_BOTTOM = 43;
	private const int EQUIP_SORT_BUTTON_ID_BEGIN = 29;
	private const int EQUIP_SORT_BUTTON_ID_END = 43;

	/*************************************************************************
	 * メンバ変数.
	 *************************************************************************/

	private MediatorLocal mediator_ = new MediatorLocal();

	/// <summary>
	/// Window sub-object taken from the manage object, registered as a child and parented under the
	/// used object in initialize.
	/// </summary>
	private Base2DObject windowObject_;
	private Phase phase_;

	private int priority_ = -1;

	private eSortKind sortKind_;

	/// <summary>
	/// Set once by the constructor from the sort kind: the button count, plus offsets into the
	/// object-name table for the first button and first label. For units, button i is name index 2
	/// + i and label i is name index 13 + i.
	/// </summary>
	private int numButton = 0;
	private int buttonIndex = 0;
	private int textIndex = 0;

	/*************************************************************************
	 * 列挙.
	 *************************************************************************/
	public enum eSortKind
	{
		Unit,
		Equipment,
	}
	private enum Phase
	{
		OpenInit = 0,
		Open,
		WaitInit,
		Wait,
		CloseInit,
		Close,
	}
	private enum Depth
	{
		HalfFade = 0,
		Window,
		Button,
		TextBox,
		WindowText,
		ButtonText,
		TextBoxText,
		Max,
	}

	// ソートの種類
	public enum eUnitSortType
	{
		None		= -1,
		Rarity 		= 0,
		Cost,
		Attribute,
		Level,
		Hp,
		Recover,
		Attack,
		Defense,
		GrantExp,
		Get,
		EquipRarity,
		MAX
	};

	// ソートの種類_装備
	public enum eEquipSortType
	{
		None 				= -1,
		Get 				= 0,
		Rarity,
		HpUp,
		AttackUp,
		DeffenceUp,
		RecoverUp,
		CriticalUp,
		Target,
		AddAbnormalState,
		DeffenceAbnormalState,
		Drop,
		HpRecover,			// 回復量を上げるがあるときはこれ
		SkillGage,
		Category,
		MAX
	}

	/*************************************************************************
	 * メソッド.
	 *************************************************************************/

	/*!
	 * @brief コンストラクタ.
	 */
	public SortDialog(eSortKind sortKind)
	{
		sortKind_ = sortKind;
		switch(sortKind)
		{
		case eSortKind.Unit:
			numButton = NUM_UNIT_BUTTON;
			buttonIndex = 2;
			textIndex = 13;
			break;
		case eSortKind.Equipment:
			numButton = NUM_EQUIP_BUTTON;
			buttonIndex = 2;
			textIndex = 16;
			break;
		}
	}

	/*!
	 * @brief 中継変数を取得する.
	 */
	public Mediator getMediator()
	{
		return mediator_;
	}

	/*!
	 * @brief 初期化処理.
	 */
	public override void initialize()
	{
		// 半透明化レイヤーをつける
		this.getGameObject().layer = DIALOG_LAYER;

		// 押せるようにするコライダーを追加
		BoxCollider collider = this.getGameObject().AddComponent<BoxCollider>();
		// Twice the screen width and height, so the box covers the full screen around the dialog's
		// position.
		collider.size = new Vector3(SystemManager.getScreenWidth() * 2.0f, SystemManager.getScreenHeight() * 2.0f, 1.0f);

		/* UIの初期化 */
		SortDialogManageObject manageObject = (SortDialogManageObject) sendMessageScreen(screenMyPage.eReceiveMessage.GetSortDialog);
		// This is the same object _initialize fetched; UseStart is called before any sub-object is
		// read from it.
		manageObject.UseStart();

		// Resets the used object's transform so the scale animation starts from a known origin and
		// unit size.
		Transform usedTransform = pUsedObject_.transform;
		usedTransform.localPosition = Vector3.zero;
		usedTransform.localRotation = Quaternion.identity;
		usedTransform.localScale = Vector3.one;

		switch (sortKind_)
		{
		case eSortKind.Unit:
			windowObject_ = manageObject.getManageObject(UNIT_WINDOW_OBJECT_INDEX, "window");
			break;
		case eSortKind.Equipment:
			windowObject_ = manageObject.getManageObject(EQUIP_WINDOW_OBJECT_INDEX, "window");
			break;
		}

		// Registers the window and initializes it at once, so its game object exists before it is
		// re-parented below.
		uint id = addObject(windowObject_, windowObject_.getRootGameObject(), true);
		BaseScreen cScreen = SystemManager.getCurrentScreen();
		cScreen.initializeImmediate(id);

		// UIに設定されているGameObjectの親にする
		Utility.setGameObjectHierarchyParentFixTransform(windowObject_.getGameObject(), pUsedObject_);

		// アニメーションの設定
		pUsedObject_.AddComponent<UnityEngine.Animation>();

		// "In" scales x from 0 to 1 in 0.05 s (half of IN_TIME) and y in 0.1 s, so the window
		// reaches full width before full height.
		AnimationClip clip = new AnimationClip();
		AnimationCurve curve = AnimationCurve.EaseInOut(0.0f, 0.0f, IN_TIME * 0.5f, 1.0f);
		clip.SetCurve("", typeof(Transform), "localScale.x", curve);
		curve = AnimationCurve.EaseInOut(0.0f, 0.0f, IN_TIME, 1.0f);
		clip.SetCurve("", typeof(Transform), "localScale.y", curve);
		pUsedObject_.animation.AddClip(clip, "In");

		clip = new AnimationClip();
		// "Out" holds x at 1 until about 0.033 s, then shrinks it to 0 by about 0.067 s, while y
		// shrinks over the whole 0.067 s.
		curve = AnimationCurve.EaseInOut(OUT_TIME * 0.5f, 1.0f, OUT_TIME, 0.0f);
		clip.SetCurve("", typeof(Transform), "localScale.x", curve);
		curve = AnimationCurve.EaseInOut(0.0f, 1.0f, OUT_TIME, 0.0f);
		clip.SetCurve("", typeof(Transform), "localScale.y", curve);
		pUsedObject_.animation.AddClip(clip, "Out");

		if (priority_ < 0) {
			// 初期優先度を設定する
			this.setPriority(priority_);
		}

		// ボタンのテキストを設定する
		WriteButtonText();

		// The labels written just above read mediator_.buttonTexts_, so the caller must set
		// buttonTexts before initialize; the next update starts the open phase.
		phase_ = Phase.OpenInit;
	}

	/*!
	 * @brief 初期化処理.
	 */
	public override void _initialize()
	{
		// Chooses this kind's root game object from the shared manage object and names the used
		// object after this object's id, both before base initialization runs.
		SortDialogManageObject manageObject = (SortDialogManageObject) sendMessageScreen(screenMyPage.eReceiveMessage.GetSortDialog);
		switch (sortKind_)
		{
		case eSortKind.Unit:
			setRootGameObject(manageObject.getManageGameObject(UNIT_ROOT_OBJECT_INDEX));
			break;
		case eSortKind.Equipment:
			setRootGameObject(manageObject.getManageGameObject(EQUIP_ROOT_OBJECT_INDEX));
			break;
		}
		setUsedGameObjectName("window_" + iObjectId_, true);

		base._initialize();
	}

	/*!
	 * @brief ボタンメッセージを受け取る.
	 */
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only clicks are handled here; every other input, and any click not matched below, goes
		// to base.sendButtonMessage.
		if (pParam.iInputType_ == eInputType.Click)
		{
			switch (pParam.iId_)
			{
			case (int)eButtonUniqueId.MyPage:	// ダイアログメッセージ
				// Unit sort buttons map to zero-based indexes; for example, local id 10 gives 10 -
				// 7 = 3, which is eUnitSortType.Level.
				if (UNIT_SORT_BUTTON_ID_BEGIN <= pParam.iLocalId_ && pParam.iLocalId_ < UNIT_SORT_BUTTON_ID_END)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					mediator_.result_ = pParam.iLocalId_ - UNIT_SORT_BUTTON_ID_BEGIN;
					mediator_.resultFix_ = true;
					return true;
				}
				else if (pParam.iLocalId_ == UNIT_EQUIP_BUTTON_ID)
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					// The equipment-rarity button lies outside the contiguous range, so it returns
					// eUnitSortType.EquipRarity (10) directly.
					mediator_.result_ = (int) eUnitSortType.EquipRarity;
					mediator_.resultFix_ = true;
					return true;
				}
				else if (pParam.iLocalId_ == UNIT_CLOSE_BUTTON_ID ||
				         pParam.iLocalId_ == UNIT_CLOSE_BUTTON_ID_BOTTOM)
				{
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					// -1 means cancelled and equals the None value of both sort enums.
					mediator_.result_ = -1;
					mediator_.resultFix_ = true;
					return true;
				}
				else if (pParam.iLocalId_ >= EQUIP_SORT_BUTTON_ID_BEGIN &&
				         pParam.iLocalId_ < EQUIP_SORT_BUTTON_ID_END)
				{
					// Equipment sort buttons share the MyPage id; for example, local id 30 gives
					// 30 - 29 = 1, which is eEquipSortType.Rarity.
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					mediator_.result_ = pParam.iLocalId_ - EQUIP_SORT_BUTTON_ID_BEGIN;
					mediator_.resultFix_ = true;
					return true;
				}
				break;
			// The system Back button cancels the same way the close buttons do.
			case (int)eButtonUniqueId.System:	// システムメッセージ
				switch ((eButtonSystemLocalId)pParam.iLocalId_)
				{
				case eButtonSystemLocalId.Back:	// 戻る
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					mediator_.result_ = -1;
					mediator_.resultFix_ = true;
					return true;
				}
				break;
			}
		}

		return base.sendButtonMessage(pParam);
	}

	/*!
	 * @brief 更新処理（純粋仮想関数）.
	 */
	public override void update()
	{
		// Each call advances at most one phase. Open and Close stay put while their animation
		// plays, and Wait stays put until a result is fixed.
		switch (phase_)
		{
		case Phase.OpenInit:
			{
				setActiveFlag(true);
				pUsedObject_.animation.Play("In");

				// Disables the button whose index equals the current sortType, showing the active
				// sort as unavailable, and enables all the others.
				for (int i=0; i<numButton; i++)
				{
					if (i != mediator_.sortType_)
					{
						ButtonTownDown (i, false);
					}
					else
					{
						ButtonTownDown (i, true);
					}
				}
				phase_ = Phase.Open;
			}
			break;
		case Phase.Open:
			{
				if (pUsedObject_.animation.isPlaying) {
					break;
				}

				phase_ = Phase.WaitInit;
			}
			break;
		case Phase.WaitInit:
			{
				phase_ = Phase.Wait;
			}
			break;
		case Phase.Wait:
			{
				// resultFix is set by sendButtonMessage, so the dialog stays open until a handled
				// click arrives.
				if (!mediator_.resultFix) {
					break;
				}

				phase_ = Phase.CloseInit;
			}
			break;
		case Phase.CloseInit:
			{
				pUsedObject_.animation.Play("Out");
				phase_ = Phase.Close;
			}
			break;
		case Phase.Close:
			{
				if (pUsedObject_.animation.isPlaying) {
					break;
				}

				// close is raised only after the Out animation ends, so a caller polling close
				// sees the dialog fully shrunk before requestDead removes this object.
				mediator_.close_ = true;
				setActiveFlag(false);
				requestDead();
			}
			break;
		}
	}

	/*!
	 * @brief 削除前処理.
	 */
	public override void release()
	{
		base.release();

		return;
	}

	public void setPriority(int priority)
	{
	}

	/*!
	 * @brief 中継変数.
	 */
	private class MediatorLocal : Mediator
	{
		/*!
		 * @brief 結果が確定しているかの有無.
		 *
		 * @retval true  確定
		 * @retval false 未確定
		 */
		public bool resultFix
		{
			// Read-only views over the public fields below, which SortDialog writes directly.
			get{return this.resultFix_;}
		}

		/*!
		 * @brief 結果.
		 */
		public int result
		{
			get{return this.result_;}
		}

		/*!
		 * @brief 閉じたかの有無.
		 *
		 * @retval true  閉じた
		 * @retval false 閉じていない
		 */
		public bool close
		{
			get{return this.close_;}
		}

		/*!
		 * @brief ソートの種類を上書きする
		 */
		public int sortType
		{
			// Write-only; update reads the stored value to choose which button to disable.
			set { this.sortType_ = value;}
		}

		/*!
		 * @brief ボタンテキスト.
		 */
		public string[] buttonTexts
		{
			// WriteButtonText indexes the stored array from 0 to numButton - 1.
			set { this.buttonTexts_ = value;}
		}

		/*!
		 * @brief ダイアログを閉じるリクエストを送る.
		 */
		public void closeRequest(int result=-1)
		{
		}

		/*!
		 * @brief 優先を設定する.
		 *
		 * @param [i]priority 優先順位
		 */
		public void setPriority(int priority)
		{
		}

		public bool resultFix_;
		public int result_;
		public bool close_;
		public int sortType_;
		public string[] buttonTexts_;
	}

	/*!
	 * @brief 中継インターフェース.
	 */
	public interface	Mediator
	{
		/*!
		 * @brief 結果が確定しているかの有無.
		 *
		 * @retval true  確定
		 * @retval false 未確定
		 */
		bool	resultFix{get;}

		/*!
		 * @brief 結果.
		 */
		int	result{get;}

		/*!
		 * @brief 閉じたかの有無.
		 *
		 * @retval true  閉じた
		 * @retval false 閉じていない
		 */
		bool	close{get;}

		/*!
		 * @brief ソートの種類を上書きする
		 */
		int	sortType{set;}

		/*!
		 * @brief ボタンテキスト.
		 */
		string[] buttonTexts{set;}

		/*!
		 * @brief ダイアログを閉じるリクエストを送る.
		 */
		void	closeRequest(int result=-1);

		/*!
		 * @brief 優先を設定する.
		 *
		 * @param [i]priority 優先順位
		 */
		void setPriority(int priority);
	}

	/// <summary>
	/// Maps a button index to its object name through buttonIndex and toggles its UIButton; in_Flg
	/// true disables the button.
	/// </summary>
	private void ButtonTownDown(int in_Index, bool in_Flg)
	{
		GameObject pButton = Utility.getGameObject(pUsedObject_, GetObjName(buttonIndex + in_Index));
		UIButton uiButton = pButton.GetComponent<UIButton>();
		uiButton.isEnabled = !in_Flg;
	}

	private void WriteButtonText()
	{
		// Label i is found at name index textIndex + i (for example, equipment label 0 is at 16)
		// and receives buttonTexts_[i].
		for (int i=0; i<numButton; i++)
		{
			GameObject pText = Utility.getGameObject(pUsedObject_, GetObjName(textIndex + i));
			UILabel uiLabel = pText.GetComponent<UILabel>();
			uiLabel.text = mediator_.buttonTexts_[i];
		}
	}

	private string GetObjName( int index)
	{
		// Unit and equipment dialogs use separate name tables, and the offsets set by the
		// constructor apply to the table chosen by sortKind_.
		switch (sortKind_) {
		case eSortKind.Unit:
			return DefineUi.szUi03SortDialogObjectName[index];
		case eSortKind.Equipment:
			return DefineUi.szUi03EquipSortDialogObjectName[index];
		}

		return string.Empty;
	}
}
