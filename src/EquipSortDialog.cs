/*
 * Shows a modal sort-selection dialog on top of a shared layer object and reports the picked entry
 * through a mediator. The creator sets sortType and buttonTexts on the object from getMediator
 * before initialize. initialize loads the window from the SortDialogManageObject, builds the open
 * and close scale animations and writes the button labels. update then steps a phase machine: open
 * animation, wait until sendButtonMessage fixes a result, close animation, then set close and
 * request its own death. The creator polls close and reads result afterwards, and release gives
 * back this dialog's use of the shared manager.
 */
using UnityEngine;


/// <summary>
/// 汎用ソートダイアログ
/// </summary>
public class EquipSortDialog : Base2DObject
{
    // 演出時間
    private const float IN_TIME = 0.1f;
	/// <summary>
	/// The close clip is shorter than the open clip, and each clip's length comes from the last key
	/// of its curves.
	/// </summary>
	private const float OUT_TIME = 0.06666667f;

    // ボタンの数
    private const int NUM_UNIT_BUTTON = 11;
    /// <summary>
    /// This matches the count of local ids 29 to 42 that sendButtonMessage maps to results 0 to 13.
    /// It is also the loop bound for labels and enabled states.
    /// </summary>
    private const int NUM_EQUIP_BUTTON = 14;

    // ソートタイプ
    public enum eEquipSortType
    {
        None = -1,
        Get = 0,
        Rarity,           // レアリティ
        HpUp,
        AttackUp,
        DeffenceUp,
        RecoverUp,
        CriticalUp,
        Target,
        AddAbnormalState,
        DeffenceAbnormalState,
        Drop,
        HpRecover,
        SkillGage,
        Category,
        MAX
    };

    /// <summary>
    /// 描画の深さ
    /// </summary>
    private enum Depth
    {
        HalfFade = 0,	// 暗くするやつ
        Window,			// 窓
        Button,			// ボタン
        TextBox,		// 説明表示するところ
        WindowText,		// 窓の文字
        ButtonText,		// ボタンの文字
        TextBoxText,	// 説明表示するところの文字
        Max,
    };

    /// <summary>
    /// 進行段階
    /// </summary>
    private enum Phase
    {
        OpenInit,       // 開く前処理
        Open,           // 開いている演出待ち
        WaitInit,       // 操作待機開始前処理
        Wait,           // 操作待機
        CloseInit,      // 閉じる前処理
        Close           // 閉じている演出待ち
    };

    /// <summary>
    /// 生成主からメッセージを送る窓口として存在するインタフェース
    /// (生成主は本体で送りたいメッセージ名に合わせて本インターフェースのメソッドの中身を定義します)
    /// </summary>
    public interface Mediator
    {
        /// <summary>
        /// ボタンが上から選択されているかどうか
        /// </summary>
        /// <value>ボタンが上から選択されているかどうか</value>
        bool resultFix
        {
            get;
        }

        /// <summary>
        /// 上から選択しているボタン結果
        /// </summary>
        /// <value>上から選択しているボタン結果</value>
        int result
        {
			get;
        }
        /// <summary>
        /// 生成主がCloseFlagを受け取るために必要
        /// </summary>
        /// <value>生成主がCloseFlagを受け取るために必要</value>
        bool close
        {
            get;
        }


        // ソートタイプでウィンドウ表示を変える
        int sortType { set; }
        // ボタンのテキスト
        string[] buttonTexts { set; }



        /// <summary>
        /// 終了要求
        /// 
        /// result(-1で何も選択せず)を上から渡して終了
        /// (選択されたデータでダイアログを閉じるわけではないので、閉じる直後にこのオブジェクトを呼んだオブジェクトが持っているのは古い情報になります。ご注意)
        /// </summary>
        /// <param name="result">何も選択せずに閉じるときは-1、選択するときは(上から番号を)-1以外を渡してRequestする</param>
        void closeRequest(int result = -1);

        /// <summary>
        /// dialog閉じた時のPriorityを取得
        /// </summary>
        void setPriority(int priority);
    }

    /// <summary>
    /// Mediatorインターフェースの実装
    /// </summary>
    private class MediatorLocal : Mediator
    {
        /// <summary>
        /// 生成主がCloseFlagを受け取るために必要
        /// </summary>
        /// <value>生成主がCloseFlagを受け取るために必要</value>
        public bool resultFix_;
		/// <summary>
		/// result_ is -1 for cancel and otherwise a zero-based button result. resultFix_ marks that
		/// a click has stored it, and close_ marks that the close animation has finished.
		/// </summary>
		public int result_ ;
        public bool close_ ;
        /// <summary>
        /// sortType_ stays 0 until the creator sets it, so without a value button 0 is disabled
        /// when the dialog opens.
        /// </summary>
        public int sortType_;
        /// <summary>
        /// This must hold at least NUM_EQUIP_BUTTON strings before initialize, because
        /// WriteButtonText reads indexes 0 to 13.
        /// </summary>
        public string[] buttonTexts_;

        public int sortType
        {
            set { sortType_ = value; }
        }

        public string[] buttonTexts
        {
            set { buttonTexts_ = value; }
        }

        public bool resultFix
        {
            get { return resultFix_; }
        }
		public int result
		{
			get { return result_; }
		}

        public bool close
        {
            get { return close_; }
        }
        public void closeRequest(int result = -1)
        {

        }

		public void setPriority(int priority)
		{
		}
    }

    /// <summary>
    /// It is created with the dialog, so getMediator can hand it out before initialize runs.
    /// </summary>
    private MediatorLocal mediator_ = new MediatorLocal();
    private int priority_ = -1;
    public Mediator getMediator()
    {
        return mediator_ as Mediator;
    }

    private Base2DObject windowObject_;
    private Phase phase_;

    private int numButton;  // ダイアログのボタンの数
    private int buttonIndex;    // ダイアログのボタンindex
    private int textIndex;  // ダイアログのテキストindex

    // 操作不能にするアニメーション
    private Animation m_toneDown;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EquipSortDialog()
    {
        numButton = NUM_EQUIP_BUTTON;    // ダイアログのボタン数
        // Names are looked up as offset plus index. Button i is table entry 2 + i and its label is
        // entry 16 + i, so with 14 buttons, entries 2 to 15 are buttons and 16 to 29 are labels.
        textIndex = 16;  // ダイアログのテキストindex
        buttonIndex = 2; // ダイアログのボタンindex
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
        // この値を変更したらCameraもいるよ。入力系が管理されているCameraね。
        getGameObject().layer = 15;

        // 触れるように
        BoxCollider boxCollider = getGameObject().AddComponent<BoxCollider>();
        // The collider is twice the screen width and height, so it covers the whole screen around
        // the dialog's centre.
        boxCollider.size = new Vector3(SystemManager.getScreenWidth() * 2.0f, SystemManager.getScreenHeight() * 2.0f, 1.0f);

        /// 必要なオブジェクトを読み込む
        // レイヤー作成
        SortDialogManageObject manageObject = (SortDialogManageObject)sendMessageScreen(screenMyPage.eReceiveMessage.GetSortDialog);
		// This counts the dialog as a user of the shared manager, and release calls UseEnd to
		// balance it.
		manageObject.UseStart();

        BaseScreen controlScreen = SystemManager.getCurrentScreen();
        Transform t = pUsedObject_.transform;
        // Position, rotation and scale are reset before the window is attached, because the open
        // and close clips animate localScale on this object.
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        
        // 窓生成
        windowObject_ = manageObject.getManageObject(25, "window");
        uint id = addObject(windowObject_, windowObject_.getRootGameObject());
        controlScreen.initializeImmediate(id);	// Buttonを押すときに、Update()掛ける前に着火設定必要
        // The window is parented under the used object, so the scale clips on pUsedObject_ also
        // scale the window.
        Utility.setGameObjectHierarchyParentFixTransform(windowObject_.getGameObject(), pUsedObject_);

        // 位置等の設定
        pUsedObject_.AddComponent<Animation>();
        AnimationClip clip;
        AnimationCurve curveX;
        AnimationCurve curveY;

        //                『開く演出』
        clip = new AnimationClip();
        // 初期値は縮小状態
        curveX = AnimationCurve.EaseInOut(0.0f, 0.0f, 0.05f, 1.0f);
        // Width reaches full size at 0.05 s, while height takes IN_TIME (0.1 s), so the window
        // widens first and finishes growing vertically.
        clip.SetCurve("", typeof(Transform), "localScale.x", curveX);
        curveY = AnimationCurve.EaseInOut(0.0f, 0.0f, IN_TIME, 1.0f);
        clip.SetCurve("", typeof(Transform), "localScale.y", curveY);
        pUsedObject_.animation.AddClip(clip, "In");


        //                『閉じる演出』
        clip = new AnimationClip();
        // 終端値は縮小状態
        curveX = AnimationCurve.EaseInOut(2.0f / 60.0f, 1.0f, OUT_TIME, 0.0f);
        // The width key starts at 2/60 s (about 0.033 s), so height starts shrinking at once while
        // width holds until then and collapses by OUT_TIME.
        clip.SetCurve("", typeof(Transform), "localScale.x", curveX);
        curveY = AnimationCurve.EaseInOut(0.0f, 1.0f, OUT_TIME, 0.0f);
        clip.SetCurve("", typeof(Transform), "localScale.y", curveY);
        pUsedObject_.animation.AddClip(clip, "Out");

        // 操作不能にするアニメーションの取得
        {
            GameObject back = manageObject.getGameObject();
            // This finds the tonedown child under the manager's Camera, Anchor path. Its fade
            // clips play together with the open and close clips.
            m_toneDown = Utility.findChildObjectPath(back, new string[] { "Camera", "Anchor", "tonedown" }).animation;
        }



        if (priority_ < 0)
        {
            setPriority(priority_);
        }


        // ボタンにテキストセット
        WriteButtonText();

        // 次の段階へ
        phase_ = Phase.OpenInit;
    }

    /// <summary>
    /// 初期化(max化)
    /// </summary>
    public override void _initialize()
    {
        // オブジェクト挿げ替え
        SortDialogManageObject manageObject = (SortDialogManageObject)sendMessageScreen(screenMyPage.eReceiveMessage.GetSortDialog);
        // The root is swapped for the manager's object 24, and the used object is named after
        // iObjectId_ so each instance gets its own name before base initialization.
        setRootGameObject(manageObject.getManageGameObject(24));
        setUsedGameObjectName("window_" + iObjectId_.ToString(), true);
        base._initialize();
    }
    
    /// <summary>
    /// ボタンメッセージ受け渡し
    /// </summary>
    /// <param name="pParam">受け取ったパラメータ</param>
    /// <returns>true:入力を受け取るものが在った false:入力を受け取るものがなかった</returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {

        // Only clicks are handled here. Every other input type, and any id or local id not matched
        // below, falls through to the base class.
        if (pParam.iInputType_ == eInputType.Click)
        {
            switch (pParam.iId_)
            {

                // ダイアログのボタンの結果
                // ボタンindex調整
                case 3:
                    {
                        // ソート項目の選択
						if( pParam.iLocalId_ >= 7 && pParam.iLocalId_ < 17)
                        {
                            // 音
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                            // 結果を保存
                            mediator_.result_ = (pParam.iLocalId_ - 7);
                            // Local ids 7 to 16 give results 0 to 9; for example, id 12 gives 5.
                            // Setting resultFix_ lets update leave Wait, and a later click
                            // overwrites result_ again.
                            mediator_.resultFix_ = true;
                            return true;
                        }
						else if( pParam.iLocalId_ == 44)
						{
                            // 音
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                            // 結果を保存
                            mediator_.result_ = 10;
                            // Id 44 lies outside the 7 to 16 run but continues it as result 10.
                            mediator_.resultFix_ = true;
                            return true;
						}
                        // 閉じる
                        else if (pParam.iLocalId_ == 17 ||
							pParam.iLocalId_ == 43)
                        {
                            // 音
                            GameManager.playSe(GameManager.eSeType.SeType_Cancel);

                            // 結果を保存
                            mediator_.result_ = -1;
                            // Ids 17 and 43 close without a choice, which is reported as -1.
                            mediator_.resultFix_ = true;
                            return true;
                        }
                        else if (pParam.iLocalId_ >= 29 && pParam.iLocalId_ < 43)
                        {
                            // 音
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                            // 結果を保存
                            mediator_.result_ = (pParam.iLocalId_ - 29);
                            // The second run of ids, 29 to 42, maps to 0 to 13; for example, id 35
                            // gives 6.
                            mediator_.resultFix_ = true;
                            return true;
                        }
                        break;
                    }


                // 一応持っとく
                case 1:
                    {
                        // The system Back button is treated as a cancel, the same as ids 17 and
                        // 43.
                        eButtonSystemLocalId eId = (eButtonSystemLocalId)pParam.iLocalId_;
                        switch (eId)
                        {
                            case eButtonSystemLocalId.Back:
                                {
                                    // 音
                                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);

                                    // 結果を保存
                                    mediator_.result_ = -1;
                                    mediator_.resultFix_ = true;
                                    return true;
                                }
                        }
                    }
                    break;
                default: break;
            }
        }
        return base.sendButtonMessage(pParam);

    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void update()
    {
        switch (phase_)
        {
            // 開く初期化
            case Phase.OpenInit:
                {
                    // 操作不能
                    setActiveFlag(true);
                    // The tonedown object is shown and faded in with the open clip, and it is
                    // hidden again only at the end of Close.
                    m_toneDown.gameObject.SetActive(true);

                    // 開く演出
                    pUsedObject_.animation.Play("In");
                    m_toneDown.Play("UI_03_fade_in");


                    // The button whose index equals sortType_ is disabled so the current sort
                    // cannot be picked again, and every other button is enabled.
                    for (int i = 0; i < numButton; ++i)
                    {
                        // ソートしてるものだけ戻れないように
                        if (i != mediator_.sortType_)
                        {
                            ButtonTownDown(i, false);
                        }
                        else
                        {
                            ButtonTownDown(i, true);
                        }
                    }

                    // 待機段階へ移行
                    phase_ = Phase.Open;
                }
                break;

            // 開く演出待ち
            case Phase.Open:
                {
                    // The dialog stays in Open each frame until the In clip stops playing.
                    if (pUsedObject_.animation.isPlaying)
                    {
                        break;
                    }

                    // 待機段階へ移行
                    phase_ = Phase.WaitInit;
                }
                break;

            // 待機開始初期化
            case Phase.WaitInit:
                {
                    // 待機段階へ移行
                    phase_ = Phase.Wait;
                }
                break;

            // 操作待ち
            case Phase.Wait:
                {
                    // A result stored by a click during the open animation is also picked up here,
                    // because sendButtonMessage does not check the phase.
                    if (!mediator_.resultFix)
                    {
                        break;
                    }

                    // 閉じる段階へ移行
                    phase_ = Phase.CloseInit;
                }
                break;


            // 閉じる初期化
            case Phase.CloseInit:
                {
                    // 閉じる演出
                    pUsedObject_.animation.Play("Out");
                    m_toneDown.Play("UI_03_fade_out");

                    // 閉じる演出待ち段階へ
                    phase_ = Phase.Close;
                }
                break;

            // 閉じる演出待ち
            case Phase.Close:
                {
                    // close_ is set only after the Out clip has stopped, so a creator polling
                    // close finds result_ already stored.
                    if (pUsedObject_.animation.isPlaying)
                    {
                        break;
                    }

                    // 閉じフラグをオン
                    mediator_.close_ = true;

                    /* 操作不能用オブジェクトを隠す */
                    m_toneDown.gameObject.SetActive(false);

                    // 操作可能に
                    setActiveFlag(false);

                    // 自分を開放
                    requestDead();
                }
                break;
        }
    }

    /// <summary>
    /// 開放
    /// </summary>
    public override void release()
    {
		SortDialogManageObject manageObject = sendMessageScreen(screenMyPage.eReceiveMessage.GetSortDialog) as SortDialogManageObject;
		// This balances UseStart from initialize, and when the count reaches zero the manager
		// deactivates itself.
		manageObject.UseEnd();

		base.release();
    }

	/// <summary>
	/// priority変更
	/// </summary>
	/// <param name="priority">プライオリティー</param>
	public void setPriority(int priority )
	{

	}


    // ダイアログのボタンを触れなくする
    void ButtonTownDown(int in_Index, bool in_Flg)
    {
        // The button name is table entry buttonIndex + in_Index, and in_Flg true leaves the button
        // disabled.
        GameObject obj = Utility.getGameObject(pUsedObject_, GetObjName(buttonIndex + in_Index) );
        UIButton button = obj.GetComponent<UIButton>();
		button.isEnabled = !in_Flg;
    }

        // ダイアログのボタンの文字列を表示
    void WriteButtonText()
    {
        for (int i = 0; i < numButton; ++i)
        {
            // Labels use the same table at textIndex + i and take the matching entry of
            // buttonTexts_.
            GameObject obj = Utility.getGameObject(pUsedObject_, GetObjName(textIndex + i));
            UILabel label = obj.GetComponent<UILabel>();
            label.text = mediator_.buttonTexts_[i];
        }
    }



    // オブジェクト名呼び出し
    string GetObjName(int index)
    {
        // Button and label lookups both go through this one table, and the offsets set in the
        // constructor choose which entries are read.
        return DefineUi.szUi03EquipSortDialogObjectName[index];
    }
};
