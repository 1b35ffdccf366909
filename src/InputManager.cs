/*
 * Polls the keyboard axes, the fire buttons, the first touch and, in the editor, the left mouse
 * button, and folds them into a bitmask of direction, decision and debug codes. update must run
 * once per frame before any query: it calls updateKey to rebuild the held mask, then compares that
 * mask with the previous frame's to get the pressed, held and released masks. Touch and mouse
 * positions are kept in pixels, with y measured from the top of the screen. The Rate getters
 * rescale those positions to the screen size reported by SystemManager.
 */
using UnityEngine;

/// <summary>
/// 入力管理クラスです.
/// </summary>
public class InputManager
{
	//=================================================================================
	// 動作ロジック.
	//=================================================================================
	//========================================
	/// <summary>
	/// 入力コードの種類です.
	/// </summary>
	/// <remarks>
	/// ビットシフト定義.
	/// </remarks>
	public enum eInputCode
	{
		/// <summary>
		/// Each value is a shift count for its bit, so LEFT is 2 and DECISION is 32. NONE is bit 0,
		/// value 1.
		/// </summary>
		NONE = 0,
		LEFT,
		RIGHT,
		UP,
		DOWN,
		DECISION,
		DEBUG,

		//---
		_MAX = 65535
	};

	//========================================
	/// <summary>
	/// 入力ビットコード種類です.
	/// </summary>
	private static readonly uint DefInputNone = (1 << (int)eInputCode.NONE);
	private static readonly uint DefInputLeft = (1 << (int)eInputCode.LEFT);
	private static readonly uint DefInputRight = (1 << (int)eInputCode.RIGHT);
	private static readonly uint DefInputUp = (1 << (int)eInputCode.UP);
	private static readonly uint DefInputDown = (1 << (int)eInputCode.DOWN);
	private static readonly uint DefInputDecision = (1 << (int)eInputCode.DECISION);
	private static readonly uint DefInputDebug = (1 << (int)eInputCode.DEBUG);

	/// <summary>
	/// 入力コードのビットフィールド値 押したままの判定に使用.
	/// </summary>
	private uint iPress_ = 0;

	/// <summary>
	/// 入力コードのビットフィールド値　押した瞬間の判定に使用.
	/// </summary>
	private uint iTrigger_ = 0;

	/// <summary>
	/// 入力コードのビットフィールド値 リピート入力 .
	/// </summary>
	private uint iRepeat_ = 0;

	/// <summary>
	/// 入力コードのビットフィールド値 離した瞬間の判定に使用.
	/// </summary>
	private uint iRelease_ = 0;


	/// <summary>
	/// 入力コードのビットフィールド値 過去の入力状態.
	/// </summary>
	private uint iOld_ = 0;

	/// <summary>
	/// 軸の値を更新
	/// </summary>
	private float iAxisHorizontal_ = 0.0f;
	/// <summary>
	/// Both hold the raw axis values read at the start of updateKey, for getAxisHorizontal and
	/// getAxisVertical.
	/// </summary>
	private float iAxisVertical_ = 0.0f;

	/// <summary>
	/// タッチ系の情報. 
	/// </summary>
	private Vector2 vTouchStartPos_ = Vector2.zero;
	/// <summary>
	/// Until updateKey overwrites it, this still holds last frame's position, which the per-frame
	/// delta is measured from.
	/// </summary>
	private Vector2 vTouchNowPos_ = Vector2.zero;
	private Vector2 vTouchDeltaPos_ = Vector2.zero;
	/// <summary>
	/// Vector from the start position to the current position, e.g. start (100,200) and now
	/// (160,150) give (60,-50).
	/// </summary>
	private Vector2 vTouchVector_ = Vector2.zero;
 
	/// <summary>
	/// 機能有効？.
	/// </summary>
	private bool bEnable_ = true;

	/// <summary>
	/// タッチ系情報のハンドリングが有効か.
	/// </summary>
	private bool bTouchEnable_ = true;
	/// <summary>
	/// タッチ動作の開始起動が走った.
	/// </summary>
	private bool bTouchStartEnable_ = false;
	/// <summary>
	/// 今回の動作がタッチ動作か.
	/// </summary>
	private bool bTouchDeltaEnable_ = false;

	/// <summary>
	/// Last frame's bTouchDeltaEnable_, kept so isTouchRelease can detect the frame where touch
	/// activity stops.
	/// </summary>
	private bool bTouchDeltaEnableOld_ = false;


	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public InputManager()
	{
		this.bEnable_ = true;
		this.iPress_ = 0;
		this.iTrigger_ = 0;
		this.iRepeat_ = 0;
		this.iRelease_ = 0;
		this.iOld_ = 0;
		this.iAxisHorizontal_ = 0.0f;
		this.iAxisVertical_ = 0.0f;
		this.vTouchStartPos_ = Vector2.zero;
		this.vTouchNowPos_ = Vector2.zero;
		this.vTouchDeltaPos_ = Vector2.zero;
		vTouchVector_ = Vector2.zero;
		this.bTouchEnable_=true;
	}

	/// <summary>
	/// タッチ情報取得を実行.
	/// </summary>
	/// <remarks>
	/// タッチ情報はデバイスを明示的に判別せずに結果だけを取得する
	/// </remarks>
	public Vector2 getTouchDeltaPosition() {
		return vTouchDeltaPos_;
	}

	/// <summary>
	/// Writes only iPress_ and the touch fields; update derives the edge masks afterwards.
	/// </summary>
	private void updateKey()
	{
		//===============================
		// key コードをチェック
		uint newKeyCode = 0;

		// 軸を取得しておきます.
		iAxisHorizontal_ = Input.GetAxis("Horizontal");
		iAxisVertical_ = Input.GetAxis("Vertical");
	
		// The mask starts with bit 0 set, so while enabled iPress_ is never 0 and isPress(NONE) is
		// true.
		newKeyCode = DefInputNone;

		//-----------------------------------
		// 方向.
		//-----------------------------------
		if (0.0f < System.Math.Abs(iAxisHorizontal_)) {
			// 横
			if (0.0f <= iAxisHorizontal_) {
				// A positive horizontal axis sets RIGHT here. The touch and mouse branches follow
				// the same sign mapping, so all three sources agree.
				newKeyCode |= DefInputRight;
			}
			else {
				newKeyCode |= DefInputLeft;
			}
		}

		// Any nonzero value sets a direction here; no threshold is applied beyond Unity's own axis
		// settings.
		if (0.0f < System.Math.Abs(iAxisVertical_)) {
			// 縦
			if (0.0f <= iAxisVertical_) {
				// A positive vertical axis sets DOWN and a negative one sets UP, e.g. 0.5 sets bit
				// value 16.
				newKeyCode |= DefInputDown;
			}
			else {
				newKeyCode |= DefInputUp;
			}
		}

		// Any nonzero Fire1 value sets DECISION.
		if (0.0f < System.Math.Abs(Input.GetAxis("Fire1"))) {
			newKeyCode |= DefInputDecision;
		}


		//-----------------------------------
		//! デバッグ用.
		//-----------------------------------
		if (Debug.isDebugBuild) {
			// Debug input is read only in development builds, from Fire2 or the D key.
			if (0.0f < System.Math.Abs(Input.GetAxis("Fire2"))) {
				newKeyCode |= DefInputDebug;
			}
			else if (Input.GetKeyDown(KeyCode.D) ) {
				// GetKeyDown is true only on the frame the key goes down, so D yields a one-frame
				// press.
				newKeyCode |= DefInputDebug;
			}
		}

		//-----------------------------------
		// バックボタン.
		//-----------------------------------
		if (Application.platform == RuntimePlatform.Android) {
			// The Android back key bypasses the bitmask: on key up it sends a Click message with
			// ids 1 and 1 directly. It is skipped while a tutorial screen reports IsTutorial true.
			if (Input.GetKeyUp (KeyCode.Escape)) {

				// チュートリアルなどで操作不可の場合のケア
				screenTutorial s = GameManager.getScreenTutorial();
				if( s == null || s.IsTutorial() == false ) {
					SystemManager.reciveInputMessage (eInputType.Click, 1, 1, 0);
				}
			}
		}


		//-----------------------------------
		// for touch
		//-----------------------------------
		// フラグ退避
		bTouchDeltaEnableOld_ = bTouchDeltaEnable_;

		// リセット
		bTouchStartEnable_ = false;
		// Both flags are cleared every frame, so they only describe the current frame. They must
		// be copied to the old flag first, or isTouchRelease could not see the falling edge.
		bTouchDeltaEnable_ = false;

		// タッチ系の処理.
		if (0 < Input.touchCount)
		{
			// Only the first touch is tracked; any others are ignored.
			Touch t = Input.GetTouch(0);
			Vector2 vec = t.position;
			// Flips y so the origin is the top left, e.g. screen height 1080 and touch y 1000 give
			// 80.
			vec.y = Screen.height - vec.y;
			// On the first frame of a touch, the start position is set and the delta is zero, so
			// that frame adds no direction bits.
			if (t.phase == TouchPhase.Began) {
				// 起動
				bTouchStartEnable_ = true;
				vTouchStartPos_ = vec;

				// 差分を計算.
				vTouchDeltaPos_ = Vector2.zero;
			}
			else {
				// 前回値からの差
				vTouchDeltaPos_ = vec - vTouchNowPos_;
			}
			// 有効.
			bTouchDeltaEnable_ = true;


			// 現在の値を更新.
			vTouchNowPos_ = vec;
			vTouchVector_ = vTouchNowPos_ - vTouchStartPos_;

			// Direction bits come from the per-frame delta, not the total vector, so a finger held
			// still adds none. The flag stays true while touchCount is above zero, so
			// isTouchRelease fires on the first frame with no touches.
			if (0.0f < System.Math.Abs(vTouchDeltaPos_.x)) {
				// 横
				if (0.0f <= vTouchDeltaPos_.x) {
					newKeyCode |= DefInputRight;
				}
				else {
					newKeyCode |= DefInputLeft;
				}
			}

			// After the y flip, moving down the screen gives a positive delta, which sets DOWN.
			if (0.0f < System.Math.Abs(vTouchDeltaPos_.y)) {
				// 縦
				if (0.0f <= vTouchDeltaPos_.y) {
					newKeyCode |= DefInputDown;
				}
				else {
					newKeyCode |= DefInputUp;
				}
			}
		}
		// エディタから.
		else
		if (Application.isEditor) {

			// Reached only when there are no touches; the mouse emulates a touch using the same y
			// flip.
			Vector2 vTmp = Input.mousePosition;
			vTmp.y = Screen.height - vTmp.y;
			// The press frame mirrors a touch's first frame. On the release frame neither flag is
			// set and the positions keep their last values, so isTouchRelease fires then.
			if (Input.GetMouseButtonDown(0)) {
				bTouchStartEnable_ = true;
				bTouchDeltaEnable_ = true;

				vTouchStartPos_ = vTmp;
				vTouchNowPos_ = vTmp;
				vTouchDeltaPos_ = Vector2.zero;
				vTouchVector_ = Vector2.zero;
			} else
			if(Input.GetMouseButtonUp(0)){
			}
			else if (Input.GetMouseButton(0)) {
				// 差分を計算.
				vTouchDeltaPos_ = vTmp - vTouchNowPos_;
				// Directions are taken from the delta before the current position is updated
				// below.
				if (0.0f < System.Math.Abs(vTouchDeltaPos_.x)) {
					// 横
					if (0.0f <= vTouchDeltaPos_.x) {
						newKeyCode |= DefInputRight;
					}
					else {
						newKeyCode |= DefInputLeft;
					}
				}

				if (0.0f < System.Math.Abs(vTouchDeltaPos_.y)) {
					// 縦
					if (0.0f <= vTouchDeltaPos_.y) {
						newKeyCode |= DefInputDown;
					}
					else {
						newKeyCode |= DefInputUp;
					}
				}

				// 有効.
				bTouchDeltaEnable_ = true;
				// Recomputes the same delta as above, then moves the current position forward.
				vTouchDeltaPos_ = vTmp - vTouchNowPos_;
				// 現在の値を更新.
				vTouchNowPos_ = vTmp;
				vTouchVector_ = vTouchNowPos_ - vTouchStartPos_;
			}
		}
		// その他
		else {
			// With neither touches nor the editor mouse, delta and vector are zeroed, but the
			// start and current positions keep their values.
			vTouchDeltaPos_ = Vector2.zero;
			vTouchVector_ = Vector2.zero;
		}


		// 最終的な現在押されているキーの情報.
		iPress_ = newKeyCode;
	}


	/// <summary>
	/// フレームごとに入力を処理.
	/// </summary>
	public void update()
	{
	// When disabled, nothing is polled, not even the Android back key. The masks, axes and
	// positions are cleared, but the touch flags and vTouchVector_ keep their last values.
	if (!bEnable_) {
		this.iPress_ = 0;
		this.iTrigger_ = 0;
		this.iRepeat_ = 0;
		this.iRelease_ = 0;
		this.iOld_ = 0;
		this.iAxisHorizontal_ = 0.0f;
		this.iAxisVertical_ = 0.0f;
		this.vTouchStartPos_ = Vector2.zero;
		this.vTouchNowPos_ = Vector2.zero;
		this.vTouchDeltaPos_ = Vector2.zero;
		return;
	}

	//-------------------------------
	// 入力.

	updateKey();

	// タッチ入力
	if (bTouchEnable_) {
		//-------------------------------
		// 状態を演算
		//押し始めの瞬間だけONになる

		// 0 → 1
		this.iTrigger_ = (this.iPress_ & ~(this.iOld_));


		// 1 → 1 
		this.iRepeat_ = (this.iPress_ & this.iOld_);

		// 1 → 0
		this.iRelease_ = ((~this.iPress_) & this.iOld_);


		//前回入力を更新
		this.iOld_ = this.iPress_;
	} else {

		// With touch handling off, every key mask is zeroed even though updateKey ran, so keyboard
		// input is dropped too. With it on, the masks compare iPress_ with iOld_, e.g. old 011 and
		// press 101 give trigger 100, repeat 001 and release 010.
		this.iPress_ = 0;
		this.iTrigger_ = 0;
		this.iRepeat_ = 0;
		this.iRelease_ = 0;
		// Clearing iOld_ makes keys still held when handling resumes register as new triggers.
		this.iOld_ = 0;
	}
	}

	//========================================
	/// <summary>
	/// 入力処理を有効にします.
	/// </summary>
	public void setEnable(bool bFlag) {
		// Takes effect on the next update call; until then the current masks remain readable.
		bEnable_ = bFlag;
	}


	/// <summary>
	/// タッチ系情報のハンドリング処理を有効	.
	/// </summary>
	public void setTouchEnable()
	{
		bTouchEnable_ = true;
	}
	/// <summary>
	/// タッチ系情報のハンドリング処理を無効.
	/// </summary>
	public void setTouchDisable()
	{
		// Affects all key masks on each update, not only touch input; touch positions and flags
		// keep updating.
		bTouchEnable_ = false;
	}
	/// <summary>
	/// タッチ系情報のハンドリング有効/無効判定.
	/// </summary>
	/// <returns>有効ならtrue</returns>
	public bool isTouchEnable() {
		return bTouchEnable_;
	}
	

	/// <summary>
	/// キーを押しているかを取得します.
	/// </summary>
	/// <remarks>
	/// 全ビットフィールドを指定の場合はそのまま使用する.
	/// 個別に判定する場合はis~(code)を使用すること.
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public uint isPress() {
		// Raw mask including the always-set bit 0; test single codes with the overloads taking an
		// eInputCode.
		return this.iPress_;
	}

	/// <summary>
	/// キーを押した瞬間を取得します.
	/// </summary>
	/// <remarks>
	/// 全ビットフィールドを指定の場合はそのまま使用する.
	/// 個別に判定する場合はis~(code)を使用すること.
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public uint isTrigger() {
		return this.iTrigger_;
	}

	/// <summary>
	/// キーを押し続けているかを取得します.
	/// </summary>
	/// <remarks>
	/// 全ビットフィールドを指定の場合はそのまま使用する.
	/// 個別に判定する場合はis~(code)を使用すること.
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public uint isRepeat() {
		return this.iRepeat_;
	}
	/// <summary>
	/// キーを離した瞬間を取得します.
	/// </summary>
	/// <remarks>
	/// 全ビットフィールドを指定の場合はそのまま使用する.
	/// 個別に判定する場合はis~(code)を使用すること.
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public uint isRelease() {
		return this.iRelease_;
	}


	/// <summary>
	/// キーを押しているかを取得します.
	/// </summary>
	/// <remarks>
	/// 個別判定用の処理.
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public bool isPress(InputManager.eInputCode code)
	{
		// Shifts 1 by the code value and tests that bit, e.g. DECISION tests 32.
		return ((this.isPress() & (1 << (int)code)) != 0) ? true : false;
	}

	/// <summary>
	/// キーを押した瞬間を取得します.
	/// </summary>
	/// <remarks>
	/// 個別判定用の処理
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public bool isTrigger(InputManager.eInputCode code)
	{
		return ((this.isTrigger() & (1 << (int)code)) != 0) ? true : false;
	}

	/// <summary>
	/// キーを連続で押している間.
	/// </summary>
	/// <remarks>
	/// 個別判定用の処理.
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public bool isRepeat(InputManager.eInputCode code)
	{
		return ((this.isRepeat() & (1 << (int)code)) != 0) ? true : false;
	}

	/// <summary>
	/// キーを離した瞬間を取得します.
	/// </summary>
	/// <remarks>
	/// 個別判定用の処理
	/// </remarks>
	/// <returns>キーの状態.</returns>
	public bool isRelease(InputManager.eInputCode code)
	{
		return ((this.isRelease() & (1 << (int)code)) != 0) ? true : false;
	}

	/// <summary>
	/// 横方向の値を取得.
	/// </summary>
	/// <returns>現在のキーの押込み具合.</returns>
	public float getAxisHorizontal()
	{
		return iAxisHorizontal_;
	}

	/// <summary>
	/// 縦方向の値を取得.
	/// </summary>
	/// <returns>現在のキーの押込み具合.</returns>
	public float getAxisVertical()
	{
		return iAxisVertical_;
	}

	//==========================================================
	// タッチ系の制御用処理.
	//

	/// <summary>
	/// タッチ指が触れた瞬間かを判定.
	/// </summary>
	/// <returns>動きを検知したらtrue</returns>
	public bool isTouchStart()
	{
		return bTouchStartEnable_;
	}
	/// <summary>
	/// タッチ動作が有効かを判定.
	/// </summary>
	/// <returns>動きを検知したらtrue</returns>
	public bool isTouchDelta()
	{
		return bTouchDeltaEnable_;
	}
	/// <summary>
	/// タッチ要素が離された(リリースされた)瞬間かを判定.
	/// </summary>
	/// <returns>離されたらtrue</returns>
	public bool isTouchRelease() {
		// True for exactly one frame: the first one after a frame with touch or held-mouse
		// activity.
		return (bTouchDeltaEnable_ == false && bTouchDeltaEnableOld_ == true);
	}


	/// <summary>
	/// タッチ動作開始時の座標を取得.
	/// </summary>
	/// <returns>タッチ時の座標.</returns>
	public Vector2 getTouchStartPosition()
	{
		return vTouchStartPos_;
	}

	/// <summary>
	/// タッチ現在検知座標を取得.
	/// </summary>
	/// <returns>タッチ時の座標.</returns>
	public Vector2 getTouchPosition()
	{
		return vTouchNowPos_;
	}

	/// <summary>
	/// タッチベクトルを取得.
	/// </summary>
	/// <returns>タッチ時のベクトル.</returns>
	public Vector2 getTouchVector()
	{
		return vTouchVector_;
	}

	/// <summary>
	/// タッチ動作開始時の座標を取得(割合).
	/// </summary>
	/// <returns>タッチ時の座標.</returns>
	public Vector2 getTouchStartPositionRate()
	{
		// Divides by the real screen size to get a 0 to 1 fraction, then scales to SystemManager's
		// size, e.g. x 960 of 1920 with width 1280 gives 640.
		Vector2 v = new Vector2(vTouchStartPos_.x / Screen.width, vTouchStartPos_.y / Screen.height);
		v.x *= SystemManager.getScreenWidth();
		v.y *= SystemManager.getScreenHeight();
		return v;
	}

	/// <summary>
	/// タッチ現在検知座標を取得(割合).
	/// </summary>
	/// <returns>タッチ時の座標.</returns>
	public Vector2 getTouchPositionRate()
	{
		Vector2 v = new Vector2(vTouchNowPos_.x / Screen.width, vTouchNowPos_.y / Screen.height);
		v.x *= SystemManager.getScreenWidth();
		v.y *= SystemManager.getScreenHeight();
		return v;
	}

	/// <summary>
	/// タッチ動作の差分座標を取得(割合).
	/// </summary>
	/// <returns>タッチ時の座標.</returns>
	public Vector2 getTouchDeltaPositionRate()
	{
		Vector2 v = new Vector2(vTouchDeltaPos_.x / Screen.width, vTouchDeltaPos_.y / Screen.height);
		v.x *= SystemManager.getScreenWidth();
		v.y *= SystemManager.getScreenHeight();
		return v;
	}

	/// <summary>
	/// タッチベクトルを取得(割合).
	/// </summary>
	/// <returns>タッチ時のベクトル.</returns>
	public Vector2 getTouchVectorRate()
	{
		Vector2 v = new Vector2(vTouchVector_.x / Screen.width, vTouchVector_.y / Screen.height);
		v.x *= SystemManager.getScreenWidth();
		v.y *= SystemManager.getScreenHeight();
		return v;
	}

	/// <summary>
	/// タッチ開始位置から現在位置までの距離を取得(割合).
	/// </summary>
	/// <returns>タッチ距離.</returns>
	public float getTouchVectorDistanceRate()
	{
		// The distance is measured in the rescaled space; if the x and y scale factors differ, it
		// is not a uniform multiple of the pixel distance.
		Vector2 vStartPos = getTouchStartPositionRate();
		Vector2 vNowPos  = getTouchPositionRate();
		float iDiff = Vector2.Distance(vStartPos, vNowPos);

		return iDiff;
	}


	//========================================
	/// <summary>
	/// クラスの初期化を行います.
	/// </summary>
	public void initialize()
	{
		// Resets the same fields as the constructor except bTouchEnable_ and vTouchVector_; the
		// touch flags are also left as they are.
		this.bEnable_ = true;
		this.iPress_ = 0;
		this.iTrigger_ = 0;
		this.iRepeat_ = 0;
		this.iRelease_ = 0;
		this.iOld_ = 0;
		this.iAxisHorizontal_ = 0.0f;
		this.iAxisVertical_ = 0.0f;
		this.vTouchStartPos_ = Vector2.zero;
		this.vTouchNowPos_ = Vector2.zero;
		this.vTouchDeltaPos_ = Vector2.zero;
	}
};
