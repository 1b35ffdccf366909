/*
 * Cockpit for normal battles, whose visibility setup shows the drop-list anchor and hides the raid
 * root.
 */
using UnityEngine;

public class GameBattleNormalCockpitManager : GameBattleCockpitManager {

	public GameBattleNormalCockpitManager () {

	}
	public override void SetupVisible () {
		SetObjectVisible (GameBattleCockpitManager.BattleCockpitType.DROP_LIST_ANCHOR, true);
		SetObjectVisible (GameBattleCockpitManager.BattleCockpitType.RAID_ROOT, false);
	}
}
