/*
 * Runs a Lua-scripted event screen as a phase machine. It loads the Event3dRoot scene, loads and
 * runs a script, and fades out when the script ends. It may then chain to the next script;
 * otherwise it fades back in. If a save type is set, it stores the end flag locally and over the
 * network, and shows a dialog when the server returns a reward, before the screen dies.
 * messageCallback answers flag and value queries using the data copied in by the constructor.
 * start records the playing BGM, and end restores it.
 */
using UnityEngine;
using KopiLua;

/// <summary>
/// Event画面.
/// </summary>
public class screenEvent : BaseScreen
{
	public enum eButtonLocalId
	{
		None = 0,
		Skip,
		All,
		
		_Max,
	};

	/// <summary>
	/// These are the queries that messageCallback answers; the getters return numbers, and GetFlag
	/// returns 1 or 0.
	/// </summary>
	public enum eReceiveMessage
	{
		SetFlag = 0,
		GetFlag,
		GetPubDropMoney,
		GetArenaPointNow,
	};
	
	public string _luaFileName;

	private KopiLuaControllerResource _lua;

	private enum PHASE
	{
		LOADING = 0,
		LOADING_WAIT,
		UPDATE,
		END_FADE,
		END_FADEOUT_WAIT,
		END_FADEIN_WAIT,
		NETWORK_WAIT,
		DIALOG_WAIT,
	};

	private PHASE _phase = PHASE.LOADING;

	private string _luaName = string.Empty;
	private bool _bFade = false;

	private INetReqEventScripts_setEventFlags _iNetReqEventFlags = null;

	private INetReqEventScripts_setEventFlags.SEventScriptFlags _flags = null;
	private INetReqBases_powerUp.SPigBase _pub = null;
	private INetReqKenkas_getMyScore.SArenaRef _arena = null;
	
	/// <summary>
	/// -1 means no BGM number was recorded, so end() skips restoring it.
	/// </summary>
	private int _iBgmNo = -1;
	
	/// <summary>
	/// A _saveType of -1 means no end flag is saved after the script finishes; SetFlag can replace
	/// both values.
	/// </summary>
	private int _saveType = -1;
	private int _saveId = -1;

	private CommonDialog.Mediator dialogMediator_;
	private uint iDialogId_;

	public screenEvent(EventParam param)
	{
		_lua = null;

		_luaName = param._filename;
		// _bFade controls the fade-out in start() and the fades around the script's end.
		_bFade	 = param._bFadeFlag;

		_flags = param._flags;
		_pub = param._pub;
		_arena = param._arena;

		_saveType = param._eventType;
		_saveId	  = param._subId;
	}

	/// <summary>
	/// Builds a small dialog with one red button, which is also the back button; isDialogEnd reads
	/// its close state.
	/// </summary>
	private void createDialog()
	{
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject(dialog, "UI_00"); 
		
		dialogMediator_ = dialog.getMediator();

		string[] buttons = {
			SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2),
		};

		dialogMediator_.setupDialog(
			CommonDialog.Small,
			SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 148),
			false,
			false,
			buttons
		);

		dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
		dialogMediator_.setBackButton(0);
	}
	
	private bool isDialogAlive()
	{
		return isObjectAlive(iDialogId_);
	}
	
	private bool isDialogEnd()
	{ 
		// With no dialog created, this reports ended.
		if(dialogMediator_ == null) return true;
		
		return dialogMediator_.close;
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Button input goes to the Lua controller only while one exists.
		if (_lua != null) {
			return _lua.sendButtonMessage(pParam);
		}

		return false;
	}

	protected override object messageCallback(object message, object[] args)
	{
		if(message is eReceiveMessage)
		{
			switch((eReceiveMessage)message)
			{
			case eReceiveMessage.SetFlag:
				// A SetFlag call must carry two ints. Otherwise it logs an error and falls through
				// to return null.
				if(!Utility.typeCheck(args, typeof(int), typeof(int)))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					_saveType = (int)args[0];
					_saveId = (int)args[1];
					return null;
				}
				break;
				
			case eReceiveMessage.GetFlag:
				if(!Utility.typeCheck(args, typeof(int), typeof(int)))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					// Like the pub and arena cases, a screen opened without flags answers 0.
					if (_flags != null && _flags.GetEndFlag((int)args[0], (int)args[1]))
						return 1;
					else
						return 0;
				}
				break;
				
			case eReceiveMessage.GetPubDropMoney:
				if(_pub == null)
				{
					return 0;
				}
				else
				{
					return _pub.base_drop_money;
				}
				
			case eReceiveMessage.GetArenaPointNow:
				if(_arena == null)
				{
					return 0;
				}
				else
				{
					// battle_point is returned as a long.
					return (long)_arena.battle_point;
				}
			}
		}

		return null;
	}

	public override void update()
	{
		PHASE phase;

		// updateMain runs repeatedly within one update until the phase stops changing or the
		// screen dies. For example, LOADING moves to LOADING_WAIT, and if loading has already
		// ended, UPDATE is reached in the same frame.
		while(true)
		{
			phase = _phase;
			updateMain();
			if(isDead() || phase == _phase)
				break;
		}
	}

	public void updateMain()
	{
		switch(_phase)
		{
		case PHASE.LOADING:
			if(_lua == null)
			{
				// A fresh controller is built each time LOADING runs with no script.
				_lua = new KopiLuaControllerResource();
				_lua.Init(_luaName, _luaName, null);
				_lua.Load();
				//	自分のScreen's Idを送る
				_lua.SetScreenId(getUniqueId());
				_phase = PHASE.LOADING_WAIT;
			}
			break;

		case PHASE.LOADING_WAIT:
			if(_lua.IsLoadEnd() == true)
			{
				_phase = PHASE.UPDATE;
				_lua.DoCode();
			}
			break;

		case PHASE.UPDATE:
			if(_lua.IsEnd() == true)
			{
				// The script can force the ending fade even if the screen opened without one, and
				// _bFade stays on after that.
				if (_bFade == false && _lua.getFadeForce() == true) {
					_bFade = true;
				}

				GameManager.resetFadeColor();
				if (_bFade == true) {
					GameManager.requestFadeOut();
				}
				_phase = PHASE.END_FADEOUT_WAIT;
			}
			break;

		case PHASE.END_FADEOUT_WAIT:
			if (GameManager.isFadeBusy() == false) {
				// A different next-script name tears down the current controller and restarts from
				// LOADING without fading in. The same name or no name ends the script run.
				_lua.clearAllActive();
				string luaNameNext = _lua.getNextLuaName();
				if (string.IsNullOrEmpty(luaNameNext) == false) {
					if (_luaName != luaNameNext) {
						_luaName = luaNameNext;
						_lua.Destroy();
						_lua = null;
						_phase = PHASE.LOADING;
					}
					else
					{
						Debug.Log("screenEvent Warning(SetNextLuaName) : The same file name... (" + _luaName + ")");

						if (_bFade == true) {
							GameManager.requestFadeIn();
						}
						_phase = PHASE.END_FADEIN_WAIT;
					}
				}
				else {
					if (_bFade == true) {
						GameManager.requestFadeIn();
					}
					_phase = PHASE.END_FADEIN_WAIT;
				}
			}
			break;

		case PHASE.END_FADEIN_WAIT:
			if (GameManager.isFadeBusy() == false) {
				// The script is destroyed here, so only the saved flag and network result remain.
				_lua.Destroy();
				_lua = null;
				if (_flags != null && _saveType != -1){
					//ローカルで端末に保存
					_flags.SetEndFlag(_saveType, _saveId);
					//networkでメッセージを送る前に、waitマーク表示
					
					GameManager.getScreenResident().getIndicator().setDisp(true);
					
					//通信! 戻りは成否
					_iNetReqEventFlags = new INetReqEventScripts_setEventFlags(_flags);

					//結果を待つ
					_phase = PHASE.NETWORK_WAIT;
				}
				else {
					//スイッチを変更する必要が無い
					requestDead();  
				}
			}
			break;

		case PHASE.NETWORK_WAIT:
			// The phase stays in NETWORK_WAIT, showing the indicator, until the request reports it
			// has ended.
			if((_iNetReqEventFlags != null) && (_iNetReqEventFlags.isEnd() == false))
			{
				break;
			}
			
			GameManager.getScreenResident().getIndicator().setDisp(false);
			
			//通信が出来ない
			if(_iNetReqEventFlags.isError() == true || _iNetReqEventFlags.isCanceled() == true)
			{
				requestDead();
				break;
			}
			else {
				// A reward in the response leads to the dialog; an error, a cancel or no reward
				// ends the screen.
				if(_iNetReqEventFlags._data.reward != null) {
					createDialog();
					_phase = PHASE.DIALOG_WAIT;
				}
				else {
					requestDead();
				}
			}
			break;

		case PHASE.DIALOG_WAIT:
			if (isDialogEnd() == true)
			{
				requestDead();
			}
			break;
		}
		
		return;
	}

	public override void end()
	{
		// This restores the BGM that start() recorded.
		if (_iBgmNo != -1)
			GameManager.playBgm(GameManager.bgmNo2BgmType(_iBgmNo));
	}

	public override bool readywait()
	{
		// The screen is not ready while a fade is still running.
		if (GameManager.isFadeBusy() == true) {
			return true;
		}
		return false;
	}

	public override void start()
	{
		if (_bFade == true) {
			GameManager.requestFadeOut();
		}

		_iBgmNo = GameManager.getPlayBgmNo();
	}

	public override bool loadwait()
	{
		GameObject objRoot;

		if(isLoadedScene("Event3dRoot", "Event_3d_Root") == false)
		{
			return true;
		}

		objRoot = ResourceManager.getLoadedGameObject("Event3dRoot");
		//ScreenModeFormatの調整
		float scale = 1.0f / (SystemManager.getScreenHeight() * 0.5f);
		Utility.setActiveFlagGameObject(objRoot, true);
		Utility.setScaleGameObject(Utility.getGameObject(objRoot, "Event_3d_Root"), new Vector3(scale, scale, scale));
		
		SystemManager.SetSceneScreenSize(new string[]{
			"Event_3d_Root/Anchor",
			});

		return false;
	}

	public override void load()
	{
		requestLoadScene("Event3dRoot", "Event_3d_Root", true);
	}
	
	// 解放
	public override void release()
	{
		// This covers a screen removed while a script is still loaded.
		if (_lua != null)
		{
			_lua.Destroy();
			_lua = null;
		}
	}
}
