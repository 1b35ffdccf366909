/*
 * Hands this character's attack decisions to a Lua script. The constructor finds the character's
 * data by party side and id, registers this object as aiClass, runs the script resource and calls
 * its Init function. Each override then calls the Lua function of the same name and reads back two
 * numbers. A first value of 1 means the base class behaviour is used; any other value means the
 * second value becomes the result.
 */
using System.Collections.Generic;

public class GameCharaAIScript : GameCharaAIBase
{
	 /// <summary>
	 /// Taken from the character data in the constructor; every later call to the script goes
	 /// through it.
	 /// </summary>
	 private KopiLuaInterface m_aiLuaInterface;

	 public  GameCharaAIScript (GameCharaBase charaObj) : base(charaObj)
    {
		// キャラデータからLuaインターフェースを取得
		GameResourceManager lcScreen = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;
		// The lookup uses party side and party id, so the script that gets loaded is the one set
		// for this character.
		GameResourceManager.CharaData charaData = lcScreen.GetCharaData(charaObj.GetPartySide(), charaObj.GetPartyId());
		// The next steps must stay in this order: aiClass is registered before the script bytes
		// run and before Init is called, so code in the script can reach this object from its
		// first line.
		m_aiLuaInterface = charaData.aiLuaInterface;
		
		// 個別処理を初期化
		m_aiLuaInterface.AddVariable<GameCharaAIScript>("aiClass", this);
		// スクリプトを実行
		m_aiLuaInterface.DoCodeByte(ResourceManager.getLua(charaData.aiLuaResource));
		// キャラ生成時の初期処理
		m_aiLuaInterface.Call("Init", null);
	}

	// 攻撃開始時の攻撃回数設定処理
	public override void AttackStart( ref int attackNum  )
	{
		object[] ret = new object[2];
		// 攻撃開始処理
		ret = m_aiLuaInterface.Call("AttackStart", null);
		// 戻り値OK
		if( (int)((double)ret[0]) == 1 ) {
			// デフォルト処理
			base.AttackStart( ref attackNum );
		}
		// スクリプト指定
		else {
			// Both values must arrive boxed as double, or the unboxing casts throw. For example, a
			// returned pair (0, 3) skips the base call and sets attackNum to 3.
			attackNum = (int)((double)ret[1]);
		}
	}

	// 通常攻撃処理
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		object[] param = new object[1];
		object[] ret = new object[2];
		// The current target list is the script's single argument. On the script path the list
		// stays as it was passed in.
		param[0] = targetCharaIdList;
		// 通常攻撃処理
		ret = m_aiLuaInterface.Call("AttackAction", param);
		// 戻り値OK
		if( (int)((double)ret[0]) == 1 ) {
			// デフォルト処理
			base.AttackAction( ref attackId, ref targetCharaIdList );
		}
		// スクリプト指定
		else {
			// Only attackId comes from the script here. For example, (0, 2) sets attackId to the
			// AttackId whose underlying value is 2.
			attackId = (Game.Utility.AttackId)((int)((double)ret[1]));
		}
	}

	// 攻撃アクション処理(逃走系)
	public override void AttackActionRunaway( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		object[] param = new object[1];
		object[] ret = new object[2];
		param[0] = targetCharaIdList;
		// 通常攻撃処理(逃走系)
		ret = m_aiLuaInterface.Call("AttackActionRunaway", param);
		// 戻り値OK
		if( (int)((double)ret[0]) == 1 ) {
			// デフォルト処理
			base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
		}
		// スクリプト指定
		else {
			// Same contract as AttackAction, but it calls the Lua function AttackActionRunaway.
			attackId = (Game.Utility.AttackId)((int)((double)ret[1]));
		}
	}
}
