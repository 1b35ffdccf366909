// プレイモードマネージャー

// UnityEngine.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイモードによる処理差分管理
/// </summary>
public class GamePlayModeManager : GameManagerBase
{
    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
    }
};

/// <summary>
/// Raid variant of the play mode manager: it owns the raid cockpit display data, a per-party-slot
/// condition history and the raid support attack/defense values; the two data objects exist only
/// after Init.
/// </summary>
public class GamePlayModeManagerRaid : GamePlayModeManager
{

    /// <summary>
    /// レイドコックピット用参照データ
    /// </summary>
    public RaidCockpitData m_raidCockpitRefData;
    /// <summary>
    /// One ranking row; Reset gives rank -1, zero point and player id, and an empty name.
    /// </summary>
    public class RaidCockpitDataRank
    {
        public int rank;
        public int point;
        public string name;
        public ulong playerId;

        public RaidCockpitDataRank()
        {
            Reset();
        }

        public void Reset()
        {
            rank = -1;
            point = 0;
            name = string.Empty;
            playerId = 0;
        }
    }
    /// <summary>
    /// One room member entry; Reset sets unitId to 1 and playerId to 0.
    /// </summary>
    public class RaidCockpitDataMember
    {
        public int unitId;
        public ulong playerId;

        public RaidCockpitDataMember()
        {
            Reset();
        }

        public void Reset()
        {
            unitId = 1;
            playerId = 0;
        }
    }
    /// <summary>
    /// One action log entry; the constructor defaults to entry type NOT with isOwn true, unitId and
    /// rank 1, and empty texts.
    /// </summary>
    public class RaidCockpitDataAction
    {
        public int unitId;
        public int rank;
        public string message;
        public INetReqRaids_updateRoom.EntryType entryType;
        public bool isOwn;
        public string effectMes;
        public ulong playerId;
        public RaidCockpitDataAction()
        {
            unitId = 1;
            rank = 1;
            message = string.Empty;
            entryType = INetReqRaids_updateRoom.EntryType.NOT;
            isOwn = true;
            effectMes = string.Empty;
            playerId = 0;
        }
    }
    /// <summary>
    /// Snapshot of raid cockpit values; renewFlag marks that new data was received.
    /// </summary>
    public class RaidCockpitData
    {
        /// <summary>
        /// 受信判定
        /// </summary>
        public bool renewFlag;

        public List<RaidCockpitDataRank> rankData;
        public CountDownTimer timeLeftTimer;
        /// <summary>
        /// Backed by the countdown timer rather than a field: reading truncates remainTotalSeconds
        /// toward zero (12.7 s reads as 12), and writing restarts the timer from the given seconds.
        /// </summary>
        public int timeLeftSecond
        {
            get
            {
				return (int)timeLeftTimer.remainTotalSeconds;
            }
            set
            {
                timeLeftTimer.startTimer(value);
            }
        }
        public int roomMemberNum;
        public List<RaidCockpitDataAction> actionData;
        public string atkBonusText;
        public string defBonusText;
        public string ptBonusText;
        public List<RaidCockpitDataMember> memberData;

        public RaidCockpitData()
        {
            renewFlag = false;

            // Three rank slots exist from the start, so callers can index 0–2 without adding
            // entries.
            rankData = new List<RaidCockpitDataRank>();
            rankData.Add(new RaidCockpitDataRank());
            rankData.Add(new RaidCockpitDataRank());
            rankData.Add(new RaidCockpitDataRank());
			// The timer has to be created before timeLeftSecond is assigned, since the setter
			// calls startTimer on it.
			timeLeftTimer = new CountDownTimer();
            timeLeftSecond = 0;
            roomMemberNum = 1;//最低1人は絶対参加しているため
            actionData = new List<RaidCockpitDataAction>();
            atkBonusText = string.Empty;
            defBonusText = string.Empty;
            ptBonusText = string.Empty;
            memberData = new List<RaidCockpitDataMember>();
        }
    }
    /// <summary>
    /// レイド状態異常参加プレイヤーデータ
    /// </summary>
    public RaidConditionHistory m_raidConditionHistory;
    /// <summary>
    /// Condition entries kept per party slot, indexed by the PartyCharaID value cast to int.
    /// </summary>
    public class RaidConditionHistory
    {
        public List<List<INetReqRaids_updateRoom.SCondition>> data;
        public RaidConditionHistory()
        {
            data = new List<List<INetReqRaids_updateRoom.SCondition>>();
            // Five slots are created, so a PartyCharaID whose int value is outside 0–4 throws when
            // indexed in RenewCondition or DeleteCondition.
            for (int i = 0; i < 5; i++)
            {
                data.Add(new List<INetReqRaids_updateRoom.SCondition>());
            }

            // Reset only clears the five lists; it keeps the slots, so indexing stays valid after
            // a reset.
            Reset();
        }

        public void Reset()
        {
            for (int i = 0; i < 5; i++)
            {
                data[i].Clear();
            }
        }

        private void OverlapDelete(Common.GlobalWork.PartyCharaID partyCharaId, Game.Utility.conditionType type)
        {

        }

        /// <summary>
        /// Records a condition as active with its parameter, replacing any earlier entry of the
        /// same type for that slot.
        /// </summary>
        public void RenewCondition(Common.GlobalWork.PartyCharaID partyCharaId, Game.Utility.conditionType type, GameCharaStatus.ConditionParam param)
        {
            INetReqRaids_updateRoom.SCondition newCondition = new INetReqRaids_updateRoom.SCondition();
            newCondition.type = (int)type;
            newCondition.status = true;
            newCondition.param = param;
            if (data[(int)partyCharaId].Count > 0)
            {
                // RemoveAll followed by Add keeps at most one entry per condition type in a slot,
                // and the newest one sits at the end.
                data[(int)partyCharaId].RemoveAll(x => x.type == (int)type);
            }
            data[(int)partyCharaId].Add(newCondition);
        }

        /// <summary>
        /// Rather than dropping the entry, stores a status=false record with a null param, so the
        /// history still holds that this condition type ended.
        /// </summary>
        public void DeleteCondition(Common.GlobalWork.PartyCharaID partyCharaId, Game.Utility.conditionType type)
        {
            INetReqRaids_updateRoom.SCondition newCondition = new INetReqRaids_updateRoom.SCondition();
            newCondition.type = (int)type;
            newCondition.status = false;
            newCondition.param = null;
            if (data[(int)partyCharaId].Count > 0)
            {
                data[(int)partyCharaId].RemoveAll(x => x.type == (int)type);
            }
            data[(int)partyCharaId].Add(newCondition);
        }
    }
    /// <summary>
    /// RAID支援のAtk Def上昇値
    /// </summary>
    private int m_raidSupportAtkVal = 0;
    /// <summary>
    /// Defense counterpart of m_raidSupportAtkVal; both stay 0 until SetRaidSupportVal is called.
    /// </summary>
    private int m_raidSupportDefVal = 0;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GamePlayModeManagerRaid()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        // Fresh instances on every Init, so any data from an earlier run is discarded.
        m_raidCockpitRefData = new RaidCockpitData();
        m_raidConditionHistory = new RaidConditionHistory();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
    }

    /// <summary>
    /// RAID支援のAtk Def値上昇値を設定
    /// </summary>
    /// <param name="atk"></param>
    /// <param name="def"></param>
    public void SetRaidSupportVal(int atk, int def)
    {
        // Both values are replaced together; the getters below just return them.
        m_raidSupportAtkVal = atk;
        m_raidSupportDefVal = def;
    }
    
    /// <summary>
    /// RAID支援のAtk上昇値を返す
    /// </summary>
    /// <returns></returns>
    public int GetRaidSupportAtkVal()
    {
        return m_raidSupportAtkVal;
    }
    
    /// <summary>
    /// RAID支援のDef上昇値を返す
    /// </summary>
    /// <returns></returns>
    public int GetRaidSupportDefVal()
    {
        return m_raidSupportDefVal;
    }
}
