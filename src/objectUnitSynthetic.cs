/*
 * Runs the power-up or evolution presentation on the my-page screen, one step per frame. The
 * caller first sets the base and material unit ids with setUnitData and the server result with
 * setNetSacrifice or setNetEvolve, then lets the framework call initialize and update until
 * isProductionEnd reports true. update walks eStep: it loads the stage prefabs, the base unit's
 * full image and the line effect, and builds the material icons. It then hands each frame to
 * ExecProc (ePhase), which drives ProductionMain (eProductPhase): icons fly into the base unit, a
 * movie plays, and icons scatter outward. In power-up mode the exp gauge then replays the server's
 * level-up list. In evolution mode control passes to a reward character info object. BeforeUnit_
 * is the shared, in-place-advanced status, and release2 undoes every screen change once the
 * fade-out finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectUnitSynthetic : Base2DObject
{
	///////////////////////////////////////////////////////////////////////
	// 定数宣言
	///////////////////////////////////////////////////////////////////////
	private const int		MATERIAL_MAX			= 5;						//マテリアル最大数
	/// <summary>
	/// Scales the x and y of each material_icon_set_pos_ entry in InitParameter; for example (111,
	/// -168) becomes (133.2, -201.6), and z is kept as is.
	/// </summary>
	private const float		MATERIAL_OFFSET_RATE	= 1.2f;						//主ユニットとサブユニットの座標バランス調整用.
	/// <summary>
	/// Both gathering and scattering last exactly this many frames, because init_speed divides each
	/// icon's distance to the base unit by this value.
	/// </summary>
	private const float		MATERIAL_MOVE_TIME		= 20.0f;					//マテリアルの移動時間（Frame）.
	/// <summary>
	/// exp_up_proc adds exp_max / 60 per frame when exp_max is at least 60, otherwise 1 per frame;
	/// for exp_max 1500 that is 25 per frame, so a full bar takes about 60 frames.
	/// </summary>
	private const int		EXP_GAUGE_TIME			= 60;						//経験値ゲージ演出時間（Frame）.
	/// <summary>
	/// Sets the frame countdown in LevelupInfoTimer_ after each level-up; InitParameter also
	/// subtracts this value from the base unit's local y.
	/// </summary>
	private const float		LVUP_INFO_TIME			= 30f;						//レベルアップ部分の表示時間（Frame）

	//レイヤ.
	private const int		BASE_DEPTH				= 50;						//基準になるdepth値.

	//計算に使用
	private const float		START_INTERVAL = 	0.0f;						//エフェクト開始遅延時間（Frame）

	///////////////////////////////////////////////////////////////////////
	// メンバ変数
	///////////////////////////////////////////////////////////////////////
	private INetReqMypages_getAsyncMypageData.SUnit BeforeUnit_ = null;										//変更前のユニットデータ.
	/// <summary>
	/// Result unit sent by the server (or found by seq 1 as fallback); its lv_max bounds the gauge
	/// and drives the level colours. Left null in evolution mode.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SUnit AfterUnit_  = null;										//変更後のユニットデータ.
	/// <summary>
	/// Filled in InitParameter in the same order as MaterialUnitSeqList_, so index i matches
	/// MaterialUnitObj_[i] and MaterialUnitIcon_[i].
	/// </summary>
	List<INetReqMypages_getAsyncMypageData.SUnit>	MaterialUnitList_ = null;								//素材ユニット.

	/// <summary>
	/// Outer lifecycle state advanced by update; only Wait runs the presentation through ExecProc.
	/// </summary>
	private eStep				step_				= eStep.StartNetInit;									//進行状態.
	/// <summary>
	/// Presentation state used only inside ExecProc; End sends step_ to ProductOutInit.
	/// </summary>
	private ePhase				phase_				= ePhase.Start;											//演出進行状態.
	/// <summary>
	/// State of the gather/movie/scatter sequence inside ProductionMain; skip_proc compares it by
	/// enum order.
	/// </summary>
	private eProductPhase		product_phase_		= eProductPhase.Init;									//演出本体進行状態.
	/// <summary>
	/// Set by a Skip button press, read by skip_proc and the Result phase, and cleared at the end
	/// of every ExecProc call, so a press lasts exactly one frame.
	/// </summary>
	private bool				skipflag_			= false;												//スキップ要求.

	///////////////////////////////////////////////////////////////////////
	// リソース,インスタンスアクセス宣言
	///////////////////////////////////////////////////////////////////////
	private List<uint>			listResourceUniqueId			= new List<uint>();
	/// <summary>
	/// Three copies of the stage prefab, placed at x offsets -1, 0 and +1 under the my-page stage
	/// object.
	/// </summary>
	private GameObject[]		pStage			= null;
	private GameObject[]		pSky			= null;
	/// <summary>
	/// Holds a UITexture that receives the base unit's full image once loadwait sees it loaded; its
	/// y drives icon scale and depth.
	/// </summary>
	private GameObject			BaseUnitObj_ = null;														//主ユニットデータ.
	/// <summary>
	/// One holder per material id, parented under managed object 0; gathering and scattering move
	/// these holders, and the UnitIcon sits inside each.
	/// </summary>
	private GameObject[]		MaterialUnitObj_ = null;													//素材ユニットオブジェクト.
	/// <summary>
	/// Movie chosen by mode in initialize; DeleteMovie destroys it and nulls it when playback ends,
	/// so later code must null-check.
	/// </summary>
	private GameObject			MovieObj_	 = null;														//演出ムービー.
	private Sofdec2Manager		sofdec2Manager = null;													//Sofdec2マネージャー.
	/// <summary>
	/// Handle returned by the effect manager in start_line_effect; it is stopped when the movie
	/// ends or on skip.
	/// </summary>
	private uint					EffectId_ = 0;															//エフェクトID格納.
	/// <summary>
	/// Zero means the base image was never requested, and loadwait then skips waiting for it.
	/// </summary>
	private uint					BaseUnitResourceId_ = 0;
	/// <summary>
	/// Links a created UnitIcon to the seq id of the material unit it shows.
	/// </summary>
	class UNIT_ICON_INFO
	{
		public int			unit_seq_id; 
		public UnitIcon		icon;
	}

	///////////////////////////////////////////////////////////////////////
	// オペレータ定義
	///////////////////////////////////////////////////////////////////////
	// コンストラクタ
	public		objectUnitSynthetic()
	{
		//初期化データ
		listResourceUniqueId = new List<uint>();
		// The unit list is fetched from the screen here; UnitListSearch and update_local_base_unit
		// fetch it again if it is null.
		MaterialUnitList_ = null;
		ProductionInfo_ = null;

		MaterialUnitSeqList_ = null;
		NetSacrifice_ = null;
		// Minus one until setBaseUnitId supplies the real seq id, which load and InitParameter
		// then look up.
		BaseUnitSeq = -1;
		EvolutionMode_ = false;
		EvolutionFade_ = false;
		EffectId_ = 0;

		UnitListOrg_ = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
	}

	///////////////////////////////////////////////////////////////////////
	// privateメソッド
	///////////////////////////////////////////////////////////////////////
	// UI-Object名
	private static readonly string[] szUiObjectName =
	{
		"tanren_seikou",			//00
		"seikou_window",			//01
		"seikou_window_02",			//02
		"UI_09_seikou_font",		//03
		"UI_09_dai_seikou_font",	//04
		"UI_09_cho_seikou_font",	//05
		"UI_09_lv_up_font",			//06
		"seikou_gauge_line",		//07
		"seikou_exp_count_text",	//08
		"seikou_lv_count_01_text",	//09
		"seikou_lv_count_02_text",	//10
		"seikou_lv_count_03_text",	//11
		"seikou_lv_count_01_text_02",		//12
		"seikou_lv_count_02_text_02",		//13
		"seikou_lv_count_03_text_02",		//14
		"seikou_lv_count_04_text_",			//15
		"seikou_hp_count_01_text",			//16
		"seikou_hp_count_02_text",			//17
		"seikou_skill_count_01_text",		//18
		"seikou_skill_count_02_text",		//19
		"seikou_kaifuku_count_01_text",		//20
		"seikou_kaifuku_count_02_text",		//21
		"seikou_attack_count_01_text",		//22
		"seikou_attack_count_02_text",		//23
		"seikou_defense_count_01_text",		//24
		"seikou_defense_count_02_text",		//25
		"result_chara_01",					//26
		"tanren_seikou_window",				//27
	};

	//3DStage
	private void start()
	{
		//StageObject Load / Create
		//ステージは最初のプレハブを使い、アニメーション状態はMypageに合わせる

		//3d to 3d to 2dステージ（次のシーンでステージを表示無しにするとUIカメラでステージを撮影出来ない為、後で消す）
		var mypagestageObj = GameObject.Find("MyPage_3d_Root/Anchor/ModelRoot/Stage");
		// Moves and scales the my-page stage object, which then becomes the parent of the newly
		// created stage and sky copies.
		mypagestageObj.transform.localPosition = new Vector3(0,180,0);
		mypagestageObj.transform.localScale = new Vector3( 640f, 640f, 1);

		pStage	= new GameObject[3];
		pSky	= new GameObject[3];
		// Index 0 is the stage prefab and index 1 the sky prefab, because load adds their ids in
		// that order.
		Object pobj1		= ResourceManager.getPrefab(listResourceUniqueId[ 0]);
		Object pobj2		= ResourceManager.getPrefab(listResourceUniqueId[ 1]);
		//ループ
		for( int i = 0; i < 3; ++i )
		{
			//オブジェクト作成
			pStage[i] = Object.Instantiate(pobj1) as GameObject;
			pStage[i].name						= pobj1.name;
			pStage[i].transform.parent			= mypagestageObj.transform;
			var tmppos							= pStage[i].transform.localPosition;
			// Shifts copy i by i - 1 local units, giving -1, 0 and +1, so the three copies sit
			// side by side under the scaled parent.
			tmppos.x													+= ((float)i - 1);
			pStage[i].transform.localPosition	= tmppos;
			pStage[i].transform.localScale		= new Vector3( 1.0f, 1.0f, 1.0f );
			pStage[i].transform.localRotation	= pStage[i].transform.localRotation;

			//カメラより親になるのでレイヤーはUIにしておく
			Utility.changeLayer(pStage[i], 18);

			//オブジェクト作成
			pSky[i] = Object.Instantiate(pobj2) as GameObject;
			pSky[i].name							= pobj2.name;
			pSky[i].transform.parent				= mypagestageObj.transform;
			tmppos									= pSky[i].transform.localPosition;
			tmppos.x													+= ((float)i - 1);
			pSky[i].transform.localPosition			= tmppos;
			pSky[i].transform.localScale			= new Vector3( 1.0f, 1.0f, 1.0f );
			pSky[i].transform.localRotation			= pSky[i].transform.localRotation;
			
			//カメラより親になるのでレイヤーはUIにしておく
			Utility.changeLayer(pSky[i], 18);
			
	}
	}

	/// <summary>
	/// Returns true while anything is still loading: the two prefabs, then the base texture, then
	/// the line effect. Once the base texture is ready, each call assigns it to BaseUnitObj_, which
	/// InitParameter must already have created.
	/// </summary>
	private bool loadwait()
	{
		if(listResourceUniqueId != null)
		{
			foreach(var uniqueid in listResourceUniqueId)
			{
				if(ResourceManager.isLoaded(uniqueid) == false)
				{
					//リソース未ロード.
					return	true;
				}
			}
		}

		// A zero id means no base image was requested, so this check is skipped entirely.
		if(BaseUnitResourceId_ != 0)
		{
			if(ResourceManager.isLoaded(BaseUnitResourceId_) == false)
			{
				return true;
			}
			else
			{
				BaseUnitObj_.GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(BaseUnitResourceId_);	//正面.
			}
		}

		if(!SystemManager.getEffectManager().isLoaded(EEffectResource.Effect02001))
		{
			return	true;
		}

		//リソース読み込み完了.
		return	false;
	}

	//リソース読み込み.
	private void load()
	{
		//Mypage3dに不要なものが多いので、新規で作る.
		string	resource1		= GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StagePrefab, 1);
		string	resource2		= GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StageSkyPrefab, 1);

		var resourceid_1		= ResourceManager.requestLoad(resource1, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false);
		var resourceid_2		= ResourceManager.requestLoad(resource2, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE, false);

		listResourceUniqueId.Add(resourceid_1);
		listResourceUniqueId.Add(resourceid_2);

		// The base unit's image_no comes from the my-page unit list entry that matches
		// BaseUnitSeq.
		INetReqMypages_getAsyncMypageData.SUnit UnitListCheck = UnitListSearch(BaseUnitSeq);

		string	resource_base = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaFullPng, UnitListCheck.image_no);
		BaseUnitResourceId_	= ResourceManager.requestLoadCache(resource_base, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);

		SystemManager.getEffectManager().Load(EEffectResource.Effect02001);
	}

	/////////////////////////////////////////////////////////////////////////////////
	// 
	// Public methods
	//
	/////////////////////////////////////////////////////////////////////////////////
	//初期化.
	public override void initialize()
	{
		// Hides my-page UI pieces and creates the movie. Mode must already be set by
		// setNetSacrifice or setNetEvolve, because it selects the movie type.
		base.initialize();

		// Registers the names of szUiObjectName by position. The code then passes eUiObject values
		// as indices, so that array must keep the same order as eUiObject.
		setupManageObjects(szUiObjectName);

		// These four screen changes are reversed in release2, except the parameter plate, which is
		// only restored in power-up mode.
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, false);
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, false);
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveHelp, false);
		sendMessageScreen(screenMyPage.eReceiveMessage.SetBgDisable,0.5f);

		sofdec2Manager = SystemManager.getSofdec2Manager();

		// Max is only a starting value; one of the two branches below always replaces it.
		Sofdec2Manager.MovieType eMovieType = Sofdec2Manager.MovieType.Max;
		if(EvolutionMode_ == false)
		{
			eMovieType = Sofdec2Manager.MovieType._201;
		}
		else
		{
			eMovieType = Sofdec2Manager.MovieType._202;
		}
		MovieObj_ = sofdec2Manager.CreateMovie( eMovieType );
		Vector3	scale = Vector3.zero;
		// Only x and y are filled by reference, so the localScale applied below keeps z at zero.
		sofdec2Manager.GetMovieSize(eMovieType, ref scale.x, ref scale.y);
		if(MovieObj_ != null)
		{
			MovieObj_.transform.localScale = scale;

			//透明状態に見せない.
			MeshRenderer temp = MovieObj_.GetComponentInChildren<MeshRenderer>();
			// The renderer stays off until the Effect phase sees the player report Playing.
			temp.enabled = false;
		}

		// Resets the state machines, so a new run starts from StartNetInit with no pending skip.
		step_				= eStep.StartNetInit;
		phase_				= ePhase.Start;
		skipflag_			= false;
	}

	//初期化.
	public override void _initialize()
	{
		base._initialize();
	}

	//動作.
	public override	void update()
	{
		// Advances eStep one state per frame; several states only pass through, which spaces the
		// setup work over separate frames.
		base.update();

		switch(step_)
		{
		case eStep.StartNetInit:
			step_ = eStep.StartNetWait;
			break;

		case eStep.StartNetWait:
			step_ = eStep.LoadInit;
			break;

		// InitParameter runs before load so BaseUnitObj_ exists when loadwait assigns the loaded
		// texture.
		case eStep.LoadInit:
			InitParameter();
			load();
			step_		= eStep.Load;
			break;

		case eStep.Load:
			if(loadwait() == false)
			{
				step_	= eStep.InInit;
			}
			break;

		// start needs the prefabs that loadwait has just confirmed as loaded.
		case eStep.InInit:
			start();
			setActiveFlag(true);
			step_		= eStep.In;
			break;

		case eStep.In:
			step_ = eStep.WaitInit;
			break;

		// Sets the initial icon size and depth from their starting positions before the first
		// presentation frame.
		case eStep.WaitInit:
			calc_material_icon_scale();

			step_ = eStep.Wait;
			break;

		case eStep.Wait:
			ExecProc();
			break;

		case eStep.EndNetInit:

			break;

		case eStep.EndNetWait:
			break;

		// In evolution mode the white fade already happened in ProductionMain, so no extra fade is
		// requested here.
		case eStep.ProductOutInit:
			if(EvolutionMode_ == false)
			{
				GameManager.requestFadeOut(eFadeList.Normal , GameManager.DefFadeTime);
			}
			step_ = eStep.ProductOutWait;
			break;

		// release2 runs once, hidden behind the finished fade-out, before the fade-in starts.
		case eStep.ProductOutWait:
			if((EvolutionMode_ == false) && (GameManager.isFadeOutEnd() == false))
			{
				break;
			}
			release2();
			step_ = eStep.OutInit;
			break;

		case eStep.OutInit:
			if(EvolutionMode_ == false)
			{
				GameManager.requestFadeIn(eFadeList.Normal , GameManager.DefFadeTime);
			}
			step_ = eStep.Out;
			break;

		// Reaching End is what isProductionEnd reports to the caller.
		case eStep.Out:
			if((EvolutionMode_ == false) && (GameManager.isFadeInEnd() == false))
			{
				break;
			}
			step_ = eStep.End;
			break;

		case eStep.End:
			break;

		}
	}

	//メッセージ制御.
	public override object messageCallback(object message, object[] args)
	{
		// When the evolution result view reports it is done, it is asked to die;
		// call_evolution_result then sees isAlive false and lets the evolution flow finish.
		if(message is objectResultRewardChara.eReceiveMessage)
		{
			switch((objectResultRewardChara.eReceiveMessage)message)
			{
				case objectResultRewardChara.eReceiveMessage.EndResultRewardCharaInfo:
					rewardCharaInfo_.requestDead();
				break;
		
				default:
				break;
			}
		}

		return	base.messageCallback(message, args);
	}

	//破棄.
	public override void release()
	{
		// Only the base release runs here; this object's own teardown happens in release2, which
		// update calls during the fade-out.
		base.release();
	}
	/// <summary>
	/// Tears down everything the presentation created and restores the my-page UI. MaterialUnitObj_
	/// must be allocated, so InitParameter must have run first.
	/// </summary>
	public void release2()
	{
		//管理リスト破棄.
		BeforeUnit_					= null;
		AfterUnit_					= null;
		MaterialUnitList_			= null;
		MaterialUnitSeqList_		= null;
		MaterialUnitIcon_			= null;
		UnitListOrg_				= null;
		NetSacrifice_ 				= null;
		NetEvolve_					= null;
		ProductionInfo_				= null;

		// Closes the line effect resource that load requested.
		SystemManager.getEffectManager().Close(EEffectResource.Effect02001);

		sofdec2Manager				= null;

		if(MovieObj_ != null)
		{
			Object.Destroy(MovieObj_);
			MovieObj_				= null;
		}

		//リソースのアンロード.
		if(pSky != null)
		{
			foreach(GameObject Sky in pSky)
			{
				Utility.DestroyImmediate(Sky);
			}
			pSky = null;
		}

		if(pStage != null)
		{
			foreach(GameObject Stage in pStage)
			{
				Utility.DestroyImmediate(Stage);
			}
			pStage = null;
		}

		if(BaseUnitObj_ != null)
		{
			Utility.DestroyImmediate(BaseUnitObj_);
			BaseUnitObj_			= null;
		}

		// Destroys each material holder; their UnitIcon objects were added as children of these
		// holders.
		for(int i = 0; i < MaterialUnitObj_.Length; i++)
		{
			if(MaterialUnitObj_[i] != null)
			{
				Utility.DestroyImmediate(MaterialUnitObj_[i]);
				MaterialUnitObj_[i]	= null;
			}
		}

		//リソースの開放.
		if(listResourceUniqueId != null)
		{
			foreach(uint uniqueid in listResourceUniqueId)
			{
				// Frees the stage and sky prefab loads; the list is then cleared so a second call
				// releases nothing twice.
				ResourceManager.release(uniqueid, true);
			}
		}
		listResourceUniqueId.Clear();


		if(EvolutionMode_ == false)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);
		}
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, true);
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveHelp, true);
		sendMessageScreen(screenMyPage.eReceiveMessage.SetBgEnable , new Color( 1f , 1f , 1f  ), 0.5f );

		// Hides the root managed object, which is also the parent of all material holders.
		getManageGameObject(0).SetActive(false);

		// Makes sure a looping gauge sound does not outlive the presentation.
		StopGaugeSe();
	}

	/// <summary>
	/// Builds the base unit holder and the material icons. In power-up mode it also fills the
	/// status panel with the starting values. It needs BaseUnitSeq, MaterialUnitSeqList_ and
	/// ProductionInfo_ to be set already.
	/// </summary>
	private void InitParameter()
	{
		// Twenty-eight is the number of managed UI objects, so every panel starts hidden and is
		// turned on only where needed.
		for(int j = 0; j < 28; j++)
		{
			getManageGameObject(j).SetActive(false);
		}
		if(EvolutionMode_ ==false)
		{
			getManageGameObject(27).SetActive(true);
		}
		//ベースユニット生成.
		BaseUnitObj_ = new GameObject();
		BaseUnitObj_.name = "base_unit";
		BaseUnitObj_.transform.parent = getManageGameObject(26).transform;
		// Lowers the base holder by LVUP_INFO_TIME local units relative to its default position
		// under result_chara_01.
		BaseUnitObj_.transform.localPosition = new Vector3((float)BaseUnitObj_.transform.localPosition.x, (float)BaseUnitObj_.transform.localPosition.y - LVUP_INFO_TIME, (float)BaseUnitObj_.transform.localPosition.z);
	    BaseUnitObj_.AddComponent<UITexture>();
	    // Takes the depth of the result_chara_01 widget so the base image draws at that layer.
	    BaseUnitObj_.GetComponent<UITexture>().depth = getManageGameObject(26).GetComponent<UIWidget>().depth;

		Utility.changeLayer(BaseUnitObj_, 13);

		getManageGameObject(26).SetActive(true);

		//サブユニット生成.
		MaterialUnitList_ = new List<INetReqMypages_getAsyncMypageData.SUnit>();

		// Positions come from the five-entry material_icon_set_pos_ table, so at most five
		// material ids can be placed.
		MaterialUnitObj_ = new GameObject[MaterialUnitSeqList_.Count];
		MaterialUnitIcon_ = new UNIT_ICON_INFO[MaterialUnitSeqList_.Count];
		for(int i = 0; i < MaterialUnitSeqList_.Count; i++)
		{
			INetReqMypages_getAsyncMypageData.SUnit UnitListCheck = null;
			UnitListCheck = UnitListSearch(MaterialUnitSeqList_[i]);

			//ユニットデータ.
			MaterialUnitList_.Add(UnitListCheck);

			Vector3 temp_position;
			temp_position = new Vector3();
			// Position 0 becomes (133.2, -201.6, 0) after multiplying by 1.2.
			temp_position.x = (material_icon_set_pos_[i].x * MATERIAL_OFFSET_RATE);
			temp_position.y = (material_icon_set_pos_[i].y * MATERIAL_OFFSET_RATE);
			temp_position.z = (material_icon_set_pos_[i].z);

			MaterialUnitObj_[i] = new GameObject();
			MaterialUnitObj_[i].name = "material_unit" + i.ToString();
		    MaterialUnitObj_[i].transform.parent = getManageGameObject(0).transform;
		    MaterialUnitObj_[i].transform.localPosition = temp_position;
		    MaterialUnitObj_[i].transform.localScale = new Vector3(1f, 1f, 1f);
		    MaterialUnitObj_[i].AddComponent<UIWidget>();

	       Utility.changeLayer(MaterialUnitObj_[i], 13);
//素材ユニット.

		GameObject	pObjItem				= MaterialUnitObj_[i];
		UIWidget	pObjItemWidget			= pObjItem.GetComponent<UIWidget>();

	   	// An image_no of 0 falls back to image 1 for the icon texture.
	   	string Path = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (UnitListCheck.image_no == 0) ? 1 : UnitListCheck.image_no);

		UnitIcon comp = new UnitIcon();
		comp.parentObject = pObjItem;
		addObject(comp, string.Empty);

		comp.SetUnitData(UnitListCheck, string.Empty, string.Empty, true);
		comp.SetTexture( ResourceManager.requestLoadCache( Path, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false ) );
		// The icon is sized to the holder widget's width and height, and its depth is set from
		// that widget.
		comp.setScale(new Vector3((float)pObjItemWidget.width, (float)pObjItemWidget.height, 1f));
		comp.setDepthVal(pObjItemWidget.depth);
		MaterialUnitIcon_[i] = new UNIT_ICON_INFO();
		MaterialUnitIcon_[i].icon = comp;
		// Remembers which material seq id this icon shows.
		MaterialUnitIcon_[i].unit_seq_id = (int)UnitListCheck.unit_seq_id;

		comp.SetAppend(DataList.eAppendType.None);
		}

		//ユニットのスケールを決定.
		calc_material_icon_scale();

		// Evolution mode shows no status panel, so setup stops after the icons.
		if(EvolutionMode_ == true)
		{
			return;
		}
		//変更前データ
		BeforeUnit_ = UnitListSearch(BaseUnitSeq);
		//変更後データ
		AfterUnit_ = ProductionInfo_._data.unit;

		//成功バナー.
		getManageGameObject(getLimitUpUiObject(eUiObject.Seikou_window)).SetActive(true);

		if(AfterUnit_ == null)
		{
			DebugLog.PrintError("After Unit Data = null.\n");
		}

		// AfterUnit_.lv_max bounds the gauge; exp_up_proc stops as soon as BeforeUnit_.lv reaches
		// it.
		int LvMax = AfterUnit_.lv_max;

		int LvResult = BeforeUnit_.lv;
		int UpExpResult = getLvUpExp();
		int BaseUnitExp = BeforeUnit_.exp;

		// Shows the remaining exp to the next level, which is the getLvUpExp value minus the
		// current exp, through message 259.
		getManageGameObject(8).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO , 259 , UpExpResult - BaseUnitExp);
		//現LV.
		getManageGameObject(getLimitUpUiObject(eUiObject.CurrentLevel)).GetComponent<UILabel>().text = LvResult.ToString().PadLeft(3);
		getManageGameObject(getLimitUpUiObject(eUiObject.CurrentLevel)).GetComponent<UILabel>().color = GameManager.getLvColor(AfterUnit_.unit_id , LvResult , LvMax);
		//LV上限.
		getManageGameObject(getLimitUpUiObject(eUiObject.MaxLevel)).GetComponent<UILabel>().text = LvMax.ToString().PadRight(3);
		getManageGameObject(getLimitUpUiObject(eUiObject.MaxLevel)).GetComponent<UILabel>().color = GameManager.getLvColorLvMax(AfterUnit_.unit_id , LvMax);

		//Skill_Lv.
		getManageGameObject(18).GetComponent<UILabel>().text = BeforeUnit_.skill_lv.ToString().PadLeft(2);
		//HP.
		getManageGameObject(16).GetComponent<UILabel>().text = BeforeUnit_.hp.ToString().PadLeft(5);
		//Recover.
		getManageGameObject(20).GetComponent<UILabel>().text = BeforeUnit_.recover.ToString().PadLeft(5);
		//Attack.
		getManageGameObject(22).GetComponent<UILabel>().text = BeforeUnit_.attack.ToString().PadLeft(5);
		//Defense.
		getManageGameObject(24).GetComponent<UILabel>().text = BeforeUnit_.defense.ToString().PadLeft(5);

		getManageGameObject(8).SetActive(true);
		getManageGameObject(getLimitUpUiObject(eUiObject.CurrentLevel)).SetActive(true);
		getManageGameObject(getLimitUpUiObject(eUiObject.MaxLevel)).SetActive(true);
		getManageGameObject(18).SetActive(true);
		getManageGameObject(16).SetActive(true);
		getManageGameObject(20).SetActive(true);
		getManageGameObject(22).SetActive(true);
		getManageGameObject(24).SetActive(true);

		// When the limit level rose, label 15 shows the gain, for example "(+2)".
		int limitup = getLimitUp();
		if(limitup > 0)
		{
			getManageGameObject(15).GetComponent<UILabel>().text = "(+" + limitup.ToString() + ")";
			getManageGameObject(15).SetActive(true);
		}

		// Gauge fill is the current exp over the next-level value; exp 300 with a value of 1200
		// gives 0.25.
		getManageGameObject(7).GetComponent<UISprite>().fillAmount = (float)BaseUnitExp/(float)UpExpResult;
		getManageGameObject(7).SetActive(true);

		// Clearing lastAddParam_ makes ResultAddParam rebuild the totals, and lastAddSkil_ is the
		// skill level those totals are measured from.
		lastAddParam_ = null;
		lastAddSkil_ = BeforeUnit_.skill_lv;
	}

	/// <summary>
	/// A skip is taken only while the presentation runs and not while the evolution result view is
	/// showing. Matching presses set skipflag_ and are consumed; everything else goes to the base
	/// handler.
	/// </summary>
	public override bool	sendButtonMessage(InputReceiveParam pParam)
	{
		if((step_ == eStep.Wait) && (product_phase_ != eProductPhase.EvoResult))
		{
			int type = 5;
			if(pParam.iId_ == type)
			{
				eButtonLocalId localId = (eButtonLocalId)pParam.iLocalId_;
				switch(localId)
				{
				case eButtonLocalId.Skip:
					skipflag_	= true;
					return true;

				default:
					break;
				}
			}

		}

		return	base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Runs one presentation frame. It advances phase_, applies any pending skip through skip_proc,
	/// and in power-up mode redraws the exp text and gauge and counts down the status refresh
	/// timer.
	/// </summary>
	private void ExecProc()
	{
		switch(phase_)
		{
		case ePhase.Start:
			product_phase_		= eProductPhase.Init;
			phase_				= ePhase.Production;
			break;

		// ProductionMain returns true only when its own End state is reached, and only then does
		// the result part begin.
		case ePhase.Production:
			if(ProductionMain() == true)
			{
				if(EvolutionMode_ == false)
				{
					// success_type 0, 1 and 2 choose the banner, jingle and voice; any other value
					// shows none of them but still moves to Success.
					switch(ProductionInfo_._data.success_type)
					{
					case 0:		//「成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
						getManageGameObject(3).SetActive(true);
						GameManager.playJingle(GameManager.eJingleType.JingleType_SuccessLevel0);
						if(AfterUnit_ != null)
						{
							MessageData.UnitVoiceMaster master = GameManager.getUnitVoiceMaster(AfterUnit_.unit_id);
							if(master != null)
							{
								int id = master.powerup_success;
								// A voice id of -1 means the unit has no voice for this event.
								if(id != -1)
								{
									SystemManager.getSoundManager().PlayVoice(id);
								}
							}
						}
						break;

					case 1:		//「大成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
						getManageGameObject(4).SetActive(true);
						GameManager.playJingle(GameManager.eJingleType.JingleType_SuccessLevel1);
						if(AfterUnit_ != null)
						{
							MessageData.UnitVoiceMaster master = GameManager.getUnitVoiceMaster( AfterUnit_.unit_id );
							if(master != null)
							{
								int id = master.powerup_lvup;
								if(id != -1)
								{
									SystemManager.getSoundManager().PlayVoice(id);
								}
							}
						}
						break;

					case 2:		//「超成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
						getManageGameObject(5).SetActive(true);
						GameManager.playJingle(GameManager.eJingleType.JingleType_SuccessLevel2);
						if(AfterUnit_ != null)
						{
							MessageData.UnitVoiceMaster master = GameManager.getUnitVoiceMaster( AfterUnit_.unit_id );
							if(master != null)
							{
								int id = master.powerup_ultra_success;
								if(id != -1)
								{
									SystemManager.getSoundManager().PlayVoice(id);
								}
							}
						}
						break;
					}
					phase_				= ePhase.Success;

				}
				else
				{
					// Evolution has no gauge, so it jumps straight to End once the result view is
					// done.
					phase_				= ePhase.End;
				}
			}
			// skip_proc runs after the phase change, so a skip on the same frame collapses
			// straight to the result.
			skip_proc();
			break;

		// Waits for the banner animation chosen by success_type to stop before starting the gauge.
		case ePhase.Success:
			bool isBannerPlaying = false;
			switch(ProductionInfo_._data.success_type)
			{
			case 0:		//「成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
				isBannerPlaying	= getManageGameObject(3).GetComponent<Animation>().isPlaying;
				break;

			case 1:		//「大成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
				isBannerPlaying	= getManageGameObject(4).GetComponent<Animation>().isPlaying;
				break;

			case 2:		//「超成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
				isBannerPlaying	= getManageGameObject(5).GetComponent<Animation>().isPlaying;
				break;
			}
			if(isBannerPlaying == false)
			{
				// The gauge starts from the first entry of level_up_params.
				LevelupCount_		= 0;
				phase_				= ePhase.GaugeUp;
			}
			skip_proc();
			break;

		case ePhase.GaugeUp:
			switch(exp_up_proc())
			{
			case eExpProc.Now:
				// A handle of 0 means no gauge sound is playing, so the looping sound starts only
				// once per fill.
				if(GaugeSeHandl_ == 0)
				{
					GaugeSeHandl_ = GameManager.playSe(GameManager.eSeType.SeType_GaugeUp);
				}
			break;

			// Crossing a level refreshes the base numbers, then shows the gains of the entry just
			// crossed. The index then moves on, and if another entry exists its absolute stats
			// become the new BeforeUnit_ values.
			case eExpProc.Up:
				GameManager.playJingle(GameManager.eJingleType.JingleType_Levelup);

				//ベースデータに適応
				disp_param_update();
				//増加値を適応
				lvup_addparam_update(ProductionInfo_._data.level_up_params[LevelupCount_] , 1 );

				LevelupCount_++;
				if(LevelupCount_ < ProductionInfo_._data.level_up_params.Count)
				{
					before_unit_param_update( ProductionInfo_._data.level_up_params[LevelupCount_] );
				}
				getManageGameObject(6).SetActive(true);
				phase_			= ePhase.LevelUp;
			break;

			// The gauge is finished; skilUpCheck may still raise the skill level from the final
			// entry before the result totals appear.
			case eExpProc.End:
				//獲得スキルレベルがUPしているかのチェック.
				skilUpCheck();
				StopGaugeSe();
				phase_			= ePhase.Result;
			break;
			}
			skip_proc();
			break;

		// Waits for the level-up animation, then resumes filling from the next entry.
		case ePhase.LevelUp:
			bool isLevelUpPlaying = getManageGameObject(6).GetComponent<Animation>().isPlaying;
			if(isLevelUpPlaying == false)
			{
				phase_			= ePhase.GaugeUp;
			}
			skip_proc();
			break;

		case ePhase.Result:
			// Totals are shown only after the refresh timer has run out, so they do not overlap
			// the per-level gains that disp_param_update clears.
			if( LevelupInfoTimer_ <= 0f )
			{
				ResultAddParam();
			}
			if(skipflag_ == true)
			{
				phase_	= ePhase.End;
			}
			break;

		// Resets phase_ so a later run starts clean, and hands the exit fade to update.
		case ePhase.End:
			phase_			= ePhase.Start;
			step_			= eStep.ProductOutInit;
			break;
		}
		
		// The exp text and gauge are rebuilt from BeforeUnit_ every frame, which is how the gauge
		// fill animates.
		if(EvolutionMode_ == false)
		{
			int UpExpResult = getLvUpExp();
			int BaseUnitExp = BeforeUnit_.exp;

			getManageGameObject(8).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO , 259 , (UpExpResult - BaseUnitExp));

			getManageGameObject(7).GetComponent<UISprite>().fillAmount = (float)BeforeUnit_.exp/(float)getLvUpExp();

			//Counter減算.
			if(LevelupInfoTimer_ > 0f)
			{
				// The timer set by before_unit_param_update or skilUpCheck counts down one per
				// frame; after 30 frames disp_param_update hides the gains and redraws the base
				// numbers.
				LevelupInfoTimer_ -= 1f;
				if(LevelupInfoTimer_ <= 0f)
				{
					disp_param_update();
				}
			}
		}
		// Clearing here limits a Skip press to the single frame that follows it.
		skipflag_ = false;
	}

	/// <summary>
	/// Runs the gather, movie and scatter sequence, plus in evolution mode the fade and result
	/// view. It returns true only in End and updates icon size and depth on every other frame.
	/// </summary>
	private bool ProductionMain()
	{
		switch(product_phase_)
		{
		case eProductPhase.Init:
			// Base unit scale starts at 1 and is changed by isMoviePlay and material_scatter.
			BaseUnitObj_.transform.localScale = new Vector3( 1f , 1f , 1f);
			unit_scale = 1.0f;
			init_speed();
			move_counter_ = 0;
			product_phase_ = eProductPhase.Interval;
			break;

		case eProductPhase.Interval:
			// The counter is incremented before the compare, so with START_INTERVAL at 0 this
			// passes on the first frame.
			if((move_counter_ += 1) >= START_INTERVAL)
			{
				start_line_effect();
				move_counter_ = 0;
				product_phase_ = eProductPhase.Attack;
				GameManager.playSe(GameManager.eSeType.SeType_Pounce);
			}
			break;

		case eProductPhase.Attack:
			if(material_move() == false)
			{
				// Without a usable movie, the sequence goes straight to scattering, so the
				// presentation still ends.
				if(MovieObj_ == null || sofdec2Manager.GetStatus(MovieObj_) == CriManaPlayer.Status.Error)
				{
					DebugLog.Print("Effect Movie Error.\n");
					GameManager.playSe(GameManager.eSeType.SeType_Spatter);
					product_phase_ = eProductPhase.Scatter;
				}
				else
				{
					sofdec2Manager.PlayMovie( MovieObj_, 0 );
					product_phase_ = eProductPhase.Effect;
					GameManager.playSe(GameManager.eSeType.SeType_PowerUp);
				}
			}
			break;

		case eProductPhase.Effect:

			// The renderer hidden in initialize is shown only once frames are actually playing.
			if(sofdec2Manager.GetStatus( MovieObj_ ) == CriManaPlayer.Status.Playing)
			{
				MeshRenderer temp = MovieObj_.GetComponentInChildren<MeshRenderer>();
				temp.enabled = true;
			}
			// isMoviePlay returns false after it has destroyed the finished or failed movie.
			if(isMoviePlay() == false)
			{
				SystemManager.getEffectManager().Stop(EffectId_);
				product_phase_ = eProductPhase.Scatter;
				GameManager.playSe(GameManager.eSeType.SeType_Spatter);
			}
			break;

		case eProductPhase.Scatter:
			// material_scatter returns false once MATERIAL_MOVE_TIME frames have passed.
			if(material_scatter() == false)
			{
				if(EvolutionMode_ == false)
				{
					product_phase_ = eProductPhase.End;
				}
				else
				{
					GameManager.setFadeRgb(eFadeList.Normal, 1.0f, 1.0f, 1.0f);
					GameManager.requestFadeOut(eFadeList.Normal , GameManager.DefFadeTime);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetBgEnable , new Color( 1f , 1f , 1f  ), 0.5f );
					product_phase_ = eProductPhase.EvoFadeOutInit;
				}
			}
			break;

		case eProductPhase.EvoFadeOutInit:
			GameManager.setFadeRgb(eFadeList.Normal, 1.0f, 1.0f, 1.0f);
			GameManager.requestFadeOut(eFadeList.Normal , GameManager.DefFadeTime);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetBgEnable , new Color( 1f , 1f , 1f  ), 0.5f );
			// Swaps the unit list entry for the evolved unit before the result view opens.
			update_local_base_unit();
			product_phase_ = eProductPhase.EvoFadeOutWait;
			break;

		case eProductPhase.EvoFadeOutWait:
			if(GameManager.isFadeOutEnd() == false)
			{
				break;
			}
			// call_evolution_result_init always returns true, so the view opens on the first frame
			// after the fade ends.
			if(call_evolution_result_init() == false)
			{
				break;
			}
			product_phase_ = eProductPhase.EvoResult;
			break;

		case eProductPhase.EvoResult:
			if(call_evolution_result() == false)
			{
				break;
			}
			product_phase_ = eProductPhase.End;
			break;

		case eProductPhase.End:
			return true;
		}
		// Keeps each icon's size and depth in step with its current position while icons move.
		calc_material_icon_scale();
		return false;
	}

	//初期化.
	private void init_speed()
	{
		// Per-frame velocity is the distance to the base divided by MATERIAL_MOVE_TIME. With the
		// base at (0, -30) and an icon at (133.2, -201.6) this gives (-6.66, 8.58).
		Vector3 base_position = BaseUnitObj_.transform.localPosition;

		if(speed_ != null)
		{
			System.Array.Clear(speed_, 0, speed_.Length);
			speed_ = null;
		}
		speed_ = new Vector2[MaterialUnitIcon_.Length];

		for(int i = 0; i < MaterialUnitIcon_.Length; i++)
		{
			Vector3 material_position = MaterialUnitObj_[i].transform.localPosition;
			speed_[i].x = (base_position.x - material_position.x) / MATERIAL_MOVE_TIME;
			speed_[i].y = (base_position.y - material_position.y) / MATERIAL_MOVE_TIME;
		}
	}

	//エフェクト.
	private void start_line_effect()
	{
		// The effect is parented to the "Effect" child of the loaded MyPage3dRoot object on layer
		// 17; the handle is kept in EffectId_ so it can be stopped later.
		int LayerType = 17;
		GameObject	stageobj = ResourceManager.getLoadedGameObject( "MyPage3dRoot" );
		EffectId_ = SystemManager.getEffectManager().Create(EEffectResource.Effect02001 , LayerType , Utility.getGameObject( stageobj , "Effect" ) );
		SystemManager.getEffectManager().Play(EffectId_);
	}

	//集約.
	private bool material_move()
	{
		// Moves every icon by its velocity. After MATERIAL_MOVE_TIME frames the icons sit on the
		// base position and are hidden. It returns false when done.
		for(int i = 0; i < MaterialUnitIcon_.Length; i++)
		{
			Vector3 material_position = MaterialUnitObj_[i].transform.localPosition;
			material_position.x += speed_[i].x;
			material_position.y += speed_[i].y;
			MaterialUnitObj_[i].transform.localPosition = material_position;
		}
		if((move_counter_ += 1) >= MATERIAL_MOVE_TIME)
		{
			for(int i = 0; i < MaterialUnitIcon_.Length; i++)
			{
				MaterialUnitObj_[i].SetActive(false);
				move_counter_ = 0;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns false once playback has ended or failed, after destroying the movie. While the movie
	/// plays it shrinks the base unit from frame 5: scale 1.0 drops by 0.2 per call to 0.8, 0.6,
	/// then 0.4, where it stops because 0.4 is below 0.5.
	/// </summary>
	private bool isMoviePlay()
	{
		bool flag = (sofdec2Manager.GetStatus( MovieObj_ ) == CriManaPlayer.Status.PlayEnd);
		if(sofdec2Manager.GetStatus( MovieObj_ ) == CriManaPlayer.Status.Error)
		{
			flag = true;
		}

		uint	video	= (uint)MovieObj_.GetComponent<CriManaPlayer>().frameInfo.frame_no;
		// The scale is applied before it is reduced, so the shown size trails the variable by one
		// frame.
		BaseUnitObj_.transform.localScale = new Vector3( unit_scale , unit_scale , 1f);
		if((video >= 5) && (unit_scale >= 0.5f))
		{
			unit_scale -= 0.2f;
		}

		if(EvolutionMode_ == false)
		{
			if(flag == true)
			{
				DeleteMovie();
				return false;
			}
		}
		else
		{
			if(EvolutionFade_ == false)
			{
				// In evolution mode the white fade starts once, at movie frame 60, and
				// EvolutionFade_ keeps it from being requested again.
				if(video >= 60)
				{
					EvolutionFade_ = true;
					GameManager.setFadeRgb(eFadeList.Normal, 1.0f, 1.0f, 1.0f);
					GameManager.requestFadeOut(eFadeList.Normal , GameManager.DefFadeTime);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetBgEnable , new Color( 1f , 1f , 1f  ), 0.5f );
				}
			}

			if(flag == true)
			{
				DeleteMovie();
				return false;
			}
		}
		return true;
	}

	//散布.
	private const float unit_speed = 1.3f;
	/// <summary>
	/// Degrees added to the scatter rotation every frame.
	/// </summary>
	private const float RotSpeed = 40;

	/// <summary>
	/// Reverses each icon's gather velocity and multiplies it by 1.3 every frame, so the icons fly
	/// back out and speed up while spinning. The base unit grows by 0.15 per frame up to 1.8, then
	/// shrinks by 0.1 per frame to 1.0. It returns false after MATERIAL_MOVE_TIME frames.
	/// </summary>
	private bool material_scatter()
	{
		for(int i = 0; i < MaterialUnitIcon_.Length; i++)
		{
			Vector3 base_position = MaterialUnitObj_[i].transform.localPosition;
			base_position.x -= speed_[i].x;
			base_position.y -= speed_[i].y;

			MaterialUnitObj_[i].transform.localPosition = base_position;

			// Icons that came in from the right (negative x velocity) spin the opposite way from
			// those on the left.
			float RotDirection = (speed_[i].x < 0) ? -(scatter_rot) : scatter_rot;

			MaterialUnitObj_[i].transform.localRotation = Quaternion.AngleAxis(RotDirection, new Vector3(0.0f, 0.0f, 1.0f));
			speed_[i].x *= unit_speed;
			speed_[i].y *= unit_speed;
			// Shows the icons again, since material_move hid them at the end of gathering.
			MaterialUnitObj_[i].SetActive(true);
		}

		scatter_rot += RotSpeed;

		//主ユニットのサイズ計算.
		BaseUnitObj_.transform.localScale = new Vector3( unit_scale , unit_scale , 1f);
		// Starting from 0.4, ten steps of 0.15 reach 1.9, which is capped to 1.8; eight steps of
		// 0.1 then bring it down to 1.0.
		if(unit_scale_flg == false)
		{
			unit_scale += 0.15f;
			if(unit_scale >= 1.8f)
			{
				unit_scale = 1.8f;
				unit_scale_flg = true;
			}
		}
		else
		{
			unit_scale -= 0.1f;
			if(unit_scale <= 1.0f)
			{
				unit_scale = 1.0f;
			}
		}

		if((move_counter_ += 1) >= MATERIAL_MOVE_TIME)
		{
			for(int i = 0; i < MaterialUnitIcon_.Length; i++)
			{
				MaterialUnitObj_[i].SetActive(false);
				move_counter_ = 0;
			}
			return false;
		}
		return true;
	}

	//レイヤリング.
	private void calc_material_icon_scale()
	{
		// Icons below the base unit grow and draw on top, and icons above shrink. For base y -30
		// and icon y -201.6, the scale is 1 + 0.5 × 171.6 / 170, about 1.505, and the depth is 50
		// + 171 × 20 = 3470.
		var base_position = BaseUnitObj_.transform.localPosition.y;

		for(int i = 0; i < MaterialUnitObj_.Length; i++)
		{
			var icon_position = MaterialUnitObj_[i].transform.localPosition.y;
			var icon_scale = 0.5f*(float)(base_position-icon_position)/(float)(170);

			MaterialUnitObj_[i].transform.localScale = new Vector3( 1f+icon_scale , 1f+icon_scale , 1f);

			int icon_distance = (int)(base_position-icon_position);

			MaterialUnitIcon_[i].icon.setDepthVal(BASE_DEPTH+icon_distance*20);
		}
	}

	//経験値を加算.
	enum eExpProc
	{
		/// <summary>
		/// Still filling; the gauge sound should be playing.
		/// </summary>
		Now,	//増加中.
		/// <summary>
		/// The current exp reached the getLvUpExp value and was clamped to it.
		/// </summary>
		Up,		//LVUP.
		/// <summary>
		/// The entry's target exp is reached, or the unit is already at lv_max.
		/// </summary>
		End,	//加算完了.
	}
	/// <summary>
	/// Adds one frame of exp to BeforeUnit_ toward the current entry's exp plus add_exp. For exp
	/// 100, add_exp 500 and exp_max 1200, it adds 20 per frame up to 600, and returns Up sooner if
	/// the getLvUpExp value is reached first.
	/// </summary>
	private eExpProc exp_up_proc()
	{
		// A unit already at the maximum level gets no gauge animation.
		if(AfterUnit_.lv_max == BeforeUnit_.lv)
		{
			return	eExpProc.End;
		}
		INetReqUnits_sacrifice.SLevelUpParam ParamCp = ProductionInfo_._data.level_up_params[LevelupCount_];

		if(BeforeUnit_.exp >= ParamCp.exp+ParamCp.add_exp)
		{
			BeforeUnit_.exp = ParamCp.exp+ParamCp.add_exp;
			return eExpProc.End;
		}
		else
		{
			int calcExp = 1;
			if(ParamCp.exp_max >= EXP_GAUGE_TIME)
			{
				calcExp = (int)(ParamCp.exp_max / EXP_GAUGE_TIME);
			}

			// The last step is trimmed so exp lands exactly on the target and never passes it.
			if((BeforeUnit_.exp+(int)calcExp) >= (ParamCp.exp+ParamCp.add_exp))
			{
				calcExp = (int)((ParamCp.exp+ParamCp.add_exp) - BeforeUnit_.exp);
			}
			BeforeUnit_.exp += (int)calcExp;

			int BaseUnitExp = BeforeUnit_.exp;
			int UpExpResult = getLvUpExp();

			if(BaseUnitExp >= UpExpResult)
			{
				BeforeUnit_.exp = getLvUpExp();
				return eExpProc.Up;
			}
			else
			{
				return eExpProc.Now;
			}
		}
	}

	/// <summary>
	/// Compares the displayed skill level with the final entry. If the final entry is higher, it
	/// shows the gain and copies the final stats into BeforeUnit_, then starts the refresh timer.
	/// </summary>
	private void skilUpCheck()
	{
		INetReqUnits_sacrifice.SLevelUpParam AfterStatus = ProductionInfo_._data.level_up_params[ProductionInfo_._data.level_up_params.Count-1];
		// The label holds a left-padded number such as " 3", which int.Parse accepts because
		// leading spaces are allowed by default.
		int BaseStatus = int.Parse(getManageGameObject(18).GetComponent<UILabel>().text);
		int AfterStatus_skill_level = AfterStatus.skill_lv;
		if(BaseStatus < AfterStatus_skill_level)
		{
			getManageGameObject(19).GetComponent<UILabel>().text = "+" + (AfterStatus_skill_level - BaseStatus).ToString();
			getManageGameObject(19).SetActive(true);
			BeforeUnit_.lv = AfterStatus.lv;
			BeforeUnit_.exp = AfterStatus.exp;
			BeforeUnit_.hp = AfterStatus.hp;
			BeforeUnit_.attack = AfterStatus.atk;
			BeforeUnit_.defense = AfterStatus.def;
			BeforeUnit_.recover = AfterStatus.rec;
			BeforeUnit_.skill_lv = AfterStatus_skill_level;
			LevelupInfoTimer_ = LVUP_INFO_TIME;
		}
	}

	/// <summary>
	/// Shows the plus labels for one level-up, or for a whole skip when add_lv is the count. Only
	/// positive gains are shown. SkillupValue stores next_skill_lv for before_unit_param_update.
	/// </summary>
	private void lvup_addparam_update(INetReqUnits_sacrifice.SLevelUpParam parameter , int add_lv)
	{
		if(add_lv > 0)
		{
			getManageGameObject(getLimitUpUiObject(eUiObject.PlusLevel)).GetComponent<UILabel>().text = "+" + add_lv.ToString();
			getManageGameObject(getLimitUpUiObject(eUiObject.PlusLevel)).SetActive(true);
		}
		if(parameter.add_hp > 0)
		{
			getManageGameObject(17).GetComponent<UILabel>().text = "+" + parameter.add_hp.ToString();
			getManageGameObject(17).SetActive(true);
		}

		SkillupValue	= parameter.next_skill_lv;

		// The skill gain is measured from the entry's own skill_lv, not from the displayed value.
		int skill = SkillupValue - parameter.skill_lv;
		if(skill > 0)
		{
			getManageGameObject(19).GetComponent<UILabel>().text = "+" + skill.ToString();
			getManageGameObject(19).SetActive(true);
		}
		if(parameter.add_rec > 0)
		{
			getManageGameObject(21).GetComponent<UILabel>().text = "+" + parameter.add_rec.ToString();
			getManageGameObject(21).SetActive(true);
		}
		if(parameter.add_atk > 0)
		{
			getManageGameObject(23).GetComponent<UILabel>().text = "+" + parameter.add_atk.ToString();
			getManageGameObject(23).SetActive(true);
		}
		if(parameter.add_def > 0)
		{
			getManageGameObject(25).GetComponent<UILabel>().text = "+" + parameter.add_def.ToString();
			getManageGameObject(25).SetActive(true);
		}
	}

	/// <summary>
	/// Replaces BeforeUnit_'s level, exp and stats with an entry's absolute values. The skill level
	/// is only ever raised to SkillupValue, never lowered. The refresh timer then restarts.
	/// </summary>
	private void before_unit_param_update(INetReqUnits_sacrifice.SLevelUpParam parameter)
	{
		BeforeUnit_.lv = parameter.lv;
		BeforeUnit_.exp = parameter.exp;
		BeforeUnit_.hp = parameter.hp;
		BeforeUnit_.attack = parameter.atk;
		BeforeUnit_.defense = parameter.def;
		BeforeUnit_.recover = parameter.rec;
		if(BeforeUnit_.skill_lv < SkillupValue)
		{
			BeforeUnit_.skill_lv = SkillupValue;
		}
		LevelupInfoTimer_ = LVUP_INFO_TIME;
	}

	/// <summary>
	/// Does nothing unless a skip was pressed this frame. In power-up mode it jumps to the final
	/// state: it adds up the remaining gains, applies the final entry, stops the movie, effect and
	/// sound, and moves to Result. In evolution mode it cuts to the fade if the fade has not begun.
	/// </summary>
	private void skip_proc()
	{
		if(skipflag_ == false)
		{
			return;
		}
		// All icons are hidden whatever phase the skip arrives in.
		for(int i = 0; i < MaterialUnitIcon_.Length; i++)
		{
			MaterialUnitObj_[i].SetActive(false);
			move_counter_ = 0;
		}

		if(EvolutionMode_ == false)
		{
			switch(ProductionInfo_._data.success_type)
			{
			case 0:		//「成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
				getManageGameObject(3).SetActive(true);
				break;

			case 1:		//「大成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
				getManageGameObject(4).SetActive(true);
				break;

			case 2:		//「超成功」表示がON.設定されたレイヤでしか顔文字バナーを表示できないためここ
				getManageGameObject(5).SetActive(true);
				break;
			}

		//ベースデータに適応
		disp_param_update();

		//最終データ取得
		INetReqUnits_sacrifice.SLevelUpParam		considerPlateParam				= new INetReqUnits_sacrifice.SLevelUpParam();
		INetReqUnits_sacrifice.SLevelUpParam		ParamCp							= null;
		// Counts the entries merged by the loop below and is passed as the level gain shown on the
		// plus label.
		int LvUpCount = 0;

		//Lv取得
		considerPlateParam.lv				= BeforeUnit_.lv;

		//参考値取得
		considerPlateParam.add_atk			= 0;
		considerPlateParam.add_def			= 0;
		considerPlateParam.add_exp			= 0;
		considerPlateParam.add_hp			= 0;
		considerPlateParam.add_rec			= 0;
		considerPlateParam.skill_lv			= BeforeUnit_.skill_lv;

		// Adds up gains from the current index to three before the end. For five entries and index
		// 1, entries 1 and 2 are added and LvUpCount is 2.
		while(LevelupCount_ < ProductionInfo_._data.level_up_params.Count - 2)
		{
			ParamCp							= ProductionInfo_._data.level_up_params[LevelupCount_];

			considerPlateParam.add_atk		+= ParamCp.add_atk;
			considerPlateParam.add_def		+= ParamCp.add_def;
			considerPlateParam.add_hp		+= ParamCp.add_hp;
			considerPlateParam.add_rec		+= ParamCp.add_rec;
			LvUpCount++;
			LevelupCount_++;
		}

		// The last entry is the final state that setNetSacrifice appended, so its absolute values
		// become the shown result.
		LevelupCount_					= ProductionInfo_._data.level_up_params.Count - 1;
		//最後のデータは以下のパラメータを参考に反映
		ParamCp							= ProductionInfo_._data.level_up_params[LevelupCount_];
		considerPlateParam.exp			= ParamCp.exp;
		considerPlateParam.exp_max		= ParamCp.exp_max;
		considerPlateParam.atk			= ParamCp.atk;
		considerPlateParam.def			= ParamCp.def;
		considerPlateParam.hp			= ParamCp.hp;
		considerPlateParam.lv			= ParamCp.lv;
		considerPlateParam.rec			= ParamCp.rec;
		// next_skill_lv carries the final skill level, so lvup_addparam_update shows its
		// difference from the current skill level.
		considerPlateParam.next_skill_lv= ParamCp.skill_lv;

		lvup_addparam_update(considerPlateParam , LvUpCount);


		// [ボイス]主人公スキップ時のレベルアップ時「素材強化レベルアップ時ボイス」
		if( BeforeUnit_.lv < considerPlateParam.lv )
		{
			getManageGameObject(6).SetActive(true);

			//SE再生.
			GameManager.playJingle(GameManager.eJingleType.JingleType_Levelup);
			if(AfterUnit_ != null)
			{
				MessageData.UnitVoiceMaster master = GameManager.getUnitVoiceMaster( AfterUnit_.unit_id );
				if(master != null)
				{
					int id = master.powerup_lvup;
					if(id != -1)
					{
						SystemManager.getSoundManager().PlayVoice(id);
					}
				}
			}
		}

		//経験値獲得スキル更新.
		considerPlateParam.skill_lv		= considerPlateParam.next_skill_lv;

		// Writes the final absolute stats into BeforeUnit_ and starts the refresh timer.
		before_unit_param_update( considerPlateParam );

			if(MovieObj_ != null)
			{
				if(sofdec2Manager.GetStatus( MovieObj_ ) == CriManaPlayer.Status.Playing)
				{
		      	 	sofdec2Manager.StopMovie( MovieObj_ );
				}
	        	MovieObj_.SetActive( false );
			}

			//エフェクト
			SystemManager.getEffectManager().Stop(EffectId_);

			StopGaugeSe();

			phase_			= ePhase.Result;
		}	//if(EvolutionMode_ == false)
		else
		{
			//成長中スキップ.
			if((int)product_phase_ < (int)(eProductPhase.EvoFadeOutInit))
			{
				if(MovieObj_ != null)
				{
					if(sofdec2Manager.GetStatus( MovieObj_ ) == CriManaPlayer.Status.Playing)
					{
			      	 	sofdec2Manager.StopMovie( MovieObj_ );
					}
		        	MovieObj_.SetActive( false );
				}
				product_phase_ = eProductPhase.EvoFadeOutInit;
			}
		}

		// Undoes any shrink or growth left by a skipped movie or scatter.
		BaseUnitObj_.transform.localScale = new Vector3( 1f , 1f , 1f);
	}

	//パラメータ更新.
	private void disp_param_update()
	{
		// Redraws every base number from BeforeUnit_ and hides all plus labels and the level-up
		// banner. Setting the timer to zero stops a pending countdown from redrawing again.
		LevelupInfoTimer_	= 0f;
		int LvMax = AfterUnit_.lv_max;
		int LvResult = BeforeUnit_.lv;

		int UpExpResult = getLvUpExp();
		int BaseUnitExp = BeforeUnit_.exp;

		// In power-up mode ExecProc replaces this text with the formatted message later in the
		// same frame.
		getManageGameObject(8).GetComponent<UILabel>().text = (UpExpResult - BaseUnitExp).ToString().PadRight(7);
		//現LV.
		getManageGameObject(getLimitUpUiObject(eUiObject.CurrentLevel)).GetComponent<UILabel>().text = LvResult.ToString().PadLeft(3);
		getManageGameObject(getLimitUpUiObject(eUiObject.CurrentLevel)).GetComponent<UILabel>().color = GameManager.getLvColor(AfterUnit_.unit_id , LvResult , LvMax);

		//LV上限.
		getManageGameObject(getLimitUpUiObject(eUiObject.MaxLevel)).GetComponent<UILabel>().text = LvMax.ToString().PadRight(3);
		getManageGameObject(getLimitUpUiObject(eUiObject.MaxLevel)).GetComponent<UILabel>().color = GameManager.getLvColorLvMax(AfterUnit_.unit_id , LvMax);

		//Skill_Lv.
		getManageGameObject(18).GetComponent<UILabel>().text = BeforeUnit_.skill_lv.ToString().PadLeft(2);
		//HP.
		getManageGameObject(16).GetComponent<UILabel>().text = BeforeUnit_.hp.ToString().PadLeft(5);
		//Recover.
		getManageGameObject(20).GetComponent<UILabel>().text = BeforeUnit_.recover.ToString().PadLeft(5);
		//Attack.
		getManageGameObject(22).GetComponent<UILabel>().text = BeforeUnit_.attack.ToString().PadLeft(5);
		//Defense.
		getManageGameObject(24).GetComponent<UILabel>().text = BeforeUnit_.defense.ToString().PadLeft(5);

		//増加分を非表示に.
		getManageGameObject(getLimitUpUiObject(eUiObject.PlusLevel)).SetActive(false);
		getManageGameObject(17).SetActive(false);
		getManageGameObject(19).SetActive(false);
		getManageGameObject(21).SetActive(false);
		getManageGameObject(23).SetActive(false);
		getManageGameObject(25).SetActive(false);
		getManageGameObject(6).SetActive(false);
	}

	//ユニットリストからシリアルIDに対する情報を返す関数.
	private INetReqMypages_getAsyncMypageData.SUnit UnitListSearch(long search_id)
	{
		// Linear search of the my-page unit list by seq id. It returns the list entry itself, or
		// null if none matches, and fetches the list again when it is null.
		if(UnitListOrg_ == null)
		{
			UnitListOrg_ = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
		}

		foreach(INetReqMypages_getAsyncMypageData.SUnit Iterator in UnitListOrg_)
		{
			if(Iterator.unit_seq_id == search_id)
			{
				return Iterator;
			}
		}
		return null;
	}

	private INetReqMypages_getAsyncMypageData.SUnit UnitCopy(INetReqMypages_getAsyncMypageData.SUnit base_data)
	{
		INetReqMypages_getAsyncMypageData.SUnit out_data = Utility.objectClone<INetReqMypages_getAsyncMypageData.SUnit>(base_data);

		return out_data;
	}

	//限界突破数.
	private int getLimitUp()
	{
		// In evolution mode this is the result unit's limit level itself; in power-up mode it is
		// how much the limit level rose.
		if(EvolutionMode_ == true)
		{
			return ProductionInfo_._data.unit.limit_lv;
		}
		return AfterUnit_.limit_lv - BeforeUnit_.limit_lv;
	}

	//次のレベルまでの経験値.
	private int getLvUpExp()
	{
		// Uses BeforeUnit_'s current level, so the value changes every time the gauge advances
		// BeforeUnit_ to a new entry.
		return GameManager.getLvUpExp(BeforeUnit_.unit_id, BeforeUnit_.lv, AfterUnit_.lv_max);
	}

	//限界突破時は別のUIオブジェクトを使う.
	private int getLimitUpUiObject(eUiObject index, bool reverse = false)
	{
		// Maps the four base index values to their _02 variants when the limit level rose, and
		// reverse flips that test. For example, CurrentLevel (9) becomes CurrentLevel_02 (12).
		// Every other index passes through unchanged.
		if((getLimitUp() > 0) != reverse)
		{
			switch(index)
			{
			case eUiObject.Seikou_window:
				return (int)eUiObject.Seikou_window_02;

			case eUiObject.CurrentLevel:
				return (int)eUiObject.CurrentLevel_02;

			case eUiObject.PlusLevel:
				return (int)eUiObject.PlusLevel_02;

			case eUiObject.MaxLevel:
				return (int)eUiObject.MaxLevel_02;
			}
		}
		return (int)index;
	}

	//ローカルのユニットリストを進化後のデータに差し替え.
	private void update_local_base_unit()
	{
		// Replaces every list entry whose seq id matches the evolved unit, so later users of the
		// list see the new data.
		if(UnitListOrg_ == null)
		{
			UnitListOrg_ = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
		}

		for(int i = 0; i < UnitListOrg_.Count; i++)
		{
			if(UnitListOrg_[i].unit_seq_id == ProductionInfo_._data.unit.unit_seq_id)
			{
				UnitListOrg_[i] = ProductionInfo_._data.unit;
			}
		}
	}

	//進化結果表示開始.
	private bool call_evolution_result_init()
	{
		// Deactivates this object while the reward view shows the evolved unit, parented to the
		// object that the screen returns.
		setActiveFlag(false);
		rewardCharaInfo_ = new objectResultRewardCharaInfo(ProductionInfo_._data.unit.image_no, ProductionInfo_._data.unit.rarity, ProductionInfo_._data.unit.unit_seq_id);
		uint objectId = addObject(rewardCharaInfo_, sendMessageScreen(screenMyPage.eReceiveMessage.GetRewardCharaInfoObject) as GameObject);
		initializeImmediate(objectId);
		return true;
	}

	//進化結果表示待ち.
	private bool call_evolution_result()
	{
		// Returns true only after the reward view has died through messageCallback, and then drops
		// the reference.
		if(rewardCharaInfo_.isAlive() == true)
		{
			return false;
		}
		rewardCharaInfo_ = null;
		return true;
	}

	/////////////////////////////////////////////////////////////////////////////////
	// 
	// 設定
	//
	/////////////////////////////////////////////////////////////////////////////////
	public void setBaseUnitId(long id)
	{
		// Must be called before initialize, because load and InitParameter look this id up.
		BaseUnitSeq = id;
	}

	/// <summary>
	/// The list order sets each icon's position slot, and at most five ids fit.
	/// </summary>
	public void setMaterialUnitIdList(List<long> list)
	{
		MaterialUnitSeqList_ = list;
	}

	public void setUnitData(long id, List<long> list)
	{
		setBaseUnitId(id);
		setMaterialUnitIdList(list);
	}

	//強化結果の設定.
	public void setNetSacrifice(INetReqUnits_sacrifice net)
	{
		// Sets power-up mode, copies the server's level-up list and success type, and falls back
		// to the unit with seq 1 when the server sent no unit. The list object itself is reused,
		// so the appended final entry is added to the server's list too.
		EvolutionMode_ = false;
		NetSacrifice_ = net;
		ProductionInfo_ = new ProductionInfo();
		ProductionInfo_._data.level_up_params = NetSacrifice_._data.level_up_params;
		ProductionInfo_._data.success_type = NetSacrifice_._data.success_type;

		if(NetSacrifice_._data.unit == null)
		{
			DebugLog.Print("After Unit Error. Set dummy seq No1.\n");
			ProductionInfo_._data.unit = UnitListSearch(1);
		}
		else
		{
			ProductionInfo_._data.unit = NetSacrifice_._data.unit;
		}

		//最終状態を末尾に追加.
		INetReqUnits_sacrifice.SLevelUpParam lastParam = new INetReqUnits_sacrifice.SLevelUpParam();
		lastParam.lv		= ProductionInfo_._data.unit.lv;
		lastParam.exp		= ProductionInfo_._data.unit.exp;
		lastParam.exp_max	= ProductionInfo_._data.unit.lvup_exp;
		lastParam.hp		= ProductionInfo_._data.unit.hp;
		lastParam.atk		= ProductionInfo_._data.unit.attack;
		lastParam.def		= ProductionInfo_._data.unit.defense;
		lastParam.rec		= ProductionInfo_._data.unit.recover;
		lastParam.skill_lv	= ProductionInfo_._data.unit.skill_lv;
		// With this entry appended, the last element always holds the final status, which
		// skip_proc, skilUpCheck and makeLastParam read.
		ProductionInfo_._data.level_up_params.Add(lastParam);
	}

	//進化結果の設定.
	public void setNetEvolve(INetReqUnits_evolve net)
	{
		// Sets evolution mode; no level-up list is built, so the gauge code is never reached in
		// this mode.
		NetEvolve_ = net;
		EvolutionMode_ = true;
		ProductionInfo_ = new ProductionInfo();

		if(NetEvolve_._data.unit == null)
		{
			DebugLog.Print("After Unit Error. Set dummy seq No1.\n");
			ProductionInfo_._data.unit = UnitListSearch(1);
		}
		else
		{
			ProductionInfo_._data.unit = NetEvolve_._data.unit;
		}
	}

	//演出終了判定.
	public bool isProductionEnd()
	{
		return step_ == eStep.End;
	}

	//ゲージSE停止.
	private void StopGaugeSe()
	{
		// A handle of 0 means no gauge sound is playing, so calling this twice is harmless.
		if(GaugeSeHandl_ != 0)
		{
			GameManager.stopSe(GaugeSeHandl_, 0.1f);
			GaugeSeHandl_ = 0;
		}
	}

	//ムービー破棄.
	private void DeleteMovie()
	{
		// Also resets move_counter_, so the scatter that follows counts its frames from zero.
		if(MovieObj_ != null)
		{
			Object.Destroy(MovieObj_);
			MovieObj_		= null;
			move_counter_	= 0;
		}
	}

	//最終的な増加分表示.
	private void ResultAddParam()
	{
		// Builds the totals on first use and then shows "(+n)" for every positive gain; calling it
		// on every Result frame redraws the same text.
		if(lastAddParam_ == null)
		{
			makeLastParam();
		}

		if(lastAddParam_.add_lv > 0)
		{
			getManageGameObject(getLimitUpUiObject(eUiObject.PlusLevel)).GetComponent<UILabel>().text = "(+" + lastAddParam_.add_lv.ToString() + ")";
			getManageGameObject(getLimitUpUiObject(eUiObject.PlusLevel)).SetActive(true);
		}
		if(lastAddParam_.add_hp > 0)
		{
			getManageGameObject(17).GetComponent<UILabel>().text = "(+" + lastAddParam_.add_hp.ToString() + ")";
			getManageGameObject(17).SetActive(true);
		}
		if(lastAddParam_.add_skill_lv > 0)
		{
			getManageGameObject(19).GetComponent<UILabel>().text = "(+" + lastAddParam_.add_skill_lv.ToString() + ")";
			getManageGameObject(19).SetActive(true);
		}
		if(lastAddParam_.add_rec > 0)
		{
			getManageGameObject(21).GetComponent<UILabel>().text = "(+" + lastAddParam_.add_rec.ToString() + ")";
			getManageGameObject(21).SetActive(true);
		}
		if(lastAddParam_.add_atk > 0)
		{
			getManageGameObject(23).GetComponent<UILabel>().text = "(+" + lastAddParam_.add_atk.ToString() + ")";
			getManageGameObject(23).SetActive(true);
		}
		if(lastAddParam_.add_def > 0)
		{
			getManageGameObject(25).GetComponent<UILabel>().text = "(+" + lastAddParam_.add_def.ToString() + ")";
			getManageGameObject(25).SetActive(true);
		}
	}

	//最終的な増加分を集計.
	private void makeLastParam()
	{
		// Adds up gains over every entry except the appended final one. add_lv ends as the last
		// merged entry's next_lv minus the first entry's lv, so entries at level 10 and 11 with
		// next levels 11 and 12 give 2. The skill gain is the highest next_skill_lv minus the
		// starting skill level.
		lastAddParam_ = new LastAddParam();
		int maxSkillLv = 0;

		for(int i = 0; i < ProductionInfo_._data.level_up_params.Count - 1; i++)
		{
			INetReqUnits_sacrifice.SLevelUpParam param = ProductionInfo_._data.level_up_params[i];
			lastAddParam_.add_atk	+= param.add_atk;
			lastAddParam_.add_def	+= param.add_def;
			lastAddParam_.add_hp	+= param.add_hp;
			lastAddParam_.add_lv	= param.next_lv;
			lastAddParam_.add_rec	+= param.add_rec;
			if(maxSkillLv < param.next_skill_lv)
			{
				maxSkillLv = param.next_skill_lv;
			}
		}

		if(ProductionInfo_._data.level_up_params.Count > 0)
		{
			lastAddParam_.add_lv -= ProductionInfo_._data.level_up_params[0].lv;
		}
		lastAddParam_.add_skill_lv = maxSkillLv - lastAddSkil_;
	}

	///////////////////////////////////////////////////////////////////////
	// メンバ変数
	///////////////////////////////////////////////////////////////////////

	//素材ユニット配置座標.
	private	Vector3[] material_icon_set_pos_ = new Vector3[] { new Vector3(111f, -168f, 0f),
															new Vector3(-204f, -68f, 0f),
															new Vector3(237f, -23f, 0f),
															new Vector3(-170f, 100f, 0f),
															new Vector3(100f, 123f, 0f) };


	/// <summary>
	/// Per-material icon and seq id, in the same order as MaterialUnitObj_; its length controls
	/// every movement loop.
	/// </summary>
	private	UNIT_ICON_INFO[]		MaterialUnitIcon_ = null;	//素材ユニットアイコン.
	/// <summary>
	/// Current base unit scale, shared by isMoviePlay and material_scatter and reset to 1 in the
	/// Init phase.
	/// </summary>
	private	float					unit_scale = 1f;//ベースユニットサイズ.

	//演出で使用するもの.
	private Vector2[]					speed_;						//マテリアル移動スピード.
	/// <summary>
	/// Frame counter shared by Interval, gathering and scattering; each part resets it to zero when
	/// it finishes.
	/// </summary>
	private	int							move_counter_;				//マテリアルの移動時間計測用.

	//setで設定するメンバ変数.
	private	long 						BaseUnitSeq;				//ベースユニットIDを格納.
	/// <summary>
	/// Material unit seq ids; InitParameter reads its Count to size the icon arrays.
	/// </summary>
	private	List<long>					MaterialUnitSeqList_;		//マテリアルユニットIDを格納.

	//その他なにか必要そうなもの.
	private	List<INetReqMypages_getAsyncMypageData.SUnit>	UnitListOrg_		;			//オリジナルのユニットリスト.

	//マイページのユニットリストはNetであらかじめscreenMyPage.csで取得した
	//オリジナルのユニットリストから話せ.

	private	ProductionInfo								ProductionInfo_				= null;		//演出に必要な全情報格納.

	/// <summary>
	/// Kept only so its data can be copied into ProductionInfo_.
	/// </summary>
	private INetReqUnits_sacrifice						NetSacrifice_ = null;					//ネットワーク.
	private INetReqUnits_evolve                         NetEvolve_ = null;						//ネットワーク.
	/// <summary>
	/// Index of the level-up entry the gauge is animating; skip_proc moves it to the last entry.
	/// </summary>
	private	int											LevelupCount_;							//レベルアップ回数.
	/// <summary>
	/// Frames left before disp_param_update redraws the base numbers and hides the plus labels;
	/// zero or less means idle.
	/// </summary>
	private float										LevelupInfoTimer_;						//ステータスアップ部分表示時間.
	/// <summary>
	/// Chooses between the power-up flow and the evolution flow throughout the class.
	/// </summary>
	private bool										EvolutionMode_;							//進化がされているか.
	private bool										EvolutionFade_;							//進化でフェードアウトが開始されているか.
	/// <summary>
	/// Handle of the looping gauge sound, or 0 when none is playing.
	/// </summary>
	private uint										GaugeSeHandl_;							//SE再生の保存.

	/// <summary>
	/// Lifecycle steps driven by update; each Init state does its work once and then moves to its
	/// waiting state.
	/// </summary>
	enum eStep
	{
		StartNetInit			=0,
		StartNetWait,

		LoadInit,
		Load,
	
		InInit,				//表示開始.
		In,
		WaitInit,
		Wait,				//通常処理.
	
		EndNetInit,
		EndNetWait,
	
		ProductOutInit,	//Out.
		ProductOutWait,
	
		OutInit,			//Out.
		Out,
	
		End,				//完了.
	
	}

	/// <summary>
	/// Steps of the presentation; in power-up mode the order is banner, gauge, level-up pauses, and
	/// result totals.
	/// </summary>
	enum ePhase
	{
		Start,              //開始
        Production,			//演出本体
		Success,			//「成功」バナー再生待ち
		GaugeUp,			//Expゲージアップ
		LevelUp,			//レベルアップ処理
		Result,				//増加分表示
		End,				//終了
	};

	/// <summary>
	/// Order matters: skip_proc treats any state before EvoFadeOutInit as one that can still be cut
	/// short.
	/// </summary>
	enum eProductPhase
	{
		Init,				//初期化.
		Interval,			//素材集約開始までのインターバル.
		Attack,				//素材集約.
		Effect,				//エフェクト.
		Scatter,			//素材散布.
		EvoFadeOutInit,		//進化演出フェードアウト開始.
		EvoFadeOutWait,		//進化演出フェードアウト待機.
		EvoResult,			//進化演出.
		End,				//演出全体終了.
	};

	/// <summary>
	/// Holds everything the presentation reads: the result unit, the success type, and in power-up
	/// mode the level-up list ending with the final state.
	/// </summary>
	private class ProductionInfo
	{
		public DATA _data			= null;
		public	ProductionInfo()
		{
			_data = new DATA();
		}
		public class DATA
		{
			public INetReqMypages_getAsyncMypageData.SUnit unit			= null;
			public int success_type									= 0;
			public List<INetReqUnits_sacrifice.SLevelUpParam> level_up_params	= null;
		}
	}

	/// <summary>
	/// Totals shown in the Result phase, built once by makeLastParam.
	/// </summary>
	private class LastAddParam
	{
		public int add_lv;
		public int add_hp;
		public int add_skill_lv;
		public int add_rec;
		public int add_atk;
		public int add_def;

		public LastAddParam()
		{
			add_lv			= 0;
			add_hp			= 0;
			add_skill_lv	= 0;
			add_rec			= 0;
			add_atk			= 0;
			add_def			= 0;
		}

	}

	/// <summary>
	/// Index of each managed UI object, in the same order as szUiObjectName, so a cast value can be
	/// passed to getManageGameObject.
	/// </summary>
	enum eUiObject
	{
		Tanren_seikou					=0,
		Seikou_window					,
		Seikou_window_02				,
		Success_s						,
		Success_m						,
		Success_l						,
		LevelUp							,
		Gauge							,
		NextExp							,
		CurrentLevel					,
		PlusLevel						,
		MaxLevel						,
		CurrentLevel_02					,
		PlusLevel_02					,
		MaxLevel_02						,
		LimitLvUp						,
		CurrentHp						,
		PlusHp							,
		CurrentSkillLevel				,
		PlusSkillLevel					,
		CurrentKaifuku					,
		PlusKaifuku						,
		CurrentAttack					,
		PlusAttack						,
		CurrentDefense					,
		PlusDefense						,
		Result_chara_01					,
		Window							,
		
		Max								,

	}

	/// <summary>
	/// Local button id that sendButtonMessage checks for a skip.
	/// </summary>
	enum eButtonLocalId
	{
		None		= 0,
		Skip		= 41,
	};

	/// <summary>
	/// Rotation angle in degrees applied during scattering; it grows by RotSpeed every frame.
	/// </summary>
	private float scatter_rot;						//素材回転角.

	/// <summary>
	/// Becomes true once the scattering base unit reaches its 1.8 peak, after which it shrinks back
	/// to 1.0.
	/// </summary>
	private bool unit_scale_flg;					//主ユニット縮小フラグ.

	/// <summary>
	/// Skill level stored by lvup_addparam_update; before_unit_param_update raises BeforeUnit_'s
	/// skill level to it.
	/// </summary>
	private int SkillupValue		=	0;

	///////////////////////////////////////////////////////////////////////
	// メンバ変数
	///////////////////////////////////////////////////////////////////////
	private objectResultRewardCharaInfo rewardCharaInfo_ = null;									//進化時に取得したキャラ情報
	/// <summary>
	/// Null until makeLastParam builds it; InitParameter clears it so it is rebuilt.
	/// </summary>
	private LastAddParam lastAddParam_ = null;						//最後の強化結果
	/// <summary>
	/// Skill level at the start, saved in InitParameter, used as the base for the total skill gain.
	/// </summary>
	private int lastAddSkil_ = 0;
}
