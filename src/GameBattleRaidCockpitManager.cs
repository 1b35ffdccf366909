/*
 * Drives the raid battle cockpit UI through a fixed set of nested panel objects that all read the
 * raid play-mode manager's shared m_raidCockpitRefData. Setup creates the panels, gives each the
 * play-mode manager and the raid root object, and calls their Setup. RaidCockpitStart calls
 * BattleStart on each panel and turns on the per-frame work. On any frame where the shared data's
 * renewFlag is set, the manager clears the flag and preloads join-plate textures for late entries.
 * It then feeds members and actions to the entry icons, passes the leftover actions to the flying
 * attack icons, and calls RenewUpdate on every panel. Every frame after start, it also calls
 * Update on every panel. The action history panel consumes actionData from the front, so the order
 * of these steps decides what each panel sees.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game battle raid cockpit manager.
/// </summary>
public class GameBattleRaidCockpitManager : GameBattleCockpitManager
{
	/// <summary>
	/// Shortest wait in seconds between history plates while more actions are queued;
	/// RaidActionHistory.Update uses it only when actionData is non-empty.
	/// </summary>
	private const float HISTORY_TIME_MIN		= 1f;
	/// <summary>
	/// Full display time of one history plate, in seconds. RaidJoinPlate also subtracts its longest
	/// out-animation from this value to find when to start Out.
	/// </summary>
	private const float HISTORY_TIME_DEFAULT	= 3.6f;
	/// <summary>
	/// If actionData holds this many entries or more when one entry is shown, UpdateHistory clears
	/// the whole list instead of removing only the shown entry.
	/// </summary>
	private const int	HISTORY_COUNT_MAX		= 100;
	/// <summary>
	/// Size of the pool of flying attack icons; RaidPartyCount also uses it as its middle count
	/// threshold.
	/// </summary>
	private const int	ICON_ATTACK_COUNT		= 10;

	private static readonly Color USER_NAME_COLOR_DEFAULT	= Color.white;
	private static readonly Color USER_NAME_COLOR_PLAYER	= Color.yellow;

	/// <summary>
	/// Handed to every panel in Setup; its m_raidCockpitRefData is the data that all panels read
	/// and that the history panel edits.
	/// </summary>
	private GamePlayModeManagerRaid				m_playModeManager	= null;
	/// <summary>
	/// Panels in creation order; Setup, BattleStart, RenewUpdate and Update reach them in this
	/// order.
	/// </summary>
	private List<GameBattleRaidCockpitBase>		m_objList			= null;
	/// <summary>
	/// These four panels are also kept in their own fields so the manager can call their specific
	/// methods directly.
	/// </summary>
	private RaidTargetInfo						targetInfo			= null;
	private RaidJoinPlate						joinPlate			= null;
	private RaidIconAttack						iconAttack			= null;
	private RaidEntryIcon						entryIcon			= null;
	private GameObject							requestButton		= null;
	/// <summary>
	/// Set by RaidCockpitStart; until then Update returns right after base.Update.
	/// </summary>
	private bool								start				= false;

	public static bool isDebug
	{
		// The getter always returns false, and the setter discards the value it is given.
		get { return false; }
		set { }
	}

	public override void SetActiveRequestButton(bool active)
	{
		// Needs Setup to have run first, because requestButton is only assigned there.
		requestButton.SetActive(active);
	}

	public override void Setup()
	{
		base.Setup();

		// The as cast yields null when the play-mode manager is not the raid one, and that null is
		// then passed to every panel.
		m_playModeManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.PlayMode) as GamePlayModeManagerRaid;
		GameObject raidTop = GetObject(BattleCockpitType.RAID_ROOT);

		// joinPlate is created before RaidActionHistory so that its InRequest method can become
		// the history panel's callback.
		m_objList = new List<GameBattleRaidCockpitBase>();
		m_objList.Add(new RaidRankPlate());
		m_objList.Add(joinPlate = new RaidJoinPlate());
		m_objList.Add(iconAttack = new RaidIconAttack());
		m_objList.Add(entryIcon = new RaidEntryIcon());
		// The history panel calls joinPlate.InRequest for each late-entry action it shows, which
		// queues the join plate animation.
		m_objList.Add(new RaidActionHistory(joinPlate.InRequest));
		m_objList.Add(new RaidTime());
		m_objList.Add(new RaidPartyCount());
		m_objList.Add(targetInfo = new RaidTargetInfo());
		m_objList.Add(new RaidSupportParameter());

		MessageManager messageMgr = SystemManager.getMessageManager();
		requestButton = raidTop.findChildObjectPath("button-request_anchor");
		UILabel requestLabel = requestButton.findChildObjectPath(new string[] { "button-request", "button-request_bg", "button-request_label" }).GetComponent<UILabel>();
		requestLabel.text = messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_HELP_REQUEST);

		// Each panel's fields must be set before its own Setup runs, because every Setup searches
		// m_raidTop for its UI objects.
		foreach (GameBattleRaidCockpitBase obj in m_objList)
		{
			obj.m_playModeManager	= m_playModeManager;
			obj.m_raidTop			= raidTop;
			obj.Setup();
		}

		// The button is hidden and start is cleared, so Update skips the panels until
		// RaidCockpitStart is called.
		SetActiveRequestButton(false);
		start = false;
	}

	public override void SetupVisible()
	{
		// Shows only the raid root; the drop list and both time-up objects are hidden.
		SetObjectVisible(BattleCockpitType.DROP_LIST_ANCHOR, false);
		SetObjectVisible(BattleCockpitType.RAID_ROOT, true);
		SetObjectVisible(BattleCockpitType.TIME_UP_ROOT, false);
		SetObjectVisible(BattleCockpitType.TIME_UP_ANIM, false);
	}

	public override void RaidCockpitStart()
	{
		foreach (GameBattleRaidCockpitBase obj in m_objList)
		{
			obj.BattleStart();
		}
		// Set after the loop so that no panel's Update runs before its BattleStart.
		start = true;
	}

	public override void Update()
	{
		base.Update();

		if (!m_isInit || !start)
		{
			return;
		}

		// The flag is cleared first, so each data renewal is handled exactly once.
		if (m_playModeManager.m_raidCockpitRefData.renewFlag)
		{
			m_playModeManager.m_raidCockpitRefData.renewFlag = false;

			List<GamePlayModeManagerRaid.RaidCockpitDataAction> actionList = m_playModeManager.m_raidCockpitRefData.actionData;
			if (actionList != null)
			{
				foreach (GamePlayModeManagerRaid.RaidCockpitDataAction action in actionList)
				{
					// Load only requests the unit texture ahead of time; the plate itself appears
					// later, when the history reaches this action and calls InRequest.
					if (action.entryType != INetReqRaids_updateRoom.EntryType.DEFAULT)
					{
						joinPlate.Load(action);
					}
				}

				// Members are entered before actions are sorted, so a player just assigned to an
				// idle icon already counts as an entry member in ActionUpdate.
				entryIcon.EntryMember(m_playModeManager.m_raidCockpitRefData.memberData);
				// Ordinary attacks by other players who hold an entry icon only shake that icon
				// and are left out of the returned list; all other actions go on to the flying
				// icons.
				List<GamePlayModeManagerRaid.RaidCockpitDataAction> attackList = entryIcon.ActionUpdate(m_playModeManager.m_raidCockpitRefData.actionData);
				iconAttack.ActionUpdate(attackList);
			}

			// RenewUpdate runs after the icon steps, so those steps see actionData before
			// RaidActionHistory may remove its front entry.
			foreach (GameBattleRaidCockpitBase obj in m_objList)
			{
				obj.RenewUpdate();
			}
		}

		// Runs every frame once started, whether or not data was renewed.
		foreach (GameBattleRaidCockpitBase obj in m_objList)
		{
			obj.Update();
		}
	}

	protected override void UpdateTargetHp()
	{
		// targetParam comes from the base class; RaidTargetInfo clears its labels when it is null.
		targetInfo.UpdateTargetHp(targetParam);
	}

	public override void PushSupportRequest()
	{
		ChangeCockpitMode(CockpitMode.SUPPORT);
	}

	public override void PushSupportGiveUpRequest()
	{
		ChangeCockpitMode(CockpitMode.SUPPORT_GIVEUP);
	}

	//--------------------------------
	// サブクラス
	//--------------------------------
	/// <summary>
	/// Game battle raid cockpit base.
	/// </summary>
	private abstract class GameBattleRaidCockpitBase
	{
		/// <summary>
		/// プレイモード.
		/// </summary>
		public GamePlayModeManagerRaid	m_playModeManager	= null;

		/// <summary>
		/// レイドコックピットroot.
		/// </summary>
		public GameObject m_raidTop = null;

		/// <summary>
		/// Called once from the manager's Setup, after m_playModeManager and m_raidTop have been
		/// assigned.
		/// </summary>
		public abstract void Setup();

		/// <summary>
		/// BattleStart, Update and RenewUpdate do nothing unless a panel overrides them.
		/// </summary>
		public virtual void BattleStart() { }

		public virtual void Update() { }

		public virtual void RenewUpdate() { }
	}

	/// <summary>
	/// 戦況表示.
	/// </summary>
	private class RaidRankPlate : GameBattleRaidCockpitBase
	{
		/// <summary>
		/// Number of rank plates; Setup looks up and fills only index 0.
		/// </summary>
		private const int RANK_NUM = 1;

		private enum Message
		{
			RANK,
			POINT,
			MAX
		}

		/// <summary>
		/// oldPlayerId and oldRank remember the last valid entry shown on the plate, so the label
		/// colours are set only when needed.
		/// </summary>
		private struct RankPlate
		{
			public GameObject	top;
			public UILabel		rank;
			public UILabel		name;
			public UILabel		point;

			public ulong		oldPlayerId;
			public int			oldRank;
		}

		private GameObject		m_root			= null;
		private Animation		m_rootAnimation	= null;
		private RankPlate[]		m_rank			= null;
		private string[]		m_message		= null;

		public override void Setup()
		{
			m_root = m_raidTop.findChildObjectPath(new string[] { "damage_ranking_anchor", "damage_ranking" });

			m_rank = new RankPlate[RANK_NUM];
			m_rank[0].top	= m_root.findChildObjectPath("user_plate");
			m_rank[0].rank	= m_rank[0].top.findChildObjectPath(new string[] { "user_plate_bg", "user_rank" }).GetComponent<UILabel>();
			m_rank[0].name	= m_rank[0].top.findChildObjectPath(new string[] { "user_plate_bg", "user_name" }).GetComponent<UILabel>();
			m_rank[0].point	= m_rank[0].top.findChildObjectPath(new string[] { "user_plate_bg", "user_damage" }).GetComponent<UILabel>();
			m_rank[0].oldPlayerId = 0;
			m_rootAnimation = m_root.GetComponent<Animation>();

			// The root stays hidden until RenewUpdate finds at least one valid rank.
			m_root.SetActive(false);


			MessageManager messageMgr = SystemManager.getMessageManager();
			m_message = new string[(int)Message.MAX];
			m_message[(int)Message.RANK]		= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_RANK);
			m_message[(int)Message.POINT]		= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_POINT);
		}

		public override void BattleStart()
		{
			// Fills the plate immediately at battle start, without waiting for a data renewal.
			RenewUpdate();
		}

		public override void RenewUpdate()
		{
			//表示するか判定する為の
			bool visibleFlag = false;

			GamePlayModeManagerRaid.RaidCockpitData cockpitData = m_playModeManager.m_raidCockpitRefData;
			// Min guards against rankData being shorter than RANK_NUM; with an empty list the loop
			// does not run and the root keeps its current visibility.
			int rankNum = Mathf.Min(RANK_NUM, cockpitData.rankData.Count);
			for (int i = rankNum-1; 0 <= i; i--)
			{
				GamePlayModeManagerRaid.RaidCockpitDataRank rankData = cockpitData.rankData[i];

				// A negative rank means there is nothing to show. The plate is hidden and its
				// memory is reset to 0, so the next valid entry sets the colours again.
				if (rankData.rank < 0)
				{
					m_rank[i].top.SetActive(false);
					m_rank[i].oldPlayerId = 0;
					m_rank[i].oldRank = 0;
					continue;
				}

				m_rank[i].rank.text	 = string.Format(m_message[(int)Message.RANK],  (rankData.rank));
				m_rank[i].name.text	 = rankData.name;
				m_rank[i].point.text = string.Format(m_message[(int)Message.POINT], (rankData.point));
				m_rank[i].top.SetActive(true);

				// Colours are set when the player changes or the rank number drops. For example,
				// oldRank 5 and a new rank of 3 gives 5 > 3, so the colours are set; oldRank 3 and
				// a new rank of 5 keeps the current colours.
				if (m_rank[i].oldPlayerId != rankData.playerId || m_rank[i].oldRank > rankData.rank)
				{
					m_rank[i].oldPlayerId = rankData.playerId;

					Color color;
					// The player id is compared as a string with NetworkManager's UserID; a match
					// gets the player colour and any other id gets the default colour.
					if (rankData.playerId.ToString() == NetworkManager.Instance.UserID)
					{
						color = USER_NAME_COLOR_PLAYER;
					}
					else
					{
						color = USER_NAME_COLOR_DEFAULT;
					}

					m_rank[i].name.color	= color;
					m_rank[i].rank.color	= color;
					m_rank[i].point.color	= color;
				}
				m_rank[i].oldRank			= rankData.rank;

				visibleFlag = true;
			}

			// The in-animation plays only when the root goes from hidden to shown; later renewals
			// just change the text.
			if (visibleFlag && !m_root.activeInHierarchy)
			{
				m_root.SetActive(true);
				m_rootAnimation.Play("ui_25_damage_plate_in");
			}
		}
	}

	/// <summary>
	/// サポートパラメータ表示
	/// </summary>
	private class RaidSupportParameter : GameBattleRaidCockpitBase
	{
		private GameObject		m_root			= null;
		private Animation		m_atkUpAnim		= null;
		private Animation		m_defUpAnim		= null;
		private Animation		m_stoneUpAnim	= null;
		private UILabel			m_atkUp			= null;
		private UILabel			m_defUp			= null;
		private UILabel			m_stoneUp		= null;
		private string[]		m_message		= null;

		public override void Setup()
		{
			// Uses the same root object as RaidRankPlate; the three bonus labels sit under it.
			m_root = m_raidTop.findChildObjectPath(new string[] { "damage_ranking_anchor", "damage_ranking" });
			
			GameObject obj;
			obj					= m_root.findChildObjectPath("plus_eff_1");
			m_atkUpAnim			= obj.animation;
			// Automatic play is turned off so the effect animations run only from RenewUpdate when
			// a label changes.
			m_atkUpAnim.playAutomatically = false;
			m_atkUp				= obj.findChildObjectPath(new string[] { "plus_eff_1_icon", "pe_Label_1" }).GetComponent<UILabel>();
			obj					= m_root.findChildObjectPath("plus_eff_2");
			m_defUpAnim			= obj.animation;
			m_defUpAnim.playAutomatically = false;
			m_defUp				= obj.findChildObjectPath(new string[] { "plus_eff_2_icon", "pe_Label_2" }).GetComponent<UILabel>();
			obj					= m_root.findChildObjectPath("plus_eff_3");
			m_stoneUpAnim		= obj.animation;
			m_stoneUpAnim.playAutomatically = false;
			m_stoneUp			= obj.findChildObjectPath(new string[] { "plus_eff_3_icon", "pe_Label_3" }).GetComponent<UILabel>();

			// The labels start empty, so any non-empty bonus text counts as a change on the first
			// update.
			m_atkUp.text		= string.Empty;
			m_defUp.text		= string.Empty;
			m_stoneUp.text		= string.Empty;
		}

		public override void BattleStart()
		{
			// At battle start the text is set without animation; later renewals animate each label
			// whose text changed.
			RenewUpdate(false);
		}

		public override void RenewUpdate()
		{
			RenewUpdate(true);
		}

		private void RenewUpdate(bool effect)
		{
			string text;
			GamePlayModeManagerRaid.RaidCockpitData cockpitData	= m_playModeManager.m_raidCockpitRefData;


			text = cockpitData.atkBonusText;
			// Each of the three labels is checked separately; a label is updated, and optionally
			// animated, only when the new text differs from the current one.
			if (text!=m_atkUp.text)
			{
				m_atkUp.text = text;
				if (effect)
				{
					m_atkUpAnim.Play();
				}
			}

			text = cockpitData.defBonusText;
			if (text!=m_defUp.text)
			{
				m_defUp.text = text;
				if (effect)
				{
					m_defUpAnim.Play();
				}
			}

			text = cockpitData.ptBonusText;
			if (text!=m_stoneUp.text)
			{
				m_stoneUp.text = text;
				if (effect)
				{
					m_stoneUpAnim.Play();
				}
			}
		}
	}

	/// <summary>
	/// 行動履歴.
	/// </summary>
	private class RaidActionHistory : GameBattleRaidCockpitBase
	{
		/// <summary>
		/// Signature of the callback that UpdateHistory invokes for each shown action whose
		/// entryType is not DEFAULT.
		/// </summary>
		public delegate void InFunc(GamePlayModeManagerRaid.RaidCockpitDataAction action);

		private GameObject			top = null;
		private InFunc				inFunc = null;
		private enum Message
		{
			RANK,
			MAX
		}
		private string[]			m_message	= null;

		private struct HistoryPlate
		{
			public GameObject	top;
			public UILabel		message;
			public UILabel		rank;
			public UnitIcon		icon;
			public uint			iconResourceId;
			public ulong		unitId;

			/// <summary>
			/// Compares the action's unit id with the stored unitId. When they differ, it releases
			/// the held icon texture and requests the unit's texture from the cache; it then always
			/// writes the message and the formatted rank.
			/// </summary>
			public void SetHistory(GamePlayModeManagerRaid.RaidCockpitDataAction actionData, string rankMessage)
			{
				ulong instanceId = (ulong)actionData.unitId;

				if (unitId != instanceId)
				{
					if (iconResourceId != 0)
					{
						ResourceManager.release(iconResourceId, true);
						iconResourceId = 0;
					}

					MessageData.UnitMaster unitMaster = GameManager.getUnitMaster(instanceId);
					if (unitMaster != null)
					{
						// An image_no of 0 is replaced by 1 when the resource name is built; Load,
						// Run and Entry do the same.
						string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (0 != unitMaster.image_no) ? unitMaster.image_no : 1);
						iconResourceId = ResourceManager.requestLoadCache(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
						icon.SetTexture(iconResourceId);
						icon.SetUnitData(unitMaster);
					}
				}

				message.text = actionData.message;
				rank.text	 = string.Format(rankMessage, (actionData.rank));
			}
		}

		/// <summary>
		/// Indexed by Plate: the Player plate uses the first path and the Other plate uses the
		/// second.
		/// </summary>
		private static readonly string[] PLATE_TOP_TEXT = new string [] { "player_plate", "player_plate1" };
		private enum Plate
		{
			Player,
			Other,
			Max
		}
		private HistoryPlate[]		historyPlate_ = null;
		/// <summary>
		/// Plate.Max means no plate has been shown yet, so the first switch has nothing to hide.
		/// </summary>
		private Plate				activePlate_;

		private GameObject			joinPlate_ = null;

		/// <summary>
		/// float.MaxValue marks the idle state, in which Update does nothing; UpdateHistory sets it
		/// to 0 each time a plate is shown.
		/// </summary>
		private float m_timer = float.MaxValue;

		public override void Setup()
		{
			MessageManager messageMgr	= SystemManager.getMessageManager();

			top = m_raidTop.findChildObjectPath("player_plate_anchor");
			// Two plates, one for the player's own actions and one for everyone else's.
			historyPlate_ = new HistoryPlate[2];
			for (int i = 0; i < 2; ++i)
			{
				historyPlate_[i].top		= top.findChildObjectPath(PLATE_TOP_TEXT[i]);
				historyPlate_[i].message	= Utility.getGameObject(historyPlate_[i].top, "player_plate_text").GetComponent<UILabel>();
				historyPlate_[i].iconResourceId		= 0;

				GameObject parentIcon = historyPlate_[i].top.findChildObjectPath(new string[] { "player_unit_pos", "player_icon" });
				UnitIcon unitIcon = new UnitIcon();
				// Each icon is registered with the game screen, parented under the plate's icon
				// slot, and sized to that slot's widget.
				Game.Utility.s_gameScreen.addObject(unitIcon, string.Empty);
				unitIcon.parentObject = parentIcon;
				UIWidget widget = parentIcon.GetComponent<UIWidget>();
				unitIcon.setScale(new Vector2(widget.width, widget.height));
				unitIcon.SetCategory(DataList.eCategory.CharacterRed, false);
				unitIcon.SetMark(DataList.eMarkType.None);
				unitIcon.SetAppend(DataList.eAppendType.None);
				unitIcon.SetRarity(5);
				unitIcon.SetUpperText(string.Empty);
				unitIcon.SetUnderText(string.Empty);
				unitIcon.setActiveFlag(true);
				unitIcon.setDepthVal(widget.depth);
				unitIcon.setPos(Vector3.zero);
				historyPlate_[i].icon		= unitIcon;
				historyPlate_[i].rank		= parentIcon.findChildObjectPath("rank_label").GetComponent<UILabel>();

				historyPlate_[i].iconResourceId		= 0;
				historyPlate_[i].unitId				= 0;
				m_message = new string[(int)Message.MAX];
				m_message[(int)Message.RANK]		= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_RANK);

				historyPlate_[i].top.SetActive(false);
			}
			activePlate_ = Plate.Max;
			m_message = new string[(int)Message.MAX];
			m_message[(int)Message.RANK]		= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_RANK);

			// The whole anchor stays hidden until UpdateHistory shows the first action.
			top.SetActive(false);
		}

		public RaidActionHistory(InFunc inFunc = null)
		{
			this.inFunc = inFunc;
		}

		public override void Update()
		{
			// Once the timer reaches the default time, Update stops; a new plate then has to come
			// from RenewUpdate.
			if (HISTORY_TIME_DEFAULT <= m_timer)
			{
				return;
			}

			m_timer += Time.deltaTime;
			GamePlayModeManagerRaid.RaidCockpitData cockpitData = m_playModeManager.m_raidCockpitRefData;
			// Trace: a plate is shown and the timer resets to 0. With two actions still queued,
			// the next plate appears after 1 second. With none queued, UpdateHistory runs at 3.6
			// seconds and hides the anchor.
			float waitTime = (0 < cockpitData.actionData.Count) ? HISTORY_TIME_MIN : HISTORY_TIME_DEFAULT;
			if (m_timer < waitTime)
			{
				return;
			}

			UpdateHistory();
		}

		public override void RenewUpdate()
		{
			GamePlayModeManagerRaid.RaidCockpitData cockpitData = m_playModeManager.m_raidCockpitRefData;
			// Starts a plate only when the panel is idle and actions exist; while a plate is up,
			// Update sets the pace instead.
			if (0 >= cockpitData.actionData.Count || HISTORY_TIME_DEFAULT > m_timer)
			{
				return;
			}

			UpdateHistory();
		}

		private void UpdateHistory()
		{
			GamePlayModeManagerRaid.RaidCockpitData cockpitData = m_playModeManager.m_raidCockpitRefData;

			// With nothing queued, the anchor is hidden and the timer is set back to idle.
			if (cockpitData.actionData.Count <= 0)
			{
				// 他に行動履歴がないなら非表示
				top.SetActive(false);
				m_timer = float.MaxValue;
				return;
			}

			// Always shows the front entry of the shared list, which is then removed below.
			GamePlayModeManagerRaid.RaidCockpitDataAction actionData = cockpitData.actionData[0];
			top.SetActive(true);

			Plate plate = (actionData.isOwn ? Plate.Player : Plate.Other);
			historyPlate_[(int)plate].SetHistory(actionData, m_message[(int)Message.RANK]);
			// Own actions use the Player plate and others use the Other plate; switching plates
			// hides the one shown before.
			if (plate != activePlate_)
			{
				if (activePlate_ != Plate.Max)
				{
					historyPlate_[(int)activePlate_].top.SetActive(false);
				}
				historyPlate_[(int)plate].top.SetActive(true);
				activePlate_ = plate;
			}

			if (actionData.entryType != INetReqRaids_updateRoom.EntryType.DEFAULT)
			{
				if (inFunc != null)
				{
					inFunc(actionData);
				}
			}

			// With 99 entries, only the shown entry is removed, leaving 98; with 100 or more, the
			// whole backlog is cleared.
			if (cockpitData.actionData.Count < HISTORY_COUNT_MAX)
			{
				cockpitData.actionData.RemoveAt(0);
			}
			else
			{
				cockpitData.actionData.Clear();
			}

			m_timer = 0;
		}
	}

	/// <summary>
	/// Join plate.
	/// </summary>
	private class RaidJoinPlate : GameBattleRaidCockpitBase
	{
		/// <summary>
		/// Type indexes IN_ANIM and OUT_ANIM, which list their clips in the same order as these
		/// four values.
		/// </summary>
		private enum Type
		{
			Default,
			Premium,
			DefaultPowerUp,
			PremiumPointUp,
			Max
		}

		private static readonly string[] IN_ANIM =
		{
			"ui_25_raid_player_in",
			"ui_25_raid_player_in2",
			"ui_25_raid_player_in3",
			"ui_25_raid_player_in4"
		};
		private static readonly string[] OUT_ANIM =
		{
			"ui_25_raid_player_out",
			"ui_25_raid_player_out2",
			"ui_25_raid_player_out3",
			"ui_25_raid_player_out4"
		};
		private static readonly string[] ELEMENT_NAME =
		{
			"element-red",
			"element-blue",
			"element-green",
			"element-yellow",
			"element-purple"
		};

		private GameObject			top = null;
		private Animation			anim = null;
		/// <summary>
		/// Texture resource ids keyed by unit id; Load requests each unit at most once and keeps
		/// the id.
		/// </summary>
		private Dictionary<ulong, uint>	resIdList = null;
		private UILoadTexture		texture = null;
		private UILabel				powerUpText = null;
		private UILabel				pointUpText = null;
		private Type				type = Type.Default;

		/// <summary>
		/// Join actions waiting to be shown; InRequest appends to it and Update takes one at a time
		/// from the front.
		/// </summary>
		private LinkedList<GamePlayModeManagerRaid.RaidCockpitDataAction>	dataList = new LinkedList<GamePlayModeManagerRaid.RaidCockpitDataAction>();
		private UIWidget[]			alphaObject;
		private UISprite			elementIcon;

		private float visibleTime;
		private float visibleTimer;

		public override void Setup()
		{
			resIdList = new Dictionary<ulong, uint>();
			top = m_raidTop.findChildObjectPath("kight_participate_anchor");
			GameObject info = top.findChildObjectPath("kight_participate");
			anim = info.animation;

			GameObject card = top.findChildObjectPath(new string[] { "kight_participate", "chara-card_player" });
			GameObject pict = card.findChildObjectPath(new string[] { "chara-card_chara", "chara-card_chara-pict" });
			texture = pict.getOrAddComponent<UILoadTexture>();
			elementIcon = card.findChildObjectPath("chara-card_ele-icon").GetComponent<UISprite>();
			alphaObject = info.GetComponentsInChildren<UIWidget>(true);

			// The plate starts at the final frame of the first out-animation.
			Utility.setAnimFinalFrame(anim, OUT_ANIM[0]);

			powerUpText = info.findChildObjectPath(new string[] { "power_point_up", "power_up_label" }).GetComponent<UILabel>();
			pointUpText = info.findChildObjectPath(new string[] { "power_point_up", "point_up_label" }).GetComponent<UILabel>();

			// visibleTime is the history time minus the longest out-clip, so the plate finishes
			// leaving within one history slot. For example, a longest out-clip of 0.6 seconds
			// gives Out after 3.0 seconds.
			float outEndTime = 0f;
			foreach (var name in OUT_ANIM)
			{
				float length = anim[name].length;
				if (outEndTime < length)
				{
					outEndTime = length;
				}
			}
			visibleTime = HISTORY_TIME_DEFAULT - outEndTime;
			// -1 means no plate is counting down.
			visibleTimer = -1f;
		}

		public void Load(GamePlayModeManagerRaid.RaidCockpitDataAction action)
		{
			ulong instanceId = (ulong)action.unitId;

			MessageData.UnitMaster unitMaster = GameManager.getUnitMaster(instanceId);
			// Unknown units and units already requested are skipped.
			if (unitMaster != null && !resIdList.ContainsKey(instanceId))
			{
				string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (0 != unitMaster.image_no) ? unitMaster.image_no : 1);
				resIdList[instanceId] = ResourceManager.requestLoad(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
			}
		}

		public void In(GamePlayModeManagerRaid.RaidCockpitDataAction action)
		{
			ulong instanceId = (ulong)action.unitId;
			MessageData.UnitMaster unitMaster = GameManager.getUnitMaster(instanceId);
			if (unitMaster != null)
			{
				// Load is repeated here so the unit is in resIdList even if it was never
				// preloaded.
				Load(action);
				texture.SetTexture(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (0 != unitMaster.image_no) ? unitMaster.image_no : 1);
				elementIcon.spriteName = ELEMENT_NAME[unitMaster.attribute];
			}

			// STONE entries pick the Premium variants and all others pick the Default ones; a
			// non-empty effectMes picks the up variant and fills the matching label.
			if (action.entryType == INetReqRaids_updateRoom.EntryType.STONE)
			{
				if (action.effectMes != string.Empty)
				{
					pointUpText.text = action.effectMes;
					type = Type.PremiumPointUp;
				}
				else
				{
					type = Type.Premium;
				}
			}
			else
			{
				if (action.effectMes != string.Empty)
				{
					powerUpText.text = action.effectMes;
					type = Type.DefaultPowerUp;
				}
				else
				{
					type = Type.Default;
				}
			}

			// アニメーションではalphaが変えられないのでここで無理やり設定しておく
			foreach (var obj in alphaObject)
			{
				obj.alpha = 1.0f;
			}
			// 個別でアニメーションさせているので、UISpriteAnimationを個別制御出来ない代用品
			anim.Play(IN_ANIM[(int)type]);
			// Starts the countdown that Update uses to trigger Out.
			visibleTimer = visibleTime;
		}

		public void Out()
		{
			// 個別でアニメーションさせているので、UISpriteAnimationを個別制御出来ない代用品
			anim.Play(OUT_ANIM[(int)type]);
		}

		public override void Update()
		{
			// While counting down, Out is called once the timer reaches zero. Otherwise the next
			// queued action is shown only after the current clip has finished, so one plate's
			// out-animation completes before the next one comes in.
			if (visibleTimer > 0f)
			{
				visibleTimer -= Time.deltaTime;
				if (visibleTimer <= 0f)
				{
					visibleTimer = -1f;
					Out();
				}
			}
			else
			{
				if (dataList.Count > 0)
				{
					if (!anim.isPlaying)
					{
						In(dataList.First.Value);
						dataList.RemoveFirst();
					}
				}
			}
		}

		public void InRequest(GamePlayModeManagerRaid.RaidCockpitDataAction action)
		{
			dataList.AddLast(action);
		}
	}

	/// <summary>
	/// 時間UI.
	/// </summary>
	private class RaidTime : GameBattleRaidCockpitBase
	{
		private enum Message
		{
			TIME_JSON,
			TIME_1,
			TIME_2,
			TIME_3,
			MAX
		}

		private UILabel		timeText		= null;
		private string[]	m_message		= null;
		private int[]		m_times			= null;

		/// <summary>
		/// -1 forces the first Update to write the label.
		/// </summary>
		private int			m_oldTime		= -1;

		public override void Setup()
		{
			timeText = m_raidTop.findChildObjectPath(new string[] { "raid_counter_anchor", "time", "time_count" }).GetComponent<UILabel>();

			MessageManager messageMgr = SystemManager.getMessageManager();
			m_message = new string[(int)Message.MAX];
			m_message[(int)Message.TIME_JSON]		= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_TIME_JSON);
			m_message[(int)Message.TIME_1]			= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_TIME_1);
			m_message[(int)Message.TIME_2]			= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_TIME_2);
			m_message[(int)Message.TIME_3]			= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_TIME_3);

			// The thresholds are parsed from the TIME_JSON message as an int array; Update reads
			// its first two entries.
			m_times = LitJson.JsonMapper.ToObject<int[]>(m_message[(int)Message.TIME_JSON]);

			timeText.text = string.Empty;
		}

		public override void Update()
		{
			GamePlayModeManagerRaid.RaidCockpitData cockpitData = m_playModeManager.m_raidCockpitRefData;
			int time = cockpitData.timeLeftSecond;
			if (m_oldTime != time)
			{
				m_oldTime = time;

				Message message;
				// A time at or above m_times[0] uses TIME_1, at or above m_times[1] uses TIME_2,
				// and anything lower uses TIME_3. Minutes and seconds are passed to the format, so
				// 125 seconds gives 2 and 5.
				if (m_times[0] <= time)
				{
					message = Message.TIME_1;
				}
				else if (m_times[1] <= time)
				{
					message = Message.TIME_2;
				}
				else
				{
					message = Message.TIME_3;
				}
				timeText.text = string.Format(m_message[(int)message], time/60, time%60);
			}
		}
	}

	/// <summary>
	/// 参戦数.
	/// </summary>
	private class RaidPartyCount : GameBattleRaidCockpitBase
	{
		private enum Message
		{
			PARTY_COUNT,
			PARTY_COUNT_06,
			PARTY_COUNT_10,
			PARTY_COUNT_15,
			MAX
		}

		private UILabel		countText		= null;
		private string[]	m_message		= null;

		/// <summary>
		/// -1 forces BattleStart to write the label on the first call.
		/// </summary>
		private int			oldCount		= -1;

		public override void Setup()
		{
			countText = m_raidTop.findChildObjectPath(new string[] { "raid_counter_anchor", "party", "party_count" }).GetComponent<UILabel>();

			MessageManager messageMgr = SystemManager.getMessageManager();
			m_message = new string[(int)Message.MAX];
			m_message[(int)Message.PARTY_COUNT]		= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_PARTY_COUNT);
			m_message[(int)Message.PARTY_COUNT_06]	= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_PARTY_COUNT_06);
			m_message[(int)Message.PARTY_COUNT_10]	= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_PARTY_COUNT_10);
			m_message[(int)Message.PARTY_COUNT_15]	= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_PARTY_COUNT_15);

			countText.text = string.Empty;
		}

		public override void BattleStart()
		{
			RenewUpdate();
		}

		public override void RenewUpdate()
		{
			GamePlayModeManagerRaid.RaidCockpitData cockpitData = m_playModeManager.m_raidCockpitRefData;
			int count = cockpitData.roomMemberNum;
			if (oldCount != count)
			{
				oldCount = count;

				// For example, a count of 12 is below 15 but at least ICON_ATTACK_COUNT, so it
				// uses PARTY_COUNT_10; a count of 5 uses PARTY_COUNT.
				if (15 <= count)
				{
					countText.text = string.Format(m_message[(int)Message.PARTY_COUNT_15], count);
				}
				else if (ICON_ATTACK_COUNT <= count)
				{
					countText.text = string.Format(m_message[(int)Message.PARTY_COUNT_10], count);
				}
				else if (6 <= count)
				{
					countText.text = string.Format(m_message[(int)Message.PARTY_COUNT_06], count);
				}
				else
				{
					countText.text = string.Format(m_message[(int)Message.PARTY_COUNT], count);
				}
			}
		}
	}

	/// <summary>
	/// ターゲットレベル＆HPUI.
	/// </summary>
	private class RaidTargetInfo : GameBattleRaidCockpitBase
	{
		private enum Message
		{
			ENEMY_LV,
			ENEMY_HP,
			MAX
		}

		private UILabel		lvText		= null;
		private UILabel		hpText		= null;
		private string[]	m_message	= null;

		public override void Setup()
		{
			GameObject obj = m_raidTop.findChildObjectPath(new string[] { "raid_cockpit", "raid_boss_info" });
			lvText	= obj.findChildObjectPath("raid_boss_lv").GetComponent<UILabel>();
			hpText	= obj.findChildObjectPath("raid_boss_hp").GetComponent<UILabel>();

			MessageManager messageMgr = SystemManager.getMessageManager();
			m_message = new string[(int)Message.MAX];
			m_message[(int)Message.ENEMY_LV]	= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_ENEMY_LV);
			m_message[(int)Message.ENEMY_HP]	= messageMgr.getMessage(EResourceMessage.BATTLE, (int)battleMessage.ELabels.RAID_COCKPIT_BOSS_HP);

			// Clears both labels until the base class supplies a target.
			UpdateTargetHp(null);
		}

		public void UpdateTargetHp(GameCharaStatus.ParamData targetParam)
		{
			// A null target or a maximum HP of 0 clears both labels instead of showing the level
			// and HP.
			if (targetParam == null || 0 == targetParam.GetHpMax())
			{
				hpText.text = string.Empty;
				lvText.text = string.Empty;
			}
			else
			{
				int hpMax = targetParam.GetHpMax();
				int hpNow = targetParam.hpNow.val;
				int lv	  = targetParam.lv;

				// テキスト更新
				hpText.text = string.Format(m_message[(int)Message.ENEMY_HP], hpNow, hpMax);
				lvText.text = string.Format(m_message[(int)Message.ENEMY_LV], lv);
			}
		}
	}

	/// <summary>
	/// Raid1人だけアイコンを飛ばして攻撃してるように見せる.
	/// 一斉アタック.
	/// </summary>
	private class RaidIconAttack : GameBattleRaidCockpitBase
	{
		private class AttackIcon
		{
			private static readonly string[] ANIM_TABLE =
			{
				"ui_25_raid_comrade",
				"ui_25_raid_comrade1",
				"ui_25_raid_comrade2",
				"ui_25_raid_comrade3",
			};

			private GameObject	posRoot;
			private GameObject	attackRoot;
			private UnitIcon	icon;

			private bool		isActive;
			private uint		iconResourceId;
			private int 		baseDepth;
			private float delayTimer = -1f;

			public void Setup(GameObject root)
			{
				// A new posRoot is created under the clone's parent and the clone is moved beneath
				// it, so Run can place posRoot at random while the clone's animation moves it
				// within that point.
				posRoot = new GameObject(root.name + "_pos");
				posRoot.transform.parent = root.transform.parent;
				posRoot.transform.localPosition = Vector3.zero;
				posRoot.transform.localScale = Vector3.one;
				posRoot.transform.localRotation = Quaternion.identity;

				Utility.setGameObjectHierarchyParent(root, posRoot);

				attackRoot = root;
				GameObject parentIcon = attackRoot.findChildObjectPath("unit_icon");
				UnitIcon unitIcon = new UnitIcon();
				Game.Utility.s_gameScreen.addObject(unitIcon, string.Empty);
				unitIcon.parentObject = parentIcon;
				UIWidget widget = parentIcon.GetComponent<UIWidget>();
				baseDepth = widget.depth;
				unitIcon.setScale(new Vector2(widget.width, widget.height));
				unitIcon.SetCategory(DataList.eCategory.CharacterRed, false);
				unitIcon.SetMark(DataList.eMarkType.None);
				unitIcon.SetAppend(DataList.eAppendType.None);
				unitIcon.SetRarity(5);
				unitIcon.SetUpperText(string.Empty);
				unitIcon.SetUnderText(string.Empty);
				unitIcon.setActiveFlag(true);
				unitIcon.setDepthVal(baseDepth);
				unitIcon.setPos(Vector3.zero);
				icon = unitIcon;

				// posRoot stays hidden until the delay ends; the clone itself is left active, so
				// it shows as soon as posRoot does.
				posRoot.SetActive(false);
				root.SetActive(true);
			}

			/// <param name="unitId">マスターID</param>
			/// <param name="delay">発動までの時間</param>
			/// <param name="depth">深度</param>
			public void Run(ulong unitId, float delay, int depth)
			{
				// The texture from the previous run is released before the new unit's texture is
				// requested.
				if (iconResourceId != 0)
				{
					ResourceManager.release(iconResourceId, true);
					iconResourceId = 0;
				}

				MessageData.UnitMaster unitMaster = GameManager.getUnitMaster(unitId);
				if (unitMaster != null)
				{
					string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (0 != unitMaster.image_no) ? unitMaster.image_no : 1);
					iconResourceId = ResourceManager.requestLoadCache(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
					icon.SetTexture(iconResourceId);
					icon.SetUnitData(unitMaster);
					// Each later icon in one batch is drawn DEPTH_WIDTH higher. For example, the
					// third icon (depth 2) gets baseDepth + 60.
					icon.setDepthVal(baseDepth + depth * DEPTH_WIDTH);
				}

				// 発動までの時間
				delayTimer = delay;
				// 位置設定
				float angle = Random.Range(0f, Mathf.PI * 2f);
				// This picks a random point up to 100 units from a centre placed 50 units up.
				float distance = Random.Range(0f, 100f);
				posRoot.transform.localPosition = new Vector3(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance + 50f, 0);

				isActive = true;
			}

			public void Update()
			{
				if (!isActive)
				{
					return;
				}

				// During the delay the icon counts down, then shows itself and plays a random
				// clip; after that it hides and goes inactive once the clip stops.
				if (delayTimer > 0f)
				{
					delayTimer -= Time.deltaTime;
					if (delayTimer <= 0f)
					{
						posRoot.SetActive(true);
						attackRoot.animation.Play(ANIM_TABLE[Random.Range(0, ANIM_TABLE.Length)]);
						delayTimer = -1f;
					}
				}
				else
				{
					if (!attackRoot.animation.isPlaying)
					{
						posRoot.SetActive(false);
						isActive = false;
					}
				}
			}
		}

		private const int DEPTH_WIDTH = 30;

		private GameObject					m_root			= null;
		private AttackIcon[]				attackList;
		/// <summary>
		/// Round-robin slot index that persists across calls. For example, with nowIndex 8 and
		/// three qualifying actions, slots 8, 9 and 0 are used and nowIndex ends at 1.
		/// </summary>
		private int 						nowIndex;

		public override void Setup()
		{
			m_root = m_raidTop.findChildObjectPath("raid_comrade_parent");

			GameObject org = m_root.findChildObjectPath("unit_icon_anim");
			attackList = new AttackIcon[ICON_ATTACK_COUNT];
			for (int i = 0; i < ICON_ATTACK_COUNT; ++i)
			{
				attackList[i] = new AttackIcon();
				attackList[i].Setup(Utility.cloneGameObject(org, org.name + i, false));
			}
			// The template is hidden after the clones are made from it.
			org.SetActive(false);
			nowIndex = 0;
		}

		public override void Update()
		{
			foreach (var attack in attackList)
			{
				attack.Update();
			}
		}

		/// <summary>
		/// レイド行動更新したときに呼び出す
		/// </summary>
		public void ActionUpdate(List<GamePlayModeManagerRaid.RaidCockpitDataAction> actionDataList)
		{
			// The first icon starts after 0.01 seconds, and each next icon starts a random 0.05 to
			// 0.2 seconds after the previous one.
			float delay = 0.01f;
			int attackCount = 0;
			foreach (var data in actionDataList)
			{
				if (data.isOwn)
				{
					// 自分はスキップ
					continue;
				}
				if (data.entryType != INetReqRaids_updateRoom.EntryType.DEFAULT)
				{
					// ムービー再生中に遅れて入った奴らはスキップ
					continue;
				}

				// If a batch has more qualifying actions than there are slots, a slot is reused
				// and its earlier Run is restarted.
				attackList[nowIndex].Run((ulong)data.unitId, delay, attackCount);
				delay += Random.Range(0.05f, 0.2f);
				attackCount++;

				nowIndex = (nowIndex + 1) % attackList.Length;
			}
		}
	}

	/// <summary>
	/// Raid常時参戦アイコンユーザー表示.
	/// </summary>
	private class RaidEntryIcon : GameBattleRaidCockpitBase
	{
		private class Icon
		{
			public int unitId;
			public ulong playerId;

			public int nextUnitId;
			public ulong nextPlayerId;

			GameObject root;
			GameObject anim;
			int index;

			private enum ePhase
			{
				InStart,
				InWait,
				Wait,	// 待機状態
				AttackStart,
				AttackWait,
			}

			private uint texResourceId;
			private bool setTexFlag;

			static readonly string[] szUiSpriteAttributeName =
			{
				"icon-unit_red",
				"icon-unit_blue",
				"icon-unit_green",
				"icon-unit_yellow",
				"icon-unit_purple",
			};

			static readonly string[] szUiAnimAttackName =
			{
				"ui_25_raid_comrade_unit1_attack",
				"ui_25_raid_comrade_unit2_attack",
				"ui_25_raid_comrade_unit3_attack",
				"ui_25_raid_comrade_unit4_attack",
				"ui_25_raid_comrade_unit5_attack",
				"ui_25_raid_comrade_unit6_attack",
			};

			/// <summary>
			/// InStart and AttackStart each play a clip for one frame and move to a wait phase; the
			/// wait phases go back to the loop clip in Wait once isPlaying is false.
			/// </summary>
			private ePhase phase;
			/// <summary>
			/// Only the first accepted entry plays the in-animation; later entries just swap the
			/// texture and frame.
			/// </summary>
			private bool firstFlag;

			public Icon(int iconId)
			{
				// The icon starts empty, with player 0 and unit 1, which are the values Entry
				// rejects.
				unitId = nextUnitId = 1;
				playerId = nextPlayerId = 0;
				
				texResourceId = 0;
				setTexFlag = false;

				phase = ePhase.Wait;
				firstFlag = true;
			}
			
			public void Setup(GameObject uiRoot, int iconIndex)
			{
				root = uiRoot;
				index = iconIndex;
				anim = root.findChildObjectPath("unit_icon_anim");

				// The icon is held at the first frame of the in-animation until its first entry.
				Utility.setAnimZeroFrame(anim.animation, "ui_25_raid_comrade_unit_in");
			}

			public void Update()
			{
				// 画像読み込み
				if (!setTexFlag && texResourceId != 0 && ResourceManager.isLoaded(texResourceId))
				{
					Texture2D texture = (Texture2D)ResourceManager.getTexture(texResourceId);
					GameObject unitIcon = root.findChildObjectPath("unit_icon_anim/unit_icon_t");
					UITexture uiTexture = unitIcon.GetComponent<UITexture>();
					uiTexture.mainTexture = texture;

					setTexFlag = true;
				}

				switch (phase)
				{
				case ePhase.InStart:
					anim.animation.Play("ui_25_raid_comrade_unit_in");
					phase = ePhase.InWait;
					break;
				case ePhase.InWait:
					if (anim.animation.isPlaying)
					{
						break;
					}
					anim.animation.Play("ui_25_raid_comrade_unit_loop");
					phase = ePhase.Wait;
					break;
				case ePhase.Wait:
					{
						// 次があるなら設定する
						if (0 != nextPlayerId && nextPlayerId != playerId)
						{
							Entry(nextPlayerId, nextUnitId);
							nextPlayerId = 0;
							nextUnitId = 1;
						}
					}
					break;
				case ePhase.AttackStart:
					// The attack clip is chosen by slot index, so each of the six slots has its
					// own clip.
					anim.animation.Play(szUiAnimAttackName[index]);
					phase = ePhase.AttackWait;
					break;
				case ePhase.AttackWait:
					if (anim.animation.isPlaying)
					{
						break;
					}
					anim.animation.Play("ui_25_raid_comrade_unit_loop");
					phase = ePhase.Wait;
					break;
				}
			}


			public void Entry(ulong entryPlayerId, int entryUnitId)
			{
				// 不正な戦闘なら速攻返す
				if (entryPlayerId == 0 || entryUnitId <= 1)
				{
					return;
				}

				// 同じ人だったら何もしない
				if (playerId == entryPlayerId 
				 && unitId == entryUnitId)
				{
					return;
				}
				
				// 待機状態でなければ、指定する
				if (phase != ePhase.Wait)
				{
					nextPlayerId = entryPlayerId;
					nextUnitId = entryUnitId;
					return;
				}

				// 値を入れる
				playerId = entryPlayerId;
				unitId = entryUnitId;
				
				// テクスチャを解放しておく
				if (texResourceId != 0)
				{
					ResourceManager.release(texResourceId, true);
					texResourceId = 0;

					// もしも読み込んでいなかったら、すぐに解放して見えないようにしておく
					GameObject unitIcon = root.findChildObjectPath("unit_icon_anim/unit_icon_t");
					UITexture uiTexture = unitIcon.GetComponent<UITexture>();
					uiTexture.mainTexture = null;
					setTexFlag = false;
				}

				MessageData.UnitMaster data = GameManager.getUnitMaster((ulong)unitId);
				if (data != null)
				{
					string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (0 != data.image_no) ? data.image_no : 1);
					texResourceId = ResourceManager.requestLoadCache(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
					// すぐに読み込んでいたら即反映する
					if (!setTexFlag && texResourceId != 0 && ResourceManager.isLoaded(texResourceId))
					{
						Texture2D texture = (Texture2D)ResourceManager.getTexture(texResourceId);
						GameObject unitIcon = root.findChildObjectPath("unit_icon_anim/unit_icon_t");
						UITexture uiTexture = unitIcon.GetComponent<UITexture>();
						uiTexture.mainTexture = texture;
						setTexFlag = true;
					}

					// 属性情報設定
					Utility.setSpriteNo(root.findChildObjectPath("unit_icon_anim/unit_icon_frame"), szUiSpriteAttributeName [data.attribute]);

					// 初めての参戦時の時はIn再生
					if (firstFlag)
					{
						firstFlag = false;
						phase = ePhase.InStart;
					}
				}
			}

			public ulong GetEntryPlayerId()
			{
				return playerId;
			}

			public void Attack()
			{
				// 待機状態なら攻撃する
				if (phase == ePhase.Wait)
				{
					phase = ePhase.AttackStart;
				}
			}
		}

		/// <summary>
		/// Six slots, looked up as comrade_1_pos through comrade_6_pos under the root.
		/// </summary>
		private const int IconMax = 6;	// 上限数

		Icon[] iconList;

		public override void Setup()
		{
			GameObject root = m_raidTop.findChildObjectPath("raid_comrade_top_g");
			iconList = new Icon[IconMax];
			for (int i = 0; i < IconMax; ++i)
			{
				iconList[i] = new Icon(i);
				iconList[i].Setup(root.findChildObjectPath("comrade_" + (i + 1) + "_pos"), i);
			}
		}

		public override void Update()
		{
			for (int i = 0; i < IconMax; i++)
			{
				if (iconList[i] != null)
				{
					iconList[i].Update();
				}
			}
		}

		public void EntryMember(List<GamePlayModeManagerRaid.RaidCockpitDataMember> memberList)
		{
			if (memberList == null)
			{
				return;
			}
			
			// Member i goes to slot i; members past the sixth are ignored, and slots past the end
			// of the list keep their current entry.
			for (int i = 0; i < IconMax && i < memberList.Count; i++)
			{
				if (iconList[i] != null)
				{
					iconList[i].Entry(memberList[i].playerId, memberList[i].unitId);
				}
			}
		}

		/// <summary>
		/// Checks only the playerId each icon currently holds, not any pending entry.
		/// </summary>
		bool IsEntryMember(ulong entryPlayerId)
		{
			if (entryPlayerId == 0)
			{
				return false;
			}

			for (int i = 0; i < IconMax; i++)
			{
				if (iconList[i] != null)
				{
					if (iconList[i].GetEntryPlayerId() == entryPlayerId)
					{
						return true;
					}
				}
			}
			return false;
		}
	
		void Attack(ulong entryPlayerId)
		{
			if (entryPlayerId == 0)
			{
				return;
			}
			
			// Every slot that holds this player is told to attack.
			for (int i = 0; i < IconMax; i++)
			{
				if (iconList[i] != null)
				{
					if (iconList[i].GetEntryPlayerId() == entryPlayerId)
					{
						iconList[i].Attack();
					}
				}
			}
		}
		/// <summary>
		/// レイド行動更新したときに呼び出す
		/// </summary>
		public List<GamePlayModeManagerRaid.RaidCockpitDataAction> ActionUpdate(List<GamePlayModeManagerRaid.RaidCockpitDataAction> actionDataList)
		{
			// Builds a new list and does not modify the list passed in.
			List<GamePlayModeManagerRaid.RaidCockpitDataAction> resultList = new List<GamePlayModeManagerRaid.RaidCockpitDataAction>();

			foreach (var data in actionDataList)
			{
				// 他人の通常攻撃で、参戦者に通常攻撃されたらアイコン振らす。
				// 他は今まで通り
				if (data.isOwn == false
				 && data.entryType == INetReqRaids_updateRoom.EntryType.DEFAULT
				 && IsEntryMember(data.playerId))
				{
					Attack(data.playerId);
				}
				else
				{
					resultList.Add(data);
				}
			}

			return resultList;
		}
	}

}
