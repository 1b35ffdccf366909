/*
 * Owns every dropped gimmick in a battle. GimmickDataInit must run first: it makes hidden template
 * objects under the gimmick root, reads animation lengths and builds one combined mesh per depth
 * band between the sorted enemy start positions, and Update does nothing until it has run. The
 * create methods build gimmicks from a factory table indexed by GimmickType. Regular gimmicks are
 * kept sorted by itemZ and treasures sit in a separate list. CollectStart gives every regular
 * gimmick a shared collect index and a staggered start delay; Update advances gimmicks, frees
 * finished ones, refreshes the meshes and counts down the sound cooldowns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// ギミックマネージャー
/// </summary>
public class GameGimmickManager : GameManagerBase
{
	// ドロップ収集時の前後シフト時間(最小)
	private const float COLLECT_TIME_SHIFT_MIN = 0f;
	// ドロップ収集時の前後シフト時間(最大)
	private const float COLLECT_TIME_SHIFT_MAX = 0.7f;

	// ギミックエフェクトのトップ
	private GameObject m_top = null;

	// ポップしたギミックリスト
	private List<GameGimmickBase> m_gimmicList = null;

	// ギミックオブジェクトのメッシュ
	private GameGimmickCombineMesh[] m_meshList;

	// 宝箱の開封リスト
	private List<GameGimmickTreasure> m_treasureList;

	// オリジナルのオブジェクト
	private GameObject m_originalObject;

	// オリジナルの宝箱オブジェクト
	private GameObject m_originalObjectTreasure;

	// オリジナルのキャラオブジェクト
	private GameObject m_originalObjectUnit;

	// オリジナルの素材オブジェクト
	private GameObject m_originalObjectMaterial;

	// SE用タイマー
	private float[] m_seTimer = new float[7];

	// アニメ長さ
	private float[] m_animLength = new float[7];

	// 収集インデックス
	private int m_collectIndex;

	// お金の加算カウント
	private int m_moneyCount;

	// フードの加算カウント
	private int m_foodCount;

	// 回復エフェクトの発生数リスト
	private Dictionary<Common.GlobalWork.PartyCharaID, int> m_recoverEffectCountLsit =
		new Dictionary<Common.GlobalWork.PartyCharaID, int>();

	// ドロップしたキャラのリスト
	private HashSet<Common.GlobalWork.PartyCharaID> m_dropCharaList =
		new HashSet<Common.GlobalWork.PartyCharaID>();

	// 調整用の定数
	private int SETTING_DROP_DOWN_COUNT = 3;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameGimmickManager() : base()
	{
		// Created here rather than in GimmickDataInit, so treasure methods work even before the
		// data is set up.
		m_treasureList = new List<GameGimmickTreasure>();
	}

	/// <summary>
	/// アニメーション名配列
	/// </summary>
	private static string[] ANIM_NAME = new string[]
	{
		"coin",		// Money
		"food",		// Food
		null,		// Material
		null,		// Unit
		"skill",	// Crystal
		"hart",		// Heart
		null,		// Treasure
	};

	/// <summary>
	/// ギミック生成用デリゲート配列
	/// </summary>
	private static System.Func<GameGimmickBase>[] CREATE_GIMMICK_FUNC = new System.Func<GameGimmickBase>[]
		{
			() => new GameGimmicMoney(),	// Money
			() => new GameGimmicFood(),		// Food
			() => new GameGimmicMaterial(),	// Material
			() => new GameGimmicUnit(),		// Unit
			() => new GameGimmicCrystal(),	// Crystal
			() => new GameGimmicHeart(),	// Heart
			() => new GameGimmickTreasure(),// Treasure
		};

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		// A null list makes Update return at once until GimmickDataInit builds a new list; the
		// treasure list and meshes are not touched.
		m_gimmicList = null;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		if (null == m_gimmicList)
		{
			return;
		}

		// SE用のタイマー更新
		for (int i = 0; i < m_seTimer.Length; i++)
		{
			if(m_seTimer[i] > 0f)
			{
				// Cooldowns count down only while positive, so PlayGimmickGetSe can test them with
				// <= 0.
				m_seTimer[i] -= Time.deltaTime;
			}
		}

		// ギミックの更新
		for (var i = m_gimmicList.Count - 1; 0 <= i; i--)
		{
			// Iterating from the end lets RemoveAt drop a finished gimmick without shifting items
			// not yet visited.
			GameGimmickBase gimmic = m_gimmicList[i];
			gimmic.Update();

			if (gimmic.isEnd)
			{
				// 消滅する時は非表示にする
				gimmic.Release();

				// リストから取り除く
				m_gimmicList.RemoveAt(i);
			}
		}

		// メッシュの更新
		for (int i = 0; i < m_meshList.Length; i++)
		{
			// Every mesh band gets the full sorted list; this needs m_meshList, which only
			// GimmickDataInit creates.
			m_meshList[i].Update();
			m_meshList[i].UpdateMesh(m_gimmicList);
		}

		// 宝箱の開封
		for(var i = m_treasureList.Count - 1; 0 <= i; i--)
		{
			// Treasures update and end the same way, but they never reach the meshes.
			GameGimmickTreasure gimmic = m_treasureList[i];
			gimmic.Update();

			if(gimmic.isEnd)
			{
				// 消滅する時は非表示にする
				gimmic.Release();

				// リストから取り除く
				m_treasureList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// ギミック用のデータを初期化
	/// </summary>
	public void GimmickDataInit()
	{
		GameResourceManager gameResource = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;

		// シーン上のマーカーを取り出す
		m_top = GameObject.Find("GameSceneRoot/ModelRoot/Anchor/ObjRoot/GimmikRoot");

		// 動的生成したギミック用のプレハブをセットアップし、トップの子供にする
		System.Action<Transform> setupPrefabToTop = (transform) =>
		{
			// Puts each template under the gimmick root with a reset transform and a uniform scale
			// of 64.
			transform.parent = m_top.transform;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = new Vector3(64.0f, 64.0f, 64.0f);

			// ギミックはグラフを有効にして表示するために、
			// オブジェクトレイヤーを GraphTarget に変更
			Utility.changeLayer(transform.gameObject, (int)Common.LAYER.GraphTarget);
		};

		// Each template is made once here; every later model is cloned from these.
		m_originalObject = (GameObject)GameObject.Instantiate(ResourceManager.getPrefab(gameResource.GetGimmickData().dropId));
		setupPrefabToTop(m_originalObject.transform);

		m_originalObjectTreasure = (GameObject)GameObject.Instantiate(ResourceManager.getPrefab(gameResource.GetGimmickData().treasureId));
		setupPrefabToTop(m_originalObjectTreasure.transform);

		m_originalObjectUnit = (GameObject)GameObject.Instantiate(ResourceManager.getPrefab(gameResource.GetGimmickData().kohakuId));
		setupPrefabToTop(m_originalObjectUnit.transform);

		m_originalObjectMaterial = (GameObject)GameObject.Instantiate(ResourceManager.getPrefab(gameResource.GetGimmickData().materialId));
		setupPrefabToTop(m_originalObjectMaterial.transform);

		// ギミック向けのアニメーション長さを取得
		for(var gimmickType = 0; gimmickType < m_animLength.Length; gimmickType++)
		{
			var animName = GetAnimationName((GimmickType)gimmickType);
			if(animName != null)
			{
				// Lengths come only from the drop template's animations; types whose ANIM_NAME
				// entry is null get 0, so their random start timer is also 0.
				m_animLength[gimmickType] = m_originalObject.animation[animName].length;
			}
			else
			{
				m_animLength[gimmickType] = 0f;
			}
		}

		// Templates are hidden, and because Instantiate copies the active state, their clones
		// start hidden too.
		m_originalObject.SetActive(false);
		m_originalObjectTreasure.SetActive(false);
		m_originalObjectUnit.SetActive(false);
		m_originalObjectMaterial.SetActive(false);

		m_gimmicList = new List<GameGimmickBase>();
		m_gimmicList.Clear();

		// SE用のタイマー初期化
		for (int i = 0; i < m_seTimer.Length; i++)
		{
			// Zeroed cooldowns let the first sound of each type play at once.
			m_seTimer[i] = 0.0f;
		}

		GameCharaManager gameChara = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;

		// キャラごとのY座標の変換した値をリストに詰める
		List<float> charaPositionZList = new List<float>();
		// Takes the five enemy start positions, converts their y into depth z and sorts them
		// ascending.
		for (int i = 0; i < 5; i++)
		{
			charaPositionZList.Add(Game.Utility.GetPosZfromY(
				gameChara.GetCharaStartPosVector3(
					Common.GlobalWork.PartySideType.Enemy,
					(Common.GlobalWork.PartyCharaID)i,
					false).y
			));
		}
		charaPositionZList.Sort();

		// N sorted depths split the axis into N + 1 bands, one combined mesh per band.
		m_meshList = new GameGimmickCombineMesh[charaPositionZList.Count + 1];

		// 各メッシュに処理を発生させる座標条件を入れる
		for (int i = 0; i < m_meshList.Length; i++)
		{
			// Example: depths [1, 3, 5, 7, 9] give bands (-inf, 1), (1, 3), (3, 5), (5, 7), (7, 9)
			// and (9, +inf).
			float leftPosZ;
			if (i > 0)
			{
				leftPosZ = charaPositionZList[i - 1];
			}
			else
			{
				leftPosZ = float.MinValue;
			}

			float rightPosZ;
			if (i < m_meshList.Length - 1)
			{
				rightPosZ = charaPositionZList[i];
			}
			else
			{
				rightPosZ = float.MaxValue;
			}

			m_meshList[i] = new GameGimmickCombineMesh();
			m_meshList[i].Init();
			m_meshList[i].Setup(i, m_top, m_originalObject, leftPosZ, rightPosZ);
		}
	}

	// 録画に乗せられるギミックを加算する
	private void RecordGimmick(GimmickType gimmickType, int num)
	{
		// Only Crystal and Heart are added to the record; other types, or a missing record, change
		// nothing.
		var recordData = Game.Utility.s_gameScreen.GetRecordDataSaveBaseData();
		if (recordData != null)
		{
			switch (gimmickType)
			{
				case GimmickType.Crystal:
					recordData.crystal_count += num;
					break;
				case GimmickType.Heart:
					recordData.heart_count += num;
					break;
			}
		}
	}

	/// <summary>
	/// キャラの位置にギミックを作成
	/// </summary>
	/// <param name="gimmickType">ギミックタイプ</param>
	/// <param name="partySide">パーティ位置</param>
	/// <param name="partyId">パーティ対象のID</param>
	/// <param name="count">生成数</param>
	/// <param name="gimmickParams">ギミックのパラメータ</param>
	public bool CreateGimmick(GimmickType gimmickType, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyId, int count, params int[] gimmickParams)
	{
		// 宝箱の生成
		if (gimmickType == GimmickType.Treasure)
		{
			// A treasure ignores count and parameters and is always created singly, with no drop
			// data.
			return CreateGimmickTreasure(partySide, partyId, null);
		}

		// それ以外のギミック生成
		return CreateGimmickLocal(gimmickType, partySide, partyId, Vector3.zero, count, false, gimmickParams);
	}

	/// <summary>
	/// 指定の位置にギミックを作成（通常を除く）
	/// </summary>
	/// <param name="gimmickType">ギミックタイプ</param>
	/// <param name="partySide">パーティ位置</param>
	/// <param name="partyId">パーティ対象のID</param>
	/// <param name="pos">位置</param>
	/// <param name="count">生成数</param>
	/// <param name="gimmickParams">ギミックのパラメータ</param>
	public bool CreateGimmickFromTreasure(GimmickType gimmickType, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyId, Vector3 pos, int count, params int[] gimmickParams)
	{
		// Starts at the given position and is marked as coming from a treasure; the regular path
		// passes Vector3.zero instead.
		return CreateGimmickLocal(gimmickType, partySide, partyId, pos, count, true, gimmickParams);
	}

	/// <summary>
	/// ギミックの生成共通処理
	/// </summary>
	/// <param name="gimmickType">ギミックタイプ</param>
	/// <param name="partySide">パーティ位置</param>
	/// <param name="partyId">パーティ対象のID</param>
	/// <param name="pos">位置</param>
	/// <param name="count">生成数</param>
	/// <param name="gimmickParams">ギミックのパラメータ</param>
	private bool CreateGimmickLocal(GimmickType gimmickType, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyId, Vector3 pos, int count, bool fromTreasure, params int[] gimmickParams)
	{
		GameCharaManager gameChara = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		GameCockpitManager gameCockpit = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;

		for (int i = 0; i < count; i++)
		{
			// The factory is indexed by the enum value, so CREATE_GIMMICK_FUNC must stay in
			// GimmickType order.
			var gimmick = CREATE_GIMMICK_FUNC[(int)gimmickType]();

			gimmick.gimmickType = gimmickType;
			gimmick.charaManager = gameChara;
			gimmick.cockpitManager = gameCockpit;
			// All count instances share the same parameter array.
			gimmick.gimmickParams = gimmickParams;
			gimmick.partySide = partySide;
			gimmick.partyId = partyId;
			gimmick.initPos = pos;
			gimmick.animLength = m_animLength[(int)gimmickType];
			// A random phase in the animation keeps drops of the same type from animating in step.
			gimmick.animTimer = UnityEngine.Random.Range(0f, gimmick.animLength);

			GameObject modelData = null;
			// Only Unit and Material get their own model clone; other types keep a null model.
			switch (gimmickType)
			{
				case GimmickType.Unit:
					modelData = (GameObject)GameObject.Instantiate(m_originalObjectUnit);
					break;
				case GimmickType.Material:
					modelData = (GameObject)GameObject.Instantiate(m_originalObjectMaterial);
					break;
			};

			// リースされたもの以外は個々のプレハブが動的に作成され
			// トップの子供にしないとエフェクトマネージャーで非表示になってしまう
			if (null != modelData)
			{
				Utility.setGameObjectHierarchyParentFixTransform(modelData, m_top);
			}

			gimmick.modelData = modelData;
			gimmick.fromTreasure = fromTreasure;

			// Init runs after every field is set, because Material's Init reads modelData and
			// gimmickParams.
			gimmick.Init();

			// ギミックの追加
			AddGimmick(gimmick);

			// お金とフードは一定数を超えると非表示になる
			switch (gimmickType)
			{
				// Only the first of every SETTING_DROP_DOWN_COUNT food or money drops stays
				// visible; with 3, five coins show the 1st and 4th. The counters carry across
				// calls until CollectStart resets them.
				case GimmickType.Food:
					if (m_foodCount != 0)
						gimmick.settingVisibleFlag = false;
					m_foodCount = (m_foodCount + 1) % SETTING_DROP_DOWN_COUNT;
					break;
				case GimmickType.Money:
					if (m_moneyCount != 0)
						gimmick.settingVisibleFlag = false;
					m_moneyCount = (m_moneyCount + 1) % SETTING_DROP_DOWN_COUNT;
					break;
			}
		}

		// ドロップしたキャラリストに登録する
		if (!m_dropCharaList.Contains(partyId))
		{
			// Remembers which characters dropped something, so CollectStart can give each one its
			// own delay.
			m_dropCharaList.Add(partyId);
		}

		// 録画に情報を乗せる
		if (partySide == Common.GlobalWork.PartySideType.Enemy)
		{
			// Records only enemy-side drops, by the requested count; the method always reports
			// success.
			RecordGimmick(gimmickType, count);
		}

		return true;
	}

	/// <summary>
	/// 特定の位置にギミックを作成（特別）
	/// </summary>
	/// <param name="gimmickType">ギミックタイプ</param>
	/// <param name="partySide">パーティ位置</param>
	/// <param name="partyId">パーティ対象のID</param>
	/// <param name="dropUnit">ドロップ情報</param>
	public bool CreateGimmickTreasure(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyId, INetReqQuests_decideQuest.SEnemyUnit dropUnit)
	{
		GameCharaManager gameChara = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		GameCockpitManager gameCockpit = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;

		var treasure = CREATE_GIMMICK_FUNC[(int)GimmickType.Treasure]() as GameGimmickTreasure;
		treasure.gimmickType = GimmickType.Treasure;
		treasure.charaManager = gameChara;
		treasure.cockpitManager = gameCockpit;
		treasure.gimmickParams = null;
		treasure.partySide = partySide;
		treasure.partyId = partyId;
		treasure.animLength = m_animLength[(int)GimmickType.Treasure];
		treasure.animTimer = UnityEngine.Random.Range(0f, treasure.animLength);

		treasure.modelData = (GameObject)GameObject.Instantiate(m_originalObjectTreasure);

		// Unlike regular gimmicks, a treasure gets this manager and the drop data.
		treasure.gimmickManager = this;
		treasure.dropUnit = dropUnit;

		Utility.setGameObjectHierarchyParentFixTransform(treasure.modelData, m_top);
		treasure.fromTreasure = false;

		treasure.Init();

		// Goes into the treasure list, so it is not sorted by itemZ, not passed to the meshes, not
		// counted as a drop character and not recorded.
		m_treasureList.Add(treasure);

		return true;
	}

	/// <summary>
	/// ギミックの追加
	/// </summary>
	/// <param name="gimmick">追加するギミック</param>
	private void AddGimmick(GameGimmickBase gimmick)
	{
		float z = gimmick.itemZ;

		int i = 0;
		for (; i < m_gimmicList.Count; i++)
		{
			// Keeps the list in descending itemZ and puts a new item after any equal ones; e.g.
			// [9, 5, 2] plus 5 gives [9, 5, 5 (new), 2].
			if (z > m_gimmicList[i].itemZ)
			{
				break;
			}
		}

		m_gimmicList.Insert(i, gimmick);
	}

	/// <summary>
	/// 自分に回収開始を促す
	/// </summary>
	public void CollectStart()
	{
		// Uses the current index and then advances it; TreasureCollectStart shares the same
		// counter.
		CollectStart(m_collectIndex);
		++m_collectIndex;
	}

	/// <summary>
	/// 指定の回収インデックスにギミックを回収する
	/// </summary>
	/// <param name="collectIndex">コレクトインデックス</param>
	public void CollectStart(int collectIndex)
	{

		// 各ギミックごとに少しずつ遅れて吸い込まれるようにする
		float timeShiftMax = COLLECT_TIME_SHIFT_MAX;

		// ランダムでギミックにタイムシフトをかける
		float LIMIT_TIME = 0.5f;
		Dictionary<Common.GlobalWork.PartyCharaID, float> dropTimeShiftList =
			new Dictionary<Common.GlobalWork.PartyCharaID, float>();
		// With zero or one dropping character the table stays empty, so regular gimmicks start
		// with no delay.
		if (m_dropCharaList.Count > 1)
		{
			// とりあえず均等に LIMIT_TIME の値をとる
			float timeShiftUnit = LIMIT_TIME / (m_dropCharaList.Count - 1);
			var dropTimeShiftArray = new List<float>(m_dropCharaList.Count);
			for (int index = 0; index < m_dropCharaList.Count; index++)
			{
				// Spreads the delays evenly over 0 to 0.5; e.g. three characters give 0, 0.25 and
				// 0.5.
				dropTimeShiftArray.Add(0f + (timeShiftUnit * index));
			}

			// ちゃんとランダムにばらけるように配列から抜き取る
			foreach (var dropCharaId in m_dropCharaList)
			{
				// Drawing without replacement gives each character a different delay in random
				// order.
				var index = UnityEngine.Random.Range(0, dropTimeShiftArray.Count);

				dropTimeShiftList[dropCharaId] = dropTimeShiftArray[index];
				dropTimeShiftArray.RemoveAt(index);
			}
		}

		foreach (var gimmic in m_gimmicList)
		{
			// 素材ギミックが一番最後に吸い込まれるようにする
			switch (gimmic.gimmickType)
			{
				case GimmickType.Material:
				case GimmickType.Unit:
				case GimmickType.Treasure:
					{
						// Material, Unit and Treasure each get their own random delay between 0
						// and 0.7 instead of a per-character one.
						var timeShfit = UnityEngine.Random.Range(0f, timeShiftMax);

						gimmic.collectIndex = collectIndex;

						gimmic.CollectStart(timeShfit);
					}
					break;
				default:
					{
						// ドロップしたキャラクタの優先順位をランダムにシフトをかける
						float timeShfit;
						// A gimmick whose character was not recorded starts without delay.
						if (!dropTimeShiftList.TryGetValue(gimmic.partyId, out timeShfit))
						{
							// 見つからない場合は時間シフトなし
							timeShfit = 0f;
						}

						gimmic.collectIndex = collectIndex;

						gimmic.CollectStart(timeShfit);
					}
					break;
			}
		}

		// ドロップしたキャラリストをクリアしておく
		m_dropCharaList.Clear();

		// 増加量をリセットしておく
		m_foodCount = 0;
		m_moneyCount = 0;
	}

	/// <summary>
	/// 回収が出来る状態かチェック
	/// </summary>
	/// <returns>回収が出来る状態かチェック</returns>
	public bool IsCollectEnd()
	{
		foreach (var gimmic in m_gimmicList)
		{
			// Collection is over only when no regular gimmick is still collecting; an empty list
			// counts as over.
			if (gimmic.isCollect == true)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// ギミックゲットのSEを鳴らす
	/// </summary>
	public void PlayGimmickGetSe(GimmickType type)
	{
		// Each type has its own cooldown, so different types can sound together; Treasure has no
		// case but still sets its timer.
		if(m_seTimer[(int)type] <= 0.0f)
		{
			switch (type)
			{
				case GimmickType.Money:
					SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_005_BAT_GET_MONEY);
					break;
				case GimmickType.Food:
					SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_006_BAT_GET_FOOD);
					break;
				case GimmickType.Material:
					SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_007_BAT_GET_MATERIAL);
					break;
				case GimmickType.Unit:
					SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_004_BAT_GET_CHARA);
					break;
				case GimmickType.Crystal:
					SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_003_BAT_GET_SKILL);
					break;
				case GimmickType.Heart:
					SystemManager.getSoundManager().PlaySe(Adx2CueID.CueID.CRI_DOWNLOAD_002_BAT_GET_HEART);
					break;
			}

			// SEは繰り返し鳴らさないように時間を決めておく
			m_seTimer[(int)type] = 0.2f;
		}
	}

	/// <summary>
	/// ギミックのゲットによって回復エフェクトを出す
	/// </summary>
	/// <param name="side">側が</param>
	/// <param name="charaId">キャラが</param>
	/// <param name="collectIndex">収集したインデックスで</param>
	public void PlayGimmickRecoverEffect(
		Common.GlobalWork.PartySideType side,
		Common.GlobalWork.PartyCharaID charaId,
		int collectIndex)
	{
		// 回復エフェクトを出すかどうかの判定
		int recoverEffectIndex;
		// With no entry yet, the index is set one below the current one so the first call always
		// plays.
		if (!m_recoverEffectCountLsit.TryGetValue(charaId, out recoverEffectIndex))
		{
			// 一番最初に吸い込まれるようにする
			recoverEffectIndex = collectIndex - 1;
		}

		// Plays at most once per character for each collect index; e.g. two calls with index 3
		// play once, then a call with 4 plays again.
		if (recoverEffectIndex != collectIndex)
		{
			// リストに新しいインデックスを登録
			m_recoverEffectCountLsit[charaId] = collectIndex;

			// 回復エフェクト
			GameEffectManager gameEffect = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Effect) as GameEffectManager;
			gameEffect.CreateEffect(
				Common.GlobalWork.GetEffectNo(Common.GlobalWork.CommonEffect._00001),
				side,
				charaId,
				Game.Utility.s_effectReverceFlag,
				Common.GlobalWork.JointType.Effect);
		}
	}

	/// <summary>
	/// ギミックの種類からアニメーション名を取得
	/// </summary>
	/// <param name="type">ギミックの種類</param>
	public static string GetAnimationName(GimmickType type)
	{
		// Indexes ANIM_NAME by enum value; types without an animation return null.
		return ANIM_NAME[((int)(type))];
	}

	/// <summary>
	/// ギミック数の取得
	/// </summary>
	public int GetGimmickCount()
	{
		return m_gimmicList.Count;
	}

	/// <summary>
	/// 宝箱数の取得
	/// </summary>
	public int GetGimmickTreasureCount()
	{
		return m_treasureList.Count;
	}

	/// <summary>
	/// 宝箱のみを開封する
	/// </summary>
	public void TreasureCollectStart()
	{
		foreach(GameGimmickBase gimmick in m_treasureList)
		{
			gimmick.collectIndex = m_collectIndex;
			// Only treasures start here, all with no delay, and they share one new collect index.
			gimmick.CollectStart(0f);
		}
		m_collectIndex++;
	}

	/// <summary>
	/// 宝箱のギミック回収が出来る状態かチェック
	/// </summary>
	/// <returns>回収が出来る状態かチェック</returns>
	public bool IsTreasureCollectEnd()
	{
		foreach (GameGimmickBase gimmick in m_treasureList)
		{
			if (gimmick.isCollect == true)
			{
				return false;
			}
		}

		// True only when both the treasures and the regular gimmicks have finished collecting.
		return IsCollectEnd();
	}
}
