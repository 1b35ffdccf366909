/*
 * Flies food to the cockpit food icon and adds to its counter.
 */
using UnityEngine;
using System;

public class GameGimmicFood : GameGimmickBase {
	protected override Vector3 GetCollectPos() {
		// コックピットから取得することにするよ
		Vector3 pos = cockpitManager.GetGimmickIconPos(GimmickType.Food);
		// SetPosition adds depth plus OFFSET_Y back onto height, so the shown height lands exactly
		// on the icon's y.
		return new Vector3(pos.x, pos.y-position.y-OFFSET_Y, position.y);
	}
	
	protected override void PhaseCollectEnd() {
		// コックピットに加算して終了。
		int value = 1;
		if( gimmickParams.Length > 0 ) {
			value = gimmickParams[0];
		} else {
			value = UnityEngine.Random.Range(100,300);
		}
		cockpitManager.AddGimmickCount( GimmickType.Food, value );
		PlayGimmickGetSe();
		phase = Phase.End;
	}
}
