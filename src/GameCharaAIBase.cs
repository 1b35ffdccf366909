/*
 * Runs a character's battle AI: subclasses override the turn and action hooks, and the protected
 * helpers here supply the game state, adjust probabilities and draw targets. At turn start,
 * NewTurnStart opens a TurnHistory record and trims old ones. Then AttackStart sets how many
 * actions to take, and AttackAction picks an attack id. The action path rebuilds per-target
 * weights with InitTargetWeight, scales them with the MulTarget helpers, draws targets with
 * GetAttackTargetCharaId, and logs the attack in the newest turn record. The turn history and the
 * five-slot weight array belong to this object, while agree and history flags live in the
 * character manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using KopiLua;
using Game;

/// <summary>
/// 敵キャラクリエイター:基底クラス
/// AIデータを生成する大本の親クラスです。
/// 共通のオーバーライドできる関数とヘルパー的な関数を定義します。
/// </summary>
public class GameCharaAIBase : GameObj
{
	/// <summary>
	/// One record per turn. attackId keeps the attacks chosen that turn in call order, and
	/// damageHistory keeps the attackers' data that AddAIDamageHistory appends while the turn is
	/// newest.
	/// </summary>
	public class TurnHistory
	{
		/// <summary>
		/// どの種類の攻撃をしたか
		/// </summary>
		public List<Game.Utility.AttackId>	attackId;

		/// <summary>
		/// ターンの終わりまでにダメージを受けた攻撃履歴
		/// </summary>
		public List<DamageHistory>	damageHistory;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TurnHistory()
		{
			// Both lists start empty but non-null, so AddTurnHistory and AddAIDamageHistory can
			// append to a fresh record straight away without null checks.
			this.attackId = new List<Game.Utility.AttackId>();
			damageHistory = new List<DamageHistory>();
		}
	}

	/// <summary>
	/// スキルの使用状況
	/// </summary>
	public enum SkillState
	{
		nomal,			///< 通常
		skillDown,		///< 弱体中
		skillFine,		///< 強化中
	}

	/// <summary>
	/// 技の種類（AttackIdと同じ並び）
	/// </summary>
	public enum SkillKind
	{
		NomalAttack = 0,
		Skill_1,
		Skill_2,
		Skill_3,
		Skill_4,
	}

	/// <summary>
	/// Snapshot of one attacking unit's attribute, five species slots and category, filled field by
	/// field from an SBattleUnit in AddAIDamageHistory. Every field defaults to 0 until then.
	/// </summary>
	public class DamageHistory
	{
		public int				attribute;
		public int				species1;
		public int				species2;
		public int				species3;
		public int				species4;
		public int				species5;
		public int				category;

		public DamageHistory()
		{
			attribute			= 0;
			species1			= 0;
			species2			= 0;
			species3			= 0;
			species4			= 0;
			species5			= 0;
			this.category		= 0;
		}
	}

	// キャラマネージャー
	private GameCharaManager				m_charaManager;

	// キャラ
	private GameCharaBase					m_charaObj;

	// ターン履歴
	protected List<TurnHistory>				m_turnHistory;

	// ターゲットの参照率 配列　auto
	protected int[]							m_attackTargetWeight;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameCharaAIBase( GameCharaBase charaObj )
	{
		// キャラオブジェクト
		this.m_charaObj = charaObj;

		// キャラマネージャー
		this.m_charaManager = Utility.s_gameScreen.GetGameManager( GameManagerType.Chara ) as GameCharaManager;

		// ターン履歴を初期化
		this.m_turnHistory = new List<TurnHistory>();
		this.m_turnHistory.Clear();

		// ターゲットの参照率を初期化
		this.m_attackTargetWeight = new int[5];
	}
	
	/// <summary>
	/// GameCharaAIBaseをコピー
	/// </summary>
	public void GameCharaAIBaseCopy( GameCharaAIBase aiBase )
	{
		// Only the character, turn history and weights are taken, and the last two are references.
		// After the copy, both AI objects append to the same history list and write into the same
		// weight array. m_charaManager is not copied; this object keeps the one its constructor
		// fetched.
		this.m_charaObj				= aiBase.m_charaObj;

		this.m_turnHistory			= aiBase.m_turnHistory;
		
		this.m_attackTargetWeight	= aiBase.m_attackTargetWeight;
	}

	#region 履歴データの管理

	/// <summary>
	/// ターン履歴の設定
	/// </summary>
	public void SetGameCharaAITurnHistory( List<TurnHistory> history )
	{
		// Stores the given list itself, so later turns and attacks are written into the caller's
		// list. AddAIDamageHistory tolerates null, but StartTurnHistory and AddTurnHistory index
		// the list directly and need it non-null.
		this.m_turnHistory = history;
	}

	/// <summary>
	/// ターン履歴の取得
	/// </summary>
	/// <returns></returns>
	public List<TurnHistory> GetGameCharaAITurnHistory()
	{
		// Returns the live list, oldest turn first and newest last; changes made by the caller
		// show up in this AI's history.
		return this.m_turnHistory;
	}

	/// <summary>
	/// ダメージ履歴を記録
	/// </summary>
	public void AddAIDamageHistory( INetReqQuests_decideQuest.SBattleUnit unit )
	{
		// Damage is only recorded against an existing turn, so hits taken before the first turn
		// record exists are silently dropped rather than creating a record.
		if ( this.m_turnHistory == null || this.m_turnHistory.Count == 0 )
		{
			return;
		}
		DamageHistory		history			= new DamageHistory();
		history.attribute					= unit.attribute;
		history.species1					= unit.species1;
		history.species2					= unit.species2;
		history.species3					= unit.species3;
		history.species4					= unit.species4;
		history.species5					= unit.species5;
		history.category					= unit.category;
		// Appends to the newest turn only, which is the last element because StartTurnHistory adds
		// at the end and trims from the front.
		this.m_turnHistory[ this.m_turnHistory.Count - 1 ].damageHistory.Add( history );
	}
	#endregion

	#region 各種チェックタイミングの管理

	/// <summary>
	/// １ターン開始時
	/// </summary>
	public virtual void NewTurnStart()
	{
		// ターン履歴を新しく作る ５ターン以上は古い履歴を削除
		this.StartTurnHistory( 5 );
	}

	/// <summary>
	/// どのぐらいの回数行動するのか（攻撃以外でするならここで設定）
	/// </summary>
	/// <param name="attackNum">行動回数</param>
	public virtual void AttackStart( ref int attackNum )
	{
		// Default of one action per turn. Subclasses overwrite the ref value to act several times
		// or to add non-attack actions.
		attackNum = 1;
	}

	/// <summary>
	/// 行動決定
	/// </summary>
	/// <param name="attackId">攻撃ID</param>
	/// <param name="targetCharaIdList">ターゲットキャラIDリスト</param>
	public virtual void AttackAction( ref Utility.AttackId attackId, ref List< Common.GlobalWork.PartyCharaID > targetCharaIdList )
	{
		// The order matters: weights must be rebuilt from the current field before the draw,
		// because GetAttackTargetCharaId reads m_attackTargetWeight as left by the previous
		// action. The chosen attack is logged last so GetAttackNum sees it on later calls. The ref
		// target list is replaced by a new list, not filled.
		attackId = Utility.AttackId.Normal;

		// ターゲットの参照率を初期化
		this.InitTargetWeight();

		// ターゲット決定
		targetCharaIdList	= this.GetAttackTargetCharaId( attackId );

		// 履歴に現在の攻撃を記録する
		this.AddTurnHistory( attackId );
	}

	/// <summary>
	/// 逃げる動作
	/// </summary>
	public virtual void AttackActionRunaway( ref Utility.AttackId attackId, ref List< Common.GlobalWork.PartyCharaID > targetCharaIdList )
	{
		// In this base class it does exactly what AttackAction does: normal attack, fresh weights,
		// weighted draw and a history entry. Subclasses override it separately to give running
		// away its own behaviour.
		attackId = Utility.AttackId.Normal;
		
		// ターゲットの参照率を初期化
		this.InitTargetWeight();

		// ターゲット決定
		targetCharaIdList	= this.GetAttackTargetCharaId( attackId );

		// 履歴に現在の攻撃を記録する
		this.AddTurnHistory( attackId );
	}
	#endregion

	#region セーブデータの管理

	/// <summary>
	/// 使用を記録
	/// </summary>
	public void SetSaveCommonIntValue( int index, int num )
	{
		// Writes into the static global save data by index, so the value is visible to every AI
		// and outlives this object; GetSaveCommonIntValue reads the same slot back.
		Common.GlobalWork.s_gameSaveData.SetCommonIntValue( index, num );
	}

	/// <summary>
	/// 記録を参照
	/// </summary>
	public int GetSaveCommonIntValue( int index )
	{
		return Common.GlobalWork.s_gameSaveData.GetCommonIntValue( index );
	}
	#endregion

	#region 攻撃後に実行するタイプの動作

	/// <summary>
	/// キャラのAIを再抽選
	/// </summary>
	protected void ChangeAiNo( int no )
	{
		// Goes through the character's parameter data rather than this object, so the new AI
		// number is stored on the character itself.
		GameCharaStatus.ParamData			charaParam = this.m_charaObj.GetCharaParam();
		charaParam.ChangeAiNo( no, false );
	}
	#endregion
	
	#region ターン履歴の管理

	/// <summary>
	/// 行動記録を作成
	/// </summary>
	/// <param name="clearTurn"></param>
	protected void StartTurnHistory( int clearTurn )
	{
		// ターン履歴を新しく作る
		this.m_turnHistory.Add( new TurnHistory() );

		// 過去のターン実績は削除
		if ( this.m_turnHistory.Count > clearTurn )
		{
			// The bound is re-read while items are removed from the front. In the usual case, one
			// record is added to five and Count is 6 with clearTurn 5: i=0 passes 0<=1 and removes
			// the oldest, then i=1 fails 1<=0, leaving the newest five.
			for ( int i = 0; i <= this.m_turnHistory.Count - clearTurn; i++ )
			{
				this.m_turnHistory.RemoveAt( 0 );
			}
		}
	}

	/// <summary>
	/// 攻撃履歴を記録
	/// </summary>
	/// <param name="attackId"></param>
	protected void AddTurnHistory( Utility.AttackId attackId )
	{
		// Needs at least one turn record, via NewTurnStart or InitAttackHistory, because it
		// indexes Count - 1. The id goes to the newest turn.
		this.m_turnHistory[ this.m_turnHistory.Count - 1 ].attackId.Add( attackId );
	}

	/// <summary>
	/// 攻撃履歴の初期化：ターン履歴がまだ無ければ作る（最初のNewTurnStartの前でも記録できる）
	/// </summary>
	/// <param name="clearTurn">残すターン数</param>
	protected void InitAttackHistory( int clearTurn )
	{
		// Creates the first record only when the list is empty, so calling it every action is
		// harmless once a turn exists. clearTurn matters only for that first record.
		if ( this.m_turnHistory.Count == 0 )
		{
			this.StartTurnHistory( clearTurn );
		}
	}

	/// <summary>
	/// 攻撃履歴を記録
	/// </summary>
	protected void AddAttackHistory( Utility.AttackId attackId )
	{
		// Same as AddTurnHistory, exposed under the attack-history name; the same precondition of
		// an existing turn record holds.
		this.AddTurnHistory( attackId );
	}

	/// <summary>
	/// メンバーの行動記録登録を有効にします：通常時に実行すると記録してワザ５の時に読み込む
	/// </summary>
	protected void EnableSetAgreeFlag()
	{
		// The agree flag is kept in the character manager, not in this object, so setting it here
		// affects what other AIs using that manager read.
		this.m_charaManager.EnableAIHistorySetAgreeFlag();
	}


	/// <summary>
	/// 行動記録：賛同したキャラIDを削除　どのタイミングでも実行してよい
	/// </summary>
	protected void DisableAgreeFlag()
	{
		// Clears the agreed character id held by the manager. After this, MulTargetAgree finds
		// None and returns false until a new id is set.
		this.m_charaManager.ResetAIHistoryAgreeCharaId();
	}


	/// <summary>
	/// 行動記録：賛同回数を参照　メンバーの攻撃指定時に使用する
	/// </summary>
	/// <returns></returns>
	protected int GetAgreeCnt()
	{
		// Reads the counter that MulTargetAgree increments in the manager each time it
		// successfully applies the agree weighting.
		return this.m_charaManager.GetAIHistoryAgreeCnt();
	}
	#endregion

	#region 状況取得：動的ヘルパー的な関数（基本的にこっちはやらない）

	/// <summary>
	/// 生存人数（攻撃可能になるまで待ったメンバー分生存ユニットが少ないと加算）
	/// </summary>
	/// <param name="SkillProb"></param>
	/// <returns></returns>
	protected int GetSkillProb( int SkillProb )
	{
		// ユニットの生存判定
		if( this.GetMyPartyAliveNum() < 2 )
		{
			// Fewer living allies give a larger bonus. With 1 or 0 alive it adds 20; with 2 it
			// adds 15, so 50 becomes 65; with 3 it adds 10; with 4 or more it adds nothing.
			SkillProb += 20;
		}
		// ユニットの生存判定
		else if( this.GetMyPartyAliveNum() < 3 )
		{
			SkillProb += 15;
		}
		// ユニットの生存判定
		else if( this.GetMyPartyAliveNum() < 4 )
		{
			SkillProb += 10;
		}

		// Only the upper end is clamped. A negative input stays negative, which CheckRandom then
		// treats as never true.
		if(SkillProb > 100)
		{
			SkillProb = 100;
		}

		// Logs the party slot, the living ally count read again, and the final chance.
		Debug.Log(m_charaObj.GetPartyId() + "番:生存人数" + GetMyPartyAliveNum() + "人で確率UP：" + SkillProb);

		return SkillProb;
	}

	/// <summary>
	/// HP残量（自分のHP状態に応じて加算）
	/// </summary>
	/// <param name="SkillProb"></param>
	/// <returns></returns>
	protected int GetHpProb( int SkillProb )
	{
		// Uses the rounded 0 to 100 value from GetHpRate. HP of 40 fails <20 and passes <45,
		// adding 15; 60 or more adds nothing.
		if ( this.GetHpRate() < 20 )
		{
			SkillProb += 20;
		}
		else if ( this.GetHpRate() < 45 )
		{
			SkillProb += 15;
		}
		else if ( this.GetHpRate() < 60 )
		{
			SkillProb += 10;
		}

		if(SkillProb > 100)
		{
			SkillProb = 100;
		}

		Debug.Log(m_charaObj.GetPartyId() + "番:HP" + GetHpRate() + "%で確率UP：" + SkillProb);

		return SkillProb;
	}

	/// <summary>
	/// 攻撃生存判定（敵が多いと加算）
	/// </summary>
	/// <param name="SkillProb"></param>
	/// <returns></returns>
	protected int GetEnemyAliveProb( int SkillProb )
	{
		// ユニットの生存判定
		if ( this.GetTargetAliveNum() > 3 )
		{
			// The bonus shrinks as enemies grow: 2 alive gives +20, 3 gives +15, and 4 or more
			// gives +10. With 1 or 0 alive, all three tests fail and nothing is added.
			SkillProb += 10;
		}
		// ユニットの生存判定
		else if ( this.GetTargetAliveNum() > 2 )
		{
			SkillProb += 15;
		}
		// ユニットの生存判定
		else if ( this.GetTargetAliveNum() > 1 )
		{
			SkillProb += 20;
		}

		if(SkillProb > 100)
		{
			SkillProb = 100;
		}

		Debug.Log(m_charaObj.GetPartyId() + "番:敵" + GetTargetAliveNum() + "生存で確率UP：" + SkillProb);

		return SkillProb;
	}

	/// <summary>
	/// 攻撃対象が残りいない場合（１人だけしか残ってない場合、加算）
	/// </summary>
	/// <param name="SkillProb"></param>
	/// <returns>int</returns>
	protected int GetEnemyDownProb( int SkillProb )
	{
		// ユニットの生存判定
		if ( this.GetTargetAliveNum() < 1 )
		{
			// Aimed at the end of a fight: 0 alive adds 20, 1 adds 15, 2 adds 10, and 3 or more
			// adds nothing.
			SkillProb += 20;
		}
		// ユニットの生存判定
		else if ( this.GetTargetAliveNum() < 2 )
		{
			SkillProb += 15;
		}
		// ユニットの生存判定
		else if ( this.GetTargetAliveNum() < 3 )
		{
			SkillProb += 10;
		}

		if(SkillProb > 100)
		{
			SkillProb = 100;
		}

		Debug.Log(m_charaObj.GetPartyId() + "番:敵" + GetTargetAliveNum() + "しかいない→確率UP：" + SkillProb);

		return SkillProb;
	}

	/// <summary>
	/// ターン数
	/// </summary>
	/// <param name="SkillProb"></param>
	/// <returns>int</returns>
	protected int GetTurnProb( int SkillProb )
	{
		// ターン数判定
		if ( this.GetTurnNow() == 2 )
		{
			// Turn 1 or less adds nothing, turn 2 adds 10, turn 3 adds 15, and any later turn adds
			// 20, so 70 on turn 5 becomes 90.
			SkillProb += 10;
		}
		// ターン数判定
		else if ( this.GetTurnNow() == 3 )
		{
			SkillProb += 15;
		}
		// ターン数判定
		else if ( this.GetTurnNow() > 3 )
		{
			SkillProb += 20;
		}

		if(SkillProb > 100)
		{
			SkillProb = 100;
		}

		Debug.Log(m_charaObj.GetPartyId() + "番:ターン数" + GetTurnNow() + "で確率UP：" + SkillProb);

		return SkillProb;
	}

	/// <summary>
	/// 普通の確率
	/// </summary>
	/// <param name="per">確率</param>
	/// <returns>bool</returns>
	protected bool CheckRandom( int per )
	{
		// The integer overload of Random.Range excludes its maximum, giving 0 to 99. per 30 is
		// true on 30 of the 100 values, per 0 or less is never true, and 100 or more is always
		// true.
		if ( Random.Range( 0, 100 ) < per )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 過去ターンの攻撃タイプ数を取得する
	/// </summary>
	/// <param name="id">取得する攻撃ID</param>
	/// <param name="turn">最新のターンから何ターン分を参照するか</param>
	protected int GetAttackNum( Game.Utility.AttackId id, int turn = int.MaxValue )
	{
		int					num				= 0;
		// Walks back from the newest turn. With history [[Normal],[Normal,Normal]], id Normal
		// gives 2 for turn=1 and 3 for the default, which covers every stored turn.
		for ( int i = 0; i < turn; i++ )
		{
			// 新しいターンから順に遡る
			int				index			= this.m_turnHistory.Count - 1 - i;
			// Stops once it runs past the oldest record, so a turn count larger than the history
			// is safe.
			if ( index < 0 )
			{
				break;
			}

			foreach ( Utility.AttackId aid in this.m_turnHistory[ index ].attackId )
			{
				if ( aid == id )
				{
					num++;
				}
			}
		}
		return num;
	}
	#endregion

	#region 状況取得：ハードコーディング的な関数（基本的にこっちはやらない）

	/// <summary>
	/// 自分のHP割合
	/// </summary>
	/// <returns></returns>
	protected int GetHpRate()
	{
		// Turns the character's HP rate into an integer percentage rounded half up. A rate of
		// 0.456 gives 45.6 + 0.5 = 46.1, and the cast then gives 46.
		GameCharaStatus.ParamData charaParam		= this.m_charaObj.GetCharaParam();

		// 小数の扱いが心配なので０～１００の間に変換
		int					val	= (int)( charaParam.GetHpRate() * 100f + 0.5f );
		return val;
	}

	/// <summary>
	/// 今のターン数取得
	/// </summary>
	/// <returns></returns>
	protected int GetTurnNow()
	{
		// Reads the turn number from the game screen, not from m_turnHistory, so it keeps counting
		// past the five trimmed records.
		return Game.Utility.s_gameScreen.GetTurnNow();
	}

	/// <summary>
	/// メンバーの開始時の人数取得
	/// </summary>
	/// <returns></returns>
	protected int GetMyPartyStartMemberNum( bool sub )
	{
		return this.m_charaObj.GetMyPartyStartMemberNum( sub );
	}

	/// <summary>
	/// メンバーの現在生き残ってる人数取得
	/// </summary>
	/// <returns></returns>
	protected int GetMyPartyAliveNum()
	{
		// The count helpers only pass through to the character object; "my party" and "target" are
		// always relative to the side this AI's character is on.
		return this.m_charaObj.GetMyPartyAliveNum();
	}

	/// <summary>
	/// 敵側の開始時の人数取得
	/// </summary>
	/// <returns></returns>
	protected int GetTargerStartMemberNum( bool sub )
	{
		return this.m_charaObj.GetTargerStartMemberNum( sub );
	}

	/// <summary>
	/// 敵側の現在生き残ってる人数取得
	/// </summary>
	/// <returns></returns>
	protected int GetTargetAliveNum()
	{
		return this.m_charaObj.GetTargetAliveNum();
	}

	/// <summary>
	/// Sp満タンチェック
	/// </summary>
	/// <returns>true = 満タン</returns>
	protected bool CheckSpMax()
	{
		GameCharaStatus.ParamData charaParam		= this.m_charaObj.GetCharaParam();
		// Reads the full-SP flag from the parameter data. GetSpGaugeRate below returns the raw
		// rate for finer checks.
		return charaParam.IsSpMax();
	}

	/// <summary>
	/// SPゲージの割合
	/// </summary>
	/// <returns>SPゲージの割合</returns>
	protected float GetSpGaugeRate()
	{
		GameCharaStatus.ParamData charaParam		= this.m_charaObj.GetCharaParam();
		return charaParam.GetSpRate();
	}

	/// <summary>
	/// SKILLが回復がHP回復ならtrue
	/// </summary>
	/// <returns></returns>
	protected bool IsSkillRecovery()
	{
		GameCharaStatus.ParamData charaParam		= this.m_charaObj.GetCharaParam();

		// スキルデータ
		INetReqQuests_decideQuest.SSkill		skill;
		// Player-side units, and every unit in arena mode, carry a single skill on the party unit
		// data. Other enemies carry a skill list, of which only the first is examined.
		if ( this.m_charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player || Utility.s_gamePlayMode == Utility.PlayMode.Arena )
		{
			skill				= charaParam.GetResponcePartyUnit().skill;
		}
		else
		{
			skill				= charaParam.GetResponceEnemyUnit().skills[ 0 ];
		}
		
		// A missing skill or effect list means no heal; the first effect with the Heal category is
		// enough to return true.
		if ( skill != null && skill.effects != null )
		{
			foreach ( INetReqQuests_decideQuest.SEffect data in skill.effects )
			{
				if ( data.category == (int)Utility.skillCategory.Heal )
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 攻撃時のスキルに参照するスペシャルIDを取得
	/// </summary>
	/// <returns></returns>
	protected int CheckSpeciesType()
	{
		GameCharaStatus.ParamData charaParam		= this.m_charaObj.GetCharaParam();
		INetReqQuests_decideQuest.SBattleUnit		unit		= charaParam.GetResponceUnit();
		
		// Only the first species slot is returned, although units carry five. This is the value
		// SpeciesTargetSet expects as its argument.
		return unit.species1;
	}

	/// <summary>
	/// 直前の味方のメンバーが使用していたらtrue
	/// </summary>
	protected bool IsSkillUseMember()
	{
		return this.m_charaManager.IsAIHistorySkillUse();
	}

	/// <summary>
	/// 特定の味方（基本リーダー）が使用していたらtrue
	/// </summary>
	protected bool IsSkillUseLeader()
	{
		return this.m_charaManager.IsAIHistorySkillUseLeader();
	}

	/// <summary>
	/// 自分が特定のデバフを受けていたらtrue
	/// </summary>
	/// <param name="conditionList"></param>
	/// <returns></returns>
	protected bool IsCharaCondition( params Utility.conditionType[] conditionList )
	{
		GameCharaStatus.ParamData charaParam		= this.m_charaObj.GetCharaParam();
		// A null array returns false; an empty array falls through the loop and also returns
		// false.
		if ( conditionList == null )
		{
			return false;
		}

		// True if any one listed condition is on this character. Unlike CheckMyCharaCondition, it
		// does not check whether the character is enabled or alive.
		for ( int i = 0; i < conditionList.Length; i++ )
		{
			Utility.conditionType		checkType		= conditionList[ i ];
			if ( charaParam.CheckCondition( checkType ) == true )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// ターゲットのスキルが行動したかどうか
	/// </summary>
	/// <param name="turn">何ターン前か</param>
	/// <returns>true=行動した:false=行動していない</returns>
	protected bool IsTargetSkillUse( int turn = 0 )
	{
		// The target side is always the side opposite this character, so an enemy AI checks the
		// player side's history for the given turn offset. The two methods below follow the same
		// pattern.
		if ( this.m_charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player )
		{
			return ( Utility.s_gameScreen.AICheckHistoryGetSkillUse( Common.GlobalWork.PartySideType.Enemy, turn ) );
		}
		else
		{
			return ( Utility.s_gameScreen.AICheckHistoryGetSkillUse( Common.GlobalWork.PartySideType.Player, turn ) );
		}
	}

	/// <summary>
	/// ターゲットのワザ５のスキルが行動したかどうか
	/// </summary>
	/// <param name="turn">何ターン前か</param>
	/// <returns>true=行動した:false=行動していない</returns>
	protected bool IsTargetSkill5Use( int turn = 0 )
	{
		if ( this.m_charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player )
		{
			return ( Utility.s_gameScreen.AICheckHistoryGetSkill5Use( Common.GlobalWork.PartySideType.Enemy, turn ) );
		}
		else
		{
			return ( Utility.s_gameScreen.AICheckHistoryGetSkill5Use( Common.GlobalWork.PartySideType.Player, turn ) );
		}
	}

	/// <summary>
	/// ターゲットがアイテムを使用していたかどうか
	/// </summary>
	/// <param name="turn"></param>
	/// <returns></returns>
	protected bool IsTargetItemUse( int turn = 0 )
	{
		if ( this.m_charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player )
		{
			return ( Utility.s_gameScreen.AICheckHistoryGetItemUse( Common.GlobalWork.PartySideType.Enemy, turn ) );
		}
		else
		{
			return ( Utility.s_gameScreen.AICheckHistoryGetItemUse( Common.GlobalWork.PartySideType.Player, turn ) );
		}
	}

	/// <summary>
	/// 指定したターゲットIDのキャラが特定の効果かかっているか
	/// </summary>
	/// <param name="checkCondition"></param>
	/// <param name="cockpitId"></param>
	/// <returns></returns>
	protected bool CheckTargetCharaCondition( Utility.conditionType checkCondition, Common.GlobalWork.PartyCharaID cockpitId )
	{
		// Reads the target's parameters from the opposite side by slot id. A slot that is not
		// enabled, or a dead target, yields false regardless of the condition.
		bool								ret				= false;
		GameCharaStatus.ParamData			charStatus;

		// ターゲットのパラメータ取得
		if ( this.m_charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player )
		{
			charStatus		= this.m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Enemy, cockpitId );
		}
		else
		{
			charStatus		= this.m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player, cockpitId );
		}

		// キャラが存在していれば
		if ( charStatus.enable == true && charStatus.dead == false )
		{
			ret			= charStatus.CheckCondition( checkCondition );
		}

		return ret;
	}

	/// <summary>
	/// 自分の特定の状態を確認
	/// </summary>
	/// <param name="checkCondition"></param>
	/// <returns></returns>
	protected bool CheckMyCharaCondition( Utility.conditionType checkCondition )
	{
		bool								ret				= false;
		GameCharaStatus.ParamData			charStatus;
		// Looks itself up through the manager by side and party slot, so it answers false once
		// this character is disabled or dead.
		charStatus		= this.m_charaManager.GetCharaParam( this.m_charaObj.GetPartySide(), this.m_charaObj.GetPartyId() );
		
		// キャラが存在していれば
		if ( charStatus.enable == true && charStatus.dead == false )
		{
			ret			= charStatus.CheckCondition( checkCondition );
		}
		
		return ret;
	}
	#endregion

	#region ターゲットの重み付け計算用　ヘルパー的な関数（基本的にこっちはやらない）

	/// <summary>
	/// 自分のキャラオブジェクトを取得
	/// </summary>
	protected GameCharaBase GetThisCharaObj()
	{
		// Gives subclasses the character object, which the base class keeps private.
		return this.m_charaObj;
	}

	/// <summary>
	/// ターゲットへの攻撃重みをリセット
	/// </summary>
	protected void InitTargetWeight()
	{
		// キャラ取得
		GameCharaBase					charaObj;
		GameCharaStatus.ParamData		charaParam;

		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj		= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam		= charaObj.GetCharaParam();
			
			// Empty or dead slots get weight 0, which keeps them out of the draw; every MulTarget
			// helper skips them too, so they stay 0.
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				this.m_attackTargetWeight[ i ]	= 0;
				continue;
			}

			// 初期値を想定値に補正する（初期値をちょっとフレキシブルにした）
			float							initValue		= 1f;
			// Target-rate conditions on the target shift the base of 1.0 up or down by their rate;
			// both can apply at once.
			if ( charaParam.CheckCondition( Game.Utility.conditionType.TargetRateUp ) == true )
			{
				initValue	+= charaParam.GetConditionParam( Game.Utility.conditionType.TargetRateUp ).rate;
			}
			if ( charaParam.CheckCondition( Game.Utility.conditionType.TargetRateDown ) == true )
			{
				initValue	-= charaParam.GetConditionParam( Game.Utility.conditionType.TargetRateDown ).rate;
			}

			// 補正値＋スキル補正値
			if ( this.m_charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player )
			{
				// Adds the skill and equipment correction the manager reports for that
				// opposite-side slot.
				initValue 	+= this.m_charaManager.GetSkillAndEquipTargetCorrection( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i );
			}
			else
			{
				initValue 	+= this.m_charaManager.GetSkillAndEquipTargetCorrection( Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i );
			}

			// A living target never drops below 0.01, so after the scaling below it keeps at least
			// weight 100 and remains drawable unless a multiplier later cuts it.
			if ( initValue < 0.01f )
			{
				initValue		= 0.01f;
			}

			// Scaled to an integer so the later float multipliers keep precision. Rate-up 0.5 plus
			// correction 0.2 gives 1.7, which becomes 17000.
			this.m_attackTargetWeight[ i ]	= (int)( 10000f * initValue );

		}
	}
	#endregion
	
	#region 倍率補正用のヘルパー的な関数（基本的にこっちはやらない）

	/// <summary>
	/// ターゲットへの攻撃を属性で重み付けする
	/// </summary>
	/// <param name="weightRate1">有利時の倍率</param>
	/// <param name="weightRate2">不利時の倍率</param>
	protected void MulTargetWeightAttribute( float weightRate1, float weightRate2 )
	{
		// キャラ取得
		GameCharaBase							charaObj;
		GameCharaStatus.ParamData				charaParam;

		// ユニットデータ
		INetReqQuests_decideQuest.SBattleUnit			myUnit			= this.m_charaObj.GetResponceUnit();
		INetReqQuests_decideQuest.SBattleUnit			targetUnit;

		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}
			targetUnit			= charaObj.GetResponceUnit();

			// 有利不利
			switch ( Common.GlobalWork.CheckAttributeType( (Common.GlobalWork.CharaAttr)myUnit.attribute, (Common.GlobalWork.CharaAttr)targetUnit.attribute ) )
			{
			// Result 1 is the advantage case: a weight of 10000 with weightRate1 1.5 becomes
			// 15000. Result 2 uses weightRate2, and any other result leaves the weight as it is.
			case 1:
				// １が入っていれば有利
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * weightRate1 );
				break;
				
			case 2:
				// 2 が入っていれば不利
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * weightRate2 );
				break;
				
			default:
				break;
			}
		}
	}

	/// <summary>
	/// ターゲットへの攻撃をHPの低い順に重み付けする
	/// </summary>
	/// <param name="weight1"></param>
	/// <param name="weight2"></param>
	/// <param name="weight3"></param>
	/// <param name="weight4"></param>
	/// <param name="weight5"></param>
	protected void MulTargetWeightHpLow( float weight1, float weight2, float weight3, float weight4, float weight5 )
	{
		// キャラ取得
		GameCharaBase							charaObj;
		GameCharaStatus.ParamData				charaParam;
		
		// HP順にならべるリスト：Int厳密に比較したかったので並び替えはInt
		List< KeyValuePair< Common.GlobalWork.PartyCharaID, int > >		hpLowList		= new List<KeyValuePair< Common.GlobalWork.PartyCharaID, int > >();
		hpLowList.Clear();

		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			
			// Only living targets are ranked, so with three alive only weight1 to weight3 are
			// used.
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}
			
			// 個々のキャラの現在HPをリストアップ
			hpLowList.Add( new KeyValuePair< Common.GlobalWork.PartyCharaID, int >( (Common.GlobalWork.PartyCharaID)i, charaParam.hpNow.val ) );
		}

		// ターゲットHP順に並び替える
		hpLowList.Sort(
			( kvp1, kvp2 ) =>
			{
				// Ascending by current HP. With slots 0, 1 and 2 at HP 300, 100 and 200, slot 1
				// gets weight1, slot 2 gets weight2 and slot 0 gets weight3. Equal HP values may
				// come out in either order.
				return ( kvp1.Value - kvp2.Value );
			}
		);

		// HP低い順に重み付け
		for ( int i = 0; i < hpLowList.Count; i++ )
		{
			// The list index is the HP rank, and the weight is applied to the slot stored in the
			// key, not to i.
			switch ( i )
			{
			case 0:
				// 一番目
				this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ] * weight1 );
				break;

			case 1:
				// 二
				this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ] * weight2 );
				break;

			case 2:
				// 三
				this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ] * weight3 );
				break;

			case 3:
				// 四
				this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ] * weight4 );
				break;

			case 4:
				// 五
				this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ] * weight5 );
				break;

			default:
				// 例外
				this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( hpLowList[ i ].Key ) ] * weight1 );
				break;
			}
		}
	}

	/// <summary>
	/// 回復を使用するユニットにダメージを与える
	/// </summary>
	/// <param name="weightRate"></param>
	protected void MulTargetWeightRecoveryType( float weightRate )
	{
		// キャラ取得
		GameCharaBase								charaObj;
		GameCharaStatus.ParamData					charaParam;

		// スキルデータ
		INetReqQuests_decideQuest.SSkill	skill;
		
		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}

			// The skill source depends on the target's own side, as in IsSkillRecovery. Player
			// units, or any unit in arena mode, carry one skill; other enemies are judged by their
			// first skill.
			if ( charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player || Utility.s_gamePlayMode == Utility.PlayMode.Arena )
			{
				skill				= charaParam.GetResponcePartyUnit().skill;
			}
			else
			{
				skill				= charaParam.GetResponceEnemyUnit().skills[ 0 ];
			}

			if ( skill != null && skill.effects != null )
			{
				foreach ( INetReqQuests_decideQuest.SEffect data in skill.effects )
				{
					if ( data.category == (int)Utility.skillCategory.Heal )
					{
						// The break stops the loop after the first heal effect, so a target with
						// several heal effects is scaled only once.
						this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * weightRate );
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// ターゲットへの攻撃をスキルゲージ順に重み付けする
	/// </summary>
	/// <param name="weight1"></param>
	/// <param name="weight2"></param>
	/// <param name="weight3"></param>
	/// <param name="weight4"></param>
	/// <param name="weight5"></param>
	protected void MulTargetWeightSkillGaugeRate( float weight1, float weight2, float weight3, float weight4, float weight5 )
	{
		// キャラ取得
		GameCharaBase							charaObj;
		GameCharaStatus.ParamData				charaParam;
		
		// スキルゲージ順にならべるリスト
		List< KeyValuePair< Common.GlobalWork.PartyCharaID, float > >		sortList		= new List<KeyValuePair< Common.GlobalWork.PartyCharaID, float > >();
		sortList.Clear();

		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}
			
			// 個々のキャラの現在スキルゲージをリストアップ
			sortList.Add( new KeyValuePair< Common.GlobalWork.PartyCharaID, float >( (Common.GlobalWork.PartyCharaID)i, charaParam.GetSpRate() ) );
		}

		// ターゲットスキルゲージ順に並び替える
		sortList.Sort(
			( kvp1, kvp2 ) =>
			{
				// SP rates are scaled by 1,000,000 and cut to integers because the comparer must
				// return an int; rates that differ by less than one millionth count as equal.
				int							tmp1				= (int)( kvp1.Value * 1000000 );
				int							tmp2				= (int)( kvp2.Value * 1000000 );
				// Descending order: with 0.75 and 0.5, it returns 500000 - 750000, which is
				// negative, so the fuller gauge is ranked first and gets weight1.
				return ( tmp2 - tmp1 );
			}
		);

		// スキルゲージの高い順に重み付け
		for ( int i = 0; i < sortList.Count; i++ )
		{
			switch ( i )
			{
			case 0:
				// 一番目
				this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ] * weight1 );
				break;

			case 1:
				// 二
				this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ] * weight2 );
				break;

			case 2:
				// 三
				this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ] * weight3 );
				break;

			case 3:
				// 四
				this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ] * weight4 );
				break;

			case 4:
				// 五
				this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ] * weight5 );
				break;

			default:
				// 例外
				this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ]	= (int)( this.m_attackTargetWeight[ (int)( sortList[ i ].Key ) ] * weight1 );
				break;
			}
		}
	}

	/// <summary>
	/// ターゲットを近さで重み付けをする
	/// </summary>
	/// <param name="weight1"></param>
	/// <param name="weight2"></param>
	/// <param name="weight3"></param>
	/// <param name="weight4"></param>
	/// <param name="weight5"></param>
	protected void MulTargetWeightNearPos( float weight1, float weight2, float weight3, float weight4, float weight5 )
	{
		// 入ってきた重みを順番に変換する
		float								nearPosWeight1;
		float								nearPosWeight2;
		float								nearPosWeight3;
		float								nearPosWeight4;
		float								nearPosWeight5;
		// Remaps weight1 to weight4 onto target slots according to this character's own slot.
		// weight5 always goes to target slot 5.
		switch ( this.m_charaObj.GetPartyId() )
		{
		case Common.GlobalWork.PartyCharaID.Member1:
			// For Member1, target Member2 gets weight3 and Member3 gets weight2. For Member2
			// below, targets 1 to 4 get weight2, weight4, weight1 and weight3 respectively.
			nearPosWeight1					= weight1;
			nearPosWeight2					= weight3;
			nearPosWeight3					= weight2;
			nearPosWeight4					= weight4;
			nearPosWeight5					= weight5;
			break;
			
		case Common.GlobalWork.PartyCharaID.Member2:
			nearPosWeight1					= weight2;
			nearPosWeight2					= weight4;
			nearPosWeight3					= weight1;
			nearPosWeight4					= weight3;
			nearPosWeight5					= weight5;
			break;
			
		case Common.GlobalWork.PartyCharaID.Member3:
			nearPosWeight1					= weight3;
			nearPosWeight2					= weight1;
			nearPosWeight3					= weight4;
			nearPosWeight4					= weight2;
			nearPosWeight5					= weight5;
			break;
			
		case Common.GlobalWork.PartyCharaID.Member4:
			nearPosWeight1					= weight4;
			nearPosWeight2					= weight2;
			nearPosWeight3					= weight3;
			nearPosWeight4					= weight1;
			nearPosWeight5					= weight5;
			break;
			
		case Common.GlobalWork.PartyCharaID.Member5:
		// Member5 and any other id apply the weights in plain slot order.
		default:
			nearPosWeight1					= weight1;
			nearPosWeight2					= weight2;
			nearPosWeight3					= weight3;
			nearPosWeight4					= weight4;
			nearPosWeight5					= weight5;
			break;
		}

		// キャラ取得
		GameCharaBase							charaObj;
		GameCharaStatus.ParamData				charaParam;

		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}
			
			// 順繰りにPartyCharaID.Member1～５
			switch ( (Common.GlobalWork.PartyCharaID)i )
			{
			// The loop index is cast to the slot id, relying on Member1 to Member5 being 0 to 4,
			// as the other weight loops do when they index the array by id.
			case Common.GlobalWork.PartyCharaID.Member1:
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * nearPosWeight1 );
				break;
				
			case Common.GlobalWork.PartyCharaID.Member2:
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * nearPosWeight2 );
				break;
				
			case Common.GlobalWork.PartyCharaID.Member3:
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * nearPosWeight3 );
				break;
				
			case Common.GlobalWork.PartyCharaID.Member4:
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * nearPosWeight4 );
				break;
				
			case Common.GlobalWork.PartyCharaID.Member5:
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * nearPosWeight5 );
				break;
			}
		}
	}

	/// <summary>
	/// ターゲットの直前行動メンバーの確率を上げる
	/// </summary>
	protected bool MulTargetJustBeforeMember( float weightRate )
	{
		// The manager holds the opposing member that acted just before. None means nobody is
		// recorded, and the method returns false without touching any weight.
		Common.GlobalWork.PartyCharaID	targetId	= this.m_charaManager.GetAIHistoryJustBeforeId();

		// メンバーが使用していなければ終了
		if ( targetId == Common.GlobalWork.PartyCharaID.None )
		{
			return false;
		}
		
		// キャラ取得
		GameCharaStatus.ParamData	charaParam;

		// 対象のステータス＆補正
		GameCharaBase				charaObj	= this.m_charaObj.GetEnableTargetCharaObject( targetId );
		charaParam								= charaObj.GetCharaParam();
		
		// A recorded slot that is empty or dead is also reported as false, so callers can fall
		// back to another weighting.
		if ( charaParam.enable == false || charaParam.dead == true )
		{
			return false;
		}
		
		// 直前行動メンバー
		this.m_attackTargetWeight[ (int)targetId ]		= (int)( this.m_attackTargetWeight[ (int)targetId ] * weightRate );

		// 計算に成功した
		return true;
	}

	/// <summary>
	/// ターゲットの指定リーダーの確率をあげる
	/// </summary>
	protected bool MulTargetLeader( float weightRate )
	{
		// Same as MulTargetJustBeforeMember, but for the leader id recorded in the manager's AI
		// history.
		Common.GlobalWork.PartyCharaID	targetId	= this.m_charaManager.GetAIHistoryLeader();

		// リーダーが使用していなければ終了
		if ( targetId == Common.GlobalWork.PartyCharaID.None )
		{
			return false;
		}
		
		// キャラ取得
		GameCharaStatus.ParamData	charaParam;

		// 対象のステータス＆補正
		GameCharaBase				charaObj	= this.m_charaObj.GetEnableTargetCharaObject( targetId );
		charaParam								= charaObj.GetCharaParam();
		
		if ( charaParam.enable == false || charaParam.dead == true )
		{
			return false;
		}
		
		// リーダー
		this.m_attackTargetWeight[ (int)targetId ]	= (int)( this.m_attackTargetWeight[ (int)targetId ] * weightRate );

		// 計算に成功した
		return true;
	}

	/// <summary>
	/// 賛同キャラはうしろから２番目のキャラを参照
	/// </summary>
	protected bool MulTargetAgree( float weightRate )
	{
		// The agreed character id comes from the manager. On success, the method multiplies that
		// slot's weight and also increments the manager's agree count, which GetAgreeCnt then
		// reads; a failed lookup leaves the count unchanged.
		Common.GlobalWork.PartyCharaID	targetId	= this.m_charaManager.GetAIHistoryAgreeCharaId();

		// 過去に賛同したキャラがいない
		if ( targetId == Common.GlobalWork.PartyCharaID.None )
		{
			return false;
		}

		// キャラ取得
		GameCharaStatus.ParamData	charaParam;

		// 対象のステータス＆補正
		GameCharaBase				charaObj	= this.m_charaObj.GetEnableTargetCharaObject( targetId );
		charaParam								= charaObj.GetCharaParam();

		if ( charaParam.enable == false || charaParam.dead == true )
		{
			return false;
		}

		// うしろから２番目
		this.m_attackTargetWeight[ (int)targetId ]		= (int)( this.m_attackTargetWeight[ (int)targetId ] * weightRate );

		// 回数をカウント
		this.m_charaManager.AddAIHistoryAgreeCnt();
		// 計算に成功した
		return true;
	}

	/// <summary>
	/// ターゲットIDを取得
	/// </summary>
	/// <returns>ターゲットID</returns>
	protected List< Common.GlobalWork.PartyCharaID > GetAttackTargetCharaId( Game.Utility.AttackId attackId )
	{
		// Returns a new list each call, so the list handed back by AttackAction is never shared
		// with this object.
		List< Common.GlobalWork.PartyCharaID >	ret				= new List< Common.GlobalWork.PartyCharaID >();
		
		// 攻撃するIDを取得
		GetAttackTargetCharaIdLua( attackId, ret );

		return ret;
	}

	/// <summary>
	/// ターゲットIDを重みから抽選して取得
	/// </summary>
	/// <returns></returns>
	protected void GetAttackTargetCharaIdLua( Game.Utility.AttackId attackId, List< Common.GlobalWork.PartyCharaID > targetIdList )
	{
		// リストの初期化
		targetIdList.Clear();

		// 攻撃の明示的な重みづけ
		//		重み付けの合計値算出
		int weightMax	= 0;
		// The total of all five weights is the range of the draw; empty or dead slots contribute
		// 0.
		for ( int i = 0; i < 5; i++ )
		{
			weightMax	+= this.m_attackTargetWeight[ i ];
		}
		
		// 重みつけ値
		int weightNow	= Random.Range( 0, weightMax );
		
		// 重みつけ計算
		int				attackTargetCharaId			= -1;
		weightMax		= 0;
		// Cumulative draw. With weights [10000,0,20000,0,10000], the total is 40000; a draw of
		// 25000 passes 10000 and 10000 but falls under 30000, so slot 2 is first. If every weight
		// is 0, nothing can exceed the draw and no first target is chosen.
		for ( int i = 0; i < 5; i++ )
		{
			weightMax	+= this.m_attackTargetWeight[ i ];
			if ( weightNow < weightMax )
			{
				targetIdList.Add( (Common.GlobalWork.PartyCharaID)i );
				attackTargetCharaId		= i;
				break;
			}
		}

		// ゼロ以上の指定は重みづけ
		for ( int i = 0; i < 5; i++ )
		{
			// 攻撃対象IDはスキップ
			if ( i == attackTargetCharaId )
			{
				// The drawn target stays at the head of the list and is not added again.
				continue;
			}

			// 重みが１以上のものは次いでに入れとく
			if ( this.m_attackTargetWeight[ i ] > 0 )
			{
				// Every other slot with a positive weight follows in slot order, so the example
				// above gives [2,0,4]. Multi-target attacks can read past the first entry.
				targetIdList.Add( (Common.GlobalWork.PartyCharaID)i );
			}
		}
	}
	#endregion
	


	#region ターゲットの重みづけているキャラのスペシャルのタイプに合わせて変化する

	/// <summary>
	/// 種族が同じキャラの確率を上げる
	/// </summary>
	/// <param name="species">スペシャルID</param>
	/// <param name="weightRate">変化量</param>
	protected void MulTargetWeightSpecies( int species, float weightRate )
	{
		// キャラ取得
		GameCharaBase							charaObj;
		GameCharaStatus.ParamData				charaParam;

		// ユニットデータ
		INetReqQuests_decideQuest.SBattleUnit			unit;
		
		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}
			unit				= charaObj.GetResponceUnit();
			
			// その種族だったら
			if ( unit.species1 == species || unit.species2 == species || unit.species3 == species || unit.species4 == species || unit.species5 == species )
			{
				// A target is scaled once if any of its five species slots matches, even when
				// several slots hold the same species.
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * weightRate );
			}
		}
	}

	/// <summary>
	/// 指定した種族の相性計算をする
	/// </summary>
	/// <param name="myspecies"></param>
	protected void SpeciesTargetSet( int myspecies )
	{
		// ターゲット検索
		switch ( myspecies )
		{
		// Unknown species values fall back to the Sword table. Each line scales every living
		// target of that species, and a target listing several species gets each matching
		// multiplier in turn.
		case (int)Common.GlobalWork.Species.Sword:
		default:
			// As an example, a Sword user halves weights on Sword targets and raises Handgun
			// targets by 1.5, so 10000 becomes 15000.
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		1.10f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.30f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		0.60f );
			break;
			
		case (int)Common.GlobalWork.Species.Axe:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		1.30f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		1.00f );
			break;
			
		case (int)Common.GlobalWork.Species.Spear:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		1.30f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		1.00f );
			break;
			
		case (int)Common.GlobalWork.Species.Bow:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		1.20f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			1.20f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		1.20f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		1.20f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		1.20f );
			break;
			
		case (int)Common.GlobalWork.Species.Handgun:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		0.80f );
			break;
			
		case (int)Common.GlobalWork.Species.Magic:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			1.20f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		1.20f );
			break;
			
		case (int)Common.GlobalWork.Species.Healer:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		0.70f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.20f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		0.70f );
			break;
			
		// Value 99 uses the same multipliers as the Handgun table.
		case 99:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		0.80f );
			break;
			
		// Value 100 uses the same multipliers as the Sword table.
		case 100:
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Sword,		0.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Axe,			1.00f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Spear,		1.10f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Bow,			1.30f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Handgun,		1.50f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Magic,		0.80f );
			MulTargetWeightSpecies(	(int)Common.GlobalWork.Species.Healer,		0.60f );
			break;
		}
	}
	#endregion

	#region 相手が特定の状態になったら重みをつける

	/// <summary>
	/// 指定したコンディションのキャラが敵にいたら重みづける
	/// </summary>
	/// <param name="weightRate"></param>
	/// <param name="conditionList"></param>
	protected void MulTargetWeightCondition( float weightRate, params Game.Utility.conditionType[] conditionList )
	{
		// A null condition array leaves all weights untouched.
		if ( conditionList == null )
		{
			return;
		}

		// キャラ取得
		GameCharaBase							charaObj;
		GameCharaStatus.ParamData				charaParam;

		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}

			for ( int j = 0; j < conditionList.Length; j++ )
			{
				if ( charaParam.CheckCondition( conditionList[ j ] ) == true )
				{
					this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * weightRate );
					// The break means a target with several listed conditions is multiplied by
					// weightRate only once.
					break;
				}
			}
		}
	}

	/// <summary>
	/// ガード中のキャラに重みづけ
	/// </summary>
	/// <param name="weightRate"></param>
	protected void MulTargetWeightGuard( float weightRate )
	{
		// キャラ取得
		GameCharaBase							charaObj;
		GameCharaStatus.ParamData				charaParam;
		
		// ターゲットの重みを設定
		for ( int i = 0; i < 5; i++ )
		{
			// ターゲットパラメータ取得
			charaObj			= this.m_charaObj.GetEnableTargetCharaObject( (Common.GlobalWork.PartyCharaID)i );
			charaParam			= charaObj.GetCharaParam();
			
			if ( charaParam.enable == false || charaParam.dead == true )
			{
				continue;
			}
			
			// ガード中なら重みづけ
			if ( charaParam.guardNow == true )
			{
				// Multiplies the weight of living targets whose guard flag is set. A rate below 1
				// makes guarding targets less likely to be drawn, and a rate above 1 makes them
				// more likely.
				this.m_attackTargetWeight[ i ]	= (int)( this.m_attackTargetWeight[ i ] * weightRate );
			}
		}
	}
	#endregion
}
