/*
 * Holds a battle's state in saveable form: status for seven player and seven enemy slots, drops,
 * item use counts, continues and a random seed. GameDataToSaveData fills these fields from the
 * chara manager and game screen, reseeds Unity's generator and asks the save system to write.
 * SaveDataToGameData restores positions, turn and records, and SaveDataToGameDataStatusParam
 * writes character status back. Both restore methods index seven entries in each list, so a
 * capture or a loaded save must fill them first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//! @note バトル中に記録しておきたいデータをまとめています
public class GameSaveData : GameObj {
	
	/// <summary>
	/// Snapshot of one character slot; conditionParam refers to the same dictionary object as the
	/// live parameters, since it is assigned directly.
	/// </summary>
	public class CharaData {

		public	bool enable;
		public	int hpNow;
		public	float spNow;
		public	bool dead;
		public	int dropMoneyNumVal;
		public	int dropHawkNumVal;
		public	int dropMoneyRate;
		public	int dropHawkRate;
		public	BitDataArray conditionBit;
		public	Dictionary<int, GameCharaStatus.ConditionParam> conditionParam;
		public	int location;
		public	List<GameCharaAIBase.TurnHistory>	turnHistory;
		public	bool guardNow;
	}

	/// <summary>
	/// Collects battle rewards: money and hawk totals, one rarity entry per unit, and item stacks.
	/// </summary>
	public class GameDrop {
		public int money;
		public int hawk;
		public List<int> unitList = new List<int>();
		public List<ItemData> itemList = new List<ItemData>();

		public class ItemData {
			public int itemNo;
			public int iconNo;
			public string name;
			public int num;
		}

		public GameDrop() {
			unitList = new List<int>();
			itemList = new List<ItemData>();
			Reset();
		}

		public void Reset() {
			money = 0;
			hawk = 0;
			unitList.Clear();
			itemList.Clear();
		}
		
		public void AddMoney(int val) {
			money += val;
		}
		
		public void AddHawk(int val) {
			hawk += val;
		}

		public void AddUnit(int unitRarity) {
			unitList.Add(unitRarity);
		}

		/// <summary>
		/// Adds one to the first stack with the same item and icon numbers that holds fewer than
		/// 99; otherwise opens a new stack of 1. After 99 adds the next one opens a second stack.
		/// The name is stored only when a stack is created.
		/// </summary>
		public void AddItem(int itemNo, int iconNo, string name) {

			// 所持数上限を確認
			for(int i = 0; i < itemList.Count; ++i)
			{
				ItemData itemData = itemList[i];
				if (itemData.itemNo == itemNo 
				    && itemData.iconNo == iconNo 
				    && itemData.num < 99)
				{
					itemData.num += 1;
					return;
				}
			}
			
			ItemData data = new ItemData();
			data.itemNo = itemNo;
			data.iconNo = iconNo;
			data.name = name;
			data.num = 1;
			itemList.Add(data);
		}
	}
	
	public int	m_enemyBattleNo;
	public int	m_turnNow;
	public List<CharaData> m_playerData;
	public List<CharaData> m_enemyData;
	public GameDrop m_dropData;
	/// <summary>
	/// Use counts keyed by slot number; a slot with no entry has been used zero times.
	/// </summary>
	public Dictionary<int, int> m_useItemNum;
	public GameScreen.RecordDataSaveBase m_recordData;	// バトル記録（セーブ時の記録）
	public int m_continueNum;
	public bool m_continueBefore;
	public int[] m_commonIntValue;
	public bool m_enemyTurnStart;
	public int m_randomSeed;

	public GameSaveData() {
		m_playerData = new List<CharaData>();
		m_enemyData = new List<CharaData>();
		m_dropData = new GameDrop();
		m_useItemNum = new Dictionary<int, int>();
		// Eight entries, matching the bounds checked in SetCommonIntValue, GetCommonIntValue and
		// the Reset loop.
		m_commonIntValue = new int[8];
		Reset();
	}

	public void Reset() {
		m_enemyBattleNo = 0;
		m_turnNow = 0;
		m_playerData.Clear();
		m_enemyData.Clear();
		m_dropData.Reset();
		m_useItemNum.Clear();
		m_continueNum = 0;
		m_continueBefore = false;
		for(int i=0;i<8; ++i) {
			m_commonIntValue[i] = 0;
		}
		m_enemyTurnStart = false;
		m_randomSeed = 0;
	}
	
	/// <summary>
	/// The first use of a slot records 1; each later use adds one.
	/// </summary>
	public void UseItem(int slotNo) {
		
		if (m_useItemNum.ContainsKey(slotNo)) {
			m_useItemNum[slotNo]++;
		}
		else {
			m_useItemNum.Add(slotNo, 1);
		}
	}
	
	public int GetUseItemNum(int slotNo) {
		
		if (m_useItemNum.ContainsKey(slotNo)) {
			return m_useItemNum[slotNo];
		}
		
		return 0;
	}

	/// <summary>
	/// Captures the current battle and writes it to storage. The character data, continue state and
	/// records are set first, then the random seed, then SaveGameData runs. The action history is
	/// copied and saved last by a separate call.
	/// </summary>
	public void GameDataToSaveData( bool continueBefore , bool enemyTurnStart ) {

		GameCharaManager charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;

		m_enemyBattleNo = Game.Utility.s_gameScreen.GetEnemyBattleNo();
		m_turnNow = Game.Utility.s_gameScreen.GetTurnNow();

		Common.GlobalWork.PartyCharaID[] playerPos = charaManager.GetCharaLocationArray(Common.GlobalWork.PartySideType.Player);
		Common.GlobalWork.PartyCharaID[] enemyPos = charaManager.GetCharaLocationArray(Common.GlobalWork.PartySideType.Enemy);

		m_playerData.Clear();
		// Slots 0 to 6 are read by casting the index to PartyCharaID, so the location arrays need
		// at least seven entries.
		for(int i=0; i<7; ++i) {
			GameCharaStatus.ParamData param = charaManager.GetCharaBaseObjectOrigin(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i).GetCharaParam();

			CharaData charaData = new CharaData();
			charaData.enable = param.enable;
			charaData.hpNow = param.hpNow.val;
			charaData.spNow = param.spNow;
			charaData.dead = param.dead;
			charaData.dropMoneyNumVal = param.dropMoneyNumVal;
			charaData.dropHawkNumVal = param.dropHawkNumVal;
			charaData.dropMoneyRate = param.dropMoneyRate;
			charaData.dropHawkRate = param.dropHawkRate;
			charaData.conditionBit = param.conditionBit;
			charaData.conditionParam = param.conditionParam;
			charaData.location = (int)playerPos[i];
			charaData.guardNow = param.guardNow;
			GameCharaAIBase ai = param.GetCharaBaseObj().GetAiData();
			// A character without AI data stores a null history.
			charaData.turnHistory = null;
			if (ai != null) {
				charaData.turnHistory = ai.GetGameCharaAITurnHistory();
			}
			
			m_playerData.Add(charaData);
		}

		m_enemyData.Clear();
		for(int i=0; i<7; ++i) {
			GameCharaStatus.ParamData param = charaManager.GetCharaBaseObjectOrigin(Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i).GetCharaParam();

			CharaData charaData = new CharaData();
			charaData.enable = param.enable;
			charaData.hpNow = param.hpNow.val;
			charaData.spNow = param.spNow;
			charaData.dead = param.dead;
			charaData.dropMoneyNumVal = param.dropMoneyNumVal;
			charaData.dropHawkNumVal = param.dropHawkNumVal;

			charaData.dropMoneyRate = param.dropMoneyRate;
			charaData.dropHawkRate = param.dropHawkRate;

			charaData.conditionBit = param.conditionBit;
			charaData.conditionParam = param.conditionParam;
			charaData.location = (int)enemyPos[i];
			charaData.guardNow = param.guardNow;
			GameCharaAIBase ai = param.GetCharaBaseObj().GetAiData();
			charaData.turnHistory = null;
			if (ai != null) {
				charaData.turnHistory = ai.GetGameCharaAITurnHistory();
			}
			m_enemyData.Add(charaData);
		}
		m_continueNum = Game.Utility.s_gameScreen.GetContinueNum();
		m_continueBefore = continueBefore;
		m_enemyTurnStart = enemyTurnStart;

		// ゲーム中に記録したものをグローバルにコピー
		m_recordData = Game.Utility.s_gameScreen.GetRecordDataSaveBaseData();
		Common.GlobalWork.s_recordDataSaveNormal = Game.Utility.s_gameScreen.m_recordDataSaveNormal;
		Common.GlobalWork.s_recordDataSaveRaid = Game.Utility.s_gameScreen.m_recordDataSaveRaid;

		// ロード後の最初の1バトル以外は乱数を置き換え.
		if( Common.GlobalWork.m_battleRandomSeedLoadInit ){

			// ブザーの種類を記録した最初のバトルが終わった時には
			// セーブされた乱数の種を採用.
			UnityEngine.Random.seed = Common.GlobalWork.s_gameSaveData.GetRandomSeedSaveVal();
			// Clearing the flag means only the first save after a load uses the stored seed; later
			// saves pick a new one.
			Common.GlobalWork.m_battleRandomSeedLoadInit = false;

		} else {
			// Range with int arguments excludes the maximum, so the seed lies in 0 to
			// Int32.MaxValue - 1. It is stored for the save and applied to Unity's generator now.
			m_randomSeed = UnityEngine.Random.Range(0,Int32.MaxValue);
			UnityEngine.Random.seed = m_randomSeed;
		}

		// Runs only after every field above has been set, including any new seed.
		SystemManager.getSystemSaveLoad().SaveGameData();

		// ゲーム中に記録したアクションヒストリーをグローバルにセーブ
		Common.GlobalWork.s_recordDataSaveActionHistory = Game.Utility.s_gameScreen.m_recordDataSaveActionHistory;
		SystemManager.getSystemSaveLoad().SaveActionHistory();
	}

	/// <summary>
	/// Restores the battle number, turn, locations, continue count and records. Character status is
	/// restored separately by SaveDataToGameDataStatusParam. Both lists must hold seven entries, or
	/// the indexing throws.
	/// </summary>
	public void SaveDataToGameData() {

		GameCharaManager charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;

		Common.GlobalWork.PartyCharaID[] playerPos = new Common.GlobalWork.PartyCharaID[7];
		Common.GlobalWork.PartyCharaID[] enemyPos = new Common.GlobalWork.PartyCharaID[7];

		Game.Utility.s_gameScreen.SetEnemyBattleNo(m_enemyBattleNo);
		Game.Utility.s_gameScreen.SetTurnNow(m_turnNow);
		for(int i=0; i<7; ++i) {
				playerPos[i] = (Common.GlobalWork.PartyCharaID)m_playerData[i].location;
		}
		for(int i=0; i<7; ++i) {
			enemyPos[i] = (Common.GlobalWork.PartyCharaID)m_enemyData[i].location;
		}
		charaManager.SetCharaLocation(Common.GlobalWork.PartySideType.Player, playerPos);
		charaManager.SetCharaLocation(Common.GlobalWork.PartySideType.Enemy, enemyPos);

		Game.Utility.s_gameScreen.SetContinueNum(m_continueNum);

		// グローバルに記録されている記録データをゲーム記録としてセーブ
		Game.Utility.s_gameScreen.m_recordDataSaveNormal = Common.GlobalWork.s_recordDataSaveNormal;
		Game.Utility.s_gameScreen.m_recordDataSaveRaid = Common.GlobalWork.s_recordDataSaveRaid;

		// アクションヒストリーのロード
		SystemManager.getSystemSaveLoad().LoadActionHistory();
		// The screen's action history is replaced only when a loaded one exists; otherwise it is
		// kept.
		if (Common.GlobalWork.s_recordDataSaveActionHistory != null) {
			Game.Utility.s_gameScreen.m_recordDataSaveActionHistory = Common.GlobalWork.s_recordDataSaveActionHistory;
		}
	}

	//! @note ゲーム中に変化したパラメータを保存します
	public void SaveDataToGameDataStatusParam() {
		
		// Writes each saved slot, 0 to 6 on both sides, back onto the chara manager's live
		// parameter objects, and restores the AI turn history where a character has AI.
		GameCharaManager charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		
		for(int i=0; i<7; ++i) {
			GameCharaStatus.ParamData param = charaManager.GetCharaBaseObjectOrigin(Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i).GetCharaParam();
			param.enable = m_playerData[i].enable;
			param.hpNow.val = m_playerData[i].hpNow;
			param.spNow = m_playerData[i].spNow;
			param.dead = m_playerData[i].dead;
			param.dropMoneyNumVal = m_playerData[i].dropMoneyNumVal;
			param.dropHawkNumVal = m_playerData[i].dropHawkNumVal;
			param.dropMoneyRate = m_playerData[i].dropMoneyRate;
			param.dropHawkRate = m_playerData[i].dropHawkRate;
			param.conditionBit = m_playerData[i].conditionBit;
			param.conditionParam = m_playerData[i].conditionParam;
			param.guardNow = m_playerData[i].guardNow;

			GameCharaAIBase ai = param.GetCharaBaseObj().GetAiData();
			if (ai != null) {
				ai.SetGameCharaAITurnHistory(m_playerData[i].turnHistory);
			}
		}
		
		for(int i=0; i<7; ++i) {
			GameCharaStatus.ParamData param = charaManager.GetCharaBaseObjectOrigin(Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i).GetCharaParam();
			param.enable = m_enemyData[i].enable;
			param.hpNow.val = m_enemyData[i].hpNow;
			param.spNow = m_enemyData[i].spNow;
			param.dead = m_enemyData[i].dead;
			param.dropMoneyNumVal = m_enemyData[i].dropMoneyNumVal;
			param.dropHawkNumVal = m_enemyData[i].dropHawkNumVal;
			param.dropMoneyRate = m_enemyData[i].dropMoneyRate;
			param.dropHawkRate = m_enemyData[i].dropHawkRate;
			param.conditionBit = m_enemyData[i].conditionBit;
			param.conditionParam = m_enemyData[i].conditionParam;
			param.guardNow = m_enemyData[i].guardNow;
			GameCharaAIBase ai = param.GetCharaBaseObj().GetAiData();
			if (ai != null) {
				ai.SetGameCharaAITurnHistory(m_enemyData[i].turnHistory);
			}
		}
	}

	public bool GetContinueBeforeSaveFlag() {
		return m_continueBefore;
	}

	/// <summary>
	/// Out-of-range indexes are ignored: SetCommonIntValue(8, 5) changes nothing and
	/// GetCommonIntValue(8) returns 0.
	/// </summary>
	public void SetCommonIntValue(int index, int num) {
		if (index < 0 || index >= 8) {
			return ;
		}
		m_commonIntValue[index] = num;
	}
	public int GetCommonIntValue(int index) {
		if (index < 0 || index >= 8) {
			return 0;
		}
		return m_commonIntValue[index];
	}
	public bool GetEnemyTurnStartSaveFlag() {
		return m_enemyTurnStart;
	}
	public int GetRandomSeedSaveVal(){
		return m_randomSeed;
	}

}
