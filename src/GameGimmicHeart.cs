/*
 * Sends a heart to one member of the collecting side and heals that member when it arrives.
 * Outside arena play the game screen picks the member, and a random living member is the fallback.
 * The chosen ID stays in m_target from GetCollectPos until PhaseCollectEnd reads it.
 */
using UnityEngine;

public class GameGimmicHeart : GameGimmickBase {
	private Common.GlobalWork.PartyCharaID 			m_target;
	
	protected override Vector3 GetCollectPos() {
		if( Game.Utility.s_gamePlayMode != Game.Utility.PlayMode.Arena ) {
			m_target = Game.Utility.s_gameScreen.GetHeartCrystalCollectPlayer( fromTreasure );
		} else {
			m_target = Common.GlobalWork.PartyCharaID.None;
		}
		
		if( m_target == Common.GlobalWork.PartyCharaID.None ) {
			// If no living member exists either, the target stays None and PhaseCollectEnd skips
			// the heal.
			m_target = GetAliveRandomPlayer();
			if( m_target == Common.GlobalWork.PartyCharaID.None ) {
				return new Vector3();
			}
		}
		
		Vector3 pos = charaManager.GetCharaStartPosVector3(partySideReverse, m_target);
		return new Vector3(pos.x, 60.0f, pos.y);
	}
	
	protected override void PhaseCollectEnd() {
		if( m_target != Common.GlobalWork.PartyCharaID.None ) {
			GameDamageManager gameDamageManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Damage ) as GameDamageManager;
			GameCockpitManager cockpitManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameCockpitManager;
			GameGimmickManager gimmickManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Gimmick ) as GameGimmickManager;
			
			// The same recovery amount feeds both the cockpit display and the HP change.
			int recoveryPoint = gameDamageManager.GetRecoveryPoint(partySideReverse, m_target);
			cockpitManager.AddRecover( partySideReverse, m_target, recoveryPoint );
					
			GameCharaStatus.ParamData param = charaManager.GetCharaParam( partySideReverse, m_target );
			param.AddHp(recoveryPoint);
			
			// SEを鳴らす
			PlayGimmickGetSe();
			
			// ここでエフェクト出さなければ
			gimmickManager.PlayGimmickRecoverEffect( partySideReverse, m_target, collectIndex );
		}
		phase = Phase.End;
	}
}
