using UnityEngine;
using Common;

/************************************************************
	
	クラス定義
	
************************************************************/
///////////////////////////////////////////////////////////////		
//
//	[ RootMain ] : BaseLayer
//		メインロジック
//
///////////////////////////////////////////////////////////////
public class RootMain : BaseLayer
{
//----------------------------- メソッド ----------------------------//
	//---------------------------------------------------------------//
	//functon	: OnDisable
	//brief		: 終了処理
	//---------------------------------------------------------------//
	private void OnDisable()
	{
		SystemManager.release();
	}

	//---------------------------------------------------------------//
	//functon	: Update
	//brief		: 更新
	//---------------------------------------------------------------//
	protected override void Update()
	{
		SystemManager.update();
	}

	//---------------------------------------------------------------//
	//functon	: LateUpdate
	//brief		: 更新
	//---------------------------------------------------------------//
	protected override void LateUpdate()
	{
		SystemManager.lateUpdate();
	}

	//---------------------------------------------------------------//
	//functon	: Start
	//brief		: 初期化
	//---------------------------------------------------------------//
	protected override void Start()
	{
		// 初期化画面を登録
		BaseScreen pScreen = new screenResident();
		SystemManager.addScreen(ref pScreen, "Resident");

		pScreen = new screenInit();
		SystemManager.addScreen(ref pScreen, "Init");
		
		GlobalSave.LoadOptionState();
		SoundManager soundmgr = SystemManager.getSoundManager();
		if(soundmgr != null) {
			soundmgr.SetMasterVolumeBgm(Common.GlobalWork.GetBgmVoluePercent() / 100.0f);
			soundmgr.SetMasterVolumeSe(Common.GlobalWork.GetSeVoluePercent() / 100.0f);
			soundmgr.SetMasterVolumeVoice(Common.GlobalWork.GetVoiceVoluePercent() / 100.0f);
		}

		if ( Common.GlobalWork.GetBattleEdgeFlag() == false ){	//低LODディスアブルする
			Shader.globalMaximumLOD = 250;
		}else{
			Shader.globalMaximumLOD = System.Int32.MaxValue;
		}
	}

	//---------------------------------------------------------------//
	//functon	: Awake
	//brief		: 起動準備
	//---------------------------------------------------------------//
	protected override void Awake()
	{
		ResourceManager.initialize();

		//	フレームレートは、設定に応じて60か30を目指す
		if ( Common.GlobalWork.GetFpsTypeFlag() ){
			Application.targetFrameRate = 60;
			QualitySettings.vSyncCount = 1;
		} else {
			Application.targetFrameRate = 30;
			QualitySettings.vSyncCount = 2;
		}

		//	ジャイロ入力は使わない
		Input.gyro.enabled = false;
		//	マルチタッチは使わない
		Input.multiTouchEnabled = false;

		Shader.globalMaximumLOD = System.Int32.MaxValue;//高LOD発動

		GameObject camFillScreen = new GameObject("FillScreen");
		camFillScreen.AddComponent<FillScreen>();
		
		// プログラムの初期化
		SystemManager.initialize();

		FoxPlugin.sendConversion("mobage-jp-APP_ID://");
		FoxPlugin.sendStartSession();

#if UNITY_IOS && !UNITY_EDITOR
		GameObject crittercism = new GameObject("Crittercism");
		crittercism.AddComponent<CrittercismInitIOS>();
#endif
#if  UNITY_ANDROID && !UNITY_EDITOR
		GameObject crittercism = new GameObject("Crittercism");
	 	crittercism.AddComponent<CrittercismInitAndroid>();                   
#endif
	}

	//---------------------------------------------------------------//
	//functon	: OnDestroy
	//brief		: リソースを開放する直前に呼ばれる
	//---------------------------------------------------------------//
	protected override void OnDestroy()
	{
		ResourceManager.release();
		Shader.globalMaximumLOD = System.Int32.MaxValue;
	}
	

    //------------------------------------------
	//フォーカスが外れたときに呼ばれる
    //------------------------------------------	
    protected void OnApplicationPause(bool pauseStatus)
    {
        GameManager.onApplicationPause(pauseStatus);
    }
    
	//------------------------------------------
	//アプリ終了時に呼ばれる
    //------------------------------------------	
	protected void OnApplicationQuit()
	{
		SystemManager.onApplicationQuit();
	}
}
