/*
 * Sends a crystal to a random living member of the collecting side, where members whose skill
 * gauge is not full are twice as likely to be chosen, and raises that member's skill gauge when it
 * arrives.
 */
using UnityEngine;

public class GameGimmicCrystal : GameGimmickBase {
	private Common.GlobalWork.PartyCharaID 			m_target;
	
	// 収集位置
	protected override Vector3 GetCollectPos() {
		m_target = GetAliveRandomPlayerSpMaxLow();
		if( m_target == Common.GlobalWork.PartyCharaID.None ) {
			return new Vector3();
		}
		Vector3 pos = charaManager.GetCharaStartPosVector3(partySideReverse, m_target);
		return new Vector3(pos.x, 60.0f, pos.y);
	}
	
	protected override void PhaseCollectEnd() {
		if( m_target != Common.GlobalWork.PartyCharaID.None ) {
			GameCharaStatus.ParamData param = charaManager.GetCharaParam( partySideReverse, m_target );
			
			// Example: a base rate of 10, the gauge-up condition at 0.5 and an equipment
			// correction of 0.2 give 10 × 1.5 × 1.2 = 18 added.
			float rate = (float)param.GetResponceUnit().skill_gauge_up_rate;
			if( param.CheckCondition(Game.Utility.conditionType.SkillGaugeAddUp) == true ) {
				rate *= 1.0f + param.GetConditionParam(Game.Utility.conditionType.SkillGaugeAddUp).rate;
			}
			// 装備パラメータによる奥義上昇値補正
			rate *= 1.0f + charaManager.GetSkillAndEquipSkillUpRateCorrection(partySideReverse, m_target);
			
			if( rate > 0.0f ) {
				param.AddSp( rate );
			}
			
			// SEを鳴らす
			PlayGimmickGetSe();
		}
		phase = Phase.End;
	}
}
