/// <summary>
/// インジケーターのUI部分を管理するクラス。
/// </summary>
public class objectIndicator : Base2DObject
{
	//===========================================================
	// ■ ■ ■ 定数  ■ ■ ■

	public const float	HAWK_AUTO_SPEED_MIN	= 5.0f;
	/// <summary>
	/// The auto speed is one of HAWK_AUTO_SPEED_LEVEL + 1 evenly spaced steps between MIN and MAX.
	/// </summary>
	public const float	HAWK_AUTO_SPEED_MAX	= 10.0f;
	public const int	HAWK_AUTO_SPEED_LEVEL	= 10;

	/// <summary>
	/// Seconds a show or hide request must persist before it is applied; a request reversed within
	/// this time is never shown.
	/// </summary>
	public const float	DISP_DELAY_TIME	= 0.15f;

	//===========================================================
	// ■ ■ ■ メンバ変数  ■ ■ ■

	private UnityEngine.GameObject	hawk_;
	private UnityEngine.GameObject	plate_;

	/// <summary>
	/// 鷹イメージ
	/// </summary>
	private UnityEngine.GameObject	imageHawk_;


	/// <summary>
	/// 鷹アニメ
	/// </summary>
	private UnityEngine.Animation	anim_;
	/// <summary>
	/// プレートあり？なし？
	/// </summary>
	private bool	bPlate_;
	/// <summary>
	/// 鷹の自動移動あり？なし？
	/// </summary>
	private bool	bAutoSpeed_;
	/// <summary>
	/// 表示・非表示
	/// </summary>
	private bool	bDisp_;
	/// <summary>
	/// 表示・非表示（実処理）
	/// </summary>
	private bool	bRealDisp_;
	/// <summary>
	/// 表示カウンター
	/// </summary>
	private int		iCounter;

	/// <summary>
	/// 鷹移動スピード
	/// </summary>
	private UnityEngine.Vector2	fSpeed_ = UnityEngine.Vector2.zero;

	/// <summary>
	/// 表示時間カウンター
	/// </summary>
	private float	dispTimer_;
	/// <summary>
	/// Last seen state of the communicating screen; while it is shown, the hawk and plate are kept
	/// hidden.
	/// </summary>
	private bool	bTips_;

	//===========================================================
	// ■ ■ ■ メンバ関数  ■ ■ ■
	
	//--------------------------------------------------
	/// <summary>
	/// コンストラクタ
	// ------------------------------------------------ <summary>
	public	objectIndicator( bool	bPlate, bool bAutoSpeed ) {
		hawk_	= null;
		plate_	= null;
		anim_	= null;
		imageHawk_ = null;
		bPlate_	= bPlate;
		bAutoSpeed_	= bAutoSpeed;
		bDisp_		= false;
		bRealDisp_  = false;
		// A negative timer means no delayed change is pending.
		dispTimer_  = -1;
		fSpeed_		= UnityEngine.Vector2.zero;
		iCounter	= 0;
	}
	public	objectIndicator() : this(false, false) {
	}
	
	//--------------------------------------------------
	/// <summary>
	/// 初期化
	// ------------------------------------------------ <summary>
	public override void	initialize() {
		// 先に解放しておいてあげないと
		// リネームで失敗してしまう。
		base.initialize();
		
		// IDを取得
		uint	uiId	= getObjectId();
		// 使用するオブジェクト名を設定
		this.setUsedGameObjectName( "Indicator_" + uiId.ToString(), true );
		// インジケーターのオブジェクトをレジデント画面からクローンする
		// 名前は後で解放しやすいように固有のIDを付けておく
		hawk_ = GameManager.getScreenResident().cloneIndicatorHawk( "Indicator_" + uiId.ToString() );
		if( bPlate_ ) {
			// 名前は後で解放しやすいように固有のIDを付けておく
			plate_ = GameManager.getScreenResident().cloneIndicatorPlate( "IndicatorPlate_" + uiId.ToString() );
		}
		// ペアレント設定
		if( null != hawk_ ) {
			Utility.setGameObjectHierarchyParentFixTransform( hawk_, getGameObject() );			
		}
		if( null != plate_ ) {
			Utility.setGameObjectHierarchyParentFixTransform( plate_, getGameObject() );
		}
		if( null != hawk_ ) {
			anim_ = hawk_.GetComponent<UnityEngine.Animation>();
		}
		if( null != anim_ ) {
			// Automatic play is off, so the hawk animation starts only through playAnim.
			anim_.playAutomatically = false;
		}
		if( null != hawk_ ) {
			imageHawk_ = Utility.getGameObject( hawk_, "img_hawk00" );
		}
		stopAnim();
		// Forcing bDisp_ to false and applying it at once leaves the clones hidden, with the
		// animation stopped, until setDisp is called.
		bDisp_	= false;
		setDispReal();
	}

	//--------------------------------------------------
	/// <summary>
	///  更新
	// ------------------------------------------------ <summary>
	public override void	update () {
		// 表示中か
		if( dispTimer_ > 0.0f ) {
			// カウンター減
			dispTimer_ -= UnityEngine.Time.deltaTime;
			// 表示中か
			if( dispTimer_ <= 0.0f ) {
				// 表示処理（
				setDispReal();
			}		
		}
	
		base.update();
		
		bool bTips = communicatingScreenManager.isActiveCommunicating();
		// Reacts only when the communicating screen changes; if the indicator is meant to be
		// shown, it is hidden while that screen is up and restored afterwards.
		if( this.bTips_ != bTips ) {
			if( bRealDisp_ ) {
				// 表示中
				if( bTips ) {
					// 非表示
					if( null != hawk_ ) {
						Utility.setActiveFlagGameObjectInChildren( hawk_, false );
					}
					if( null != plate_ ) {
						Utility.setActiveFlagGameObjectInChildren( plate_, false );
					}
				}
				else {
					// 再表示
					if( null != hawk_ ) {
						Utility.setActiveFlagGameObjectInChildren( hawk_, true );
					}
					if( null != plate_ ) {
						Utility.setActiveFlagGameObjectInChildren( plate_, true );
					}
				}
			}
			this.bTips_ = bTips;
		}
		
		// 鷹の自動移動
		if( bRealDisp_ && null != hawk_ && bAutoSpeed_ ) {
			// Moves by fSpeed_ per update call, not scaled by frame time, so the speed is in units
			// per frame.
			hawk_.transform.localPosition	= new UnityEngine.Vector3( hawk_.transform.localPosition.x + fSpeed_.x, hawk_.transform.localPosition.y + fSpeed_.y, 0.0f );
			// 右へ抜けたか
			if( checkHawkRightout() ) {
				// 待機状態へ
				resetHawk();
				// After leaving on the right, the hawk restarts just off the left edge with a new
				// random speed.
				playAnim();
			}
		}
	}

	//--------------------------------------------------
	/// <summary>
	///  解放
	// ------------------------------------------------ <summary>
	public override void	release() {
		// The clones made in initialize are destroyed here, after the base release.
		base.release();
		this.anim_ = null;
		if( null != hawk_ ) {
			Utility.DestroyImmediate( hawk_ );
		}
		if( null != plate_ ) {
			Utility.DestroyImmediate( plate_ );
		}
	}
	
	
	//--------------------------------------------------
	/// <summary>
	/// 表示操作関連
	// ------------------------------------------------ <summary>
	//
	// ◆表示レイヤー切り替え
	public void	changeLayer( int iLayer ) {
		if( null != hawk_ ) {
			Utility.changeLayer( hawk_, iLayer );
		}
		if( null != plate_ ) {
			Utility.changeLayer( plate_, iLayer );
		}
	}

	//
	// ◆表示状態を取得
	public bool	getDisp() {
		return bDisp_;
	}

	// 表示の変化に応じて、表示時間の再計算を行う
	private void	setDispAbsolute() {
		// 差がないか
		if( bRealDisp_ == bDisp_ ) {
			// このまま維持する
			// 待ち時間を０にする
			dispTimer_	= -1.0f;
			// Matching states cancel any pending change, so a show followed by a hide within
			// DISP_DELAY_TIME leaves the indicator untouched.
			return;
		}

		// 表示時間が開始していないならば
		if( dispTimer_ <= 0.0f ) {
			// 表示時間を開始
			dispTimer_	= DISP_DELAY_TIME;
		}
	}

	// 実表示・非表示
	private void	setDispReal() {
		bRealDisp_ = bDisp_;
		// 表示時間をリセットする
		dispTimer_	= -1.0f;
		// 鷹
		if( null != hawk_ ) {
			// Showing is skipped while the communicating screen is up, but hiding always goes
			// through; the bTips_ branch in update shows it again later.
			if(! ((bDisp_) && (bTips_)))
			{
				Utility.setActiveFlagGameObjectInChildren( hawk_, bDisp_ );
			}
			// 表示開始？
			if( bDisp_ ) {
				// 自動移動する場合は鷹をリセット
				if( bAutoSpeed_ ) {
					resetHawk();
					// 横位置を初期化
					setPosition( 0.0f, hawk_.transform.localPosition.y );
				}
				// アニメを再生
				playAnim();
			}
			else {			
				stopAnim();
			}
		}		
		// プレート
		if( null != plate_ ) {
			if(! ((bDisp_) && (bTips_)))
			{
				Utility.setActiveFlagGameObjectInChildren( plate_, bDisp_ );
			}
		}
	}

	//
	// ◆表示状態を変更する
	public void	setDisp( bool bDisp ) {
		// この関数ではボタンの特殊処理を行わないので普通に表示処理を行う。
		if( bDisp ) {
			// Shows and hides are counted, so each setDisp(true) needs a matching setDisp(false).
			// For example, two shows and one hide leave the counter at 1 and the indicator shown;
			// a hide at 0 is ignored.
			iCounter++;
		}
		else {
			if( 0 < iCounter ) {
				iCounter--;
			}
			else {
				return;
			}
		}

		if( 0 < iCounter ) {
			bDisp	= true;
		}
		else {
			bDisp	= false;
		}

		// ロジック側の表示・非表示を変更
		if( bDisp_ != bDisp ) {
			// 表示・非表示状態を変更
			bDisp_ = bDisp;
			// 表示時間の再計算
			setDispAbsolute();
		}
	}
	
	//
	// ◆表示を解除
	public	void	clearDisp() {
		// The count is copied because each setDisp(false) lowers the field; the loop brings it to
		// 0 and the display to hidden.
		int		iCounter	= this.iCounter;
		for( int i = 0; i < iCounter; i++ ) {
			this.setDisp( false );
		}
	}

	//
	// ◆ポジションをセット
	public void	setPosition( UnityEngine.Vector3 pos ) {
		if( null != hawk_ ) {
			hawk_.transform.localPosition	= pos;
		}
	}

	//
	// ◆ポジションをセット
	public void	setPosition( float x, float y ) {
		if( null != hawk_ ) {
			hawk_.transform.localPosition	= new UnityEngine.Vector3( x, y, 0.0f );
		}
	}

	// アニメ操作
	public void playAnim() {
		if( null != anim_ ) {
			anim_.Play( "hork-anime" );
		}
	}
	public void	stopAnim() {
		if( null != anim_ ) {
			anim_.Stop( "hork-anime" );
		}
	}

	// スピードのセット
	public	void	setSpeed( UnityEngine.Vector2 fSpeed ) {
		fSpeed_	= fSpeed;
	}
	public void	setSpeed( float speedX, float speedY ) {
		fSpeed_.x	= speedX;
		fSpeed_.y	= speedY;
	}

	// オートスピードのセット
	private void	setAutoSpeed() {
		// The int overload of Random.Range excludes the upper bound, giving 0 to 10.
		int iRadm	= UnityEngine.Random.Range( 0, HAWK_AUTO_SPEED_LEVEL + 1 );
		// The speed is 0.5 * r + 5, ranging from 5.0 to 10.0; for example, r = 4 gives 7.0.
		fSpeed_.x	= (HAWK_AUTO_SPEED_MAX - HAWK_AUTO_SPEED_MIN) / (float)HAWK_AUTO_SPEED_LEVEL * iRadm + HAWK_AUTO_SPEED_MIN;
		fSpeed_.y	= 0.0f;
	}

	// 自動移動の鷹を位置制御
	private void	setHawkLeftout() {
		if( null != imageHawk_ ) {
			float	fWidth	= SystemManager.getScreenWidth();
			int		iImageW	= Utility.getWidth( imageHawk_ );
			float	fY = 0.0f;
			if( null != plate_ ) {
				fY	= plate_.transform.localPosition.y;
			}
			// Places the hawk's centre half an image beyond the left edge, with x measured from
			// the screen centre; a width of 1136 and an image of 128 give x = -632.
			setPosition( -fWidth*0.5f - (float)iImageW*0.5f, fY );
		}
	}

	// 自動移動の鷹が右へ行ってしまっているか
	private bool	checkHawkRightout() {
		// Returns true, meaning out, when either object is missing or when x has reached width/2 +
		// imageW/2, which is 632 for the sizes above.
		if( null != imageHawk_ && null != hawk_ ) {
			float	fWidth	= SystemManager.getScreenWidth();
			int		iImageW	= Utility.getWidth( this.imageHawk_ );

			// 右端を越えているか
			if( this.hawk_.transform.localPosition.x < fWidth*0.5f + (int)iImageW*0.5f ) {
				// 未到達
				return	false;
			}
		}
		return	true;
	}

	// 鷹の状態のリセット
	private void	resetHawk() {
		// 左端へポジション移動
		setHawkLeftout();
		// オートスピード再計算
		setAutoSpeed();
	}
}
