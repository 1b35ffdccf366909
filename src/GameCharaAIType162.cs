/*
 * Runs an enemy that acts twice per turn, three times on turns 2, 5, 8 and so on, and uses the
 * first action of those turns for a three-way skill lottery. AttackStart must run before the
 * turn's AttackAction calls. It caches the turn number in nowTurn, clears b_isComeTrue and sets
 * the action count, and skillCheckSet reads both fields on every action. comeTrueCheck keeps the
 * winner in save slot 0 so that the next lottery lowers that skill's chance.
 */
using UnityEngine;

using System.Collections.Generic;

using static Game.Utility;
using static Common.GlobalWork;

/// <summary>
/// 敵AI: 162 : 隕石使用型
/// </summary>
public class GameCharaAIType162 : GameCharaAIBase
{
	#region 定数

	/// <summary>
	/// セーブ用:以前使用したスキルID
	/// </summary>
	private const int SaveDataSlot_PrevSkillID = 0;
	/// <summary>
	/// 基本攻撃回数
	/// </summary>
	private const	int BaseAttackNum			= 2;
	/// <summary>
	/// 望ターンの回数
	/// </summary>
	private const	int WishTurnNum			= 1;
	/// <summary>
	/// 隕石のターン数(初ターンならず)
	/// </summary>
	private const	int MeteoriteTurnNum		= 2;
	/// <summary>
	/// 隕石のターン数のループ周期
	/// </summary>
	private const	int MeteoriteTurnRoopNum	= 3;

	/// <summary>
	/// 降りてきたスキルに似たスキルの確率を下げる
	/// </summary>
	private const int ComeTrueDownSkillRate		= -80;
	#endregion

	/// <summary>
	/// このターンに隕石を使用したか
	/// </summary>
	private bool b_isComeTrue;
	/// <summary>
	/// 現在のターン
	/// </summary>
	private int nowTurn = 1;

	public GameCharaAIType162( GameCharaBase charaObj ) : base(charaObj){}

	public override void AttackStart( ref int attackNum )
	{
		InitTargetWeight();
		MulTargetWeightHpLow( 1.5f, 1.5f, 1.4f, 1.0f, 1.0f );

		// nowTurn is refreshed only here, so skillCheckSet depends on AttackStart having run for
		// the same turn.
		nowTurn = GetTurnNow();
		b_isComeTrue = false;
		attackNum	= BaseAttackNum;

		// With a period of 3 and remainder 2, turns 2, 5 and 8 get attackNum 3, and every other
		// turn gets 2.
		if( nowTurn % MeteoriteTurnRoopNum == MeteoriteTurnNum )
		{
			attackNum ++;
		}
	}

    public override void AttackAction( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		InitTargetWeight();
		attackId	 = AttackId.Normal;
		attackId	 = skillCheckSet();
		targetCharaIdList = GetAttackTargetCharaId( attackId );

		AddTurnHistory( attackId );
	}

	/// <summary>
	/// 使用スキルを決定
	/// </summary>
	/// <returns></returns>
	private AttackId skillCheckSet()
	{
		//望使用ターン
		if( nowTurn % MeteoriteTurnRoopNum == WishTurnNum )
		{
			//1回も使っていないならば優先的に使用
			if( GetAttackNum( AttackId.Skill_1, 1 ) == 0 )
			{
				// Reached on turns with remainder 1, which include turn 1 (then 4, 7). Both
				// actions of such a turn run this check.
				return AttackId.Skill_1;
			}
		}
		//降りてきた攻撃使用ターン
		if( nowTurn % MeteoriteTurnRoopNum == MeteoriteTurnNum )
		{
			// Only the first of the three actions on turn 2 runs the lottery. The other two find
			// b_isComeTrue set and return Normal.
			if( b_isComeTrue == false )
			{
				b_isComeTrue = true;
				return comeTrueCheck();
			}
		}
		return AttackId.Normal;
	}

	/// <summary>
	/// 使用する隕石の抽選
	/// </summary>
	/// <returns></returns>
	private AttackId comeTrueCheck()
	{
		int skill2, skill3, skill4;
		int checkAttack , checkMagic , checkRecovery;
		checkAttack		= 100;
		checkMagic		= 100;
		checkRecovery	= 100;

		// The slot holds 2, 3 or 4 after a lottery has picked a winner. Any other value keeps all
		// bounds at 100.
		int prevSkill = GetSaveCommonIntValue( SaveDataSlot_PrevSkillID );

		if( prevSkill == 2 ) { checkAttack += ComeTrueDownSkillRate; }
		else if( prevSkill == 3 ) { checkMagic += ComeTrueDownSkillRate; }
		else if( prevSkill == 4 ) { checkRecovery += ComeTrueDownSkillRate; }

        // Each draw is 0 to 99. The previous winner's bound drops to 20, so its draw is 0 to 19.
        skill2 = Random.Range( 0, checkAttack );
        skill3 = Random.Range( 0, checkMagic );
        skill4 = Random.Range( 0, checkRecovery );

		// Only a strictly highest draw wins and is saved. For example, draws of 90, 40 and 5 pick
		// Skill_2 and store 2.
		if( skill2 > skill3 && skill2 > skill4 ) { SetSaveCommonIntValue( SaveDataSlot_PrevSkillID, 2 ); return AttackId.Skill_2; }
		if( skill3 > skill2 && skill3 > skill4 ) { SetSaveCommonIntValue( SaveDataSlot_PrevSkillID, 3 ); return AttackId.Skill_3; }
		if( skill4 > skill2 && skill4 > skill3 ) { SetSaveCommonIntValue( SaveDataSlot_PrevSkillID, 4 ); return AttackId.Skill_4; }

		// Reached when the top draws tie, for example 70, 10 and 70. Skill_2 is returned and the
		// slot is left unchanged.
		return AttackId.Skill_2;
	}

	public override void AttackActionRunaway( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}
}
