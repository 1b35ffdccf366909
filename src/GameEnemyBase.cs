/*
 * Enemy-side character: the constructor fixes the side to Enemy and stores the slot id, and Init
 * runs the base setup before looking up the gimmick manager and setting AI. The server enemy
 * record is looked up per call from the game screen using this slot and the screen's current enemy
 * battle number, and on death that record drives material and treasure drops.
 */
using UnityEngine;

//------------------------------------------------------------------------------
/// <remarks>
/// 敵部分のベースクラス
/// </remarks>
//------------------------------------------------------------------------------
public class GameEnemyBase : GameCharaBase
{
	/// <summary>
	/// Filled by Init; DeadDrop needs Init to have run first.
	/// </summary>
	private GameGimmickManager		m_gimmickManager;				//ギミックマネージャー

	//--------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//--------------------------------------------------------------------------
	public GameEnemyBase(
		Common.GlobalWork.PartyCharaID partyCharaId,
		bool enable
	)
	{
		m_enable		= enable;
		m_partySide		= Common.GlobalWork.PartySideType.Enemy;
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
		m_gimmickManager	= Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Gimmick ) as GameGimmickManager;

		//AI設定
		SetAiData();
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

	//------------------------------------------------------
	/// <summary>
	/// レスポンスデータの参照
	/// </summary>
	//------------------------------------------------------
	public override INetReqQuests_decideQuest.SEnemyUnit GetResponceEnemyUnit()
	{
		// Not cached: each call asks the screen again, so the record follows the current enemy
		// battle number.
		return Game.Utility.s_gameScreen.GetResponceEnemyUnit( m_partyCharaId, Game.Utility.s_gameScreen.GetEnemyBattleNo() );
	}

	//------------------------------------------------------
	/// <summary>
	/// 死亡時のドロップ
	/// </summary>
	//------------------------------------------------------
	public override void DeadDrop()
	{
		INetReqQuests_decideQuest.SEnemyUnit responceEnemyUnitData = GetResponceEnemyUnit();
		if( responceEnemyUnitData.drop_materials != null ){
			// Only drops whose unique id resolves to an Item spawn a one-count material gimmick
			// and join the save data's drop list; image_no fills both id arguments there.
			foreach( INetReqQuests_decideQuest.SDropItem dropData in responceEnemyUnitData.drop_materials ){
				//ドロップ画像シートの確認(ItemのUniqueIDにのみ設定あり)
				if( Common.GlobalWork.GetMasterTblUniqueID( dropData.uid ) == Common.GlobalWork.MasterTblUniqueID.Item ){
					//ドロップのオブジェ生成
					m_gimmickManager.CreateGimmick( GimmickType.Material, Common.GlobalWork.PartySideType.Enemy, m_partyCharaId, 1, new int[]{ dropData.image_no } );

					//ドロップリストに追加
					string iconName = GameManager.getUniqueIdToIconName( dropData.uid, RarityCode.R );
					Common.GlobalWork.s_gameSaveData.m_dropData.AddItem( dropData.image_no, dropData.image_no, iconName );
				}
			}
		}
		// At most one treasure gimmick is created: a positive unit rarity takes priority,
		// otherwise a non-null treasure box list triggers the same call.
		if( responceEnemyUnitData.drop_unit_rarity > 0 ){
			m_gimmickManager.CreateGimmickTreasure( Common.GlobalWork.PartySideType.Enemy, m_partyCharaId, responceEnemyUnitData );
		} else if( responceEnemyUnitData.treasure_box_items != null ){
			m_gimmickManager.CreateGimmickTreasure( Common.GlobalWork.PartySideType.Enemy, m_partyCharaId, responceEnemyUnitData );
		}
	}
}
