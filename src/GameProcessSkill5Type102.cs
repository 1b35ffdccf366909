/*
 * Runs a special-move sequence from LateUpdate, combining a timed effect, screen shakes and the
 * cockpit skill name plate with a camera that rises to a height set by the screen's aspect and
 * later descends. Start fetches the managers and the character, effect and stage cameras, and
 * records the character camera's starting local position. Each LateUpdate advances one step by
 * elapsed time since Start, then writes m_cameraTargetPos to the character camera and derives the
 * other two cameras from it, so all three move together. The plate plays during a cut-in pause,
 * and the sequence continues only after it ends.
 */
using UnityEngine;

/// <summary>
/// ゲーム処理：必殺技演出（サンフラワー）
/// ZENVITIA 204211733
/// </summary>

public class GameProcessSkill5Type102 : GameProcessBase
{
	/// <summary>
	/// ステップ
	/// </summary>
	private enum Step
	{
		Flash = 0,		//!< 画面フラッシュ
		Wait1,			//!< 待ち1
		CameraRise,		//!< カメラ上昇
		Wait2,			//!< 待ち2
		AnimWait,		//!< バトルシーン演出・終了待ち
		Shake1,			//!< 画面を震わせる1
		Wait3,			//!< 待ち3
		CameraDescent,	//!< カメラ下降
		Shake2,			//!< 画面を震わせる2
		Shake3,			//!< 画面を震わせる3
		Shake4,			//!< 画面を震わせる4
		Max,			//!< 最大値
	};

	/// <summary>
	/// ステップ管理
	/// </summary>
	private Step m_step;

	/// <summary>
	/// キャラ管理クラスへの参照
	/// </summary>
	private GameCharaManager m_charaManager;

	/// <summary>
	/// エフェクト管理クラスへの参照
	/// </summary>
	private GameEffectManager m_effectManager;

	/// <summary>
	/// ステージ管理クラスへの参照
	/// </summary>
	private GameStageManager m_stageManager;

	/// <summary>
	/// ポーズ管理クラスへの参照
	/// </summary>
	private GamePauseManager m_pauseManager;

	/// <summary>
	/// コックピット管理クラスへの参照
	/// </summary>
	private GameBattleCockpitManager m_cockpitManager;

	/// <summary>
	/// キャラカメラ
	/// </summary>
	private GameObject m_charaCamera;

	/// <summary>
	/// エフェクトカメラ
	/// </summary>
	private GameObject m_effectCamera;

	/// <summary>
	/// ステージカメラ
	/// </summary>
	private GameObject m_stageCamera;

	/// <summary>
	/// キャラカメラ開始時の座標
	/// </summary>
	private Vector3 m_charaCameraStartPos;

	/// <summary>
	/// カメラの移動先
	/// </summary>
	private Vector3 m_cameraTargetPos;

	/// <summary>
	/// Awakeをオーバーライドする
	/// </summary>
	protected override void Awake()
	{
		m_step = Step.Flash;
	}

	/// <summary>
	/// 開始処理をオーバーライドする
	/// </summary>
	protected override void Start()
	{
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
		m_stageManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Stage) as GameStageManager;
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager;

		m_waitTimer = 0.0f;

		m_charaCamera = m_charaManager.GetCharaCameraObj();
		// Copied once here; the Wait3 step later zeroes its x and y, so from 8.4 s on it no longer
		// holds the original position.
		m_charaCameraStartPos = new Vector3(m_charaCamera.transform.localPosition.x, m_charaCamera.transform.localPosition.y, m_charaCamera.transform.localPosition.z);
		m_effectCamera = m_effectManager.GetEffectCameraObj();
		m_stageCamera = m_stageManager.GetStageCameraObj();
		// Starting the target at the recorded position keeps the unconditional camera write at the
		// end of LateUpdate from moving the camera during the Flash and Wait1 steps.
		m_cameraTargetPos = m_charaCameraStartPos;
	}

	/// <summary>
	/// Updateをオーバーライドする
	/// </summary>
	protected override void Update()
	{

	}

	/// <summary>
	/// LateUpdateをオーバーライドする
	/// </summary>
	protected override void LateUpdate()
	{
		m_waitTimer += Time.deltaTime;

		switch (m_step)
		{

		// 画面フラッシュ
		case Step.Flash:
			if (m_waitTimer >= 0.7f)
			{
				m_effectManager.CreateEffect(Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._02011), Common.GlobalWork.PartySideType.None, Common.GlobalWork.PartyCharaID.None, false, Common.GlobalWork.JointType.NoneCenter);
				m_step = Step.Wait1;
			}
			break;

		// 待ち1
		case Step.Wait1:
			if (m_waitTimer >= 1.0f)
			{
				m_step = Step.CameraRise;
			}
			break;

		// カメラ上昇
		case Step.CameraRise:
			// The target height rises as the screen gets narrower. At 1920x1080 the aspect is
			// about 1.78, giving 1200 + (0.8 - 1.78) * 1200 ≈ 27. At 1024x768 (1.33) it gives 1200
			// - 640 = 560. x is 0 and z keeps the starting z.
			Vector3 targetPos = new Vector3(0.0f, 1200.0f + (0.8f - (float)UnityEngine.Screen.width / UnityEngine.Screen.height) * 1200.0f, m_charaCameraStartPos.z);

			// 終了時間になったら座標を調整して待ち2へ移行する
			if (m_waitTimer >= 1.8f)
			{
				m_cameraTargetPos = targetPos;
				m_step = Step.Wait2;
				
				// 画面を震わせる1
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(120.0f, 1.6f, 0.0f);
			}
			else
			{
				// Lerping from the current position with factor 2.8 * deltaTime (about 0.047 per
				// frame at 60 fps) eases toward the target instead of moving at a fixed speed.
				// Lerp clamps the factor at 1, so a frame longer than about 0.36 s jumps straight
				// to the target.
				m_cameraTargetPos = Vector3.Lerp(m_charaCamera.transform.localPosition, targetPos, 2.8f * Time.deltaTime);
			}
			break;

		// 待ち2
		case Step.Wait2:
			if (m_waitTimer >= 4.3f)
			{
				m_pauseManager.CutInPause();
				m_cockpitManager.PlaySkillNamePlate(GameBattleCockpitManager.ESkillNamePlate.SUN_FLOWER);
				m_step = Step.AnimWait;
			}
			break;

		// バトルシーン演出・終了待ち
		case Step.AnimWait:
			// バトルシーン演出終了後に「画面を震わせる」を設定する
			if (m_cockpitManager.IsPlaySkillNamePlate() == false)
			{
				m_pauseManager.CutInResume();
				m_step = Step.Shake1;
			}
			break;

		// 画面を震わせる1
		case Step.Shake1:
			if (m_waitTimer >= 6.0f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(60.0f, 1.75f, 0.0f);
				m_step = Step.Shake2;
			}
			break;

		// 画面を震わせる2
		case Step.Shake2:
			if (m_waitTimer >= 7.8f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(130.0f, 0.6f, 0.0f);
				m_step = Step.Wait3;
			}

			break;

		// 待ち3
		case Step.Wait3:
			if (m_waitTimer >= 8.4f)
			{
				// Only x and y are zeroed, so the descent returns to 0 in x and y while keeping
				// the starting z.
				m_charaCameraStartPos.x = 0.0f;
				m_charaCameraStartPos.y = 0.0f;
				m_step = Step.CameraDescent;
			}
			break;

		// カメラ下降
		case Step.CameraDescent:
			// 終了時間になったら座標を調整して画面を震わせる3へ移行する
			if (m_waitTimer >= 9.0f)
			{
				m_cameraTargetPos = m_charaCameraStartPos;
				m_step = Step.Shake3;
			}
			else
			{
				// The same easing as the rise, but with factor 10.7 (roughly 0.18 per frame at 60
				// fps), so the camera drops much faster before the snap at 9.0 s.
				m_cameraTargetPos = Vector3.Lerp(m_charaCamera.transform.localPosition, m_charaCameraStartPos, 10.7f * Time.deltaTime);
			}
			break;

		// 画面を震わせる3
		case Step.Shake3:
			if (m_waitTimer >= 10.0f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(100.0f, 1.75f, 0.0f);
				m_step = Step.Shake4;
			}
			break;

		// 画面を震わせる4
		case Step.Shake4:
			if (m_waitTimer >= 12.0f)
			{
				Game.Utility.s_gameScreen.GetGameShake().ShakeStart(140.0f, 0.6f, 0.0f);
				Destroy(this);
			}
			break;
		}

		// カメラ位置を変化させる
		m_charaCamera.transform.localPosition = m_cameraTargetPos;
		// The effect camera follows at four times the character camera's x and y with the same z,
		// and the stage camera takes the character camera's position unchanged.
		m_effectCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x * 4.0f, m_charaCamera.transform.localPosition.y * 4.0f, m_charaCamera.transform.localPosition.z);
		m_stageCamera.transform.localPosition = new Vector3(m_charaCamera.transform.localPosition.x, m_charaCamera.transform.localPosition.y, m_charaCamera.transform.localPosition.z);
	}
}
