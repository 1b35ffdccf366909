/*
 * Builds and drives the set of stage models under one stage root. StageDataInit finds the camera
 * and root, creates one GameStageBase per StageList entry and three sky copies from the resource
 * manager's stage prefab ids, and shows Default. Update does nothing until that has run; after it,
 * it ticks every stage, leaves Move once no stage reports IsMove, and counts down a delayed
 * MoveStart. MoveStart, MoveStartWait and ChangeStage are ignored while the phase is Move, and
 * ChangeStage also ignores a request for the current stage. The remaining calls recolour, rotate
 * or toggle the four Combo5_Last models.
 */
using UnityEngine;

/// <summary>
/// ゲームステージ管理
/// </summary>
public class GameStageManager : GameManagerBase
{
	/// <summary>角度</summary>
	public enum Direction
	{
		/// <summary>
		/// Used as the slide direction passed to GameStageBase.Scroll.
		/// </summary>
		Left = 0,		//左へ
		Right = 1,		//右へ
		
		Max = 2,
	}
	
	/// <summary>状態</summary>
	enum Phase
	{
		InitWait = 0,		//初期化待ち
		Wait,				//待機
		Move,				//移動中
		
		Max = 3,
	}
	
	/// <summary>ステージリスト</summary>
	public enum StageList
	{
		Default = 0,
		Combo5_Start,
		Combo5_Last_1,
		Combo5_Last_2,
		Combo5_Last_3,
		Combo5_Last_4,

		/// <summary>
		/// Max sizes m_stageList and bounds the loops, so a new entry also needs Max raised and a
		/// matching case in CreateStage.
		/// </summary>
		Max = 6,
	}

	/// <summary>各モデルの移動時間</summary>
	public const float MOVE_TIME = 2f;
	/// <summary>各モデルのフェードイン/フェードアウト時間</summary>
	public const float FADE_TIME = 0.25f;



	/// <summary>モデル背景</summary>
	private GameObject	m_stageCamera = null;
	/// <summary>モデルステージ</summary>
	private GameObject	m_stageRoot = null;
	/// <summary>ステージのモデル</summary>
	private GameStageBase[] m_stageList = new GameStageBase[(int)StageList.Max];


	/// <summary>次のモデル移動開始フラグ</summary>
	private bool m_moveStartFlag;
	/// <summary>次のモデル移動開始の為の待機タイマー</summary>
	private float m_moveStartWaitTimer;
	/// <summary>次のモデル移動開始方向</summary>
	private Direction m_moveStartDirection;
	/// <summary>次のモデル移動開始時間</summary>
	private float m_moveStartTime;

    /// <summary>状態</summary>
	private Phase   m_phase;
	/// <summary>現在のステージ</summary>
	private StageList m_nowStage;

	/// <summary>空</summary>
	private GameObject[] m_sky;
	/// <summary>3D演出</summary>
	private GameObject m_stage3d;

	/// <summary>初期化処理</summary>
	public override void Init()
	{
		//次のモデル移動開始フラグ
		m_moveStartFlag = false;

	
        // Update returns early until StageDataInit sets Wait, since m_stageList is still empty
        // before that.
        m_phase = Phase.InitWait;
    }

	/// <summary>ステージの初期化処理</summary>
	public void StageDataInit()
	{
		//ルート生成
		m_stageCamera = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/CameraRoot/StageCamera");
		m_stageRoot = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/StageRoot");
		// With the root scaled by 640, a local x step of 1 in the stage models, which is how the
		// neighbours and scrolls are spaced, spans 640 units of the root's parent.
		m_stageRoot.transform.localPosition = new Vector3(0, 180, Game.Utility.GetZMax());
		m_stageRoot.transform.localScale = new Vector3(640, 640, 1);
		
		//ステージ作成
		CreateStage();
		//空作成
		CreateSky();
		
		//ステージ初期化
		m_stageList[(int)StageList.Default].SetVisible(true);

        // Only from here on does Update tick the stages.
        m_phase = Phase.Wait;
	}
	
	/// <summary>空の作成</summary>
	private void CreateSky()
	{
		GameResourceManager resourceManager = (Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager);
		m_sky = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			m_sky[i] = Object.Instantiate(ResourceManager.getPrefab(resourceManager.GetStageData().skyId)) as GameObject;
			// Setting transform.parent keeps the world transform and so changes the local values.
			// Scale and rotation are read first and written back after reparenting.
			Vector3 vRot = m_sky[i].transform.localScale;
			Quaternion qRot = m_sky[i].transform.localRotation;
			m_sky[i].transform.parent = m_stageRoot.transform;
			// Three copies at x -1, 0 and +1 match the centre and side slots used by the stage
			// models, and sit at z 10.
			m_sky[i].transform.localPosition = new Vector3(i - 1, 0, 10);
			m_sky[i].transform.localScale = vRot;
			m_sky[i].transform.localRotation = qRot;
			Utility.changeLayer(m_sky[i],(int)Common.GlobalWork.LayerID.ModelBackground);
		}
	}
	/// <summary>ステージの作成</summary>
	private void CreateStage()
	{
		GameResourceManager resourceManager = (Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager);
		for(StageList stage = StageList.Default; stage < StageList.Max; ++stage)
		{
			GameObject model;
			switch(stage)
			{
				// Any value without its own case falls back to the normal stage prefab.
				default:
				case StageList.Default:
					model = Object.Instantiate(ResourceManager.getPrefab(resourceManager.GetStageData().stageId)) as GameObject;
					break;
				case StageList.Combo5_Start:
					model = Object.Instantiate(ResourceManager.getPrefab(resourceManager.GetStageData().skill_5_start)) as GameObject;
					break;
				case StageList.Combo5_Last_1:
					model = Object.Instantiate(ResourceManager.getPrefab(resourceManager.GetStageData().skill_5_last_1)) as GameObject;
					break;
				case StageList.Combo5_Last_2:
					model = Object.Instantiate(ResourceManager.getPrefab(resourceManager.GetStageData().skill_5_last_2)) as GameObject;
					break;
				case StageList.Combo5_Last_3:
					model = Object.Instantiate(ResourceManager.getPrefab(resourceManager.GetStageData().skill_5_last_3)) as GameObject;
					break;
				case StageList.Combo5_Last_4:
					model = Object.Instantiate(ResourceManager.getPrefab(resourceManager.GetStageData().skill_5_last_4)) as GameObject;
					break;
			}
			
			Vector3 vPos = model.transform.localPosition;
			Vector3 vRot = model.transform.localScale;
			Quaternion qRot = model.transform.localRotation;
			model.transform.parent = m_stageRoot.transform;
			// Each stage gets its own depth of -10 × its index: Default 0, Combo5_Start -10,
			// through Combo5_Last_4 at -50.
			model.transform.localPosition = new Vector3(vPos.x, vPos.y, -10 * (int)stage);
			model.transform.localScale = vRot;
			model.transform.localRotation = qRot;
			Utility.changeLayer(model,(int)Common.GlobalWork.LayerID.ModelBackground);
			
			// modelData is assigned before Init, because Init deactivates that model.
			GameStageBase field = new GameStageBase();
			field.modelData = model;
			
			field.Init();
			
			m_stageList[(int)stage] = field;
		}
		
		//つなげる
		m_stageList[(int)StageList.Default].CreateBothEnds();
	}





	/// <summary>更新処理</summary>
	public override void Update()
	{
		if (m_phase == Phase.InitWait)
		{
			return;
		}
		
		// Every stage is ticked, including hidden ones, whose Invisible phase does nothing.
		for (int i = 0; i < (int)StageList.Max; i++)
		{//各モデルの更新
			m_stageList[i].Update();
		}
		
		switch (m_phase)
		{
		case Phase.InitWait:	//初期化待ち
			break;
			
		case Phase.Wait:		//待機
			break;
			
		case Phase.Move:		//移動中
			
			//終了したかどうか調べる
			bool endCheck = true;
			// Move ends on the first frame no stage is moving. After ChangeStage with FADE_TIME
			// that is about 0.25 seconds later.
			for (int i = 0; i < (int)StageList.Max; i++)
			{
				if (m_stageList[i].IsMove())
				{
					endCheck = false;
					break;
				}
			}
			if (endCheck)
			{
				this.m_phase = Phase.Wait;
            }
            break;
		}


		//移動開始
		if (m_moveStartFlag)
		{
			// When the delay runs out, the move is tried once and the request is cleared whether
			// or not MoveStart went ahead.
			m_moveStartWaitTimer -= Time.deltaTime;
			if (m_moveStartWaitTimer <= 0)
			{
				this.MoveStart(this.m_moveStartDirection, this.m_moveStartTime);

				m_moveStartFlag = false;
				m_moveStartWaitTimer = 0;
			}
		}
 	}


	/// <summary>次のモデルへの移動開始</summary>
	/// <param name="direction">移動方向</param>
	/// <param name="moveTime">移動時間</param>
	public void MoveStart(Direction direction = Direction.Right, float moveTime = MOVE_TIME)
	{
		//移動中
		if (m_phase == Phase.Move)
		{
			return;
		}

		// Always scrolls the Default stage at index 0, whichever stage is current.
		m_stageList[0].Scroll(direction, moveTime);
		
		m_phase = Phase.Move;
	}
	/// <summary>次のモデルへの移動待機後に開始</summary>
	/// <param name="wait">待機時間</param>
	/// <param name="direction">移動方向</param>
	public void MoveStartWait(float wait, Direction direction = Direction.Right, float moveTime = MOVE_TIME)
	{
		//移動中
		if (m_phase == Phase.Move)
		{
			return;
		}

		// Only one delayed request is held at a time, and later calls are dropped rather than
		// replacing it.
		if (m_moveStartFlag)
		{
			return;
		}
		
		m_moveStartFlag = true;
		m_moveStartWaitTimer = wait;
		m_moveStartDirection = direction;
		m_moveStartTime = moveTime;
	}

	/// <summary>モデル移動が終了しているか</summary>
	/// <returns>true:終了済み</returns>
	public bool IsMoveEnd()
	{
		// A pending delayed start counts as still moving, so a caller waiting on this does not
		// proceed early.
		if (m_moveStartFlag)
		{//まだ移動中
			return false;
		}

		if (m_phase == Phase.Move)
		{//まだ移動中
			return false;
		}

		return true;
	}

	/// <summary>次のモデルへの移動開始</summary>
	/// <param name="stage">変更先のモデル</param>
	/// <param name="moveTime">フェード時に使うモデル移動時間</param>
	public void ChangeStage(StageList stage, float moveTime = FADE_TIME)
	{
		//移動中
		if (m_phase == Phase.Move)
		{
			return;
		}
		
		// m_nowStage is never set in Init, so it starts at its default value Default.
		if (stage == m_nowStage)
		{//同じ場合は無視
			return;
		}

		// Decided by enum order. For example, Default to Combo5_Start fades the new stage in over
		// Default, which stays shown. Combo5_Start to Combo5_Last_2 holds Combo5_Start for the
		// fade time, then hides it while Combo5_Last_2 fades in. Combo5_Last_2 to Default fades
		// Combo5_Last_2 out and shows Default at once.
		if (stage > m_nowStage)
		{//タワーモデルに表示する場合はフェードイン
			
			if (m_nowStage != StageList.Default)
			{
				m_stageList[(int)m_nowStage].WaitOut(moveTime);
			}
			m_stageList[(int)stage].FadeIn(moveTime);
		}
		else
		{//メインモデルに戻す場合はフェードアウトで戻す
			
			m_stageList[(int)m_nowStage].FadeOut(moveTime);
			m_stageList[(int)stage].SetVisible(true);
		}
		
		m_nowStage = stage;
		m_phase = Phase.Move;
	}

	/// <summary>現在のステージ取得</summary>
	/// <returns>現在のステージ</returns>
	public StageList GetStage()
	{
		return m_nowStage;
	}

	/// <summary>現在のステージ取得</summary>
	/// <returns>ステージ</returns>
	public GameObject GetStageObject()
	{
		return m_stageRoot;
	}

	/// <summary>カメラ有効無効設定</summary>
	/// <param name="enable">true:有効/false:無効</param>
	public void SetCameraEnable(bool enable)
	{
		// Uses the legacy camera shortcut on the stored camera object.
		m_stageCamera.camera.enabled = enable;
	}

	/// <summary>ステージカメラ取得</summary>
	/// <returns>ステージカメラ</returns>
	public GameObject GetStageCameraObj()
	{
		return m_stageCamera;
	}



	/// <summary>5連動専用設定</summary>
	public void ChangeSkill5Stage(int type)
	{
		// Types 0 to 3 make exactly one of the four last models active, and any other value
		// behaves like 0. Only the GameObjects are toggled; the stages' phases are not changed.
		switch(type)
		{
			default:
			case 0:
				m_stageList[(int)StageList.Combo5_Last_1].modelData.SetActive(true);
				m_stageList[(int)StageList.Combo5_Last_2].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_3].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_4].modelData.SetActive(false);
				break;
			case 1:
				m_stageList[(int)StageList.Combo5_Last_1].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_2].modelData.SetActive(true);
				m_stageList[(int)StageList.Combo5_Last_3].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_4].modelData.SetActive(false);
				break;
			case 2:
				m_stageList[(int)StageList.Combo5_Last_1].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_2].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_3].modelData.SetActive(true);
				m_stageList[(int)StageList.Combo5_Last_4].modelData.SetActive(false);
				break;
			case 3:
				m_stageList[(int)StageList.Combo5_Last_1].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_2].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_3].modelData.SetActive(false);
				m_stageList[(int)StageList.Combo5_Last_4].modelData.SetActive(true);
				break;
		}
	}

	/// <summary>ステージの色変更</summary>
	/// <param name="attr">属性:デフォルトは赤属性</param>
	public void SetSkill5StageColor(Common.GlobalWork.CharaAttr attr)
	{
		float r,g,b;

		// An unlisted attribute is treated as Red.
		switch(attr)
		{
			case Common.GlobalWork.CharaAttr.Green:
				r=0f;
				g=1f;
				b=0f;
				break;
			case Common.GlobalWork.CharaAttr.Yellow:
				r=1f;
				g=1f;
				b=0f;
				break;
			case Common.GlobalWork.CharaAttr.Blue:
				r=0f;
				g=1f;
				b=1f;
				break;
			case Common.GlobalWork.CharaAttr.Purple:
				r=0.784f;
				g=0f;
				b=1f;
				break;			
			case Common.GlobalWork.CharaAttr.Red:
			default:
				r=1f;
				g=0f;
				b=0f;
				break;
		}
		
		// SetColor also stores the tint, so later fades of these stages keep it.
		m_stageList[(int)StageList.Combo5_Last_1].SetColor(r, g, b);
		m_stageList[(int)StageList.Combo5_Last_2].SetColor(r, g, b);
		m_stageList[(int)StageList.Combo5_Last_3].SetColor(r, g, b);
		m_stageList[(int)StageList.Combo5_Last_4].SetColor(r, g, b);
	}

	/// <summary>ステージの回転設定</summary>
	/// <param name="rotZ">z回転</param>
	public void SetSkill5StageRotZ(float rotZ)
	{
		// Sets the full rotation to a fixed Y of 180 plus the given Z, replacing any earlier
		// rotation on all four models.
		m_stageList[(int)StageList.Combo5_Last_1].modelData.transform.localRotation = Quaternion.Euler(0,180,rotZ);
		m_stageList[(int)StageList.Combo5_Last_2].modelData.transform.localRotation = Quaternion.Euler(0,180,rotZ);
		m_stageList[(int)StageList.Combo5_Last_3].modelData.transform.localRotation = Quaternion.Euler(0,180,rotZ);
		m_stageList[(int)StageList.Combo5_Last_4].modelData.transform.localRotation = Quaternion.Euler(0,180,rotZ);
	}
}
