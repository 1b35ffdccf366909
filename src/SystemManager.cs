/*
 * Holds the program's shared runtime state in one static class. initialize creates the helper
 * GameObjects, sub-managers and screen lists, and release tears them down. Each frame, update
 * records its thread as the main thread, runs callbacks queued from other threads, ticks the
 * sub-managers, hands queued input to screens and steps every screen's state machine. New screens
 * go from addScreen into a pending list and join the active list only at the end of an update, so
 * most lookups search both lists. The screen-size helpers compare the device resolution with a
 * fixed 640x960 design size.
 */
using UnityEngine;
using System.Collections.Generic;
using Mobage;
using System;

/// <summary>
/// システムマネージャクラス
/// </summary>
public static class SystemManager
{
	/// <summary>
	/// 画画の横のデフォルト値を返す
	/// </summary>
	static readonly float DefScreenSizeW = 640f;
	/// <summary>
	/// 画画の縦のデフォルト値を返す
	/// </summary>
	static readonly float DefScreenSizeH = 960f;

	/// <summary>
	/// Design width limit, returned only by getScreenWidthMax; none of the scaling code here reads
	/// it.
	/// </summary>
	static readonly float MaxScreenSizeW = 720f;

	/// <summary>
	/// Signature for the handlers that onApplicationQuit runs; they are combined into one multicast
	/// delegate.
	/// </summary>
	public delegate void OnApplicationQuitDelegate();

	/// <summary>
	/// アプリ終了時のコールバック.
	/// </summary>
	static OnApplicationQuitDelegate onApplicationQuitDelegate_ = null;

	public static bool IsUnityPro()
	{
		return Application.HasProLicense();
	}

	/// <summary>
	/// 各リストおよび各マネージャーの初期化を行います.
	/// </summary>
	public static void initialize()
	{
		// Running release first lets initialize run again: helper GameObjects from an earlier run
		// are destroyed before new ones are made, so only one of each exists.
		release();

		GameObject cObject = null;

		//リソース監視スレッドを立ち上げます.
		cObject = new GameObject("__ResourceThread");
		// Both helpers are components on new GameObjects, and release finds them through these
		// fields to destroy their whole objects.
		cResourceThreadFunc_ = cObject.AddComponent<ResourceThread>();

		//ボタン処理メッセージ監視スレッドを立ち上げます.
		cObject = new GameObject("__ButtonMessageCallback");
		cButtonThreadFunc_ = cObject.AddComponent<ButtonMessageThread>();

		//各リストを作ります.
		listScreenListParam_ = new List<ScreenListParam>();
		// Pending list: addScreen writes here, and updateScreen moves its entries to the active
		// list at the end of each call.
		listReqScreenListParam_ = new List<ScreenListParam>();
		// Input queue filled by reciveInputMessage and drained by pollingInput; while it is null,
		// incoming messages are dropped.
		listReceiveInputParam_ = new List<InputReceiveParam>();

		//入力装置管理クラスを作ります.
		pInputManager_ = new InputManager();

		//サウンドマネージャを作ります.
		pSoundManager_ = new SoundManager();

		//エフェクトマネージャーを作成する
		pEffectManager_ = new EffectManager();

		//メッセージマネージャを作ります.
		pMessageManager_ = new MessageManager();

		//ローカルにデータを保存するクラスを作成.
		pSystemSaveLoad_ = new SystemSaveLoad();

		//Sofdec2管理クラスを作ります.
		pSofdec2Manager_ = new Sofdec2Manager();
		// The save/load object already exists at this point, which the next step needs because it
		// reaches it through getSystemSaveLoad.
		pSofdec2Manager_.Init();

		//セーブ・ロードを初期化
		getSystemSaveLoad().SystemSaveDataInit();
	}

	/// <summary>
	/// 各リストおよび各マネージャーの解放を行います.
	/// </summary>
	public static void release()
	{
		//カレントを無効化します.
		pCurrentScreen_ = null;
		//入力装置管理クラスの参照を無効化します.
		pInputManager_ = null;

		//サウンドマネージャーの参照を無効化します.
		pSoundManager_ = null;
		//エフェクトマネージャーの参照を無効化します.
		pEffectManager_ = null;

		//メッセージマネージャの参照を無効化します.
		pMessageManager_ = null;
		pSystemSaveLoad_ = null;

		//受信ニュートラルメッセージリストを解放します.
		if (null != listReceiveInputParam_)
		{
			listReceiveInputParam_.Clear();
		}
		// Once this is null, reciveInputMessage drops messages and pollingInput delivers nothing
		// until initialize runs again.
		listReceiveInputParam_ = null;

		//実行前シーンリストを解放します.
		if (null != listReqScreenListParam_)
		{
			listReqScreenListParam_.Clear();
		}
		// With this null, getScreen, isScreenAlive, requestDelScreen and the wait checks return
		// their empty result; addScreen adds here without a check, so it needs initialize to have
		// run.
		listReqScreenListParam_ = null;

		//シーンリストを解放します.
		if (null != listScreenListParam_)
		{
			listScreenListParam_.Clear();
		}
		// Dropping the list calls no screen's end or release method; only the references go away.
		listScreenListParam_ = null;

		//ボタン処理メッセージ監視スレッドを終了させます.
		if (null != cButtonThreadFunc_)
		{
			// The GameObject created in initialize is passed for destruction, not only the
			// component.
			Utility.DestroyImmediate(cButtonThreadFunc_.gameObject);
		}
		cButtonThreadFunc_ = null;

		//リソース監視スレッドを終了させます.
		if (null != cResourceThreadFunc_)
		{
			Utility.DestroyImmediate(cResourceThreadFunc_.gameObject);
		}
		cResourceThreadFunc_ = null;
	}

	public static void addOnApplicationQuitDelegate(OnApplicationQuitDelegate d) {
		// Combined with +=, so adding the same handler twice makes it run twice, and each
		// subOnApplicationQuitDelegate call removes one copy.
		onApplicationQuitDelegate_ += d;
	}
	public static void subOnApplicationQuitDelegate(OnApplicationQuitDelegate d) {
		onApplicationQuitDelegate_ -= d;
	}

	/// <summary>
	/// Called on Application Quit
	/// </summary>
	public static void onApplicationQuit()
	{
		if (onApplicationQuitDelegate_ != null) {
			onApplicationQuitDelegate_();
		}
	}


	/// <summary>
	/// メインスレッドコールバック型定義
	/// </summary>
	public delegate void MainThreadCallback();

	/// <summary>
	/// メインスレッドで呼び出すコールバック.
	/// </summary>
	static MainThreadCallback mainThreadCallback_ = null;
	/// <summary>
	/// Private lock object guarding mainThreadCallback_, since worker threads add to it while
	/// update drains it on the main thread.
	/// </summary>
	static readonly object mainThreadCallbackLock_ = new object();

	/// <summary>
	/// メインスレッドでコールバックする処理を追加.
	///   ※コールバック関数内ではスレッド関係のAPIは禁止
	/// </summary>
	public static void addMainThreadCallback(MainThreadCallback d) {
		lock (mainThreadCallbackLock_) {
			// Queued callbacks run at the start of the next update, in the order they were added.
			mainThreadCallback_ += d;
		}
	}
	/// <summary>
	/// メインスレッドでコールバック処理
	/// </summary>
	private static void mainThreadCallback() {
		MainThreadCallback callback;
		lock (mainThreadCallbackLock_) {
			// The delegate is taken and reset under the lock but invoked outside it, so no user
			// code runs while the lock is held; a callback queued during this pass waits for the
			// next frame.
			callback = mainThreadCallback_;
			mainThreadCallback_ = null;
		}
		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Written by update every frame; until the first update it holds 0, and isMainThread compares
	/// against that.
	/// </summary>
	private static int     mainThreadId_ = 0;
	public  static void    setMainThreadId(int id) { mainThreadId_ = id; }
	public  static bool    isMainThread() { return (System.Threading.Thread.CurrentThread.ManagedThreadId == mainThreadId_); }

	/// <summary>
	/// メインスレッドで処理を実行.
	///  ※サブスレッドからUnityAPIを呼ぶ場合に使用
	/// </summary>
	public static void  mainThreadCall(MainThreadCallback d)
	{
		// On the main thread the callback runs at once; from any other thread it is queued and
		// runs at the start of the next update, so it has not run yet when this returns.
		if(isMainThread()) {
			d();
		}
		else {
			addMainThreadCallback(d);
		}
	}

	/// <summary>
	/// 管理物クラス
	/// </summary>
	private	class	ScreenListParam
	{
		/// <summary>
		/// 画面.
		/// </summary>
		public	BaseScreen	pScreen_;

		/// <summary>
		/// 画面の名称.
		/// </summary>
		public	string	szName_;

		/// <summary>
		/// 画面のユニークＩＤ.
		/// </summary>
		public	uint	iUniqueId_;

		/// <summary>
		/// 画面のステート番号.
		/// </summary>
		public	eScreenState	iStateNo_;
	}

	/// <summary>
	/// 画面の状態.
	/// </summary>
	public enum eScreenState
	{
		None = 0,	//無し.

		Error,		//エラー.

		/// <summary>
		/// Release comes after EndObjWait in the lifecycle despite its place here, so comparing
		/// these values by order does not follow the lifecycle.
		/// </summary>
		Release,	//解放.

		Init,		//初期化.
		Load,		//ロード.
		LoadWait,	//ロード待ち.
		Start,		//スタート.
		ReadyWait,	//準備待ち.

		Update,	//実行.

		End,		//終了
		EndWait,	//終了待ち
		EndObjWait,	//ボーン削除待ち.

		/// <summary>
		/// Remove00 only waits one frame; Remove01 puts the entry on delList, and it leaves the
		/// active list at the end of that same updateScreen call.
		/// </summary>
		Remove00,	//外部操作用のスクリーンの削除.
		Remove01,
		Final,

		/// <summary>
		/// Count marker; no code here reads it.
		/// </summary>
		_Max,
	};

	/// <summary>
	/// 画面の一意のＩＤ.
	/// </summary>
	static uint	iListScreenUniqueId_ = 0;

	/// <summary>
	/// 画面カレントクラスの参照.
	/// </summary>
	static BaseScreen pCurrentScreen_ = null;

	/// <summary>
	/// 画面リスト.
	/// </summary>
	static List<ScreenListParam> listScreenListParam_ = null;

	/// <summary>
	/// 次フレームに実行されるシーンリスト.
	/// </summary>
	static List<ScreenListParam> listReqScreenListParam_ = null;

	/// <summary>
	/// 入力受信パラメーターリスト.
	/// </summary>
	static List<InputReceiveParam> listReceiveInputParam_ = null;

	/// <summary>
	/// リソース監視スレッドクラスの参照.
	/// </summary>
	static ResourceThread cResourceThreadFunc_ = null;

	/// <summary>
	/// ボタン処理メッセージ監視スレッドクラスの参照.
	/// </summary>
	static ButtonMessageThread	cButtonThreadFunc_ = null;


	/// <summary>
	/// インプットマネージャーのリスト.
	/// </summary>
	static InputManager	pInputManager_ = null;

	/// <summary>
	/// サウンドマネージャーのクラスの参照.
	/// </summary>
	static SoundManager pSoundManager_ = null;

	/// <summary>
	/// エフェクトマネージャーのクラスインスタンス.
	/// </summary>
	static EffectManager pEffectManager_ = null;

	/// <summary>
	/// メッセージマネージャーのクラスの参照.
	/// </summary>
	static MessageManager pMessageManager_ = null;

	/// <summary>
	/// ローカルデータ保存クラスの参照.
	/// </summary>
	static SystemSaveLoad pSystemSaveLoad_ = null;

	/// <summary>
	/// Sofdec2管理クラスの参照.
	/// </summary>
	static Sofdec2Manager pSofdec2Manager_ = null;

	/// <summary>
	/// SoundManagerクラス参照を取得
	/// </summary>
	/// <returns></returns>
	public static SoundManager getSoundManager()
	{
		// These getters return whatever is stored, which is null before initialize.
		return pSoundManager_;
	}

	/// <summary>
	/// EffectManagerクラス参照を取得
	/// </summary>
	public static EffectManager getEffectManager()
	{		
		return pEffectManager_;
	}

	/// <summary>
	/// Message Managerクラス
	/// </summary>
	/// <returns></returns>
	public static MessageManager getMessageManager()
	{
		return pMessageManager_;
	}

	/// <summary>
	/// SystemSaveLoadクラス
	/// </summary>
	/// <returns></returns>
	public static SystemSaveLoad getSystemSaveLoad()
	{
		return pSystemSaveLoad_;
	}

	/// <summary>
	/// Sofdec2Managerクラス
	/// </summary>
	public static Sofdec2Manager getSofdec2Manager()
	{
		return pSofdec2Manager_;
	}

	/// <summary>
	/// Input Managerクラス
	/// </summary>
	public static InputManager getInputManager()
	{
		return pInputManager_;
	}

	/// <summary>
	/// タッチ移動量の取得.
	/// </summary>
	/// <returns>
	/// 移動量.
	/// </returns>
	public static Vector2 getTouchDeltaPosition()
	{
		// Falls back to a zero vector when no InputManager exists, such as before initialize or
		// after release.
		if(pInputManager_!=null) return pInputManager_.getTouchDeltaPosition();
        return Vector2.zero;
	}

	/// <summary>
	/// 入力メッセージを受信リストに登録.
	/// </summary>
	public static void reciveInputMessage(eInputType iInputType, int iId, int iLocalId, int iUserValue)
	{
		// Messages are only queued here; pollingInput hands them to screens during the next
		// update.
		if(null != listReceiveInputParam_)
		{
			InputReceiveParam inputReceiveParam = new InputReceiveParam();
			inputReceiveParam.iInputType_ = iInputType;
			inputReceiveParam.iId_ = iId;
			inputReceiveParam.iLocalId_ = iLocalId;
			inputReceiveParam.iUserValue_ = iUserValue;
			listReceiveInputParam_.Add(inputReceiveParam);
		}
	}

	/// <summary>
	/// Scratch list reused every frame, so that the active list is never changed while updateScreen
	/// loops over it.
	/// </summary>
	static List<ScreenListParam> delList = new List<ScreenListParam>();

	/// <summary>
	/// Last scale set by SetSceneScreenSize; it stays 1.0 if that method never gets past its early
	/// return.
	/// </summary>
	static float m_setScreenScale = 1.0f;


	/// <summary>
	/// インプットマネージャーを監視.
	/// </summary>
	static void pollingInput()
	{
		//受信ニュートラルメッセージのリストが存在し、登録されている場合.
		if(null != listReceiveInputParam_)
		{
			//登録分実行
			for(int i=0; i<listReceiveInputParam_.Count; i++)
			{
				//インプットの離断.
				InputReceiveParam inputReceiveParam = listReceiveInputParam_[i];

				// Invalid entries are skipped but still removed by the Clear below.
				if(inputReceiveParam.isValid() == false)
				{
					continue;
				}

				//登録分実行
				if( null != listScreenListParam_)
				{
					foreach(ScreenListParam sp in listScreenListParam_)
					{
						// Screens get the message in active-list order; the first whose
						// _sendButtonMessage returns true takes it, and later screens never see
						// it.
						if(sp.pScreen_._sendButtonMessage(inputReceiveParam)) break;
					}
				}
			}
			// Every queued message is removed, handled or not, so each is offered only once.
			listReceiveInputParam_.Clear();
		}
		// The InputManager is updated after the queued messages have been delivered.
		if(pInputManager_!=null) pInputManager_.update();
	}


	/// <summary>
	/// enables gets UIのシーンのスクリーンのサイズを取得
	/// </summary>
	/// <returns>
	/// 比率
	/// </returns>
	public static float GetUiSceneScreenScale()
	{
		return m_setScreenScale;
	}		

	public static void SetSceneScreenSize(string[] objName)
	{
		float w = (float)Screen.width;
		float h = (float)Screen.height;
		float sw = getScreenWidth();
		float sh = getScreenHeight();

		//比較
		float tw = w / sw;
		// tw and th say how far the device exceeds the 640x960 design on each axis; for 640x1136,
		// tw = 1.0 and th ≈ 1.183. When tw >= th nothing changes and m_setScreenScale keeps its
		// old value.
		float th = h / sh;

		//すでに横幅が大きい
		if(tw >= th)
			return;

		//タブレット・iポッドの場合
		//重要：UIのスケーリングは全て同じ値に
		float size = tw / th;
		// size = tw / th, ≈ 0.845 in that example, and every named root gets this same factor.
		foreach(string oneScreenName in objName)
		{
			GameObject rootObject = Utility.getGameObject(null, oneScreenName);
			// A name that finds no object is logged and skipped, and the loop goes on with the
			// rest.
			if(rootObject) {
				rootObject.transform.localScale = new Vector3(size,size,size);
				UIWidget w_widget = rootObject.GetComponent<UIWidget>();
				if(w_widget)
				{
					float i_screen = w / h;
					float i_now = (float)w_widget.width / (float)w_widget.height;
					float i_scale = i_now / i_screen;
	
					// The expression reduces to height * i_scale. A 640x960 widget on a 640x1136
					// screen gives i_screen ≈ 0.563, i_now ≈ 0.667 and i_scale ≈ 1.183, so its
					// height becomes about 1136 (the int cast truncates) and its width stays 640.
					int height = (int)(w_widget.height + (w_widget.height * i_scale - w_widget.height));
					w_widget.SetDimensions(w_widget.width, height );
				}

			}
			else
			{
				DebugLog.PrintError("\"" + oneScreenName + "\" Not exist.", DebugLog.Category.ALL);
			}
		}

		// Stored only after all roots are done; GetUiSceneScreenScale returns it.
		m_setScreenScale = size;
	}



	/// <summary>
	/// 0 ～ 1.0fの間でのスケールの値を返す
	/// </summary>
	/// <returns>1.0fの間で値</returns>
	public static float GetScreenHeightRate()
	{
		float w = (float)Screen.width;
		float h = (float)Screen.height;
		float sw = getScreenWidth();
		float sh = getScreenHeight();

		//比較
		float tw = w / sw;
		float th = h / sh;

		//すでに横幅が大きい
		if(tw >= th)
			return 1.0f;

		//タブレット・iポッドの場合
		float screen = w / h;
		float def = DefScreenSizeW / DefScreenSizeH;
		// The result equals (640/960) / (w/h), the inverse of SetSceneScreenSize's size. For
		// 640x1136: screen ≈ 0.563, def ≈ 0.667, scale ≈ 1.183, ux ≈ 1136, so it returns ≈ 1.183,
		// above 1.0 on tall screens and exactly 1.0 after the early return.
		float scale = def / screen;
		float ux = DefScreenSizeH * scale;

		return ux / DefScreenSizeH;
	}

	/// <summary>
	/// 差分を取り比率をもとめる
	/// </summary>
	/// <returns>値</returns>
	public static float GetScreenHeightScaleSize()
	{
		float ratio = GetScreenHeightRate();
		float ux = DefScreenSizeW * ratio;
		// Extra width in design pixels: 640 * 1.183 - 640 ≈ 117 on a 640x1136 screen, and 0 when
		// the rate is 1.0.
		return ux - DefScreenSizeW;
	}


	/// <summary>
	/// 画画の高さを返す.
	/// </summary>
	/// <returns>
	/// 画面の高さ.
	/// </returns>
	public static float getScreenHeight()
	{		
		// Always the fixed design height of 960, not the device's Screen.height.
		return DefScreenSizeH;
	}
	/// <summary>
	/// 画画の横幅を返す.
	/// </summary>
	/// <returns>
	/// 画面の横幅.
	/// </returns>
	public static float getScreenWidth()
	{		
		return DefScreenSizeW;
	}

	public static float getScreenWidthMax()
	{
		return MaxScreenSizeW;
	}

	/// <summary>
	/// 画画の中心座標のベクトルを返す.
	/// </summary>
	/// <returns>
	/// 画画の中心座標.
	/// </returns>
	public static Vector2 getScreenCenter()
	{		
		// Center of the design area, (320, 480), whatever the real resolution.
		return new Vector2(getScreenWidth() * 0.5f, getScreenHeight() * 0.5f);
	}

	/// <summary>
	/// 画面数を取得
	/// </summary>
	/// <returns>
	/// 画面数
	/// </returns>
	public static int getScreenCount()
	{
		if(listScreenListParam_ == null)
		{
			// Screens still pending from addScreen are not counted until they join the active
			// list.
			return 0;
		}

		return listScreenListParam_.Count;
	}

	/// <summary>
	/// 画面リストからスクリーンの名前を取得
	/// </summary>
	/// <param name="index">
	///  配列番号
	/// </param>
	/// <returns>
	/// スクリーンの名前
	/// </returns>
	public static string getScreenName(int index)
	{
		// A missing list or an index past the end gives an empty string; only the active list is
		// searched.
		if(listScreenListParam_ == null || index >= listScreenListParam_.Count)
		{
			return string.Empty;
		}

		return listScreenListParam_[index].szName_;
	}

	/// <summary>
	/// 画面のオブジェクト総数を算出
	/// </summary>
	/// <returns></returns>
	public static int getScreenObjectCount()
	{
		int count = 0;
		if(null != listScreenListParam_)
		{
			foreach(ScreenListParam sp in listScreenListParam_)
			{
				// Pending screens are not included in the total.
				count += sp.pScreen_.getObjectCount();
			}
		}

		return count;
	}

	/// <summary>
	/// resource load Thread Class
	/// </summary>
	/// <returns></returns>
	public static ResourceThread getResourceThread()
	{
		return cResourceThreadFunc_;
	}

	/// <summary>
	/// 各登録物（リソース、シーン、システムインスタンス.etc.）の更新
	/// </summary>
	public static void update()
	{
		//メインスレッドIDを記録.
		setMainThreadId(System.Threading.Thread.CurrentThread.ManagedThreadId);

		// The thread ID is recorded first, so queued callbacks run here as main-thread work,
		// before any manager or screen updates in this frame.
		mainThreadCallback();

		//サウンドマネージャを更新.
		if(pSoundManager_ != null)
		{
			// Sub-managers tick in a fixed order, all before input delivery and the screen steps.
			pSoundManager_.Update();
		}

		//エフェクトマネージャーを更新
		if(pEffectManager_ != null)
		{
			pEffectManager_.Update();
		}

		//Sofdec2マネージャを更新.
		if(pSofdec2Manager_ != null)
		{
			pSofdec2Manager_.Update();
		}

		//各入力情報を監視しインプットマネージャー.
		pollingInput();

   		//画面の更新.
		updateScreen();
	}

	/// <summary>
	/// 各登録物（リソース、システムインスタンス.etc.）の更新
	/// </summary>
	public static void lateUpdate()
	{
		//サウンドマネージャを更新.
		if(pSoundManager_ != null)
		{
			// The same three managers get their late step here; screens have no late step in this
			// class.
			pSoundManager_.LateUpdate();
		}

		//エフェクトマネージャーを更新
		if(pEffectManager_ != null)
		{
			pEffectManager_.LateUpdate();
		}

		//Sofdec2管理クラスを更新.
		if(pSofdec2Manager_ != null)
		{
			pSofdec2Manager_.LateUpdate();
		}
	}

	/// <summary>
	///  画面の更新.
	/// </summary>
	static void updateScreen()
	{
		//管理物リストを実行.
		if(null != listScreenListParam_)
		{
			//管理物分実行.
			for(int i=0; i<listScreenListParam_.Count; i++)
			{
				//管理物取得.
				ScreenListParam spRef = listScreenListParam_[i];

				//カレントを設定して管理物の画面内容を更新します.
				pCurrentScreen_ = spRef.pScreen_;
				// pCurrentScreen_ points at the screen being stepped, so getCurrentScreen and
				// requestDelCurrentScreen act on it from inside its own callbacks.
				switch(spRef.iStateNo_)
				{
				// None, Error and any other value leave the screen parked; only updateObject below
				// still runs for it.
				case eScreenState.None:
				case eScreenState.Error:
				default: break;

				//ひと通りの処理を行います.
				case eScreenState.Init:		//初期化関数を実行.
					spRef.pScreen_._initialize();
					// Each case moves at most one state per call, so Init and Load take one frame
					// each.
					spRef.iStateNo_ = eScreenState.Load;
					break;
				case eScreenState.Load:		//ロード関数を実行.
					spRef.pScreen_._load();
					spRef.iStateNo_ = eScreenState.LoadWait;
					break;
				case eScreenState.LoadWait:	//ロード待ち.
					// The wait methods return true for "still waiting", and the screen moves on in
					// the first frame one returns false; _update works the other way, where true
					// ends the screen.
					if(spRef.pScreen_._loadwait() == false)
					{
						spRef.iStateNo_ = eScreenState.Start;
					}
					break;
				case eScreenState.Start:	//スタート関数を実行.
					spRef.pScreen_._start();
					spRef.iStateNo_ = eScreenState.ReadyWait;
					break;
				case eScreenState.ReadyWait:	//リソース準備待ち.
					if(spRef.pScreen_._readywait() == false)
					{
						spRef.iStateNo_ = eScreenState.Update;
					}
					break;

				//通常処理.
				case eScreenState.Update:	//更新関数を実行.
					if(spRef.pScreen_._update() == true)
					{
						spRef.iStateNo_ = eScreenState.End;
					}
					break;

				//終了.
				case eScreenState.End:		//終了処理関数を実行.
					spRef.pScreen_.end();
					spRef.iStateNo_ = eScreenState.EndWait;
					break;
				case eScreenState.EndWait:	//終了処理関数待ち.
					if(spRef.pScreen_._endwait() == false)
					{
						spRef.iStateNo_ = eScreenState.EndObjWait;
					}
					break;
				case eScreenState.EndObjWait:	//終了処理ボーン待ち.
					if(spRef.pScreen_._endobjwait() == false)
					{
						spRef.iStateNo_ = eScreenState.Release;
					}
					break;
				case eScreenState.Release:	//解放処理関数を実行.
					spRef.pScreen_._release();
					// After _release the entry still spends frames in Remove00 and Remove01, and
					// updateObject is still called on it.
					spRef.iStateNo_ = eScreenState.Remove00;
					break;

				//リストから削除.
				case eScreenState.Remove00:	//リストからリストの削除待ち配列に登録.
					spRef.iStateNo_ = eScreenState.Remove01;
					break;
				case eScreenState.Remove01:	//リストの削除待ち配列に登録.
					// Collected rather than removed here, because removing inside this index loop
					// would skip the next entry.
					delList.Add(spRef);
					spRef.iStateNo_ = eScreenState.Final;
					break;

				//最終的に.
				case eScreenState.Final:	//状態遷移はしません.
					break;
				}

				//オブジェクトの更新.
				spRef.pScreen_.updateObject();
			}	//for(int i=0; i<listScreenListParam_.Count; i++)
		}	//if(null != listScreenListParam_)

		//カレントを無効化.
		pCurrentScreen_ = null;

		//削除リストに登録している場合.
		bool bRscUnload = false;
		if(null != listScreenListParam_)
		{
			for(int i=0; i<delList.Count; i++)
			{
				ScreenListParam spRef = delList[i];
				bRscUnload = true;
				listScreenListParam_.Remove(spRef);
			}
		}
		// delList is emptied even when the active list is missing, so entries never carry over to
		// the next frame.
		delList.Clear();
		if(bRscUnload == true)
		{
			// Runs at most once per frame, and only in frames where a screen was removed.
			Resources.UnloadUnusedAssets();
		}

		//管理物分実行.
		if(null != listScreenListParam_)
		{
			for(int i=0; i<listScreenListParam_.Count; i++)
			{
				//管理物取得.
				ScreenListParam spRef = listScreenListParam_[i];
				// Screens removed this frame do not get _after, and screens added below get it
				// from the next frame on.
				spRef.pScreen_._after();
			}
		}

		//リストに登録されている場合.
		if(null != listScreenListParam_ && null != listReqScreenListParam_)
		{
			for(int i=0; i<listReqScreenListParam_.Count; i++)
			{
				ScreenListParam spRef = listReqScreenListParam_[i];
				// Screens added during this frame, including from inside screen callbacks above,
				// join the end of the active list here, and their Init step runs in the next
				// updateScreen.
				listScreenListParam_.Add(spRef);
			}
			listReqScreenListParam_.Clear();
		}
	}

	/// <summary>
	/// スクリーンを追加.
	/// </summary>
	/// <param name='pScreen'>
	/// 登録するスクリーン.
	/// </param>
	/// <param name='szScreenName'>
	/// 画面の名称.
	/// </param>
	public static uint	addScreen(ref BaseScreen pScreen, string szScreenName)
	{
		iListScreenUniqueId_++;
		// IDs count up from 1; if the uint wraps to 0 it is bumped again, so 0 never names a
		// screen and the lookups treat it as "none".
		if( iListScreenUniqueId_ == 0)
		{
			iListScreenUniqueId_++;
		}

		DebugLog.CrittercismLeaveBreadcrumb("addScreen : " + szScreenName);

		ScreenListParam spRef = new ScreenListParam();

		spRef.pScreen_ = pScreen;
		spRef.szName_ = szScreenName;
		spRef.iUniqueId_ = iListScreenUniqueId_;
		// Starts in Init but sits in the pending list until the end of the next updateScreen.
		spRef.iStateNo_ = eScreenState.Init;

		//登録リストに登録.
		listReqScreenListParam_.Add(spRef);

		// getScreen finds the new ID at once, because by default it also searches the pending
		// list.
		pScreen.setUniqueId(spRef.iUniqueId_);

		return	spRef.iUniqueId_;
	}

	/// <summary>
	/// カレント画面の削除を要求
	/// </summary>
	public static void	requestDelCurrentScreen()
	{
		// pCurrentScreen_ is set only while updateScreen steps a screen, so outside screen
		// callbacks this does nothing.
		if(pCurrentScreen_ != null)
		{
			pCurrentScreen_.requestDead();
		}
	}

	/// <summary>
	/// スクリーンオブジェクトの削除を要求
	/// </summary>
	/// <param name="iId"></param>
	public static void	requestDelScreen(uint iId)
	{
		if(null == listScreenListParam_ || null == listReqScreenListParam_)
		{
			return;
		}
		if( iId == 0)
		{
			return;
		}

		// Only active screens are searched, so a screen still pending from addScreen cannot be
		// flagged yet.
		foreach(ScreenListParam sp in listScreenListParam_)
		{
			if(iId != sp.iUniqueId_)
			{
				continue;
			}

			sp.pScreen_.requestDead();
		}
	}

	/// <summary>
	/// カレント画面のスクリーンを取得する.
	/// </summary>
	public static BaseScreen getCurrentScreen()
	{
		return pCurrentScreen_;
	}

	/// <summary>
	/// 指定した型の画面のIDを取得する.
	/// </summary>
	public static uint getScreenId<ScreenType>() where ScreenType : BaseScreen
	{
		// Returns the ID of the first screen of the type or a subtype, active list first and then
		// pending, or 0; it has no null check, so initialize must have run.
		foreach(ScreenListParam sp in listScreenListParam_)
		{
			if(sp.pScreen_ is ScreenType)
			{
				return sp.iUniqueId_;
			}
		}

		foreach (ScreenListParam sp in listReqScreenListParam_)
		{
			if (sp.pScreen_ is ScreenType)
			{
				return sp.iUniqueId_;
			}
		}

		return	0;
	}

	/// <summary>
	/// 画面リストのスクリーンオブジェクトの参照を取得する.
	/// </summary>
	/// <returns>
	/// 画面リストのスクリーンオブジェクトの参照
	/// </returns>
	/// <param name='iId'>
	/// スクリーン取得時に照合する画面のユニークＩＤ.
	/// </param>
	public static BaseScreen getScreen(uint iId, bool addRequested = true)
	{
		if(null == listScreenListParam_ || null == listReqScreenListParam_)
		{
			return	null;
		}
		if( iId == 0)
		{
			return	null;
		}

		foreach(ScreenListParam sp in listScreenListParam_)
		{
			if(iId == sp.iUniqueId_)
			{
				return	sp.pScreen_;
			}
		}

		// With addRequested false, only screens already in the active list can be returned.
		if (addRequested)
		{
			foreach (ScreenListParam sp in listReqScreenListParam_)
			{
				if (iId == sp.iUniqueId_)
				{
					return sp.pScreen_;
				}
			}
		}

		return	null;
	}

	/// <summary>
	/// 読み込み待ちか？
	/// </summary>
	/// <param name='iId'>
	/// ユニークＩＤ.
	/// 機能に対してのロード待ちをするときは
	/// ０、機能に対するユニークＩＤを、指定することにより、
	/// ロードの待ち状態をチェックする
	/// </param>
	public static bool	isScreenLoadWait(uint iId)
	{
		if(null == listScreenListParam_ || null == listReqScreenListParam_)
		{
			return	false;
		}

		//機能名称がnull、もしくは機能列に追加要求がなければ.
		if(iId == 0)
		{
			// For ID 0 every path ends in false.
			if(listScreenListParam_.Count == 0 && listReqScreenListParam_.Count == 0)
			{
				return false;
			}
		}
		else
		{
			foreach(ScreenListParam sp in listScreenListParam_)
			{
				if(iId != sp.iUniqueId_)
				{
					continue;
				}

				// For a matching active screen this gives false in Init, Load or LoadWait and true
				// in every later state, shutdown included; a pending or unknown ID gives false.
				switch(sp.iStateNo_)
				{
				case eScreenState.Init:
				case eScreenState.Load:
				case eScreenState.LoadWait:
					return	false;
				}
				return	true;
			}
		}

		return	false;
	}
	/// <summary>
	/// 読み込み待ちか？
	/// </summary>
	/// <param name='iId'>
	/// ユニークＩＤ.
	/// 機能に対してのロード待ちをするときは
	/// ０、機能に対するユニークＩＤを、指定することにより、
	/// ロードの待ち状態をチェックする
	/// </param>
	public static bool	isScreenReadyWait(uint iId)
	{
		if(null == listScreenListParam_ || null == listReqScreenListParam_)
		{
			return	false;
		}

		//機能名称がnull、もしくは機能列に追加要求がなければ.
		if(iId == 0)
		{
			if(listScreenListParam_.Count == 0 && listReqScreenListParam_.Count == 0)
			{
				return false;
			}
		}
		else
		{
			foreach(ScreenListParam sp in listScreenListParam_)
			{
				if(iId != sp.iUniqueId_)
				{
					continue;
				}

				// Also gives false for Start and ReadyWait, so true means the screen has reached
				// at least Update.
				switch(sp.iStateNo_)
				{
				case eScreenState.Init:
				case eScreenState.Load:
				case eScreenState.LoadWait:
				case eScreenState.Start:
				case eScreenState.ReadyWait:
					return	false;
				}
				return	true;
			}
		}

		return	false;
	}

	/// <summary>
	/// スクリーンの生存確認.
	/// </summary>
	/// <param name='iId'>
	/// ユニークＩＤ.
	/// 機能に対して生存確認をするときは
	/// ０、機能に対するユニークＩＤを、指定することにより、
	/// 生存状態をチェックする
	/// </param>
	public static bool	isScreenAlive(uint iId)
	{
		//null中は生存していない
		if(null == listScreenListParam_ || null == listReqScreenListParam_)
		{
			return	false;
		}

		//ＩＤが０の場合は、いずれかの画面が登録されていれば生存.
		if(iId == 0)
		{
			// ID 0 asks whether any screen is registered at all, pending ones included.
			if(listScreenListParam_.Count != 0 || listReqScreenListParam_.Count != 0)
			{
				return true;
			}
		}
		else
		{
			foreach(ScreenListParam sp in listScreenListParam_)
			{
				//同じユニークＩＤが見つかるまで検索.
				if(iId == sp.iUniqueId_)
				{
					// A screen counts as alive from addScreen until its removal after Remove01, so
					// screens in their end and release states are still alive.
					return	true;
				}
			}

			foreach(ScreenListParam sp in listReqScreenListParam_)
			{
				//同じユニークＩＤが見つかるまで検索.
				if(iId == sp.iUniqueId_)
				{
					return	true;
				}
			}
		}

		//生存していない
		return	false;
	}

	/// <summary>
	/// 全画面のボタンの監視を許可を行うメソッド.
	/// </summary>
	/// <param name='bEnableFlag'>
	/// Enable flag.
	/// trueで許可、falseで不許可.
	/// </param>
	public static void	setAllScreenEnableButtonMessage(bool bEnableFlag)
	{
		if(null != listScreenListParam_)
		{
			foreach(ScreenListParam sp in listScreenListParam_)
			{
				//許可、不許可
				if(true == bEnableFlag)
				{
					// Only active screens are changed; a screen still pending from addScreen keeps
					// its own button setting.
					sp.pScreen_.setButtonEnable();
				}
				else
				{
					sp.pScreen_.setButtonDisable();
				}
			}
		}
	}
}
