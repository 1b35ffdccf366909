/*
 * Routes a foe between two follow-up AIs. Each turn it sets three attacks and switches to AI 25057
 * when two or more party members are alive, or to AI 25058 otherwise. Its own actions are always
 * Normal, with targets taken after the target weights are reset and scaled.
 */
using System;
using System.Collections.Generic;

//####################################################################################################
public class GameCharaAIType25056 : GameCharaAIBase
{
	const int	BaseAttackNum			= 3;		//このAIの基本攻撃回数
	const int	TransitionAi_1			= 25057;	//アレイスター
	const int	TransitionAi_2			= 25058;	//ジョセフ

	//--------------------------------------------------------------------------------
	public GameCharaAIType25056(GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	//--------------------------------------------------------------------------------
	public override void AttackStart(ref Int32 attackNum)
	{
		attackNum = BaseAttackNum;

		//このターンの支配情報を取得してルーチン移行を行います
		int	liveNum = GetMyPartyAliveNum();
		// One of the two AIs is picked on every call; 25057 and 25058 each hand back to 25056 when
		// the live count crosses this same threshold of 2.
		if(liveNum >= 2){
			ChangeAiNo( TransitionAi_1 );
		}
		else{
			ChangeAiNo( TransitionAi_2 );
		}
	}

	//--------------------------------------------------------------------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		//targetCharaIdListにはこの関数をぬけた時点での対象キャラがセットされていること

		//攻撃対象決定
		InitTargetWeight();
		MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		//行動確定
		attackId = Game.Utility.AttackId.Normal;
		targetCharaIdList = GetAttackTargetCharaId( attackId );
		AddTurnHistory( attackId );

	}

	//--------------------------------------------------------------------------------
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}


}
