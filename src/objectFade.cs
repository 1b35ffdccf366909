/// <summary>
/// フェード用オブジェクト
/// </summary>
public class objectFade : Base2DObject
{
	//===========================================================
	// ■ ■ ■ enum & 定数  ■ ■ ■

	/// <summary>
	/// フェードの状態
	/// </summary>
	private enum eStep
	{
		/// <summary>
		/// Sleep and Wakeup are resting states; In raises alpha toward goal after a fade-out
		/// request, and Out lowers it to 0 after a fade-in request.
		/// </summary>
		None,
		Sleep,		// 休止中
		In,			// イン処理
		Wakeup,		// 覚醒中
		Out,		// アウト処理

		_Max
	}

	//===========================================================
	// ■ ■ ■ メンバ変数  ■ ■ ■
	/// <summary>
	/// 現在の動作状態
	/// </summary>
	private eStep	iStepNo_;
	/// <summary>
	/// 透明度管理
	/// </summary>
	private UserValue	alpha_;
	/// <summary>
	/// フェード使用データの管理
	/// </summary>
	private int 	iFadeType_;

	/// <summary>
	/// Target alpha of the covering sprite; a change through setGoal takes effect only when the
	/// next In or Out starts.
	/// </summary>
	private float goal;

	private UISprite fadeSprite_;

	//===========================================================
	// ■ ■ ■ メンバ関数  ■ ■ ■


	//--------------------------------------------------
	/// <summary>
	/// 初期化
	// ------------------------------------------------ <summary>
	public objectFade ( eFadeList iFadeType, string name, string spriteName, float alpha = 1f ) {
		// Starting in Wakeup with alpha 1, whatever the goal, means the fade begins fully covering
		// the screen and waits for a fade-in request.
		iStepNo_	= eStep.Wakeup;
		iFadeType_	= (int)iFadeType;
		alpha_ = new UserValue();
		alpha_.initialize();
		alpha_.set( 1f );
		goal = alpha;
		setUsedGameObjectName( name );
		this._initialize();
		setupManageObjects(new string[]{spriteName});
		fadeSprite_ = getManageGameObject(0).GetComponent<UISprite>();
	}
	/// <summary>
	/// This constructor sets up no sprite, so fadeSprite_ stays null and update never writes a
	/// colour.
	/// </summary>
	public objectFade ()
	{
		iStepNo_	= eStep.Wakeup;
		iFadeType_	= 0;
		alpha_ = new UserValue();
		alpha_.initialize();
		alpha_.set( 1f );
		goal = 1f;
		setUsedGameObjectName( "UI_fade_01" );
	}
	
	
	//--------------------------------------------------
	/// <summary>
	/// 更新
	// ------------------------------------------------ <summary>
	public override void	update () {
		// フェードを行うか
		bool	bFadeAct	= false;
		// アルファ値を更新するか
		bool	bUpdateAlpha = false;
		switch( iStepNo_ ) {
			// 休止中
			case eStep.Sleep:
				// イン指示が出たか
				if( GameManager.isRequestFadeOut(iFadeType_) ) {
					// パラメータの準備
					alpha_.setInterParam( 0.0f, goal, GameManager.getFadeTime(iFadeType_) );
					iStepNo_	= eStep.In;
					// オブジェクトの見えないパーツを表示する
					Utility.setActiveFlagGameObjectInChildren( this.pUsedObject_, true );			
					// フェードを行う
					bFadeAct		= true;
					// Alpha advances on the request frame itself, so the ramp starts without a
					// one-frame delay.
					bUpdateAlpha    = true;
				}
				break;

			// in中
			case eStep.In:
				// フェードを行う
				bUpdateAlpha = true;
				if( alpha_.isEnd() ) {
					// 処理終了のメッセージ
					GameManager.endFadeOut(iFadeType_);
					// The end is reported only after alpha_ reports its end; the object then rests
					// covered in Wakeup until a fade-in request.
					iStepNo_	= eStep.Wakeup;
				}
				// フェードを行う
				bFadeAct	= true;
				break;

			// 覚醒中
			case eStep.Wakeup:
				// アウトが指示されたか
				if( GameManager.isRequestFadeIn(iFadeType_) ) {
					// パラメータの準備
					alpha_.setInterParam( goal, 0.0f, GameManager.getFadeTime(iFadeType_) );
					iStepNo_	= eStep.Out;
					// フェードを行う
					bUpdateAlpha    = true;
				}
				// フェードを行う
				bFadeAct	= true;
				break;

			// out処理
			case eStep.Out:
				// フェードを行う
				bUpdateAlpha = true;
				if( alpha_.isEnd() ) {

					// 処理終了のメッセージ
					GameManager.endFadeIn(iFadeType_);
					iStepNo_	= eStep.Sleep;
					// オブジェクトの見えないパーツを非表示にする
					Utility.setActiveFlagGameObjectInChildren( this.pUsedObject_, false );
				}
				// フェードを行う
				bFadeAct	= true;
				break;

			default:
				break;
		}
        if(bUpdateAlpha)
        {
            alpha_.update();
        }

        // フェードを行う
        if (bFadeAct && fadeSprite_ != null)
        {
        	UnityEngine.Color col = new UnityEngine.Color (
				GameManager.getFadeR (iFadeType_),
				GameManager.getFadeG (iFadeType_),
				GameManager.getFadeB (iFadeType_),
				alpha_.get ()
			);
			// Writing only on change avoids marking the sprite changed on frames where nothing
			// moved.
			if (col != fadeSprite_.color) {
				fadeSprite_.color = col;
				fadeSprite_.MarkAsChanged ();
			}
        }
	}
	public void setGoal( float alpha )
	{
		goal = alpha;
	}
}
