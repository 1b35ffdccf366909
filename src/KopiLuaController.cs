/*
 * Hosts a Lua script inside a Unity component and gives it an event-scene API: cloned UI sprites,
 * typed speech bubbles, stages, effects, icons, sound, waits and flags. Awake builds the
 * interpreter and its globals, Start requests the UI scene, and Update does nothing until that
 * scene is loaded. Update then clones the fixed UI once, drives the skip button, steps the script
 * state machine and its extra coroutines, and finally advances each load list and display list.
 * Most script calls queue loads or set target values that these per-frame updates apply. Destroy
 * runs the script's Destroy and releases what the lists still hold.
 */
using UnityEngine;
using KopiLua;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

public partial class KopiLuaController : MonoBehaviour
{
    /// <summary>
    /// Draw-depth bands for cloned widgets. Each Start/End pair reserves 1000 slots indexed by item
    /// number, e.g. front-priority object 5 gets 1002 + 5 = 1007. Single widgets get fixed slots
    /// between the bands, so the plates draw above back and front objects but below top-priority
    /// ones, and the wipe and the buttons draw above every script-created band.
    /// </summary>
    private enum ObjectDepth
   	{
   		None = 0,
   		CharacterBackStart = 1,
   		CharacterBackEnd = 1001,
   		CharacterFrontStart = 1002,
   		CharacterFrontEnd = 2002,
		CutinCharacter = 2003,//立ち絵カットイン
        CutinCharacterTexture = 2004,//立ち絵カットイン
        PlateUp = 2005,//上枠
        PlateUpLine = 2006,//上枠ライン
		PlateDown = 2007,//下枠
        PlateDownLine = 2008,//下枠ライン
   		CharacterTopStart = 2009,
   		CharacterTopEnd = 3009,
   		MessageStart = 3010,
   		MessageEnd = 4010,
   		LetteringStart = 4011,
   		LetteringEnd = 5011,
   		IconStart = 5012,
   		IconEnd = 6012,
   		Wipe = 6013,//幕
        ClickButton = 6014,//クリックボタン
        SkipButtonBackGround = 6015,	//スキップボタン
		SkipButtonLabel = 6016,
   		Max = 6017,
   	}

	/// <summary>
	/// Script lifecycle: DoCode sets SUSPENDED or ERROR, Update turns SUSPENDED into RESUME,
	/// resumes Initialize or Reset until CallCoroutine returns true (INITIALIZED), then Main until
	/// it returns true (END). ERROR and END stop every script call; in NONE, the value before any
	/// code is run, Update calls no script.
	/// </summary>
	public enum LUA_STATE
	{
		NONE,
		SUSPENDED,
		RESUME,
		INITIALIZED,
		END,
		ERROR,
	};

	/// <summary>
	/// An extra Lua thread started by the CreateCoroutine methods; its function name and argument
	/// copy are passed on each resume, and its two wait fields are counted down by Update before it
	/// is resumed again.
	/// </summary>
	public class CoroutineController
	{
		public Lua.lua_State m_state;
		public string m_funcName;
		public object[] m_args;
		public int m_waitFrame;
		public float m_waitSecond;
	};

	/// <summary>
	/// Each icon takes three consecutive depths (background, image, frame), so icon n starts at
	/// IconStart + 3 * n.
	/// </summary>
	private const int EventIconDepthOffset = 3;
    /// <summary>
    /// Run in Awake before any script, so Destroy, Main, Initialize and Reset exist even when a
    /// script omits them; later definitions replace these empty stubs. WaitFrame and WaitSecond
    /// store the wait through the `this` global and then yield, so they are meant to be called from
    /// a coroutine (Initialize, Reset, Main or a function started with CreateCoroutine).
    /// </summary>
    private const string init_text = "function Destroy() end\nfunction Main() end\nfunction Initialize() end\nfunction Reset() end\nfunction WaitFrame(t) this:WaitFrame(t) coroutine.yield(0) end\nfunction WaitSecond(t) this:WaitSecond(t) coroutine.yield(0)\n end";

	KopiLuaInterface m_lua;
	/// <summary>
	/// Wait counters for the main thread; WaitFrame/WaitSecond write here when no extra coroutine
	/// is being resumed, and Update resumes Initialize, Reset or Main only when both have run out.
	/// </summary>
	int m_waitFrame;
	public float m_waitSecond;
	LUA_STATE m_state;
	/// <summary>
	/// Script scratch storage of 32 flags and 32 ints, created in Awake and accessed by index
	/// through the LocalFlag and LocalState methods.
	/// </summary>
	private System.Collections.BitArray m_localFlags;
	private int[] m_localState;
	private List<CoroutineController> m_coroutineList = new List<CoroutineController>();

	/// <summary>
	/// The single Lua thread that runs Initialize or Reset and then Main; extra coroutines get
	/// threads of their own.
	/// </summary>
	private Lua.lua_State m_coMainState;
	/// <summary>
	/// Set only while Update resumes an entry of m_coroutineList, so WaitFrame/WaitSecond know
	/// whose counters to change; null means the main thread.
	/// </summary>
	private CoroutineController m_currentCoroutine = null;
	/// <summary>
	/// When true, Destroy releases every id recorded with AddLoadID; Awake sets it to true.
	/// </summary>
	private bool m_bForceReleaseData = false;
	private List<uint> m_loadIDList;

	/// <summary>
	/// The controller whose script is running; Update and Destroy set it, and Call/CallFunction
	/// swap it in and restore the previous value afterwards so nested calls into another controller
	/// leave the caller current again.
	/// </summary>
	static private KopiLuaController s_m_currentLua = null;
	public static KopiLuaController currentLua { get { return s_m_currentLua; } }

	// パッケージ相対パス
	public string resourcePath;
	
	/// <summary>
	/// When set, the main thread starts with Reset instead of Initialize.
	/// </summary>
	private bool m_isCashed = false;

	//サブLua保存用配列
	private List<uint> _includeList = new List<uint>();
    /// <summary>
    /// Each resource kind is kept in two lists, ids still loading and ids loaded; the matching
    /// Update method moves ids across once ready, and the matching Wait method reports whether any
    /// are still loading.
    /// </summary>
    private List<uint> _includeLoadingList = new List<uint>();

    //画像リソース保存用配列
    private List<uint> _imageList = new List<uint>();
    private List<uint> _imageLoadingList = new List<uint>();

    //3Dモデル保存用配列
    private List<LuaStageLoadBase> _stageList = new List<LuaStageLoadBase>();
    private List<LuaStageLoadBase> _stageLoadingList = new List<LuaStageLoadBase>();

    //オブジェクト保存用配列
    private List<LuaObjectBase> _objectList = new List<LuaObjectBase>();
	private List<LuaLetteringObjectBase> _objectLetteringList = new List<LuaLetteringObjectBase>();

    //メッセージ保存用配列
    private List<uint> _messageList = new List<uint>();
    private List<uint> _messageLoadingList = new List<uint>();

    //文字保存用配列
    private List<LuaTextBase> _textList = new List<LuaTextBase>();
    /// <summary>
    /// Seconds between typed-out steps in TextUpdate; zero or less shows each text whole at once.
    /// </summary>
    private float _textWaitTime = TEXT_WAIT_DEFAULT;
    public const float TEXT_WAIT_DEFAULT = 0.1f;

    //エフェクト保存用配列
    private List<uint> _effectList = new List<uint>();
    /// <summary>
    /// _effectList holds resource values (already shifted by 4) to close on Destroy,
    /// _effectObjectList holds instance ids from CreateEffect to delete.
    /// </summary>
    private List<uint> _effectObjectList = new List<uint>();

    //アイコン保存用配列
    private List<LuaIconObjectBase> _iconList = new List<LuaIconObjectBase>();

    //ボイス保存用配列.
    private List<uint> _voiceList = new List<uint>();

    //SE保存用配列.
    private List<uint> _seList = new List<uint>();
    
    //スキップ情報.
    private bool m_firstInit = false;
    /// <summary>
    /// m_skipButtonEnable is the outside gate set by SetSkipButtonEnable, m_skipEnable is this
    /// frame's decision, m_skipAction records that skip was pressed, m_click is a click pending for
    /// the current frame only, and m_skipWaitDelta is the remaining delay before the skip button
    /// appears.
    /// </summary>
    private bool m_skipEnable = false;
    private bool m_skipButtonEnable = true;
    private bool m_skipAction = false;
    private bool m_click = false;
    private float m_skipWaitDelta = 0.0f;

	//使用オブジェクト.
	private GameObject m_EventUpperRoot = null;			//ルート
    private GameObject m_skipButton = null;				//スキップボタン
    private GameObject m_clickButton = null;			//クリックボタン
    private GameObject m_plateUp = null;				//上枠
    private GameObject m_plateDown = null;				//下枠
    private GameObject m_platebarUp = null;				//上枠-バー
    private GameObject m_platebarDown = null;			//下枠-バー
    private GameObject m_wipe = null;					//幕
    private Animation m_wipeAnim = null;				//幕アニメ
    private GameObject m_cutinCharacter = null;			//立ち絵
    private GameObject m_cutinCharacterTexture = null;	//立ち絵テクスチャ
    private Animation m_cutinCharacterAnim = null;		//立ち絵アニメ勝手に変更
    private bool m_forceFade = false;                   //シーン移行時にサウンドフェード再生するかのフラグ.
    /// <summary>
    /// Id of the UI scene requested in Start; template lookups go through its loaded root, and 0
    /// means there is nothing to release.
    /// </summary>
    private uint m_sceneImageBase = 0;					//シーン情報
    /// <summary>
    /// Screen that flag and money queries are sent to; 0 makes those calls return without sending
    /// anything.
    /// </summary>
    private uint m_screenId = 0;						//画面情報

    private string m_nextLuaName = string.Empty;        //遷移先Lua名称.

    /// <summary>
    /// Next number handed out by StageRequest, which is also the index that stage will get in
    /// _stageList.
    /// </summary>
    private int _stageCount = 0;                        //ステージCount.

    /// <summary>
    /// Font size applied to new text labels; 0 keeps the template's own size.
    /// </summary>
    private int _fontSize = 0;                          //フォントサイズ

    /// <summary>
    /// Globals are registered before init_text runs so its wrappers and later scripts can reach
    /// `this`; the utility singleton is created if missing before being registered as `util`.
    /// </summary>
    void Awake()
    {
		GameObject go = gameObject;

        m_localFlags = new System.Collections.BitArray(32, false);
        m_localState = new int[32];

        // Destroy releases every tracked load id unless SetForceReleaseDataFlag turns this off.
        m_bForceReleaseData = true;

		// Luaスクリプトを生成して、グローバル領域を初期化
		m_lua = new KopiLuaInterface();
		m_lua.InitGlobal();

        if (KopiLuaControllerUtility.Instance == null)
        {
            KopiLuaControllerUtility.Create();
        }

        m_lua.AddVariable<KopiLuaController>("this", this);
        m_lua.AddVariable<KopiLuaControllerUtility>("util", KopiLuaControllerUtility.Instance);
		m_lua.AddVariable<GameObject>("gameObject", go);
		m_lua.AddVariable<KopiLuaGame>("game", new KopiLuaGame());
		m_lua.AddVariable<KopiLuaDebug>("debug", new KopiLuaDebug());
        
		// One reusable thread for Initialize/Reset and Main; extra coroutines get their own
		// threads in _CreateCoroutine.
		m_coMainState = m_lua.CreateCoroutine();
        m_loadIDList = new List<uint>();
        
		// 初期化テキストを実行
		m_lua.DoCode(init_text);
	}

	void Start()
	{
		// Only requests the UI scene; Update returns early every frame until it reports loaded, so
		// no script code runs before the templates exist.
		m_sceneImageBase = ResourceManager.requestLoadScene("UI_29", "UI_29_Root", 0);
	}

    // Update is called once per frame
	void Update()
    {
        //画像シーンの読み込み完了を待つ
		if(ResourceManager.isLoadedScene(m_sceneImageBase, string.Empty) == false)
            return;
        
        //生成
        if (m_firstInit == false)
        { 
            // Runs once, on the first frame the scene is loaded: looks up the template widgets,
            // clones the fixed ones, assigns their depths and hides them until the script turns
            // them on.
            m_firstInit = true;

            //画面解像度情報取得
            SystemManager.SetSceneScreenSize(new string[] {"UI_29_Root/UI_Event_01/Camera/Anchor"
                                                         , "UI_29_Root/UI_Event_02/Camera/Anchor"});
            
            //イベントUIが生成されるルート情報取得
            GameObject root = ResourceManager.getLoadedGameObject(m_sceneImageBase);
            GameObject upperRoot = Utility.getGameObject(root, "UI_Event_02");
            GameObject skipButton = Utility.getGameObject(root, "UI_conversation_Button");
            GameObject clickButton = Utility.getGameObject(root, "UI_conversation_button_big");
            GameObject plateUp = Utility.getGameObject(root, "UI_conversation_plate_01");
            GameObject plateDown = Utility.getGameObject(root, "UI_conversation_plate_02");
            GameObject platebarUp = Utility.getGameObject(root, "UI_conversation_plate2_01");
            GameObject platebarDown = Utility.getGameObject(root, "UI_conversation_plate2_02");
            GameObject wipe = Utility.getGameObject(root, "UI_conversation_wipe");
            GameObject characterChange = Utility.getGameObject(root, "UI_D_chara");
            GameObject charaFontObject = Utility.getGameObject(root, "UI_font");

            // Icons created later are re-parented under this Anchor.
            m_EventUpperRoot = Utility.getGameObject(upperRoot, "Anchor");
            
            //クローンすることで複製を回避しています。
            m_skipButton = Utility.cloneGameObject(skipButton, skipButton.name + "_skip", true);
            m_clickButton = Utility.cloneGameObject(clickButton, clickButton.name + "_click", true);
            m_plateUp = Utility.cloneGameObject(plateUp, plateUp.name + "_plateU", true);
            m_plateDown = Utility.cloneGameObject(plateDown, plateDown.name + "_plateD", true);
            m_platebarUp = Utility.cloneGameObject(platebarUp, platebarUp.name + "_plateU", true);
            m_platebarDown = Utility.cloneGameObject(platebarDown, platebarDown.name + "_plateD", true);
            m_wipe = Utility.cloneGameObject(wipe, wipe.name + "_base", true);
            // The Animation components are cached for SetWipeAnim/WipeWait and the cut-in
            // equivalents.
            m_wipeAnim = m_wipe.GetComponent<Animation>();
            m_cutinCharacter = Utility.cloneGameObject(characterChange, characterChange.name + "_base", true);
            m_cutinCharacterTexture = Utility.getGameObject(m_cutinCharacter, "D_chara");
            m_cutinCharacterAnim = m_cutinCharacter.GetComponent<Animation>();

            //デプスを決定
            Utility.setDepth(m_plateUp, (int)ObjectDepth.PlateUp);
            Utility.setDepth(m_plateDown, (int)ObjectDepth.PlateDown);
            Utility.setDepth(m_platebarUp, (int)ObjectDepth.PlateUpLine);
            Utility.setDepth(m_platebarDown, (int)ObjectDepth.PlateDownLine);
            
            Utility.setDepth(m_skipButton, (int)ObjectDepth.SkipButtonBackGround);
            Utility.setDepth(Utility.getGameObject(m_skipButton, "Background"), (int)ObjectDepth.SkipButtonBackGround);
            Utility.setDepth(Utility.getGameObject(m_skipButton, "Label"), (int)ObjectDepth.SkipButtonLabel);

            Utility.setDepth(Utility.getGameObject(m_clickButton, "conversation_button_big"), (int)ObjectDepth.ClickButton);
            Utility.setDepth(Utility.getGameObject(m_wipe, "conversation_wipe"), (int)ObjectDepth.Wipe);//背景より少し手前.

            Utility.setDepth(Utility.getGameObject(m_cutinCharacter, "D_chara_plate"), (int)ObjectDepth.CutinCharacter);
            Utility.setDepth(Utility.getGameObject(m_cutinCharacter, "D_chara"), (int)ObjectDepth.CutinCharacterTexture);


            //初期非表示化.
            SetSkipEnable(false);
            SetPlateEnable(false);
            SetWipeEnable(false);
            SetCutinCharacterEnable(false);
            
            Utility.setActiveFlagGameObjectInChildren(charaFontObject, false);
            Utility.setActiveFlagGameObject(charaFontObject, true);

            m_skipEnable = false;
            m_skipButtonEnable = true;
            // While the normal fade is still waking up, the skip button stays blocked until
            // SetSkipButtonEnable(true) is called.
            if (!GameManager.isFadeWakeup(eFadeList.Normal))
            { 
                m_skipButtonEnable = false;//フェード展開通知を入れるまで入力遮断です。
            }
            // Half-second delay before the skip button may first appear.
            m_skipWaitDelta = 0.5f;
        }
        
        //スキップ処理の更新.
        if (null != m_skipButton)
        {
            if (m_skipButtonEnable == false)
            {
                m_skipEnable = false;
            }
            else
            {
                //描写はInclude含めwaitが無い場合.
                if (IncludeWait())
                { 
                    m_skipEnable = false;
                }
                //フェードの部分もwaitにする場合追加.
                else if (GameManager.isFadeWakeup(eFadeList.Normal))
                { 
                    m_skipEnable = false;
                }
                //他の更新でもwaitにする場合追加.
                else if(GameManager.isFadeBusy())
                { 
                    m_skipEnable = false;
                }
                //完了.
                else
                { 
                    m_skipEnable = true;
                }
            }

            // Applies that decision: a shown button hides at once when skip becomes refused; a
            // hidden one appears only after skip has stayed allowed for 0.5 s of Iphys time, e.g.
            // with 0.25 s frames on the second allowed frame. Any refused frame while hidden
            // restarts the delay.
            if (isSkipEnable())//表示.
            {
                if (m_skipEnable == false)
                {
                    SetSkipEnable(false);
                    m_skipWaitDelta = 0.5f;
                }
            }
            else//非表示.
            {
                if (m_skipEnable == true)
                {
                    m_skipWaitDelta -= Iphys.getDelta();

                    if (m_skipWaitDelta <= 0.0f)
                    {
                        m_skipWaitDelta = 0.0f;
                        SetSkipEnable(true);
                    }
                }
                else
                {
                    m_skipWaitDelta = 0.5f;
                }
            }
        }
        
        // Marks this controller as the running one before any script call in this frame.
        s_m_currentLua = this;

        // After the script fails or ends, Update returns here every frame, so the list updates and
        // the click reset below no longer run.
        if ( m_state == LUA_STATE.ERROR )
            return;

        if ( m_state == LUA_STATE.END )
            return;

        try
        {
            // A freshly loaded script becomes RESUME here, so its first Lua Update call and the
            // start of Initialize/Reset happen in the same frame.
            if (m_state == LUA_STATE.SUSPENDED)
                m_state = LUA_STATE.RESUME;

            if (m_state == LUA_STATE.RESUME || m_state == LUA_STATE.INITIALIZED)
            {
                m_currentCoroutine = null;
                // Lua's global Update runs every frame before waits are counted and before any
                // coroutine resumes; m_currentCoroutine is null here, so waits set from it go to
                // the main counters.
                m_lua.Call("Update", Time.deltaTime);

                // Counters drop before the checks below: WaitFrame(2) issued by Main in frame N
                // becomes 1 in frame N+1 and 0 in frame N+2, when Main resumes. WaitSecond counts
                // down by Time.deltaTime and resumes once it is zero or below.
                if (m_waitFrame > 0)
                    m_waitFrame--;
                if (m_waitSecond > 0.0f)
                    m_waitSecond -= Time.deltaTime;

                if (m_state == LUA_STATE.RESUME)
                {
                    if (m_waitFrame == 0 && m_waitSecond <= 0.0f)
                    {
                        // Initialize, or Reset when m_isCashed is set, is resumed until
                        // CallCoroutine returns true, which moves the state on.
                        if (m_isCashed)
                        {
                            if (m_lua.CallCoroutine(m_coMainState, "Reset", null))
                                m_state = LUA_STATE.INITIALIZED;
                        }
                        else
                        {
                            if (m_lua.CallCoroutine(m_coMainState, "Initialize", null))
                                m_state = LUA_STATE.INITIALIZED;
                        }
                    }
                }

                // Checked in the same frame, so Main starts right after Initialize/Reset completes
                // unless that step left a wait pending.
                if (m_state == LUA_STATE.INITIALIZED)
                {
                    if (m_waitFrame == 0 && m_waitSecond <= 0.0f)
                    {
                       // Main is resumed until CallCoroutine returns true, which ends the script;
                       // End() or the skip button can end it earlier.
                       if (m_lua.CallCoroutine(m_coMainState, "Main", null))
                            m_state = LUA_STATE.END;
                    }
                }

                // cnt is taken before the loop and lowered on removal, so coroutines created while
                // this loop resumes others first run next frame, while those created from Lua
                // Update above already run this frame. After a removal i stays put because the
                // next entry shifts into slot i.
                int i = 0;
                int cnt = m_coroutineList.Count;
                while (i < cnt)
                {
                    CoroutineController cc = m_coroutineList[i];
                    if (cc.m_waitFrame > 0)
                        cc.m_waitFrame--;
                    if (cc.m_waitSecond > 0.0f)
                        cc.m_waitSecond -= Time.deltaTime;

                    // Each entry counts its own waits; one with no wait left is resumed with its
                    // stored arguments and removed when CheckCoroutine fails or CallCoroutine
                    // returns true.
                    if (cc.m_waitFrame == 0 && cc.m_waitSecond <= 0.0f)
                    {
                        m_currentCoroutine = cc;
                        if (!m_lua.CheckCoroutine(cc.m_state, cc.m_funcName))
                        {
                            m_coroutineList.RemoveAt(i);
                            cnt--;
                            continue;
                        }
                        if (m_lua.CallCoroutine(cc.m_state, cc.m_funcName, cc.m_args))
                        {
                            m_coroutineList.RemoveAt(i);
                            cnt--;
                            continue;
                        }
                    }
                    i++;
                }
                m_currentCoroutine = null;
            }
        }
        catch (Exception e)
        {
            // Any exception from the script calls logs the error and the object name, prints the
            // Lua error for the main thread, asks the application to quit and leaves the state at
            // ERROR so no script runs again.
            Debug.LogError(e);
            Debug.LogError(this.gameObject.name);
            m_lua.OutputError("Main()", m_coMainState);
            Application.Quit();
            m_state = LUA_STATE.ERROR;
        }

        // Runs after the script, so values set this frame show this frame; included files are
        // executed by IncludeUpdate here, so what they define is first available to script calls
        // on the next frame.
        IncludeUpdate();
        ImageUpdate();
		StageUpdate();
        ObjectUpdate();
		LetteringUpdate();
        MessageUpdate();
        TextUpdate();
        IconUpdate();

        // A click is seen only during the frame it arrived in; TextUpdate or TouchWait must use it
        // before this reset.
        m_click = false;
    }

    void OnDestroy()
    {
        Destroy();
    }
    
	// 渡された文章をパースして実行する
	public void DoCode(string lua_text)
	{
		// Runs the chunk now; success arms the state machine so the next Update starts Initialize
		// or Reset, failure blocks all further script calls.
		if (m_lua.DoCode(lua_text) == 0)
			m_state = LUA_STATE.SUSPENDED;
		else
			m_state = LUA_STATE.ERROR;
	}

	// 渡されたTXTの内容をパースして実行する
	public void DoCodeByte(byte[] lua_byte)
	{
		// Same as DoCode, for script text held in a byte array.
		if (m_lua.DoCodeByte(lua_byte) == 0)
			m_state = LUA_STATE.SUSPENDED;
		else
			m_state = LUA_STATE.ERROR;
	}

	/// <summary>
	/// The script's Destroy runs first, while the interpreter still exists; then tracked load ids,
	/// the UI scene, each resource list, sounds and the cloned fixed widgets are released, and most
	/// lists are set to null. A second call skips the Lua part because m_lua is null by then, and
	/// the release helpers check their lists for null.
	/// </summary>
	public void Destroy()
	{
		s_m_currentLua = this;

        if (m_lua != null)
        {
            m_lua.CallFunction("Destroy", null, null);
            m_lua.DestroyGlobal();
        }

        if (m_bForceReleaseData)
        {
            // Only ids that ResourceManager still has file info for are released.
            foreach (uint uid in m_loadIDList)
            {
                ResourceManager.FileInfo fileInfo = ResourceManager.getFileInfo(uid);
                if (fileInfo != null)
                {
                    ResourceManager.release(uid, true);
                }
            }
        }

        m_loadIDList.Clear();
        
		//イベントを終了する時点で残った場合は解放しておく.

		//Folderパスのシーンの解放.
		if(0 < m_sceneImageBase)
		{
			ResourceManager.requestReleaseScene(m_sceneImageBase);
			m_sceneImageBase = 0;
		}

		//Includeの解放.
		releaseInclude();

		//Imageの解放.
		releaseImage();

		//Objectの解放.
		releaseStage();
		
		releaseObject();

		releaseLettering();
		
		//Messageの解放.
		releaseMessage();

		//Textの解放.
		releaseText();

		//Effectの解放.
		releaseEffect();

		//Iconの解放.
		releaseIcon();

		//Se,Voiceの止め.
		releaseSe();
		releaseVoice();

		//触っていない(スキップで管理されているので解放しない)UI情報の解放.
		Utility.DestroyImmediate(m_clickButton);
		
		Utility.DestroyImmediate(m_skipButton);

		Utility.DestroyImmediate(m_plateUp);

		Utility.DestroyImmediate(m_plateDown);

		Utility.DestroyImmediate(m_platebarUp);

		Utility.DestroyImmediate(m_platebarDown);

		Utility.DestroyImmediate(m_wipe);

		Utility.DestroyImmediate(m_cutinCharacter);

        //配列の廃棄.
        _includeList = null;
        _includeLoadingList = null;
        _imageList = null;
        _imageLoadingList = null;
        _objectList = null;
        _objectLetteringList = null;
        _messageList = null;
        _messageLoadingList = null;
        _textList = null;
        _effectObjectList = null;
        _effectList = null;

		m_lua = null;
	}

	/// <summary>
	/// Typed setters and getters for Lua globals. The getters cast the stored object directly, so
	/// for value types the stored object must be a boxed value of exactly that type, and a null
	/// stored value throws.
	/// </summary>
	public void AddVariable<Type>(string name, Type val)
	{
		m_lua.AddVariable<Type>(name, val);
	}

	public object GetVariable(string name)
	{
		return m_lua.GetVariable(name);
	}

	public void AddVariableString(string name, string val)
	{
		m_lua.AddVariable<string>(name, val);
	}

	public string GetVariableString(string name)
	{
		return (string)m_lua.GetVariable(name);
	}

	public void AddVariableInt(string name, int val)
	{
		m_lua.AddVariable<int>(name, val);
	}

	public int GetVariableInt(string name)
	{
		return (int)m_lua.GetVariable(name);
	}

	 public void AddVariableLong(string name, long val)
	{
		m_lua.AddVariable<long>(name, val);
	}

	public long GetVariableLong(string name)
	{
		return (long)m_lua.GetVariable(name);
	}

	public void AddVariableFloat(string name, float val)
	{
		m_lua.AddVariable<float>(name, val);
	}

	public float GetVariableFloat(string name)
	{
		return (float)m_lua.GetVariable(name);
	}

	public void AddVariableBool(string name, bool val)
	{
		m_lua.AddVariable<bool>(name, val);
	}

	public bool GetVariableBool(string name)
	{
		return (bool)m_lua.GetVariable(name);
	}

	public void AddVariableLuaController(string name, KopiLuaController val)
	{
		m_lua.AddVariable<KopiLuaController>(name, val);
	}

	public KopiLuaController GetVariableLuaController(string name)
	{
		return (KopiLuaController)m_lua.GetVariable(name);
	}

	public void AddVariableGameObject(string name, GameObject val)
	{
		m_lua.AddVariable<GameObject>(name, val);
	}

	public GameObject GetVariableGameObject(string name)
	{
		return (GameObject)m_lua.GetVariable(name);
	}

	public void AddVariableObject(string name, object val)
	{
		m_lua.AddVariable<System.Object>(name, val);
	}

	public object GetVariableObject(string name)
	{
		return m_lua.GetVariable(name);
	}

	/// <summary>
	/// Called from Lua through the WaitFrame wrapper in init_text. It targets whichever thread
	/// Update is resuming: the running extra coroutine, or the main counters when none is; a later
	/// call replaces the wait instead of adding to it.
	/// </summary>
	public void WaitFrame(int frame)
	{
		if (m_currentCoroutine != null)
		{
			m_currentCoroutine.m_waitFrame = frame;
		}
		else
		{
			m_waitFrame = frame;
		}
	}

	/// <summary>
	/// Same targeting as WaitFrame, counted in seconds of Time.deltaTime.
	/// </summary>
	public void WaitSecond(float fSecond)
	{
		if (m_currentCoroutine != null)
		{
			m_currentCoroutine.m_waitSecond = fSecond;
		}
		else
		{
			m_waitSecond = fSecond;
		}
	}

	public void End()
	{
		// Stops the script for good: Update returns early from the next frame on and IsEnd becomes
		// true.
		m_state = LUA_STATE.END;
	}

	public bool IsEnd()
	{
		return (m_state == LUA_STATE.END);
	}

	public bool IsResume()
	{
		// True from the first Update after DoCode until the script ends or fails.
		return (m_state == LUA_STATE.RESUME || m_state == LUA_STATE.INITIALIZED);
	}

	public int localFlagCount
	{
		get { return m_localFlags.Count; }
	}

	/// <summary>
	/// Index must be 0 to 31; BitArray throws ArgumentOutOfRangeException outside that range.
	/// </summary>
	public void SetLocalFlag(int index, bool flag)
	{
		m_localFlags[index] = flag;
	}

	public bool GetLocalFlag(int index)
	{
		return m_localFlags[index];
	}

	public int localStateCount
	{
		get { return m_localState.Length; }
	}

	/// <summary>
	/// Index must be 0 to 31; the int array throws IndexOutOfRangeException outside that range.
	/// </summary>
	public void SetLocalState(int index, int state)
	{
		m_localState[index] = state;
	}

	public int GetLocalState(int index)
	{
		return m_localState[index];
	}

	public void CallFunction(string funcName, object[] args, object[] results)
	{
		// Makes this controller current for the call, so methods reading currentLua see it, then
		// restores the previous controller.
		KopiLuaController bak = s_m_currentLua;
		s_m_currentLua = this;
		m_lua.CallFunction(funcName, args, results);
		s_m_currentLua = bak;
	}

	public object[] Call(string funcName, params object[] args)
	{
		KopiLuaController bak = s_m_currentLua;
		s_m_currentLua = this;
		object[] ret = m_lua.Call(funcName, args);
		s_m_currentLua = bak;

		return ret;
	}

	public CoroutineController GetCoroutineController(string funcName)
	{
		// Returns the first queued coroutine with that name, or null; coroutines that finished
		// have been removed by Update and are no longer found.
		foreach (CoroutineController cc in m_coroutineList)
		{
			if (cc.m_funcName == funcName)
				return cc;
		}
		return null;
	}

	public CoroutineController _CreateCoroutine(string funcName, params object[] args)
	{
		// Creates a new Lua thread and queues it with zero waits, so Update's coroutine loop
		// resumes it on its next pass. Arguments are copied into a new array; null args leave
		// m_args null.
		CoroutineController cc = new CoroutineController();
		cc.m_state = m_lua.CreateCoroutine();
		cc.m_funcName = funcName;
		if (args != null)
		{
			int length = args.Length;
			cc.m_args = new object[length];
			for (int i = 0; i < length; i++)
			{
				cc.m_args[i] = args[i];
			}
		}
		cc.m_waitFrame = 0;
		cc.m_waitSecond = 0.0f;

		m_coroutineList.Add(cc);
		return cc;
	}

	public CoroutineController CreateCoroutine(string funcName)
	{
		// Passing null binds to the params array itself, so m_args stays null. The numbered
		// variants take object-typed arguments and so use the expanded params form:
		// CreateCoroutine1 with a null argument still yields a one-element array.
		return _CreateCoroutine(funcName, null);
	}

	public CoroutineController CreateCoroutine1(string funcName, object arg0)
	{
		return _CreateCoroutine(funcName, arg0);
	}

	public CoroutineController CreateCoroutine2(string funcName, object arg0, object arg1)
	{
		return _CreateCoroutine(funcName, arg0, arg1);
	}

	public CoroutineController CreateCoroutine3(string funcName, object arg0, object arg1, object arg2)
	{
		return _CreateCoroutine(funcName, arg0, arg1, arg2);
	}

	public CoroutineController CreateCoroutine4(string funcName, object arg0, object arg1, object arg2, object arg3)
	{
		return _CreateCoroutine(funcName, arg0, arg1, arg2, arg3);
	}

	public CoroutineController CreateCoroutine5(string funcName, object arg0, object arg1, object arg2, object arg3, object arg4)
	{
		return _CreateCoroutine(funcName, arg0, arg1, arg2, arg3, arg4);
	}

	public void AddLoadID(uint uid)
	{
		// Ids recorded here are released by Destroy while the force-release flag is on;
		// RemoveLoadID takes out only the first matching occurrence.
		m_loadIDList.Add(uid);
	}
	
	public void RemoveLoadID(uint uid)
	{
		m_loadIDList.Remove(uid);
	}

	public void SetForceReleaseDataFlag(bool flag)
	{
		m_bForceReleaseData = flag;
	}

	public string GetCacheName()
	{
		// Turns the package-relative path into a flat name, e.g. "a/b/c" becomes "a_b_c".
		StringBuilder sb = new StringBuilder(resourcePath);
		sb.Replace("/", "_");
		
		return sb.ToString();
	}

	//ボタン入力を受けた時.
	public bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Handles click input whose iId_ is 11. Local id 1 plays the decision sound and ends the
		// script at once; m_skipAction then stops text typing and makes TouchWait keep returning
		// true. Local id 2 raises the one-frame click flag. Returns true only when the input was
		// handled.
		if(pParam.iInputType_ == eInputType.Click && pParam.iId_ == 11)	//タッチ情報.
		{
			if(pParam.iLocalId_ == 1)//スキップ.
			{
				GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                m_skipAction = true;
				m_state = LUA_STATE.END;
				return true;
			}
			else if(pParam.iLocalId_ == 2)//クリック.
			{
				m_click = true;
				return true;
			}
		}
		return false;
	}

	//本体(UI_29)の子供までにあるオブジェクトが重複して表示されるため、全て非活性化.
	public void clearAllActive()
	{
		// Deactivates the loaded UI scene root and the Stage node under Event3dRoot.
		GameObject image_29_Root = ResourceManager.getLoadedGameObject(m_sceneImageBase);

		Utility.setActiveFlagGameObject(image_29_Root, false);

		GameObject event3dRoot = ResourceManager.getLoadedGameObject("Event3dRoot");
		GameObject eventStage = Utility.getGameObject(event3dRoot, "Stage");
		Utility.setActiveFlagGameObject(eventStage, false);
    }

    #region include
    public void IncludeRequest(string luaPath)
    {
        // Requests a Lua file from the script directory; a new id is queued in the loading list
        // and IncludeUpdate executes it once loaded.
        uint uid = ResourceManager.requestLoad(KopiLuaControllerUtility.LUA_DIR + luaPath, EResourceDataType.LUA, EResourceLocation.LOCAL, false);
        foreach (uint u in _includeList)
        {
            if (u == uid)
            {
                _includeList.Add(uid);
                return;
            }
        }

        _includeLoadingList.Add(uid);
    }

    private void IncludeUpdate()
    {
        // The foreach restarts after every move because removing from a List while enumerating it
        // throws InvalidOperationException; each pass moves one loaded id, so n ready ids take n +
        // 1 passes. A loaded file is executed right away, in list order.
        bool bNeedAgain = true;
        while (bNeedAgain)
        {
            bNeedAgain = false;
            foreach (uint u in _includeLoadingList)
            {
                if (ResourceManager.isLoaded(u))
                {
                    _includeList.Add(u);
                    _includeLoadingList.Remove(u);
                    m_lua.DoCodeByte(ResourceManager.getLua(u));
                    bNeedAgain = true;
                    break;
                }
            }
        }
    }

    public bool IncludeWait()
    {
        // Also holds back the skip button in Update while any include is loading.
        if (_includeLoadingList.Count > 0)
        {
            return true;
        }
        return false;
    }

    private void releaseInclude()
    {
        // Both lists are released, so requests still loading are dropped as well.
        if (_includeList != null)
        {
            foreach (uint l in _includeList)
            {
                ResourceManager.release(l, true);
            }
            _includeList.Clear();
        }

        if (_includeLoadingList != null)
        {
            foreach (uint l in _includeLoadingList)
            {
                ResourceManager.release(l, true);
            }
            _includeLoadingList.Clear();
        }
    }
    #endregion
    #region image
    public uint ImageRequest(string imagePath)
    {
        // Returns the id at once so the script can pass it to CreateObject, CreateLettering,
        // CreateIcon or SetCutinCharacterImage; ImageWait reports whether any image is still
        // loading.
        uint uid = ResourceManager.requestLoad(imagePath, EResourceDataType.TEXTURE, EResourceLocation.ASSET_LIST, false);
        foreach (uint u in _imageList)
        {
            if (u == uid)
            {
                _imageList.Add(uid);
                return uid;
            }
        }

        _imageLoadingList.Add(uid);

        return uid;
    }
    private void ImageUpdate()
    {
        // Same restart-after-move pattern as IncludeUpdate; loaded images are only moved to
        // _imageList here.
        bool bNeedAgain = true;
        while (bNeedAgain)
        {
            bNeedAgain = false;
            foreach (uint u in _imageLoadingList)
            {
                if (ResourceManager.isLoaded(u))
                {
                    _imageList.Add(u);
                    _imageLoadingList.Remove(u);
                    
					bNeedAgain = true;
                    break;
                }
            }
        }
    }
    public bool ImageWait()
    {
        if (_imageLoadingList.Count > 0)
        {
            return true;
        }
        return false;
    }

    private void releaseImage()
    {
        // Both loaded and still-loading images are released.
        if (_imageList != null)
        {
            foreach (uint l in _imageList)
            {
                ResourceManager.release(l, true);
            }
            _imageList.Clear();
        }

        if (_imageLoadingList != null)
        {
            foreach (uint l in _imageLoadingList)
            {
                ResourceManager.release(l, true);
            }
            _imageLoadingList.Clear();
        }
    }
	#endregion
	#region Stage
	public int StageRequest(int stageNo)
	{
		// Requests the stage and sky prefabs for stageNo and returns a sequence number that
		// becomes the stage's index in _stageList, e.g. the first two calls return 0 and 1
		// whatever their stage numbers.
		int count = _stageCount;
		LuaStageLoadBase lb = new LuaStageLoadBase();
        string stageResouceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StagePrefab, stageNo);
        string stageSkyResouceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StageSkyPrefab, stageNo);
        lb.stageId = ResourceManager.requestLoad(stageResouceName, EResourceDataType.PREFAB, EResourceLocation.ASSET_LIST, false);
		lb.skyId = ResourceManager.requestLoad(stageSkyResouceName, EResourceDataType.PREFAB, EResourceLocation.ASSET_LIST, false);
		lb.pStage = null;
		lb.pSky = null;
		lb.count = count;
		
		_stageLoadingList.Add(lb);
		_stageCount++;
		
		return count;
	}
	
	private void StageUpdate()
	{
		bool bNeedAgain = true;
		while (bNeedAgain)
		{
			bNeedAgain = false;
			foreach (LuaStageLoadBase lb in _stageLoadingList)
			{
				// A stage enters only when both prefabs are loaded and every earlier request has
				// entered, keeping index equal to request number: if request 1 loads before
				// request 0 it waits, and once 0 enters, the restarted loop lets 1 enter in the
				// same call.
				if (ResourceManager.isLoaded(lb.stageId) && ResourceManager.isLoaded(lb.skyId) && lb.count == _stageList.Count)
				{
					_stageList.Add(lb);
					_stageLoadingList.Remove(lb);
					
					// Entering a stage also instantiates it under the Stage node right away.
					SetStage(lb.count);
					
					bNeedAgain = true;
					break;
				}
			}
		}
	}
	
	public bool StageWait()
	{
		// True while any stage request has not yet entered _stageList, including one whose prefabs
		// loaded but is waiting for an earlier request.
		if (_stageLoadingList.Count > 0)
		{
			return true;
		}
		return false;
	}
	
	private void releaseStage()
	{
		// Each entry holds two load ids, and both are released for loaded and pending requests
		// alike.
		if (_stageList != null)
		{
			foreach (LuaStageLoadBase l in _stageList)
			{
				ResourceManager.release(l.stageId, true);
				ResourceManager.release(l.skyId, true);
			}
			_stageList.Clear();
		}

		if (_stageLoadingList != null)
		{
			foreach (LuaStageLoadBase l in _stageLoadingList)
			{
				ResourceManager.release(l.stageId, true);
				ResourceManager.release(l.skyId, true);
			}
			_stageLoadingList.Clear();
		}
	}
	
	private void SetStage(int stageId)
	{
		// stageId here is the index into _stageList. The shared Stage node is activated and its
		// transform reset each call; each prefab is instantiated only once, scaled by 1.2 and
		// moved to layer 23, so a repeated call only re-applies the Stage node transform.
		if (stageId < _stageList.Count)
		{
			UnityEngine.Object objectPrefab;
			GameObject event3dRoot = ResourceManager.getLoadedGameObject("Event3dRoot");
			GameObject eventStage = Utility.getGameObject(event3dRoot, "Stage");
			Utility.setActiveFlagGameObject(eventStage, true);
			
			eventStage.transform.localPosition = new Vector3(0, 180.0f, 0);//Y軸調整.
			eventStage.transform.localScale = new Vector3(640, 640, 1);//X,Y軸調整.
			
			
			if (null == _stageList[stageId].pStage)
			{
                objectPrefab = ResourceManager.getPrefab(_stageList[stageId].stageId);
				_stageList[stageId].pStage = UnityEngine.Object.Instantiate(objectPrefab) as GameObject;
				_stageList[stageId].pStage.name = objectPrefab.name;
				_stageList[stageId].pStage.transform.parent = eventStage.transform;
				_stageList[stageId].pStage.transform.localPosition = _stageList[stageId].pStage.transform.localPosition;
				_stageList[stageId].pStage.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				_stageList[stageId].pStage.transform.localRotation = _stageList[stageId].pStage.transform.localRotation;
				
				Utility.changeLayer(_stageList[stageId].pStage, 23);
			}
			if (null == _stageList[stageId].pSky)
			{
                objectPrefab = ResourceManager.getPrefab(_stageList[stageId].skyId);
				_stageList[stageId].pSky = UnityEngine.Object.Instantiate(objectPrefab) as GameObject;
				_stageList[stageId].pSky.name = objectPrefab.name;
				_stageList[stageId].pSky.transform.parent = eventStage.transform;
				_stageList[stageId].pSky.transform.localPosition = _stageList[stageId].pSky.transform.localPosition;
				_stageList[stageId].pSky.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				_stageList[stageId].pSky.transform.localRotation = _stageList[stageId].pSky.transform.localRotation;
				
				Utility.changeLayer(_stageList[stageId].pSky, 23);
			}
		}
	}

	private void SetStageActive(int stageId, bool bFlag)
	{
		// Toggles both instances of the entry at that index; indices at or past Count are ignored.
		if (stageId < _stageList.Count)
		{
			Utility.setActiveFlagGameObject(_stageList[stageId].pStage, bFlag);
			Utility.setActiveFlagGameObject(_stageList[stageId].pSky, bFlag);
		}
	}

	#endregion
	#region Object
	public int CreateObject(string copyName, string childName, uint imageId)
    {
        // Clones the named template from the UI scene, named with its future index in _objectList,
        // and returns that index, or 0 when the template is not found. The clone starts at scale 1
        // and white, with its child at front-priority depth.
        int no = _objectList.Count;

        GameObject image_29_Root = ResourceManager.getLoadedGameObject(m_sceneImageBase);
		GameObject copyObject = Utility.getGameObject(image_29_Root, copyName);

        if (copyObject)
        {
            //管理データ作成.
            LuaObjectBase lb = new LuaObjectBase();

            //ゲームオブジェクト作成.
            lb._object = Utility.cloneGameObject(copyObject, copyObject.name + "_" + no, true);

            //子名取得.
            lb._objectChild = Utility.getGameObject(lb._object, childName);

            lb._pos = Vector3.zero;
			lb._offset = Vector3.zero;
            lb._posOffset = Vector3.zero;
            lb._scale = new Vector3(1, 1, 1);
            lb._color = new Color(1, 1, 1, 1);
            lb._posStart = Vector3.zero;
            lb._scaleStart = Vector3.zero;
            lb._colorStart = new Color(0, 0, 0, 0);
            lb._posDestination = Vector3.zero;
            lb._scaleDestination = Vector3.zero;
            lb._colorDestination = new Color(0, 0, 0, 0);
           
		    lb._shakeH = new UserValue();
		    lb._shakeV = new UserValue();
		    lb._posDelta = 0.0f;
		    lb._scaleDelta = 0.0f;
		    lb._colorDelta = 0.0f;
		    lb._posTimer = 0.0f;
		    lb._scaleTimer = 0.0f;
		    lb._colorTimer = 0.0f;

		    _objectList.Add(lb);

			// Must follow the Add so that the index passes the Count check inside.
			SetObjectFrontPriority(no);

			// Every UITexture under the clone, including inactive ones, gets the image, and the
			// clone is activated here only when it has at least one UITexture.
			UITexture[] ut = lb._object.GetComponentsInChildren<UITexture>(true);
			if(ut.Length > 0)
			{
				for(int i = 0; i < ut.Length; i++)
				{
					ut[i].mainTexture = ResourceManager.getTexture(imageId);
				}
				
				Utility.setActiveFlagGameObjectInChildren(lb._object, true);
			}
        }
        else
        {
            no = 0;
        }
        return no;
    }

    //---------------------------------------------------------------.
    //優先順序別UI設定.
	public void SetObjectTopPriority(int objectId)
	{
		// Depth goes to the child widget only: CharacterTopStart + id, e.g. id 3 gets 2012. Ids of
		// 1000 or more leave the depth unchanged because the band has 1000 slots.
		if (objectId < _objectList.Count && objectId < (int)ObjectDepth.CharacterTopEnd - (int)ObjectDepth.CharacterTopStart)
		{
			Utility.setDepth(_objectList[objectId]._objectChild, (int)ObjectDepth.CharacterTopStart + objectId);
		}
		else
		{

		}
	}
    //---------------------------------------------------------------.
    public void SetObjectFrontPriority(int objectId)
    {
        // Front band, e.g. id 3 gets 1005; ids of 1000 or more are left unchanged.
        if (objectId < _objectList.Count &&
            objectId < (int)ObjectDepth.CharacterFrontEnd - (int)ObjectDepth.CharacterFrontStart)
        {
            Utility.setDepth(_objectList[objectId]._objectChild, (int)ObjectDepth.CharacterFrontStart + objectId);
        }
        else
        {

        }
    }
    //---------------------------------------------------------------.
    public void SetObjectBackPriority(int objectId)
    {
        // Back band, e.g. id 3 gets 4; ids of 1000 or more are left unchanged.
        if (objectId < _objectList.Count &&
            objectId < (int)ObjectDepth.CharacterBackEnd - (int)ObjectDepth.CharacterBackStart)
        {
            Utility.setDepth(_objectList[objectId]._objectChild, (int)ObjectDepth.CharacterBackStart + objectId);
        }
        else
        {

        }
    }
    //---------------------------------------------------------------.
    public void SetObjectPosition(int objectId, float x, float y)
    {
        if (objectId < _objectList.Count)
        {
            // Jumps to the position with z 0 and cancels any running move by zeroing its duration.
            _objectList[objectId]._pos = new Vector3(x, y);

            _objectList[objectId]._posStart = Vector3.zero;
            _objectList[objectId]._posDestination = Vector3.zero;
            _objectList[objectId]._posDelta = 0.0f;
            _objectList[objectId]._posTimer = 0.0f;
        }
    }

    public float GetObjectPositionX(int objectId)
    {
        // Position getters return 0 for ids at or past Count.
        float x = 0.0f;
        if (objectId < _objectList.Count)
        {
            x = _objectList[objectId]._pos.x;
        }
        return x;
    }

    public float GetObjectPositionY(int objectId)
    {
		float y = 0.0f;
		if (objectId < _objectList.Count)
		{
			y = _objectList[objectId]._pos.y;
		}
		return y;
    }
    //---------------------------------------------------------------.
    public void SetObjectOffset(int objectId, float x, float y)
    {
        if (objectId < _objectList.Count)
        {
            // ObjectUpdate places the root at the position minus this offset and the child at the
            // offset itself, both with y negated.
            _objectList[objectId]._offset = new Vector3(x, y);
        }
    }
    //---------------------------------------------------------------.
    public void SetObjectScale(int objectId, float sx, float sy)
    {
        if (objectId < _objectList.Count)
        {
            // Sets the scale and cancels any running scale move.
            _objectList[objectId]._scale = new Vector3(sx, sy);

            _objectList[objectId]._scaleStart = Vector3.zero;
            _objectList[objectId]._scaleDestination = Vector3.zero;
            _objectList[objectId]._scaleDelta = 0.0f;
            _objectList[objectId]._scaleTimer = 0.0f;
        }
    }

	public float GetObjectScaleX(int objectId)
	{
		// Scale and color getters return 1 for ids at or past Count.
		float x = 1.0f;
		if (objectId < _objectList.Count)
		{
			x = _objectList[objectId]._scale.x;
		}
		return x;
	}
	
	public float GetObjectScaleY(int objectId)
	{
		float y = 1.0f;
		if (objectId < _objectList.Count)
		{
			y = _objectList[objectId]._scale.y;
		}
		return y;
	}

    //---------------------------------------------------------------.
    public void SetObjectColor(int objectId, float r, float g, float b, float a)
    {
        if (objectId < _objectList.Count)
        {
            // Sets the color and cancels any running color fade.
            _objectList[objectId]._color = new Color(r, g, b, a);

            _objectList[objectId]._colorStart = new Color(0, 0, 0, 0);
            _objectList[objectId]._colorDestination = new Color(0, 0, 0, 0);
            _objectList[objectId]._colorDelta = 0.0f;
            _objectList[objectId]._colorTimer = 0.0f;
        }
    }


	public float GetObjectColorR(int objectId)
	{
		float r = 1.0f;
		if (objectId < _objectList.Count)
		{
			r = _objectList[objectId]._color.r;
		}
		return r;
	}
	
	public float GetObjectColorG(int objectId)
	{
		float g = 1.0f;
		if (objectId < _objectList.Count)
		{
			g = _objectList[objectId]._color.g;
		}
		return g;
	}
	
	public float GetObjectColorB(int objectId)
	{
		float b = 1.0f;
		if (objectId < _objectList.Count)
		{
			b = _objectList[objectId]._color.b;
		}
		return b;
	}
	
	public float GetObjectColorA(int objectId)
	{
		float a = 1.0f;
		if (objectId < _objectList.Count)
		{
			a = _objectList[objectId]._color.a;
		}
		return a;
	}
    //---------------------------------------------------------------.
    public void SetObjectActive(int objectId, bool bFlag)
    {
        if (objectId < _objectList.Count)
        {
            // Inactive objects are skipped by ObjectUpdate, so their moves and shakes pause
            // instead of finishing.
            Utility.setActiveFlagGameObjectInChildren(_objectList[objectId]._object, bFlag);
        }
    }

    //---------------------------------------------------------------.
    public void SetObjectPositionMove(int objectId, float x, float y, float delta)
    {
        if (objectId < _objectList.Count)
        {
            // Starts a linear move from the current position over delta seconds, e.g. from (0,0)
            // to (100,0) over 2 s the object is at (25,0) after 0.5 s. A delta of 0 or less never
            // starts, so the position stays where it is.
            _objectList[objectId]._posDestination = new Vector3(x, y);
            _objectList[objectId]._posStart = _objectList[objectId]._pos;
            _objectList[objectId]._posDelta = delta;
            _objectList[objectId]._posTimer = 0.0f;
        }
    }
    //---------------------------------------------------------------.
    public void SetObjectScaleMove(int objectId, float sx, float sy, float delta)
    {
        if (objectId < _objectList.Count)
        {
            // Starts a scale tween from the current scale over delta seconds; the destination's z
            // is 1.
            _objectList[objectId]._scaleDestination = new Vector3(sx, sy, 1);
            _objectList[objectId]._scaleStart = _objectList[objectId]._scale;
            _objectList[objectId]._scaleDelta = delta;
            _objectList[objectId]._scaleTimer = 0.0f;
        }
    }
    //---------------------------------------------------------------.
    public void SetObjectColorMove(int objectId, float r, float g, float b, float a, float delta)
    {
        if (objectId < _objectList.Count)
        {
            // All four channels interpolate, e.g. alpha from 1 to 0 over 1 s is 0.5 halfway.
            _objectList[objectId]._colorDestination = new Color(r, g, b, a);
            _objectList[objectId]._colorStart = _objectList[objectId]._color;
            _objectList[objectId]._colorDelta = delta;
            _objectList[objectId]._colorTimer = 0.0f;
        }
    }

	public void SetObjectShakeVertical(int objectId, float min, float max, float delta)
	{
		if (objectId < _objectList.Count)
		{
			// A zero delta or max stops the shake; otherwise UserValue gets the range and delta.
			// ObjectUpdate adds the shake value to y only while it is playing.
			if (delta == 0 || max == 0)
			{
				_objectList[objectId]._shakeV.stop();
			}
			else
			{
				_objectList[objectId]._shakeV.setRandomParam(min, max, delta);
			}
		}
	}

	public void SetObjectShakeHorizon(int objectId, float min, float max, float delta)
	{
		if (objectId < _objectList.Count)
		{
			// Horizontal counterpart, added to x in ObjectUpdate.
			if (delta == 0 || max == 0)
			{
				_objectList[objectId]._shakeH.stop();
			}
			else
			{
				_objectList[objectId]._shakeH.setRandomParam(min, max, delta);
			}
		}
	}

	public void SetObjectLeftOutPosition(int objectId)
	{
		if (objectId < _objectList.Count)
		{
			_objectList[objectId]._pos = GetObjectLeftOutPosition(objectId);
		}
	}

	public Vector3 GetObjectLeftOutPosition(int objectId)
	{
		// Places the object just past the left screen edge, e.g. screen width 1280 and object
		// width 200 give x = -640 - 100 = -740; y stays 0.
		Vector3 p = new Vector3(0, 0, 0);
		if (objectId < _objectList.Count)
		{
			float screenWidth = SystemManager.getScreenWidth();
			float objectWidth = Utility.getWidth(_objectList[objectId]._object);
			p.x = -screenWidth * 0.5f - objectWidth * 0.5f;
		}

		return p;
	}

	public void SetObjectLeftInPosition(int objectId)
	{
		if (objectId < _objectList.Count)
		{
			_objectList[objectId]._pos = GetObjectLeftInPosition(objectId);
		}
	}

	public Vector3 GetObjectLeftInPosition(int objectId)
	{
		// Left-in position ends at the screen center line, e.g. object width 200 gives x = -100.
		Vector3 p = new Vector3(0, 0, 0);
		if (objectId < _objectList.Count)
		{
			float objectWidth = Utility.getWidth(_objectList[objectId]._object);
			
			p.x = -objectWidth * 0.5f;
		}
		
		return p;
	}

	public void SetObjectRightOutPosition(int objectId)
	{
		if (objectId < _objectList.Count)
		{
			_objectList[objectId]._pos = GetObjectRightOutPosition(objectId);
		}
	}

	public Vector3 GetObjectRightOutPosition(int objectId)
	{
		// Mirror of the left-out position, e.g. 1280 and 200 give x = 740.
		Vector3 p = new Vector3(0, 0, 0);
		if (objectId < _objectList.Count)
		{
			float screenWidth = SystemManager.getScreenWidth();
			float objectWidth = Utility.getWidth(_objectList[objectId]._object);
			p.x = screenWidth * 0.5f + objectWidth * 0.5f;
		}
		return p;
	}

	public void SetObjectRightInPosition(int objectId)
	{
		if (objectId < _objectList.Count)
		{
			_objectList[objectId]._pos = GetObjectRightInPosition(objectId);
		}
	}

	public Vector3 GetObjectRightInPosition(int objectId)
	{
		// Mirror of the left-in position, e.g. object width 200 gives x = 100.
		Vector3 p = new Vector3(0, 0, 0);
		if (objectId < _objectList.Count)
		{
			float objectWidth = Utility.getWidth(_objectList[objectId]._object);
			p.x = objectWidth * 0.5f;
		}
		return p;
	}

	public void SetObjectLeftIn(int objectId, float delta)
	{
		// Snaps to the off-screen left position and slides to the left-in position over delta
		// seconds; the Out variants do the reverse. Every one of these sets y to 0, replacing any
		// earlier vertical position.
		if (objectId < _objectList.Count)
		{
			Vector3 p = GetObjectLeftInPosition(objectId);
			Vector3 out_p = GetObjectLeftOutPosition(objectId);
			SetObjectPosition(objectId, out_p.x, out_p.y);
			SetObjectPositionMove(objectId, p.x, p.y, delta);
		}
	}

	public void SetObjectLeftOut(int objectId, float delta)
	{
		if (objectId < _objectList.Count)
		{
			Vector3 p = GetObjectLeftInPosition(objectId);
			Vector3 out_p = GetObjectLeftOutPosition(objectId);
			SetObjectPosition(objectId, p.x, p.y);
			SetObjectPositionMove(objectId, out_p.x, out_p.y, delta);
		}
	}

	public void SetObjectRightIn(int objectId, float delta)
	{
		if (objectId < _objectList.Count)
		{
			Vector3 p = GetObjectRightInPosition(objectId);
			Vector3 out_p = GetObjectRightOutPosition(objectId);
			SetObjectPosition(objectId, out_p.x, out_p.y);
			SetObjectPositionMove(objectId, p.x, p.y, delta);
		}
	}

	public void SetObjectRightOut(int objectId, float delta)
	{
		if (objectId < _objectList.Count)
		{
			Vector3 p = GetObjectRightInPosition(objectId);
			Vector3 out_p = GetObjectRightOutPosition(objectId);
			SetObjectPosition(objectId, p.x, p.y);
			SetObjectPositionMove(objectId, out_p.x, out_p.y, delta);
		}
	}

	public bool IsObjectMoveAll()
	{
		// True while any object has a tween running or a shake playing; an inactive object with a
		// pending tween keeps this true because its timers are paused.
		if (_objectList != null)
		{
			for (int i = 0; i < _objectList.Count; i++)
			{
				if (IsObjectMove(i))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsObjectMove(int objectId)
	{
		if (_objectList != null && objectId < _objectList.Count)
		{
			if (0.0f < _objectList[objectId]._posDelta)
			{
				return true;
			}
			if (0.0f < _objectList[objectId]._scaleDelta)
			{
				return true;
			}
			if (0.0f < _objectList[objectId]._colorDelta)
			{
				return true;
			}
			if (_objectList[objectId]._shakeH.isPlay())
			{
				return true;
			}
			if (_objectList[objectId]._shakeV.isPlay())
			{
				return true;
			}
		}
		return false;
	}

    //---------------------------------------------------------------.
    private void ObjectUpdate()
    {
        // For each active object: advances the shakes, steps each running tween by
        // Iphys.getDelta(), snapping to the destination and clearing the duration once time is up,
        // then writes transform and color.
        if (_objectList != null)
        {
            foreach (LuaObjectBase l in _objectList)
            {
                if (Utility.getActiveSelfFlagGameObject(l._object))
                {
					l._shakeH.update();
					l._shakeV.update();

                    if (0.0f < l._posDelta)
                    {
                        l._posTimer += Iphys.getDelta();
                        if (l._posDelta <= l._posTimer)
                        {
                            l._pos = l._posDestination;
                            l._posDelta = 0.0f;
                            l._posTimer = 0.0f;
                        }
                        else
                        {
                            l._pos = l._posStart + (l._posDestination - l._posStart) * (l._posTimer / l._posDelta);
                        }
                    }

                    if (0.0f < l._scaleDelta)
                    {
                        l._scaleTimer += Iphys.getDelta();
                        if (l._scaleDelta <= l._scaleTimer)
                        {
                            l._scale = l._scaleDestination;
                            l._scaleDelta = 0.0f;
                            l._scaleTimer = 0.0f;
                        }
                        else
                        {
                            l._scale = l._scaleStart + (l._scaleDestination - l._scaleStart) * (l._scaleTimer / l._scaleDelta);
                        }
                    }
                    
                    if (0.0f < l._colorDelta)
                    {
                        l._colorTimer += Iphys.getDelta();
                        if (l._colorDelta <= l._colorTimer)
                        {
                            l._color = l._colorDestination;
                            l._colorDelta = 0.0f;
                            l._colorTimer = 0.0f;
                        }
                        else
                        {
                            l._color = l._colorStart + (l._colorDestination - l._colorStart) * (l._colorTimer / l._colorDelta);
                        }
                    }

					// Y is negated on the way out, e.g. _pos (100,50) with offset (10,20) puts the
					// root at (90,-30) and the child at (10,-20).
					Vector3 pos = l._pos + l._posOffset;
					Vector3 offset = l._offset;

					if (l._shakeH.isPlay())
					{
						pos.x += l._shakeH.getI();
					}
					if (l._shakeV.isPlay())
					{
						pos.y += l._shakeV.getI();
					}
					pos -= offset;
					pos.y = -pos.y;

					offset.y = -offset.y;

                    Utility.setPosGameObject(l._object, pos);
					Utility.setPosGameObject(l._objectChild, offset);

                    Utility.setScaleGameObject(l._object, l._scale);

                    // Color is applied to the child, the root gets position and scale.
                    Utility.setColorGameObject(l._objectChild, l._color);
                }
            }
        }
    }

    private void releaseObject()
    {
        if (_objectList != null)
        {
            foreach (LuaObjectBase l in _objectList)
            {
                Utility.DestroyImmediate(l._object);
            }
            _objectList.Clear();
        }
	}
	#endregion
	#region Lettering
	public int CreateLettering(string copyName, string childName, uint imageId, float x, float y, float time)
	{
		// Clones a template like CreateObject and shows it at (x, y) for `time` seconds before
		// LetteringUpdate hides it. Depth is LetteringStart + index, e.g. index 2 gets 4013;
		// returns 0 when the template is missing.
		int no = _objectLetteringList.Count;
		
		GameObject image_29_Root = ResourceManager.getLoadedGameObject(m_sceneImageBase);
		GameObject copyObject = Utility.getGameObject(image_29_Root, copyName);
		
		if (copyObject)
		{
			//管理データ作成.
			LuaLetteringObjectBase lb = new LuaLetteringObjectBase();
			
			//ゲームオブジェクト作成.
			lb._object = Utility.cloneGameObject(copyObject, copyObject.name + "_" + no, true);
			
			lb._pos = new Vector3(x, y);
			lb._shakeH = new UserValue();
			lb._shakeV = new UserValue();
			lb._dispDelta = time;
			lb._dispTimer = 0.0f;
			
			_objectLetteringList.Add(lb);

			Utility.setDepth(_objectLetteringList[no]._object, (int)ObjectDepth.LetteringStart + no);
			
			UITexture[] ut = lb._object.GetComponentsInChildren<UITexture>(true);
			if(ut.Length > 0)
			{
				for(int i = 0; i < ut.Length; i++)
				{
					ut[i].mainTexture = ResourceManager.getTexture(imageId);
				}
				
				Utility.setActiveFlagGameObjectInChildren(lb._object, true);
			}

			SetLetteringActive(no, true);
		}
		else
		{
			no = 0;
		}
		return no;
	}

	public void SetLetteringActive(int objectId, bool bFlag)
	{
		if (objectId < _objectLetteringList.Count)
		{
			Utility.setActiveFlagGameObjectInChildren(_objectLetteringList[objectId]._object, bFlag);
		}
	}

	public void SetLetteringShakeVertical(int objectId, float min, float max, float delta)
	{
		if (objectId < _objectLetteringList.Count)
		{
			if (delta == 0 || max == 0)
			{
				_objectLetteringList[objectId]._shakeV.stop();
			}
			else
			{
				_objectLetteringList[objectId]._shakeV.setRandomParam(min, max, delta);
			}
		}
	}
	
	public void SetLetteringShakeHorizon(int objectId, float min, float max, float delta)
	{
		if (objectId < _objectLetteringList.Count)
		{
			if (delta == 0 || max == 0)
			{
				_objectLetteringList[objectId]._shakeH.stop();
			}
			else
			{
				_objectLetteringList[objectId]._shakeH.setRandomParam(min, max, delta);
			}
		}
	}
	
	private void LetteringUpdate()
	{
		// The display timer is never reset, so a lettering re-shown after expiring is hidden again
		// on the next update. Position is written as given, without the y negation that
		// ObjectUpdate applies.
		if (_objectLetteringList != null)
		{
			foreach (LuaLetteringObjectBase l in _objectLetteringList)
			{
				if (Utility.getActiveSelfFlagGameObject(l._object))
				{
					l._dispTimer += Iphys.getDelta();
					if (l._dispDelta <= l._dispTimer)
					{
						Utility.setActiveFlagGameObjectInChildren(l._object, false);
					}
					else
					{
						l._shakeH.update();
						l._shakeV.update();

						Vector3 pos = l._pos;
						
						if (l._shakeH.isPlay())
						{
							pos.x += l._shakeH.getI();
						}
						if (l._shakeV.isPlay())
						{
							pos.y += l._shakeV.getI();
						}
						
						Utility.setPosGameObject(l._object, pos);
					}
				}
			}
		}
	}
	
	private void releaseLettering()
	{
		if (_objectLetteringList != null)
		{
			foreach (LuaLetteringObjectBase l in _objectLetteringList)
			{
				Utility.DestroyImmediate(l._object);
			}
			_objectLetteringList.Clear();
		}
	}
	#endregion
	#region Message
	public uint MessageRequest(string messagePath)
    {
        //テキストリソースを直接Requestすると本体と別カウントで見られてしまうので必ず変換.
		uint textResourceId = SystemManager.getMessageManager().getMessagePath(messagePath + ".txt");

        SystemManager.getMessageManager().requestLoadMessage((EResourceMessage)textResourceId);
        _messageLoadingList.Add(textResourceId);

        return textResourceId;
    }

    private void MessageUpdate()
    {
        // Same restart-after-move pattern as IncludeUpdate; a message that becomes ready has its
        // data built with createData.
        bool bNeedAgain = true;
        while (bNeedAgain)
        {
            bNeedAgain = false;
            foreach (uint u in _messageLoadingList)
            {
                if (SystemManager.getMessageManager().isWasReadyMessage((EResourceMessage)u))
                {
                    _messageList.Add(u);
                    _messageLoadingList.Remove(u);
                    SystemManager.getMessageManager().createData((EResourceMessage)u);

                    bNeedAgain = true;
                    break;
                }
            }
        }
    }

    public bool MessageWait()
    {
        if (_messageLoadingList.Count > 0)
        {
            return true;
        }
        return false;
    }

    private void releaseMessage()
    {
        // Loaded messages get deleteData and releaseMessage; ones still loading only get
        // releaseMessage, since createData never ran for them.
        if (_messageList != null)
        {
            foreach (uint l in _messageList)
            {
                if (SystemManager.getMessageManager() != null)
                {
                    SystemManager.getMessageManager().deleteData((EResourceMessage)l);
                    SystemManager.getMessageManager().releaseMessage((EResourceMessage)l);
                }
            }
            _messageList.Clear();
        }

        if (_messageLoadingList != null)
        {
            foreach (uint l in _messageLoadingList)
            {
                if (SystemManager.getMessageManager() != null)
                {
                    SystemManager.getMessageManager().releaseMessage((EResourceMessage)l);
                }
            }
            _messageLoadingList.Clear();
        }
	}
	#endregion
	#region Text
	public void SetTextWaitTime(float time)
    {
        _textWaitTime = time;
    }

    public void SetTextWaitTimeDefault()
    {
        _textWaitTime = TEXT_WAIT_DEFAULT;
    }

    public void SetFontSize(int size)
    {
        _fontSize = size;
    }

    public int GetFontSize()
    {
        return _fontSize;
    }

    public int CreateText(uint msgType, uint msgId, int textNo, int fontType)
    {
        //No取得.
        int no = _textList.Count;

        //使用する情報初期化.
        GameObject baseObj = null;
        string text = string.Empty;

        //情報.
        GameObject image_29_Root = ResourceManager.getLoadedGameObject(m_sceneImageBase);

		// Picks a template by msgType 0 to 14. Types 0 to 7 choose the label by fontType 0 to 2,
		// while 8 to 14 have one label and ignore fontType. An unknown msgType, or an unknown
		// fontType for 0 to 7, leaves the label name empty and returns 0 without creating
		// anything.
		string token = string.Empty;

		switch (msgType)
		{
        case 0://前後チェックなしの上作成.
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_02_up");
            
            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_02_up_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_02_up_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_02_up_text_03";
                    break;
            }

            token = "02_up_text_mark";
			break;

        case 1:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_01_up");

            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_01_up_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_01_up_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_01_up_text_03";
                    break;
            }

            token = "01_up_text_mark";
			break;

        case 2:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_02_down");

            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_02_down_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_02_down_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_02_down_text_03";
                    break;
            }

            token = "02_down_text_mark";
			break;

        case 3:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_01_down");
            
            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_01_down_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_01_down_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_01_down_text_03";
                    break;
            }

            token = "01_down_text_mark";
			break;

        case 4:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_05");
            
            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_05_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_05_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_05_text_03";
                    break;
            }

            token = "05_up_text_mark";
			break;

        case 5:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_04");
                
            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_04_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_04_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_04_text_03";
                    break;
            }

            token = "04_down_text_mark";
			break;

        case 6:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_03");

            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_03_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_03_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_03_text_03";
                    break;
            }

            token = "03_up_text_mark";
			break;

        case 7:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_03_down");
            
            switch (fontType)
            {
                case 0:
                    text = "UI_conversation_fukidasi_03_down_text_01";
                    break;
                case 1:
                    text = "UI_conversation_fukidasi_03_down_text_02";
                    break;
                case 2:
                    text = "UI_conversation_fukidasi_03_down_text_03";
                    break;
            }

            token = "03_down_text_mark";
			break;

        case 8:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_win_01");
			text = "UI_conversation_win_01_text_01";
			token = "06_text_mark";
			break;

        case 9:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_gow_fukidasi_01_up");
			text = "UI_conversation_gow_fukidasi_01_up_text";
			token = "01_up_text_mark";
			break;

        case 10:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_gow_fukidasi_02_up");
			text = "UI_conversation_gow_fukidasi_02_up_text";
			token = "02_up_text_mark";
			break;

        case 11:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_gow_fukidasi_01_down");
			text = "UI_conversation_gow_fukidasi_01_down_text";
			token = "01_down_text_mark";
			break;

        case 12:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_fukidasi_gow_02_down");
			text = "UI_conversation_gow_fukidasi_02_down_text";
			token = "02_down_text_mark";
			break;

        case 13:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_gow_fukidasi_04");
			text = "UI_conversation_gow_fukidasi_04_text";
			token = "04_down_text_mark";
			break;

        case 14:
			baseObj = Utility.getGameObject(image_29_Root, "UI_conversation_gow_fukidasi_05");
			text = "UI_conversation_gow_fukidasi_05_text";
			token = "05_up_text_mark";
			break;
		
		default:
			break;
		}
        //作成.
		if (baseObj && !string.IsNullOrEmpty(text))
        {
            //まず初期非表示化.
			if (_textList != null)
			{
				// Bubbles of the same msgType are hidden first, so each type shows one bubble at a
				// time.
				foreach (LuaTextBase l in _textList)
				{
					if(l._msgType == msgType)
					{
						Utility.setActiveFlagGameObjectInChildren(l._object, false);
					}
				}
			}

			int currentNo = 0;
            //生き残っている(吹き出しが多い場合)下記の上書きを行う.
			if (_textList != null)
			{
				// Every still-enabled bubble, of any type, is dimmed and retired: bubble and label
				// RGB halved, cursor hidden, inline color tags halved, depths restacked three per
				// bubble from MessageStart. Retired bubbles are no longer typed out and TextWait
				// ignores them.
				foreach (LuaTextBase l in _textList)
				{
					if (l._enable == true)
					{
						l._enable = false;
						Color rgb = Utility.getRgbGameObject(l._object);
						rgb.r *= 0.5f;
						rgb.g *= 0.5f;
						rgb.b *= 0.5f;
						Utility.setColorGameObject(l._object, rgb);

						rgb = Utility.getRgbGameObject(l._objectText);
						rgb.r *= 0.5f;
						rgb.g *= 0.5f;
						rgb.b *= 0.5f;
						Utility.setColorGameObject(l._objectText, rgb);
						
						Utility.setActiveFlagGameObjectInChildren(l._objectCursor, false);
						
						//Lua部分文章色.
						string part;
						char[] charArray = l._text.ToCharArray();
						for (int i = 0; i < l._text.Length; i++)
						{
							part = l._text.Substring(i, 1);
							// Tags are rewritten in place so the text keeps its length:
							// "[FF0000]Hi[-]" becomes "[7F0000]Hi[-]", since 255 * 0.5 = 127.5
							// truncates to 127 = 7F. The closing "[-]" is stepped over unchanged,
							// and for "[RRGGBBAA]" only the RGB digits change.
							if (part == "[")
							{
								part = l._text.Substring(i, Math.Min(3, l._text.Length - i));
								if (part == "[-]")
								{
									i += 3;
								}
								else
								{
									i++;
									//8桁色指定.
									if (i + 6 < l._text.Length && l._text[i + 6] == ']')
									{
										rgb = NGUIText.ParseColor24(l._text, i);
										rgb.r *= 0.5f;
										rgb.g *= 0.5f;
										rgb.b *= 0.5f;

										int ir = (int)(rgb.r * 255.0f);
										int ig = (int)(rgb.g * 255.0f);
										int ib = (int)(rgb.b * 255.0f);

										part = ir.ToString("X2");

										charArray[i] = part[0];
										charArray[i + 1] = part[1];

										part = ig.ToString("X2");

										charArray[i + 2] = part[0];
										charArray[i + 3] = part[1];

										part = ib.ToString("X2");

										charArray[i + 4] = part[0];
										charArray[i + 5] = part[1];

										i += 6;
									}
									//10桁色指定.
									else if (i + 8 < l._text.Length && l._text[i + 8] == ']')
									{
										rgb = NGUIText.ParseColor32(l._text, i);
										rgb.r *= 0.5f;
										rgb.g *= 0.5f;
										rgb.b *= 0.5f;
										
										int ir = (int)(rgb.r * 255.0f);
										int ig = (int)(rgb.g * 255.0f);
										int ib = (int)(rgb.b * 255.0f);
										
										part = ir.ToString("X2");
										
										charArray[i] = part[0];
										charArray[i + 1] = part[1];

										part = ig.ToString("X2");
										
										charArray[i + 2] = part[0];
										charArray[i + 3] = part[1];
										
										part = ib.ToString("X2");
										
										charArray[i + 4] = part[0];
										charArray[i + 5] = part[1];
										
										i += 8;
									}
								}
							}
						}
						l._text = new string(charArray);

						Utility.setDepth(l._object, (int)ObjectDepth.MessageStart + (currentNo * 3));
						Utility.setDepth(l._objectText, (int)ObjectDepth.MessageStart + (currentNo * 3 + 1));
						Utility.setDepth(l._objectCursor, (int)ObjectDepth.MessageStart + (currentNo * 3 + 2));
						currentNo++;
					}
				}
			}

            //管理データ作成.
            LuaTextBase lb = new LuaTextBase();

            //ゲームオブジェクト作成.
            lb._object = Utility.cloneGameObject(baseObj, baseObj.name + "_" + no, true);
            lb._objectText = Utility.getGameObject(lb._object, text);
            lb._objectCursor = Utility.getGameObject(lb._object, token);

	        lb._msgType = msgType;
	        lb._msgId = msgId;
	        lb._textNo = textNo;
	        // The text comes from the loaded message data: msgId from MessageRequest, textNo
	        // selecting the entry.
	        lb._text = SystemManager.getMessageManager().getMessage((EResourceMessage)lb._msgId, lb._textNo);
	        lb._timer = 0.0f;
	        lb._stringLength = 0;
	        lb._enable = true;

    	    _textList.Add(lb);//リスト.
            
            UILabel ul = lb._objectText.GetComponent<UILabel>();
            // A nonzero size from SetFontSize overrides the label template's size.
            if (ul && _fontSize != 0)
            {
                ul.fontSize = _fontSize;
            }

			//非表示にしておく
			Utility.setActiveFlagGameObjectInChildren(lb._object, false);

			// Only the root, label and cursor are reactivated, so other children of the template
			// stay hidden; _stringLength starts at 0, so TextUpdate reveals the first character on
			// its next run.
			Utility.setActiveFlagGameObject(lb._object, true);
			Utility.setActiveFlagGameObject(lb._objectText, true);
			Utility.setActiveFlagGameObject(lb._objectCursor, true);

			Utility.setDepth(lb._object, (int)ObjectDepth.MessageStart + (currentNo * 2));
			Utility.setDepth(lb._objectText, (int)ObjectDepth.MessageStart + (currentNo * 2 + 1));
			Utility.setDepth(lb._objectCursor, (int)ObjectDepth.MessageStart + (currentNo * 2 + 1));
        }
        else
        {
            no = 0;
        }
        return no;
    }

    public void ClearTextAll()
    {
        // Hides every bubble but keeps it listed and enabled; hidden bubbles are skipped by
        // TextUpdate and TextWait.
        if (_textList != null)
        {
            foreach (LuaTextBase l in _textList)
			{
				Utility.setActiveFlagGameObjectInChildren(l._object, false);
			}
        }
    }

    private void TextUpdate()
    {
        // Typewriter reveal for each visible, enabled bubble: the first character appears at once,
        // then one step per _textWaitTime seconds of Iphys time, carrying the leftover (timer -=
        // wait). A pending click reveals everything; a non-positive wait shows the whole text;
        // nothing updates after skip was pressed.
        bool addTextFlag = false;
        if(_textList != null && m_skipAction == false)
        {
            foreach (LuaTextBase l in _textList)
            {
                if (Utility.getActiveSelfFlagGameObject(l._object) &&
                    l._enable == true)
                {
                    if (_textWaitTime > 0.0f)
                    {
                        if (l._stringLength < l._text.Length)
                        {
                            if (l._stringLength == 0)
                            {
                                addTextFlag = true;
                            }
                            else
                            {
                                l._timer += Iphys.getDelta();
                                if (l._timer >= _textWaitTime)
                                {
                                    l._timer -= _textWaitTime;
                                    addTextFlag = true;
                                }
                            }

                            if (addTextFlag)
                            {
                                if (l._stringLength < l._text.Length)
                                {
                                    string text = l._text.Substring(l._stringLength, 1);
                                    // A color tag is revealed as a unit so the label never shows
                                    // half a tag: "[RRGGBB]" advances 8 characters, "[RRGGBBAA]"
                                    // 10 and "[-]" 4, capped at the text length; any other '['
                                    // advances 1.
                                    if (text == "[")
                                    {
                                        text = l._text.Substring(l._stringLength, Math.Min(3, l._text.Length - l._stringLength));
                                        if (text == "[-]")
                                        {
                                            l._stringLength = Math.Min(l._stringLength + 4, l._text.Length);
                                        }
                                        else
                                        {
                                            if (l._stringLength + 7 < l._text.Length && l._text[l._stringLength + 7] == ']')
                                            {
                                                l._stringLength += 8;
                                            }
                                            else if (l._stringLength + 9 < l._text.Length && l._text[l._stringLength + 9] == ']')
                                            {
                                                l._stringLength += 10;
                                            }
                                            else
                                            {
                                                l._stringLength++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        l._stringLength++;
                                    }
                                }
                            }
                            if (m_click)
                            {
                                l._stringLength = l._text.Length;
                            }
                        }
                    }
                    else
                    {
                        l._stringLength = l._text.Length;
                    }

                    UILabel ul = l._objectText.GetComponent<UILabel>();
                    if (ul)
                    {
                        ul.text = l._text.Substring(0, l._stringLength);
                    }
                }
            }
        }
    }

    public bool TextWait()
    {
        // True while any visible, enabled bubble is not fully revealed.
        if (_textList != null)
        {
            foreach (LuaTextBase l in _textList)
            {
                if (Utility.getActiveSelfFlagGameObject(l._object) &&
                    l._enable == true &&
                    l._stringLength < l._text.Length)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void releaseText()
    {
        // Destroys every bubble clone and empties the list.
        if (_textList != null)
        {
            foreach (LuaTextBase l in _textList)
            {
                Utility.DestroyImmediate(l._object);
            }
            _textList.Clear();
        }
    }
	#endregion
	#region Effect
	public void EffectRequest(uint effectType)
    {
        // Script effect types are shifted by 4 before being cast to EEffectResource, here and in
        // both create methods, so script type 0 is resource value 4; _effectList stores the
        // shifted value.
        SystemManager.getEffectManager().Load((EEffectResource)(effectType + 4));
        _effectList.Add(effectType + 4);
    }

    public bool EffectWait()
    {
        // True while any requested effect resource is not yet loaded.
        if (_effectList != null)
        {
            foreach (uint l in _effectList)
            {
                if (!SystemManager.getEffectManager().isLoaded((EEffectResource)l))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void releaseEffect()
    {
        // Instances are deleted before their resources are closed.
        if (_effectObjectList != null)
        {
            foreach (uint effect in _effectObjectList)
            {
                if (SystemManager.getEffectManager() != null) 
                {
                    SystemManager.getEffectManager().Delete(effect);
                }
            }

            _effectObjectList.Clear();
        }

        if (_effectList != null)
        {
            foreach (uint l in _effectList)
            {
                if (SystemManager.getEffectManager() != null)
                {
                    SystemManager.getEffectManager().Close((EEffectResource)l);
                }
            }
            _effectList.Clear();
        }
    }

	public uint CreateEffect(uint effectType, int layerType)
    {
        // layerType 0 and 1 map to layers 24 and 26; any other value creates nothing and returns
        // 0. The Effect node of Event3dRoot is passed to Create, and the instance id is tracked
        // for deletion on Destroy.
        int layer = 0;

        switch (layerType)
        {
            case 0:
                layer = 24;
                break;
            case 1:
                layer = 26;
                break;
        }

        if (layer != 0)
        {
            GameObject image_29_Root = ResourceManager.getLoadedGameObject("Event3dRoot");
            uint uid = SystemManager.getEffectManager().Create((EEffectResource)(effectType + 4), layer, Utility.getGameObject(image_29_Root, "Effect"));
            _effectObjectList.Add(uid);
            return uid;
        }
        return 0;
    }

    public void CreateEffectOneShot(uint effectType, float x, float y, int layerType)
    {
        // Same layer mapping as CreateEffect, with z fixed at 1; nothing is tracked or returned.
        int layer = 0;

        switch (layerType)
        {
            case 0:
                layer = 24;
                break;
            case 1:
                layer = 26;
                break;
        }

        if (layer != 0)
        {
            GameObject image_29_Root = ResourceManager.getLoadedGameObject("Event3dRoot");
            SystemManager.getEffectManager().CreateOneShot((EEffectResource)(effectType + 4), new Vector3(x, y, 1), Quaternion.identity, layer, Utility.getGameObject(image_29_Root, "Effect"));
        }
    }

    public void EffectPlay(uint effectId)
    {
        // These take the instance id that CreateEffect returned.
        SystemManager.getEffectManager().Play(effectId);
    }

    public void EffectDelete(uint effectId)
    {
        SystemManager.getEffectManager().Delete(effectId);
    }

    public bool IsEffectAlive(uint effectId)
    {
        bool alive = SystemManager.getEffectManager().IsAlive(effectId);
        return alive;
    }

    public void EffectStop(uint effectId)
    {
        SystemManager.getEffectManager().Stop(effectId);
    }

    public void SetEffectPosition(uint effectId ,float x, float y)
    {
        SystemManager.getEffectManager().setPosition(effectId, new Vector3(x, y, 1));
	}
	#endregion
	#region Skip
    public bool TouchWait()
    {
        // Returns false once per click and consumes it, so a script polling until false waits for
        // one click; after skip it keeps returning true. Lua runs before TextUpdate, so a click
        // consumed here does not also complete the text that frame.
        if(!m_skipAction)
        { 
            if(m_click)
            {
                m_click = false;
                return false;
            }
        }

        return true;
    }

    private void SetSkipEnable(bool bEnable)
    {
        //表示切り替え.
        Utility.setActiveFlagGameObjectInChildren(m_skipButton, bEnable);
    }

    private bool isSkipEnable()
    {
        // Reads the button's own active flag, so it reflects what SetSkipEnable last set; false
        // before the UI is built.
        if (null != m_skipButton)
        {
            return Utility.getActiveSelfFlagGameObject(m_skipButton);
        }

        return false;
    }
    #endregion
    #region Plate

    public void SetPlateEnable(bool bEnable)
    {
        Utility.setActiveFlagGameObjectInChildren(m_plateUp, bEnable);
        Utility.setActiveFlagGameObjectInChildren(m_plateDown, bEnable);
        Utility.setActiveFlagGameObjectInChildren(m_platebarUp, bEnable);
		Utility.setActiveFlagGameObjectInChildren(m_platebarDown, bEnable);
    }
    #endregion
    #region Wipe
    public void SetWipeEnable(bool bEnable)
    {
		Utility.setActiveFlagGameObjectInChildren(m_wipe, bEnable);
    }

	public void SetWipeAnim(string name)
	{
		// Shows the wipe before playing the named clip; WipeWait is true while the wipe's
		// Animation reports playing.
		if (null != m_wipeAnim)
		{
			SetWipeEnable(true);
			m_wipeAnim.Play(name);
		}
	}

    public bool WipeWait()
	{
        if (null != m_wipeAnim)
        {
			return m_wipeAnim.isPlaying;
        }

		return false;
    }
	#endregion
	#region character
	public void SetCutinCharacterEnable(bool bEnable)
    {
		Utility.setActiveFlagGameObjectInChildren(m_cutinCharacter, bEnable);
    }

    public void SetCutinCharacterImage(uint imageId)
	{
        // Puts the loaded texture on the cut-in image widget.
        UITexture texture = m_cutinCharacterTexture.GetComponent<UITexture>();

        if (null != texture)
		{
            texture.mainTexture = ResourceManager.getTexture(imageId);
        }
	}
			
	public void SetCutinCharacterAnim(string name)
	{
		// Shows the cut-in before playing the named clip; CutinCharacterWait is true while its
		// Animation reports playing.
		if (null != m_cutinCharacterAnim)
		{
			SetCutinCharacterEnable(true);
			m_cutinCharacterAnim.Play(name);
		}
	}
			
	public bool CutinCharacterWait()
	{
		if (null != m_cutinCharacterAnim)
		{
			return m_cutinCharacterAnim.isPlaying;
		}
			
		return false;
	}
	#endregion
	#region Icon

	public int CreateIcon(uint type, uint imageId, float x, float y, float time)
    {
        //No取得.
        int no = _iconList.Count;
        
        //使用する情報初期化.
		UnitFrameManageObject unitFarme = GameManager.getScreenResident().getUnitFrame();
		//部位の対象を取得.
		GameObject baseObj = null;
        // type picks the background and frame sprites: 0 to 4 share one background with five
        // frames, 100 and 1000 have their own pair, other types return 0.
        string background = string.Empty;
        string foreground = string.Empty;

        //情報.
        switch (type)
        {
            case 0:	//WHITE.
				baseObj = unitFarme.getGameObject("UI_unit");
                background = "UI_unit_plate_01_bg";
                foreground = "UI_unit_plate_01";
                break;
            case 1:	//BRONZE.
				baseObj = unitFarme.getGameObject("UI_unit");
                background = "UI_unit_plate_01_bg";
                foreground = "UI_unit_plate_02";
                break;
            case 2:	//SILVER.
				baseObj = unitFarme.getGameObject("UI_unit");
                background = "UI_unit_plate_01_bg";
                foreground = "UI_unit_plate_03";
                break;
            case 3:	//GOLD.
				baseObj = unitFarme.getGameObject("UI_unit");
                background = "UI_unit_plate_01_bg";
                foreground = "UI_unit_plate_04";
                break;
            case 4:	//RAINBOW.
				baseObj = unitFarme.getGameObject("UI_unit");
                background = "UI_unit_plate_01_bg";
                foreground = "UI_unit_plate_05";
                break;
            case 100://アイテム.
				baseObj = unitFarme.getGameObject("UI_unit");
                background = "UI_item_plate_01_bg";
                foreground = "UI_item_plate_01";
                break;
			case 1000://武器.
				baseObj = unitFarme.getGameObject("UI_unit");
				background = "UI_weapon_plate_01_bg";
				foreground = "UI_weapon_plate_01";
				break;
			default:
				break;
		}

        //作成.
		if(baseObj)
        {
            //管理データ作成.
            LuaIconObjectBase lb = new LuaIconObjectBase();

            //ゲームオブジェクト作成.
            lb._object = Utility.cloneGameObject(baseObj, baseObj.name + "_" + no, true);
			// The clone from the unit frame manager is moved under m_EventUpperRoot and scaled to
			// 128.
			Utility.setGameObjectHierarchyParentFixTransform(lb._object, m_EventUpperRoot);

            lb._pos = new Vector3(x, y);
            lb._dispDelta = time;
            lb._dispTimer = 0.0f;

            _iconList.Add(lb);
			
			Utility.setScaleGameObject(lb._object, 128.0f, 128.0f, 1.0f);

            //優先順序調整設定.
			GameObject bg = Utility.getGameObject(_iconList[no]._object, "UI_unit_plate_01_bg");
            Utility.setDepth(bg, (int)ObjectDepth.IconStart + (EventIconDepthOffset * no));//作成オフセット.
			GameObject ico = Utility.getGameObject(_iconList[no]._object, "UI_unit_000");
            Utility.setDepth(ico, (int)ObjectDepth.IconStart + (EventIconDepthOffset * no) + 1);//アイコン.
			GameObject fg = Utility.getGameObject(_iconList[no]._object, "UI_unit_plate_01");
            Utility.setDepth(fg, (int)ObjectDepth.IconStart + (EventIconDepthOffset * no) + 2);//n枠.
			
			//ここから差分.
			UITexture ut = Utility.getGameObject(_iconList[no]._object, "UI_unit_000").GetComponent<UITexture>();
			if (null != ut)
			{
				ut.mainTexture = ResourceManager.getTexture(imageId);
			}

			UISprite uis = bg.GetComponent<UISprite>();
			uis.spriteName = background;
			UISprite uis2 = fg.GetComponent<UISprite>();
			uis2.spriteName = foreground;
			
			SetIconActive(no, true);
		}
		else
		{
			no = 0;
		}
		return no;
    }
	
	public void SetIconActive(int objectId, bool bFlag)
	{
		if (objectId < _iconList.Count)
		{
			//不具合対策なので、そのままオフにします。
			Utility.setActiveFlagGameObjectInChildren(_iconList[objectId]._object, false);

			// When showing, only the background, image and frame branches are reactivated; false
			// just leaves everything hidden.
			if (bFlag == true)
			{
				GameObject bg = Utility.getGameObject(_iconList[objectId]._object, "UI_unit_plate_01_bg");
				GameObject ico = Utility.getGameObject(_iconList[objectId]._object, "UI_unit_000");
				GameObject fg = Utility.getGameObject(_iconList[objectId]._object, "UI_unit_plate_01");
				Utility.setActiveFlagGameObjectInChildren(bg, bFlag);
				Utility.setActiveFlagGameObjectInChildren(ico, bFlag);
				Utility.setActiveFlagGameObjectInChildren(fg, bFlag);
			}
		}
	}
	
	private void IconUpdate()
	{
		// Same expiry as letterings: visible for _dispDelta seconds, then hidden; the timer is not
		// reset.
		if (_iconList != null)
		{
			foreach (LuaIconObjectBase l in _iconList)
			{
				if (Utility.getActiveSelfFlagGameObject(l._object))
				{
					l._dispTimer += Iphys.getDelta();
					if (l._dispDelta <= l._dispTimer)
					{
						Utility.setActiveFlagGameObjectInChildren(l._object, false);
					}
					else
					{
						Vector3 pos = l._pos;

						Utility.setPosGameObject(l._object, pos);
					}
				}
			}
		}
	}
	
	public bool IconWait()
	{
		// True while any icon is still visible.
		if (_iconList != null)
		{
			foreach (LuaIconObjectBase l in _iconList)
			{
				if (Utility.getActiveSelfFlagGameObject(l._object))
				{
					return true;
                }
            }
		}
		return false;
	}

    private void releaseIcon()
    {
        if (_iconList != null)
        {
            foreach (LuaIconObjectBase l in _iconList)
            {
                Utility.DestroyImmediate(l._object);
            }
            _iconList.Clear();
        }
	}
	#endregion

    public void SetNextLuaFile(string name)
    {
        // Only stored here and read back by GetNextLuaFile.
        m_nextLuaName = name;
    }

    public string GetNextLuaFile()
    {
        return m_nextLuaName;
    }

    public void SetFadeForce(bool bFlag)
    {
        // Only stored here and read back by GetFadeForce.
        m_forceFade = bFlag;
    }

    public bool GetFadeForce()
    {
        return m_forceFade;
    }

	/// <summary>
	/// PlayBgm indexes this with the script's number, so valid numbers are 0 to 12; anything else
	/// throws IndexOutOfRangeException.
	/// </summary>
	private static GameManager.eBgmType[] eBgmTable =
	{
		GameManager.eBgmType.BgmType_Start,
		GameManager.eBgmType.BgmType_Home,
		GameManager.eBgmType.BgmType_Menu,
		GameManager.eBgmType.BgmType_Quest,
		GameManager.eBgmType.BgmType_Arena,
		GameManager.eBgmType.BgmType_End,
		GameManager.eBgmType.BgmType_BattleBossLevel0,
		GameManager.eBgmType.BgmType_BattleBossLevel1,
		GameManager.eBgmType.BgmType_BattleEnd,
		GameManager.eBgmType.BgmType_Event01,
		GameManager.eBgmType.BgmType_Event02,
		GameManager.eBgmType.BgmType_Event03,
		GameManager.eBgmType.BgmType_Event04,
	};

	/// <summary>
	/// 101 entries, indices 0 to 100, used by PlaySe; index 13 holds SeType_EventEndNormal where a
	/// numbered entry would sit.
	/// </summary>
	private static GameManager.eSeType[] eSeTable =
	{
		GameManager.eSeType.SeType_EndLoop,
		GameManager.eSeType.SeType_Event_001,
		GameManager.eSeType.SeType_Event_002,
		GameManager.eSeType.SeType_Event_003,
		GameManager.eSeType.SeType_Event_004,
		GameManager.eSeType.SeType_Event_005,
		
		GameManager.eSeType.SeType_Event_006,
		GameManager.eSeType.SeType_Event_007,
		GameManager.eSeType.SeType_Event_008,
		GameManager.eSeType.SeType_Event_009,
		GameManager.eSeType.SeType_Event_010,
		GameManager.eSeType.SeType_Event_011,
		
		GameManager.eSeType.SeType_Event_012,
		GameManager.eSeType.SeType_EventEndNormal,
		GameManager.eSeType.SeType_Event_014,
		GameManager.eSeType.SeType_Event_015,
		GameManager.eSeType.SeType_Event_016,
		GameManager.eSeType.SeType_Event_017,
		
		GameManager.eSeType.SeType_Event_018,
		GameManager.eSeType.SeType_Event_019,
		GameManager.eSeType.SeType_Event_020,
		GameManager.eSeType.SeType_Event_021,
		GameManager.eSeType.SeType_Event_022,
		GameManager.eSeType.SeType_Event_023,
		
		GameManager.eSeType.SeType_Event_024,
		GameManager.eSeType.SeType_Event_025,
		GameManager.eSeType.SeType_Event_026,
		GameManager.eSeType.SeType_Event_027,
		GameManager.eSeType.SeType_Event_028,
		GameManager.eSeType.SeType_Event_029,
		
		GameManager.eSeType.SeType_Event_030,
		GameManager.eSeType.SeType_Event_031,
		GameManager.eSeType.SeType_Event_032,
		GameManager.eSeType.SeType_Event_033,
		GameManager.eSeType.SeType_Event_034,
		GameManager.eSeType.SeType_Event_035,
		
		GameManager.eSeType.SeType_Event_036,
		GameManager.eSeType.SeType_Event_037,
		GameManager.eSeType.SeType_Event_038,
		GameManager.eSeType.SeType_Event_039,
		GameManager.eSeType.SeType_Event_040,
		GameManager.eSeType.SeType_Event_041,
		
		GameManager.eSeType.SeType_Event_042,
		GameManager.eSeType.SeType_Event_043,
		GameManager.eSeType.SeType_Event_044,
		GameManager.eSeType.SeType_Event_045,
		GameManager.eSeType.SeType_Event_046,
		GameManager.eSeType.SeType_Event_047,
		
		GameManager.eSeType.SeType_Event_048,
		GameManager.eSeType.SeType_Event_049,
		GameManager.eSeType.SeType_Event_050,
		GameManager.eSeType.SeType_Event_051,
		GameManager.eSeType.SeType_Event_052,
		GameManager.eSeType.SeType_Event_053,
		
		GameManager.eSeType.SeType_Event_054,
		GameManager.eSeType.SeType_Event_055,
		GameManager.eSeType.SeType_Event_056,
		GameManager.eSeType.SeType_Event_057,
		GameManager.eSeType.SeType_Event_058,
		GameManager.eSeType.SeType_Event_059,
		
		GameManager.eSeType.SeType_Event_060,
		GameManager.eSeType.SeType_Event_061,
		GameManager.eSeType.SeType_Event_062,
		GameManager.eSeType.SeType_Event_063,
		GameManager.eSeType.SeType_Event_064,
		GameManager.eSeType.SeType_Event_065,
		
		GameManager.eSeType.SeType_Event_066,
		GameManager.eSeType.SeType_Event_067,
		GameManager.eSeType.SeType_Event_068,
		GameManager.eSeType.SeType_Event_069,
		GameManager.eSeType.SeType_Event_070,
		GameManager.eSeType.SeType_Event_071,
		
		GameManager.eSeType.SeType_Event_072,
		GameManager.eSeType.SeType_Event_073,
		GameManager.eSeType.SeType_Event_074,
		GameManager.eSeType.SeType_Event_075,
		GameManager.eSeType.SeType_Event_076,
		GameManager.eSeType.SeType_Event_077,
		
		GameManager.eSeType.SeType_Event_078,
		GameManager.eSeType.SeType_Event_079,

		GameManager.eSeType.SeType_Event_080,
		GameManager.eSeType.SeType_Event_081,
		GameManager.eSeType.SeType_Event_082,
		GameManager.eSeType.SeType_Event_083,
		GameManager.eSeType.SeType_Event_084,
		GameManager.eSeType.SeType_Event_085,
		
		GameManager.eSeType.SeType_Event_086,
		GameManager.eSeType.SeType_Event_087,
		GameManager.eSeType.SeType_Event_088,
		GameManager.eSeType.SeType_Event_089,
		GameManager.eSeType.SeType_Event_090,
		GameManager.eSeType.SeType_Event_091,
		
		GameManager.eSeType.SeType_Event_092,
		GameManager.eSeType.SeType_Event_093,
		GameManager.eSeType.SeType_Event_094,
		GameManager.eSeType.SeType_Event_095,
		GameManager.eSeType.SeType_Event_096,
		GameManager.eSeType.SeType_Event_097,
		
		GameManager.eSeType.SeType_Event_098,
		GameManager.eSeType.SeType_Event_099,
		GameManager.eSeType.SeType_Event_100,
	};

	public void PlayBgm(int bgmNo)
	{
		GameManager.playBgm(eBgmTable[bgmNo]);
	}

	public void StopBgm()
	{
		GameManager.stopBgm();
	}

	public uint PlayVoice(int voiceNo)
	{
		// Voice numbers go straight to GameManager without a table; the returned id is kept in
		// _voiceList for Destroy.
		uint uid = GameManager.playVoice(voiceNo);
		
		_voiceList.Add(uid);
		
		return uid;
	}

	public void StopVoice(uint uid)
	{
		GameManager.stopVoice(uid, 1.0f);
	}

    public void releaseVoice()
    {
        if (_voiceList != null)
		{
			foreach (uint uid in _voiceList)
			{
				StopSe(uid);
			}
			_voiceList.Clear();
		}
	}

	public uint PlaySe(int seNo)
	{
		// The returned id is kept in _seList so Destroy can stop it.
		uint uid = GameManager.playSe(eSeTable[seNo]);
		
		_seList.Add(uid);
		
		return uid;
	}
	
	public void StopSe(uint uid)
	{
		GameManager.stopSe(uid, 1.0f);
	}
	
    public void releaseSe()
    {
        // Stops each tracked sound with a one-second argument and empties the list.
        if (_seList != null)
		{
			foreach (uint uid in _seList)
			{
				StopSe(uid);
			}
			_seList.Clear();
		}
	}

    //フラグ情報取得.

    public void SetFlag(int eventType, int subId)
    {
        // Forwards to the screen given by SetScreenId; without one the call is dropped.
        if (m_screenId == 0)
            return;

        BaseScreen.sendMessage(m_screenId, screenEvent.eReceiveMessage.SetFlag, eventType, subId);
    }

    public int GetFlag(int eventType, int subId)
    {
        // Returns 0 without a screen; the reply is cast straight to int.
        if (m_screenId == 0)
            return 0;

        int flag = (int)BaseScreen.sendMessage(m_screenId, screenEvent.eReceiveMessage.GetFlag, eventType, subId);

        return flag;
    }

    public long GetPubDropMoney()
    {
        // Returns 0 without a screen; the reply is cast straight to long, as in GetArenaPointNow.
        if (m_screenId == 0)
            return 0;

        long money = (long)BaseScreen.sendMessage(m_screenId, screenEvent.eReceiveMessage.GetPubDropMoney, 0);

        return money;
    }

    public long GetArenaPointNow()
    {
        if (m_screenId == 0)
            return 0;

        long money = (long)BaseScreen.sendMessage(m_screenId, screenEvent.eReceiveMessage.GetArenaPointNow, 0);

        return money;
    }

    public void SetScreenId(uint id)
    {
        m_screenId = id;
    }

    public void SetSkipButtonEnable(bool bEnable)
    {
        // The gate Update checks first: false keeps the skip button hidden whatever else holds,
        // true lets the loading and fade conditions decide.
        m_skipButtonEnable = bEnable;
    }
}
