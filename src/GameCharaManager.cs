/*
 * Manages the battle characters of both sides. The constructor fixes standing coordinates for each
 * play mode and sets each location map to the identity. Init fetches the sibling managers and
 * builds the effect-condition and turn-recovery tables. Update ticks every player and enemy object
 * each frame and runs a delayed stage change. Characters are reached by raw list index (Origin) or
 * through a location array that maps a party ID to a list index (Location). Targeting tracks a
 * locked target, a cockpit-shown target and the attacking character, while an AI history records
 * actions for later target, SP-use and agreement queries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Common;

/// <summary>
/// ゲームキャラマネージャー.
/// </summary>
public partial class GameCharaManager : GameManagerBase
{
	/// <summary>ボタン長押し判定時間.</summary>
	private const float ATTACK_INPUT_GUIDE_PRESS_TIME = 0.3f;

	/// <summary>スライド入力用のボタン長押し判定時間.</summary>
	private const float ATTACK_INPUT_GUIDE_PRESS_TIME_SLIDE = 1.0f;

	/// <summary>ボタン移動可能判定.</summary>
	private const float ATTACK_INPUT_SPACE_RATE = 0.1f;

	/// <summary>ボタン入力から選択扇形判定角.</summary>
	private const float ATTACK_INPUT_SELECT_ANGLE = 30.0f * Mathf.Deg2Rad;

	/// <summary>ステージスライドマネージャー.</summary>
	private GameStageManager m_stageManager;

	/// <summary>ダメージマネージャー.</summary>
	private GameDamageManager m_damageManager;

	/// <summary>リソースマネージャー.</summary>
	private GameResourceManager m_resourceManager;

	/// <summary>コックピットマネージャー.</summary>
	private GameCockpitManager m_cockpitManager;

	/// <summary>エフェクトマネージャー.</summary>
	private GameEffectManager m_effectManager;

	/// <summary>キャラのカメラへの参照.</summary>
	private GameObject m_charaCamera;

	/// <summary>キャラトップオブジェクトへの参照. </summary>
	private GameObject m_charaTop;

	/// <summary>プレイヤーキャラリスト.</summary>
	private List<GamePlayerBase> m_playerList;

	/// <summary>エネミーキャラリスト.</summary>
	private List<GameEnemyBase> m_enemyList;

	/// <summary>プレイヤーキャラが立つ場所.</summary>
	private float[][] m_setPlayerPos;

	/// <summary>エネミーキャラが立つ場所.</summary>
	private float[][] m_setEnemyPos;

	/// <summary>プレイヤーの全体攻撃のキャラ位置.</summary>
	private Vector3 m_playerAllAttackPos;

	/// <summary>エネミーの全体攻撃のキャラ位置.</summary>
	private Vector3 m_enemyAllAttackPos;

	/// <summary>ステージタイプ.</summary>
	private GameStageManager.StageList m_tgtStageType;

	/// <summary>ステージ変更で待つタイムカウント.</summary>
	private float m_changeStageWait;

	/// <summary>プレイヤーキャラの立ち位置情報配列.</summary>
	private GlobalWork.PartyCharaID[] m_playerLocation;

	/// <summary>エネミーキャラの立ち位置情報配列.</summary>
	private GlobalWork.PartyCharaID[] m_enemyLocation;

	/// <summary>スキル・装備の修正の条件の取り扱い.配列の添え字はEffectConditionのCategoryBitに一致.</summary>
	private HashSet<Game.Utility.EffectConditionType>[] m_skillAndEquipConditionHashSet;

	/// <summary>スキル効果で使用するパラメータ補正1.</summary>
	private ParamCorrection m_paramCorrection1;

	/// <summary>スキル効果で使用するパラメータ補正2.</summary>
	private ParamCorrection m_paramCorrection2;

	/// <summary>カウントダウンターンの回復条件テーブル.</summary>
	private Dictionary<int, List<int>> m_conditionTurnRecoveryRatePlayer;

	/// <summary> カウントダウンターンの回復条件テーブル.</summary>
	private Dictionary<int, List<int>> m_conditionTurnRecoveryRateEnemy;

	/// <summary>AIターゲット履歴.</summary>
	private AIHistoryData m_aiHistoryData = null;

	/// <summary>ターゲット登録有無.</summary>
	private bool m_isTarget;

	/// <summary>メインのターゲット.</summary>
	private GlobalWork.PartyCharaID m_targetChara;

	/// <summary>メインのターゲット. コックピットから明示的に与えられる.</summary>
	private GlobalWork.PartyCharaID m_cockpitTargetChara;

	/// <summary>攻撃入力中のキャラ.</summary>
	private GlobalWork.PartyCharaID m_attackInputPartyChara;

	/// <summary>押し続けている時間. 攻撃入力時のみのタイム.</summary>
	private float m_pressTime;

	/// <summary>使用可能スキルキャラリスト. .</summary>
	private List<GlobalWork.PartyCharaID> m_skillPartyCharaIdList = new List<GlobalWork.PartyCharaID>();

	//==========================================================================
	// 通常関数

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public GameCharaManager()
	{
		// プレイヤーリストを作成
		this.m_playerList = new List<GamePlayerBase>();

		// エネミーリストを作成
		this.m_enemyList = new List<GameEnemyBase>();

		// プレイヤー配置位置情報作成
		this.m_playerList.Clear();

		// エネミー配置位置情報作成
		this.m_enemyList.Clear();

		// Each mode fills five standing slots per side as {X, Y, Z}, plus the forward positions
		// used for all-target attacks; the Z entries written as 0 are replaced after the switch.
		switch (Game.Utility.s_gamePlayMode)
		{
			// An unlisted play mode falls through default into the Normal layout, so the position
			// tables are always assigned before the Z pass below reads them.
			default:
			case Game.Utility.PlayMode.Normal:
			{
				// プレイヤーの配置位置
				// [立ち位置]{X座標, Y座標, Z座標}
				this.m_setPlayerPos = new float[][]
				{
					new float[]{160.0f,  50.0f, 0.0f},
					new float[]{110.0f, 200.0f, 0.0f},
					new float[]{100.0f, -90.0f, 0.0f},
					new float[]{230.0f, 140.0f, 0.0f},
					new float[]{230.0f, -40.0f, 0.0f},
				};

				// エネミーの配置位置
				this.m_setEnemyPos = new float[][]
				{
					new float[]{-160.0f,  50.0f, 0.0f},
					new float[]{-110.0f, 200.0f, 0.0f},
					new float[]{-100.0f, -90.0f, 0.0f},
					new float[]{-230.0f, 140.0f, 0.0f},
					new float[]{-230.0f, -40.0f, 0.0f},
				};

				// プレイヤー前方移動のキャラ位置
				this.m_playerAllAttackPos = new Vector3(40.0f, 80.0f, Game.Utility.GetPosZfromY(80.0f));

				// エネミー前方移動のキャラ位置
				this.m_enemyAllAttackPos = new Vector3(-40.0f, 80.0f, Game.Utility.GetPosZfromY(80.0f));
			}
			// Normal mirrors the two sides: each enemy slot is the player slot with X negated.
			break;

			// In Arena the fifth slot of each side sits at the origin, and the forward position is
			// raised to Y 120 while its Z is still computed from 80.
			case Game.Utility.PlayMode.Arena:
			{
				// プレイヤーの配置位置
				// [立ち位置]{X座標, Y座標, Z座標}
				this.m_setPlayerPos = new float[][]
				{
					new float[]{110.0f, 200.0f, 0.0f},
					new float[]{230.0f, 140.0f, 0.0f},
					new float[]{110.0f,  50.0f, 0.0f},
					new float[]{230.0f, -30.0f, 0.0f},
					new float[]{0.0f, 0.0f, 0.0f},
				};

				// エネミーの配置位置
				this.m_setEnemyPos = new float[][]
				{
					new float[]{-110.0f, 200.0f, 0.0f},
					new float[]{-230.0f, 140.0f, 0.0f},
					new float[]{-110.0f,  50.0f, 0.0f},
					new float[]{-230.0f, -30.0f, 0.0f},
					new float[]{0.0f, 0.0f, 0.0f},
				};

				// プレイヤー前方移動のキャラ位置
				this.m_playerAllAttackPos = new Vector3(40.0f, 120.0f, Game.Utility.GetPosZfromY(80.0f));

				// エネミー前方移動のキャラ位置
				this.m_enemyAllAttackPos = new Vector3(-40.0f, 120.0f, Game.Utility.GetPosZfromY(80.0f));
			}
			break;

			// Raid moves the player slots and enemy slot 0 (to -165, -8) but keeps the remaining
			// enemy slots and the forward positions of Normal.
			case Game.Utility.PlayMode.Raid:
			{
				// プレイヤーの配置位置
				// [立ち位置]{X座標, Y座標, Z座標}
				this.m_setPlayerPos = new float[][]
				{
					new float[]{148.0f, 101.0f, 0.0f},
					new float[]{110.0f, 200.0f, 0.0f},
					new float[]{100.0f,  12.0f, 0.0f},
					new float[]{230.0f, 180.0f, 0.0f},
					new float[]{230.0f, -11.0f, 0.0f},
				};

				// エネミーの配置位置
				this.m_setEnemyPos = new float[][]
				{
					new float[]{-165.0f, -8.0f, 0.0f},
					new float[]{-110.0f, 200.0f, 0.0f},
					new float[]{-100.0f, -90.0f, 0.0f},
					new float[]{-230.0f, 140.0f, 0.0f},
					new float[]{-230.0f, -40.0f, 0.0f},
				};

				// プレイヤー前方移動のキャラ位置
				this.m_playerAllAttackPos = new Vector3(40.0f, 80.0f, Game.Utility.GetPosZfromY(80.0f));

				// エネミー前方移動のキャラ位置
				this.m_enemyAllAttackPos = new Vector3(-40.0f, 80.0f, Game.Utility.GetPosZfromY(80.0f));
			}
			break;
		}

		// Depth is derived from height for every slot through GetPosZfromY, so changing a Y value
		// above also changes its Z; every mode has exactly five rows per side, which these ten
		// fixed assignments rely on.
		this.m_setPlayerPos[0][2] = Game.Utility.GetPosZfromY(this.m_setPlayerPos[0][1]);
		this.m_setPlayerPos[1][2] = Game.Utility.GetPosZfromY(this.m_setPlayerPos[1][1]);
		this.m_setPlayerPos[2][2] = Game.Utility.GetPosZfromY(this.m_setPlayerPos[2][1]);
		this.m_setPlayerPos[3][2] = Game.Utility.GetPosZfromY(this.m_setPlayerPos[3][1]);
		this.m_setPlayerPos[4][2] = Game.Utility.GetPosZfromY(this.m_setPlayerPos[4][1]);
		this.m_setEnemyPos[0][2] = Game.Utility.GetPosZfromY(this.m_setEnemyPos[0][1]);
		this.m_setEnemyPos[1][2] = Game.Utility.GetPosZfromY(this.m_setEnemyPos[1][1]);
		this.m_setEnemyPos[2][2] = Game.Utility.GetPosZfromY(this.m_setEnemyPos[2][1]);
		this.m_setEnemyPos[3][2] = Game.Utility.GetPosZfromY(this.m_setEnemyPos[3][1]);
		this.m_setEnemyPos[4][2] = Game.Utility.GetPosZfromY(this.m_setEnemyPos[4][1]);

		// プレイヤーキャラの立ち位置情報配列.
		this.m_playerLocation = new GlobalWork.PartyCharaID[7];

		// エネミーキャラの立ち位置情報配列.
		this.m_enemyLocation = new GlobalWork.PartyCharaID[7];

		// The identity mapping (slot i holds ID i) makes Location and Origin lookups return the
		// same object until SetCharaLocation rewrites a map; the maps hold 7 entries although the
		// position tables hold 5.
		for (int index = 0; index < 7; index++)
		{
			this.m_playerLocation[index] = (GlobalWork.PartyCharaID)index;
			this.m_enemyLocation[index] = (GlobalWork.PartyCharaID)index;
		}
	}

	//==========================================================================
	// 派生元から継承した関数

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Init()
	{
		// ステージマネージャーの取得
		this.m_stageManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Stage) as GameStageManager;

		// ダメージマネージャーの取得
		this.m_damageManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Damage) as GameDamageManager;

		//リソースマネージャの取得
		this.m_resourceManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;

		// コックピットマネージャーの取得
		this.m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;

		// エフェクトマネージャーの取得
		this.m_effectManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;

		// CharaCameraへの参照取得
		this.m_charaCamera = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/CameraRoot/CharaCamera");

		// CharaTopへの参照取得
		this.m_charaTop = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/CharaRoot");

		// ステージを初期化
		this.m_tgtStageType = GameStageManager.StageList.Default;

		// ステージ変更で待つタイムカウント.
		this.m_changeStageWait = 0.0f;

		//==========================================================================
		// スキル効果の取り扱い条件のハッシュ作成

		this.m_skillAndEquipConditionHashSet = new HashSet<Game.Utility.EffectConditionType>[12];

		// Twelve sets are created, indexed by the int value of EffectCondition.BIT_POSITION, and
		// twelve categories are filled below; a category whose value is 12 or more would throw
		// here.
		for (int ii = 0; ii < 12; ii++)
		{
			// Every slot gets an empty set first, so a category with no additions below still
			// yields an empty set rather than null.
			this.m_skillAndEquipConditionHashSet[ii] = new HashSet<Game.Utility.EffectConditionType>();
			this.m_skillAndEquipConditionHashSet[ii].Clear();
		}

		// DISCRIMINATION accepts None plus the party-composition conditions: own-party attribute
		// and the attribute, category and species counts, each in U and D forms.
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.None);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.MyPartyAttributeU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.MyPartyAttributeD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.AttributeNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.AttributeNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.CategoryNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.CategoryNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.SpeciesNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DISCRIMINATION].Add(Game.Utility.EffectConditionType.SpeciesNumD);

		// USE is the broadest set and differs from BADSTATUS only by also holding TgtAttribute and
		// TgtSpecies.
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.None);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.Rate);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.HpU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.HpD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.GaugeU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.GaugeD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.TurnU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.TurnD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.MyPartyAttributeU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.MyPartyAttributeD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.TgtAttribute);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.TgtSpecies);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.AliveNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.AliveNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.AttributeNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.AttributeNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.CategoryNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.CategoryNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.SpeciesNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.USE].Add(Game.Utility.EffectConditionType.SpeciesNumD);

		// BADSTATUS holds rate, HP, gauge, turn, own-party attribute, alive-count and
		// composition-count conditions, but not the target attribute or species checks.
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.None);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.Rate);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.HpU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.HpD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.GaugeU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.GaugeD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.TurnU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.TurnD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.MyPartyAttributeU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.MyPartyAttributeD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.AliveNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.AliveNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.AttributeNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.AttributeNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.CategoryNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.CategoryNumD);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.SpeciesNumU);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.BADSTATUS].Add(Game.Utility.EffectConditionType.SpeciesNumD);

		// The ATTRIBUTE, SPECIES, COMBO, DAMAGERATE, DEFEATMB, DEFEATMY and CUSTOM categories each
		// hold exactly one type and do not contain None.
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.ATTRIBUTE].Add(Game.Utility.EffectConditionType.TgtAttribute);

		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.SPECIES].Add(Game.Utility.EffectConditionType.TgtSpecies);

		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.COMBO].Add(Game.Utility.EffectConditionType.Combo);

		// HITJUDGE accepts None and the conditions on the target's attack, the attack's attribute
		// and the attack's species.
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.HITJUDGE].Add(Game.Utility.EffectConditionType.None);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.HITJUDGE].Add(Game.Utility.EffectConditionType.TgtAttack);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.HITJUDGE].Add(Game.Utility.EffectConditionType.TgtAttackAttribute);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.HITJUDGE].Add(Game.Utility.EffectConditionType.TgtAttackSpecies);

		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DAMAGERATE].Add(Game.Utility.EffectConditionType.DamageRate);

		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DEFEATMB].Add(Game.Utility.EffectConditionType.TgtKill);

		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.DEFEATMY].Add(Game.Utility.EffectConditionType.TgtKillAll);

		// EQUIPMENT accepts only None and Rate.
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.EQUIPMENT].Add(Game.Utility.EffectConditionType.None);
		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.EQUIPMENT].Add(Game.Utility.EffectConditionType.Rate);

		this.m_skillAndEquipConditionHashSet[(int)EffectCondition.BIT_POSITION.CUSTOM].Add(Game.Utility.EffectConditionType.Guard);

		// カウントダウンターンの回復条件
		this.m_conditionTurnRecoveryRatePlayer = new Dictionary<int, List<int>>();
		// Both tables are rebuilt on every Init, so the Add calls below for keys 0-7 never meet a
		// duplicate key from an earlier run.
		this.m_conditionTurnRecoveryRatePlayer.Clear();

		this.m_conditionTurnRecoveryRateEnemy = new Dictionary<int, List<int>>();
		this.m_conditionTurnRecoveryRateEnemy.Clear();

		// Keys 0 to 7 each receive the player and enemy lists that getConditionTurnRecoveryData
		// gives for that index, chosen by the current play mode.
		for (int index = 0; index < 8; ++index)
		{
			MessageData.ConditionTurnRecoveryData recoveryData = GameManager.getConditionTurnRecoveryData(index);
			// 通常
			switch (Game.Utility.s_gamePlayMode)
			{
				// As in the constructor, an unlisted play mode uses the normal_* lists.
				default:
				case Game.Utility.PlayMode.Normal:
				{
					this.m_conditionTurnRecoveryRatePlayer.Add(index, recoveryData.normal_player);
					this.m_conditionTurnRecoveryRateEnemy.Add(index, recoveryData.normal_enemy);
				}
				break;

				case Game.Utility.PlayMode.Arena:
				{
					this.m_conditionTurnRecoveryRatePlayer.Add(index, recoveryData.arena_player);
					this.m_conditionTurnRecoveryRateEnemy.Add(index, recoveryData.arena_enemy);
				}
				break;

				case Game.Utility.PlayMode.Raid:
				{
					this.m_conditionTurnRecoveryRatePlayer.Add(index, recoveryData.raid_player);
					this.m_conditionTurnRecoveryRateEnemy.Add(index, recoveryData.raid_enemy);
				}
				break;
			}
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public override void Update()
	{
		// キャラ状態更新
		for (int ii = 0; ii < this.m_playerList.Count; ii++)
		{
			// Players are updated first, then enemies, in list order, once per frame.
			GamePlayerBase gamePlayer = this.m_playerList[ii];
			gamePlayer.Update();
		}

		// キャラ状態更新
		for (int ii = 0; ii < this.m_enemyList.Count; ii++)
		{
			GameEnemyBase gameEnemy = this.m_enemyList[ii];
			gameEnemy.Update();
		}

		// A stage change is pending while the stage on screen differs from the stage requested
		// through SetChangeStageNo.
		if (this.m_stageManager.GetStage() != this.m_tgtStageType)
		{
			// The wait counts down in real frame time; with the 0.2 s set for Combo5_Start it
			// takes about 12 frames at 60 fps.
			this.m_changeStageWait -= Time.deltaTime;

			if (this.m_changeStageWait <= 0.0f)
			{
				// The wait is clamped at 0 and stays there, so ChangeStage is called again on each
				// frame until GetStage reports the requested stage.
				this.m_changeStageWait = 0.0f;
				this.m_stageManager.ChangeStage(this.m_tgtStageType, 0.25f);
			}
		}
	}

	/// <summary>
	/// ステージ変更.
	/// </summary>
	public void SetChangeStageNo(GameStageManager.StageList stageType)
	{
		// With the wait reset to 0, the next Update starts the change at once; only Combo5_Start
		// is held back by 0.2 s.
		this.m_tgtStageType = stageType;
		this.m_changeStageWait = 0.0f;

		if (stageType == GameStageManager.StageList.Combo5_Start)
		{
			this.m_changeStageWait = 0.2f;
		}
	}

	/// <summary>
	/// combo5ステージかどうか.
	/// </summary>
	public bool IsCombo5Stage()
	{
		// This reads the stage currently on screen, not m_tgtStageType, so it stays false during
		// the 0.2 s delay before Combo5_Start appears.
		switch (this.m_stageManager.GetStage())
		{
			case GameStageManager.StageList.Combo5_Start:
			case GameStageManager.StageList.Combo5_Last_1:
			case GameStageManager.StageList.Combo5_Last_2:
			case GameStageManager.StageList.Combo5_Last_3:
			case GameStageManager.StageList.Combo5_Last_4:
				return true;

			default:
				return false;
		}
	}

	/// <summary>
	/// キャラベースオブジェクトを取得する.
	/// </summary>
	/// <param name="partySide">パーティーのサイド</param>
	/// <param name="partyCharaId">パーティー番号</param>
	/// <returns>GameCharaBase</returns>
	public GameCharaBase GetCharaBaseObjectLocation(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId)
	{
		// The party ID is first mapped through the location array, and the mapped value indexes
		// the list; with a player map of {2,0,1,3,4,5,6}, ID 0 returns m_playerList[2].
		GlobalWork.PartyCharaID charaLocation = this.GetCharaLocation(partySide, partyCharaId);
		if (partySide == GlobalWork.PartySideType.Player)
		{
			return this.m_playerList[(int)charaLocation];
		}
		else
		{
			return this.m_enemyList[(int)charaLocation];
		}
	}

	/// <summary>
	/// キャラベースオブジェクトを取得する. (立ち位置指定)
	/// </summary>
	/// <param name="partySide">パーティーのサイド</param>
	/// <param name="partyCharaId">パーティー番号</param>
	/// <returns>GameCharaBase</returns>
	public GameCharaBase GetCharaBaseObjectOrigin(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId)
	{
		// The raw ID indexes the list directly and bypasses the location map; an ID at or past the
		// list count throws.
		if (partySide == GlobalWork.PartySideType.Player)
		{
			return this.m_playerList[(int)partyCharaId];
		}
		else
		{
			return this.m_enemyList[(int)partyCharaId];
		}
	}

	/// <summary>
	/// キャラ配置情報の書き換え.
	/// </summary>
	/// <param name="partySide">パーティーのサイド</param>
	/// <param name="location">配置情報</param>
	public void SetCharaLocation(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID[] location)
	{
		// The given array is copied over the existing map from slot 0; a source longer than 7
		// throws, and a shorter one leaves the later slots unchanged.
		if (partySide == GlobalWork.PartySideType.Player)
		{
			location.CopyTo(this.m_playerLocation, 0);
		}
		else
		{
			location.CopyTo(this.m_enemyLocation, 0);
		}
	}

	/// <summary>
	/// キャラ配置情報の取得.
	/// </summary>
	/// <param name="partySide">パーティーのサイド</param>
	public GlobalWork.PartyCharaID[] GetCharaLocationArray(GlobalWork.PartySideType partySide)
	{
		// The live map is returned, not a copy, so a caller writing into it changes every later
		// Location lookup.
		if (partySide == GlobalWork.PartySideType.Player)
		{
			return this.m_playerLocation;
		}
		else
		{
			return this.m_enemyLocation;
		}
	}

	/// <summary>
	/// キャラ配置情報の取得.
	/// </summary>
	/// <param name="partySide">パーティーのサイド</param>
	/// <param name="partyCharaId">パーティー番号</param>
	public GlobalWork.PartyCharaID GetCharaLocation(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId)
	{
		// Forward lookup: slot partyCharaId of the map holds the list index used for that
		// character.
		if (partySide == GlobalWork.PartySideType.Player)
		{
			return this.m_playerLocation[(int)partyCharaId];
		}
		else
		{
			return this.m_enemyLocation[(int)partyCharaId];
		}
	}

	/// <summary>
	/// 逆引き.
	/// </summary>
	public GlobalWork.PartyCharaID GetCharaLocationSearch(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId)
	{
		// Reverse lookup: the result is the slot at which partyCharaId is stored; with the map
		// {2,0,1,3,4,5,6}, searching for 0 stops at slot 1 and returns 1.
		int rscans = 0;
		if (partySide == GlobalWork.PartySideType.Player)
		{
			foreach (GlobalWork.PartyCharaID id in this.m_playerLocation)
			{
				if (id == partyCharaId)
				{
					break;
				}
				// If no slot matches, the counter runs to the map length and 7 is returned cast to
				// PartyCharaID.
				rscans++;
			}
		}
		else
		{
			foreach (GlobalWork.PartyCharaID id in this.m_enemyLocation)
			{
				if (id == partyCharaId)
				{
					break;
				}
				rscans++;
			}
		}
		return (GlobalWork.PartyCharaID)rscans;
	}

	/// <summary>
	/// 3Dワールド座標から2D座標に変換.
	/// </summary>
	public Vector3 WorldToScreenPoint(Vector3 pos)
	{
		// Without the chara camera or its camera component, the world position is returned
		// unchanged.
		if ((this.m_charaCamera != null) && this.m_charaCamera.camera)
		{
			pos = this.m_charaCamera.camera.WorldToScreenPoint(pos);
		}
		return pos;
	}

	/// <summary>
	/// キャラカメラオブジェクトを取得.
	/// </summary>
	public GameObject GetCharaCameraObj()
	{
		return this.m_charaCamera;
	}

	/// <summary>
	/// AIターゲット履歴のリセット.
	/// </summary>
	public void AIHistoryDataReset()
	{
		// The history is created lazily, so Reset can be the first history call.
		if (this.m_aiHistoryData == null)
		{
			this.m_aiHistoryData = new AIHistoryData();
		}
		this.m_aiHistoryData.Reset();
	}

	/// <summary>
	/// AIターゲットを履歴に追加.
	/// </summary>
	/// <returns>void</returns>
	/// <param name="attackSideId">攻撃側のサイド.</param>
	/// <param name="attackPartyId">攻撃キャラのID.</param>
	/// <param name="targetPartyId">ターゲットのID.</param>
	/// <param name="attackId">攻撃の種類.</param>
	public void AddAIHistoryData(Common.GlobalWork.PartySideType attackSideId, Common.GlobalWork.PartyCharaID attackPartyId, Common.GlobalWork.PartyCharaID targetPartyId, Game.Utility.AttackId attackId)
	{
		// One entry is appended per action, and the list grows until AIHistoryDataReset clears it;
		// the history is also created here if no earlier call did so.
		AIHistoryDataOne one = new AIHistoryDataOne();
		one.attackSideId = attackSideId;
		one.attackPartyId = attackPartyId;
		one.targetPartyId = targetPartyId;
		one.attackId = attackId;
		if (this.m_aiHistoryData == null)
		{
			this.m_aiHistoryData = new AIHistoryData();
		}
		this.m_aiHistoryData.historyList.Add(one);
	}

	/// <summary>
	/// 直前に行動したキャラのターゲットを返す.
	/// </summary>
	/// <returns>Common.GlobalWork.PartyCharaID</returns>
	public Common.GlobalWork.PartyCharaID GetAIHistoryJustBeforeId()
	{
		// The most recent entry's target is returned, and None when nothing has been recorded.
		if (this.m_aiHistoryData == null || this.m_aiHistoryData.historyList.Count == 0)
		{
			return Common.GlobalWork.PartyCharaID.None;
		}
		return this.m_aiHistoryData.historyList[this.m_aiHistoryData.historyList.Count - 1].targetPartyId;
	}

	/// <summary>
	/// リーダーが行動したキャラのターゲットを返す.
	/// </summary>
	/// <returns>Common.GlobalWork.PartyCharaID</returns>
	public Common.GlobalWork.PartyCharaID GetAIHistoryLeader()
	{
		// Entries are scanned in insertion order, so the leader's earliest recorded target wins if
		// the leader appears more than once.
		if (this.m_aiHistoryData == null || this.m_aiHistoryData.historyList.Count == 0)
		{
			return Common.GlobalWork.PartyCharaID.None;
		}
		for (int ii=0; ii<this.m_aiHistoryData.historyList.Count; ii++)
		{
			// リーダーの時
			if (Game.Utility.s_gameScreen.GetResponceLeaderFlag(this.m_aiHistoryData.historyList[ii].attackSideId, this.m_aiHistoryData.historyList[ii].attackPartyId))
			{
				return this.m_aiHistoryData.historyList[ii].targetPartyId;
			}
		}
		return Common.GlobalWork.PartyCharaID.None;
	}

	/// <summary>
	/// SP使った人がいるか検索する.
	/// </summary>
	/// <returns>bool.</returns>
	public bool IsAIHistorySkillUse()
	{
		// True if any recorded action, by any attacker, used an attack that IsSp classifies as SP.
		if (this.m_aiHistoryData == null || this.m_aiHistoryData.historyList.Count == 0)
		{
			return false;
		}
		for (int ii=0; ii<this.m_aiHistoryData.historyList.Count; ii++)
		{
			if (Game.Utility.IsSp(this.m_aiHistoryData.historyList[ii].attackId))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// SP使った人がいるか検索する.(リーダー)
	/// </summary>
	/// <returns>bool.</returns>
	public bool IsAIHistorySkillUseLeader()
	{
		// Both checks must hold on the same entry: a leader acting and an SP attack by someone
		// else do not count together.
		if (this.m_aiHistoryData == null || this.m_aiHistoryData.historyList.Count == 0)
		{
			return false;
		}
		for (int ii=0; ii<this.m_aiHistoryData.historyList.Count; ii++)
		{
			if (Game.Utility.s_gameScreen.GetResponceLeaderFlag(this.m_aiHistoryData.historyList[ii].attackSideId, this.m_aiHistoryData.historyList[ii].attackPartyId) &&
				Game.Utility.IsSp(this.m_aiHistoryData.historyList[ii].attackId))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 同意済みの情報のキャラIDをリセット.
	/// </summary>
	/// <returns>void.</returns>
	public void ResetAIHistoryAgreeCharaId()
	{
		// Passing None here also zeroes the count and clears the flag, which turns off counting in
		// AddAIHistoryAgreeCnt.
		this.SetAIHistoryAgreeCharaId(Common.GlobalWork.PartyCharaID.None);
	}

	/// <summary>
	/// 同意済みの情報のキャラIDを追記.
	/// </summary>
	/// <returns>void.</returns>
	public void SetAIHistoryAgreeCharaId(Common.GlobalWork.PartyCharaID charaId)
	{
		// Before any history exists this does nothing. Otherwise, setting an agreed ID always
		// restarts the count at 0 and clears the record flag.
		if (this.m_aiHistoryData == null)
		{
			return ;
		}
		this.m_aiHistoryData.agreeCharaId = charaId;
		this.m_aiHistoryData.agreeCnt = 0;
		this.m_aiHistoryData.setAgreeFlag = false;
		return ;
	}

	/// <summary>
	/// 同意済みの情報の同意人数を加算.
	/// </summary>
	/// <returns>void.</returns>
	public void AddAIHistoryAgreeCnt()
	{
		// Counting is ignored while no agreed character is set.
		if (this.m_aiHistoryData == null ||
			this.m_aiHistoryData.agreeCharaId == Common.GlobalWork.PartyCharaID.None)
		{
			return ;
		}
		this.m_aiHistoryData.agreeCnt ++;
		return ;
	}

	/// <summary>
	/// 同意済みの情報の同意人数を返す.
	/// </summary>
	/// <returns>int.</returns>
	public int GetAIHistoryAgreeCnt()
	{
		// 0 is reported while no agreed character is set, matching AddAIHistoryAgreeCnt, which
		// does not count then.
		if (this.m_aiHistoryData == null ||
		    this.m_aiHistoryData.agreeCharaId == Common.GlobalWork.PartyCharaID.None)
		{
			return 0;
		}
		return this.m_aiHistoryData.agreeCnt;
	}

	/// <summary>
	/// 同意済みの情報の同意人数記録フラグをtrueにする.
	/// </summary>
	/// <returns>void.</returns>
	public void EnableAIHistorySetAgreeFlag()
	{
		// Without history the flag cannot be set, and GetAIHistorySetAgreeFlag then reports false.
		if (this.m_aiHistoryData == null)
		{
			return ;
		}
		this.m_aiHistoryData.setAgreeFlag = true;
		return ;
	}

	/// <summary>
	/// 同意済みの情報の同意人数記録フラグを返す.
	/// </summary>
	/// <returns>bool.</returns>
	public bool GetAIHistorySetAgreeFlag()
	{
		if (this.m_aiHistoryData == null)
		{
			return false;
		}
		return this.m_aiHistoryData.setAgreeFlag;
	}

	/// <summary>
	/// 同意済みの情報のキャラIDを返す.
	/// </summary>
	/// <returns>Common.GlobalWork.PartyCharaID.</returns>
	public Common.GlobalWork.PartyCharaID GetAIHistoryAgreeCharaId()
	{
		// Without history this reports None, the same value that ResetAIHistoryAgreeCharaId
		// stores.
		if (this.m_aiHistoryData == null)
		{
			return Common.GlobalWork.PartyCharaID.None;
		}
		return this.m_aiHistoryData.agreeCharaId;
	}

	// ************************************************
	// property.
	// ************************************************

	/// <summary>ターゲットの状態.</summary>
	public bool isTarget
	{
		// True only while a target is locked through ChangeTarget; UpdateTarget clears it when no
		// enemy can be targeted.
		get { return this.m_isTarget; }
	}

	/// <summary>ターゲットのキャラ.</summary>
	public GlobalWork.PartyCharaID targetChara
	{
		// This can name the lowest-HP enemy even when no lock is active.
		get { return this.m_targetChara; }
	}

	/// <summary>コックピットで表示しているターゲットのキャラ.</summary>
	public GlobalWork.PartyCharaID cockpitTargetChara
	{
		// This can lag behind targetChara until UpdateTarget finds the character it names
		// disabled, dead or missing.
		get { return this.m_cockpitTargetChara; }
	}

	/// <summary>
	/// モーションを発動する.
	/// </summary>
	/// <param name="partySide">パーティーのサイド</param>
	/// <param name="partyCharaId">パーティー番号</param>
	/// <param name="motionId">モーション番号</param>
	/// <param name="mode">WrapMode</param>
	/// <param name="interTime">補完時間</param>
	public void SetMotion(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId, GlobalWork.MotionID motionId, WrapMode mode, float interTime)
	{
		// The character is found through the location map, like the other Location lookups.
		GameCharaBase charaBase = this.GetCharaBaseObjectLocation(partySide, partyCharaId);
		charaBase.SetMotion(motionId, mode, interTime);
	}

	/// <summary>
	/// ネクストモーションを発動する.
	/// </summary>
	/// <param name="partySide">パーティーのサイド</param>
	/// <param name="partyCharaId">パーティー番号</param>
	/// <param name="motionId">モーション番号</param>
	/// <param name="mode">WrapMode</param>
	/// <param name="interTime">補完時間</param>
	public void SetNextMotion(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId, GlobalWork.MotionID motionId, WrapMode mode, float interTime)
	{
		// This goes through the location map in the same way as SetMotion.
		GameCharaBase charaBase = this.GetCharaBaseObjectLocation(partySide, partyCharaId);
		charaBase.SetNextMotion(motionId, mode, interTime);
	}

	/// <summary>
	/// ターゲットを選択を行う.
	/// </summary>
	/// <param name="chara">PartyCharaID</param>
	public void ChangeTarget(GlobalWork.PartyCharaID chara)
	{
		// None drops the lock and falls back to the lowest-HP enemy; the cockpit target is updated
		// only if such an enemy exists.
		if (chara == GlobalWork.PartyCharaID.None)
		{
			this.m_isTarget = false;
			this.m_targetChara = this.GetHpMinEnemy();
			if (this.m_targetChara != GlobalWork.PartyCharaID.None)
			{
				this.m_cockpitTargetChara = this.m_targetChara;
			}
		}
		else
		{
			// Choosing the already-locked enemy again releases the lock but keeps it as
			// targetChara and cockpit target.
			if (this.m_isTarget && (this.m_targetChara == chara))
			{
				this.m_isTarget = false;
			}
			else
			{
				// Any other choice locks onto it and shows it in the cockpit.
				this.m_isTarget = true;
				this.m_targetChara = chara;
				this.m_cockpitTargetChara = this.m_targetChara;
			}
		}
	}

	/// <summary>
	/// HpMinな敵キャラを取得.
	/// </summary>
	/// <returns>PartyCharaID HpMin値 </returns>
	private GlobalWork.PartyCharaID GetHpMinEnemy()
	{
		// Hpmin選択.
		GlobalWork.PartyCharaID targetChara = GlobalWork.PartyCharaID.None;
		// 最大値代入.
		int hp = Int32.MaxValue;

		// Enemy IDs 0-4 are scanned, and the strict less-than keeps the lowest ID on ties:
		// virtualHp 300, 120, 120 picks ID 1. If every enemy is filtered out, None is returned.
		for (int chara = 0; chara < 5; chara++)
		{
			// 対象処理
			if (this.IsTargetDeadStep(GlobalWork.PartySideType.Enemy, (GlobalWork.PartyCharaID)chara, this.m_isTarget))
			{
				continue;
			}

			// 戦闘中のHPデータ受取
			GameCharaStatus.ParamData param = this.GetCharaParam(GlobalWork.PartySideType.Enemy, (GlobalWork.PartyCharaID)chara);

			// Hp値比較
			if (param.virtualHp < hp)
			{
				targetChara = (GlobalWork.PartyCharaID)chara;
				hp = param.virtualHp;
			}
		}
		return targetChara;
	}

	/// <summary>
	/// ターゲットの更新.
	/// </summary>
	/// <returns>bool 新しいターゲットに切り替わった true / 変わらない　false</returns>
	public bool UpdateTarget()
	{
		// This returns true only when the target lock was dropped or the cockpit target was
		// replaced.
		bool changed = false;

		// 狙われているキャラが死亡していたら選びなおす.
		// HPが設定されているキャラがいなかったら、ターゲティングをやめる.
		if (this.IsTargetDeadStep(GlobalWork.PartySideType.Enemy, this.m_targetChara, this.m_isTarget))
		{
			// The filter also treats a None target as invalid, so an empty target is reselected
			// here too.
			this.m_targetChara = this.GetHpMinEnemy();
			// A successful reselection alone leaves changed false; it is reported only if the
			// cockpit step below also replaces the cockpit target.
			if (this.m_targetChara == GlobalWork.PartyCharaID.None)
			{
				this.m_isTarget = false;
				changed = true;
			}
		}

		// コックピットに出てるキャラと、狙われてるキャラが違う場合も、コックピットのキャラを直す.
		if (this.m_cockpitTargetChara != m_targetChara)
		{
			// An empty cockpit target simply adopts the current target.
			if (this.m_cockpitTargetChara == GlobalWork.PartyCharaID.None)
			{
				if (this.m_targetChara != GlobalWork.PartyCharaID.None)
				{
					this.m_cockpitTargetChara = this.m_targetChara;
					changed = true;
				}
			}
			else
			{
				// A cockpit target that still names an enabled, living enemy stays in place even
				// when it differs from targetChara.
				GameCharaStatus.ParamData cockpitCharaParam = this.GetCharaParam(Common.GlobalWork.PartySideType.Enemy, this.m_cockpitTargetChara);
				if ((cockpitCharaParam == null) ||
				    (cockpitCharaParam.enable == false) ||
				    (cockpitCharaParam.dead == true))
				{
					if (this.m_targetChara != GlobalWork.PartyCharaID.None)
					{
						this.m_cockpitTargetChara = this.m_targetChara;
						changed = true;
					}
				}
			}
		}

		return changed;
	}

	/// <summary>ターゲット
	/// TargetSort構造体.
	/// </summary>
	private struct TargetSort
	{
		/// <summary>
		/// Snapshot for one candidate. For the enemy side, all three fields are filled from a
		/// random key rather than HP.
		/// </summary>
		public int virtualHp;  // 仮想体力(最終更新時の体力)
		public int hpNow;  // 更新用体力
		public bool isTarget;  // ターゲットか
	}

	/// <summary>
	/// ターゲットキャラのリスト.
	/// </summary>
	public List<GlobalWork.PartyCharaID> GetTargetList(GlobalWork.PartySideType partySide)
	{
		// Candidates come from the side opposite to partySide.
		GlobalWork.PartySideType sarchSide = partySide == GlobalWork.PartySideType.Player ? GlobalWork.PartySideType.Enemy : GlobalWork.PartySideType.Player;
		List<KeyValuePair<GlobalWork.PartyCharaID, TargetSort>> orderedPartyDictionary = new List<KeyValuePair<GlobalWork.PartyCharaID, TargetSort>>();
		for (int charaid = 0; charaid < 5; ++charaid)
		{
			// スキル対象処理
			if (this.IsTargetDeadStep(sarchSide, (GlobalWork.PartyCharaID)charaid, this.m_isTarget, false))
			{
				continue;
			}

			// 対象キャラ情報の更新.
			GameCharaStatus.ParamData param = this.GetCharaParam(sarchSide, (GlobalWork.PartyCharaID)charaid);
			TargetSort tgt = new TargetSort();
			if (partySide == GlobalWork.PartySideType.Player)
			{
				tgt.virtualHp = param.virtualHp;
				tgt.hpNow = param.hpNow.val;
				// This marks the current targetChara whether or not the lock is active.
				tgt.isTarget = (charaid == (int)this.m_targetChara);
			}
			else
			{
				// Enemy-side targeting sorts on a random key in [0, 65535), which the comparer
				// below orders by when the side is not Player, so the enemy AI gets
				// an effectively shuffled order of live player characters.
				tgt.virtualHp = UnityEngine.Random.Range(0, UInt16.MaxValue);
				tgt.hpNow = tgt.virtualHp;
				tgt.isTarget = false;
			}
			orderedPartyDictionary.Add(new KeyValuePair<GlobalWork.PartyCharaID, TargetSort>((GlobalWork.PartyCharaID)charaid, tgt));
		}

		// ソート.
		orderedPartyDictionary.Sort(delegate(
			KeyValuePair<GlobalWork.PartyCharaID, TargetSort> x,
			KeyValuePair<GlobalWork.PartyCharaID, TargetSort> y)
		{
			// Player ordering uses tiers: lower virtualHp first, then the current target, then
			// lower current HP, then the enemy nearer the attacking character.
			if (partySide == GlobalWork.PartySideType.Player)
			{
				/**
				 * バフデバフは別で計算しているので、最終更新時の体力値で取得.
				 * 最終更新時、同体力になった差分、	
				 * 同体力でタッチ位置から近いかつ、今HPのキャラを選択する.
				**/
				// 最終更新時の体力比較
				if (x.Value.virtualHp < y.Value.virtualHp)
				{
					return -1;
				}
				else if (x.Value.virtualHp > y.Value.virtualHp)
				{
					return 1;
				}

				// 同HPの場合は、ターゲットにしていたキャラが優先.
				if (this.m_targetChara != GlobalWork.PartyCharaID.None)
				{
					// This tier applies only when a target is set; otherwise equal virtualHp falls
					// straight to current HP.
					if (x.Value.isTarget && !y.Value.isTarget)
					{
						return -1;
					}
					else if (!x.Value.isTarget && y.Value.isTarget)
					{
						return 1;
					}
				}

				// 現在HPを比較
				if (x.Value.hpNow < y.Value.hpNow)
				{
					return -1;
				}
				else if (x.Value.hpNow > y.Value.hpNow)
				{
					return 1;
				}

				// 同HPの場合は、攻撃のタッチ位置で判断.
				if (this.m_attackInputPartyChara != GlobalWork.PartyCharaID.None)
				{
					// タッチ位置に近い方を優先
					GameCharaBase charaXOrg = this.GetCharaBaseObjectOrigin(GlobalWork.PartySideType.Enemy, x.Key);
					// The enemies are fetched by raw ID (Origin), while the attacker's standing
					// slot comes from a reverse search of the player location map.
					GameCharaBase charaYOrg = this.GetCharaBaseObjectOrigin(GlobalWork.PartySideType.Enemy, y.Key);

					// 攻撃キャラからの距離.
					Vector3 attackCharaPos = this.GetCharaBaseObjectOrigin(GlobalWork.PartySideType.Player, this.m_attackInputPartyChara).transform.localPosition;
					GlobalWork.PartyCharaID attackCharaLocation = this.GetCharaLocationSearch(GlobalWork.PartySideType.Player, this.m_attackInputPartyChara);

					// アタック位置.
					CharaPosEntry attackPosEntry = this.GetCharaPosEntry(GlobalWork.PartySideType.Player, (GlobalWork.PartyCharaID)attackCharaLocation);
					// The reference point is offset from the attacker by half radiusX and one and
					// a half radiusY; with radii 40 and 60 it moves 20 right and 90 up.
					Vector3 attackRate3 = new Vector3(attackPosEntry.radiusX * 0.5f, attackPosEntry.radiusY * 1.5f, 0.0f);
					attackCharaPos += attackRate3;

					float dirXX = attackCharaPos.x - charaXOrg.transform.localPosition.x;
					float dirXY = attackCharaPos.y - charaXOrg.transform.localPosition.y;
					float dirYX = attackCharaPos.x - charaYOrg.transform.localPosition.x;
					float dirYY = attackCharaPos.y - charaYOrg.transform.localPosition.y;
					// Squared distances are compared, which gives the same order as true distances
					// without a square root.
					float distX = dirXX * dirXX + dirXY * dirXY;
					float distY = dirYX * dirYX + dirYY * dirYY;

					// 近い順.
					if (distX > distY)
					{
						return 1;
					}
					else if (distX < distY)
					{
						return -1;
					}
				}
			}

			// 敵側は乱数キーで並べる. プレイヤー側はここでは virtualHp が同値.
			return x.Value.virtualHp.CompareTo(y.Value.virtualHp);
	});

		// ソートの結果からパーティIDを引き出し、格納する.
		List<GlobalWork.PartyCharaID> resultPartyCharaId = new List<GlobalWork.PartyCharaID>();
		// Only the IDs are kept, in sorted order; an empty list means no candidate passed the
		// filter.
		foreach (KeyValuePair<GlobalWork.PartyCharaID, TargetSort> data in orderedPartyDictionary)
		{
			resultPartyCharaId.Add(data.Key);
		}
		return resultPartyCharaId;
	}

	/// <summary>
	/// ターゲット対象外のキャラか.<br/>
	///  対象にできるとき false<br/>
	///  未設定・無効・死亡のとき true<br/>
	/// </summary>
	private bool IsTargetDeadStep(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId, bool modeTarget, bool checkVirtualHp = true)
	{
		// スキル対象処理
		if (partyCharaId == GlobalWork.PartyCharaID.None)
		{
			// None is never a valid target.
			return true;
		}

		// A locked enemy target is judged only by its object's death step, looked up through the
		// location map, so its HP fields are not read.
		if (partySide == GlobalWork.PartySideType.Enemy && modeTarget && partyCharaId == this.m_targetChara)
		{
			GameCharaBase charaBase = this.GetCharaBaseObjectLocation(GlobalWork.PartySideType.Enemy, partyCharaId);
			if (charaBase != null && !charaBase.IsDeadStep())
			{
				return false;
			}
			return true;
		}

		// 戦闘中のHpデータ受取
		GameCharaStatus.ParamData param = this.GetCharaParam(partySide, partyCharaId);

		// Otherwise a missing, disabled or dead parameter set disqualifies the character, and so
		// does virtualHp 0 or less when checkVirtualHp is true.
		if (param != null)
		{
			if (param.enable)
			{
				if (!param.dead)
				{
					if (!checkVirtualHp || (param.virtualHp > 0))
					{
						return false;
					}
				}
			}
		}
		return true;
	}


	/// <summary>
	/// 登場演出開始処理.
	/// </summary>
	/// <param name="partySide">PartySideType</param>
	public void MoveInStartAll(GlobalWork.PartySideType partySide)
	{
		// 登場演出フラグの更新処理
		for (int charaId = 0; charaId < 5; charaId++)
		{
			// 生存データ受取
			GameCharaStatus.ParamData param = this.GetCharaParam(partySide, (GlobalWork.PartyCharaID)charaId);

			// Disabled and dead characters skip the entrance; the rest start it on the object
			// found through the location map.
			if (param.enable == false || param.dead)
			{
				continue;
			}

			GameCharaBase charaBase = this.GetCharaBaseObjectLocation(partySide, (GlobalWork.PartyCharaID)charaId);
			charaBase.MoveInStart();
		}
	}
}
