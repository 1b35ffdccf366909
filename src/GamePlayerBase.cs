/*
 * Player-side character: the constructor fixes the side to Player and stores the slot id and
 * enabled flag, while Init and Update only defer to GameCharaBase.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <remarks>
/// プレイヤー部分のベースクラス
/// </remarks>
//------------------------------------------------------------------------------
public class GamePlayerBase : GameCharaBase
{
	//--------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//--------------------------------------------------------------------------
	public GamePlayerBase(
		Common.GlobalWork.PartyCharaID partyCharaId,
		bool enable
	)
	{
		m_enable		= enable;
		// GameCharaStatus stat getters apply the raid boost rates to values of the Player side.
		m_partySide		= Common.GlobalWork.PartySideType.Player;
		m_partyCharaId	= partyCharaId;
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//--------------------------------------------------------------------------
	public override void Init()
	{
		base.Init();
	}
	
	//--------------------------------------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
	//--------------------------------------------------------------------------
	public override void Update()
	{
		base.Update();
	}
}
