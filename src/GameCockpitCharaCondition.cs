/*
 * Shows a balloon icon above a character in battle for one of its active status conditions. It
 * keeps two cursors: one into the short cockpit table and one into the longer model table.
 * calcNextCondition moves each cursor round-robin to the next active condition. Update first
 * clears any cursor whose condition has ended. It then shows the model cursor's sprite and
 * background, and moves the balloon to the character's status joint mapped into UI space.
 * Condition reads go through a reused scratch copy of the character's flags, where item-granted
 * attack and defence boosts are merged into the normal boosts. Init must run before Update or any
 * query, because it looks up the managers and builds that scratch copy.
 */
using UnityEngine;
using Common;
using Game;

public class GameCockpitCharaCondition : GameCockpitBase
{
	protected GameCockpitManager m_cockpitManager;
	protected GameCharaManager m_charaManager;
	private GameObject m_conditionObject;
	private int m_dispCockpitCondition;
	private int m_dispModelCondition;
	private int m_oldDispModelCondition;
	private Vector3 m_oldCharaPos;
	private bool m_visible;
	private GameCharaStatus.ParamData m_paramData;
	private GameObject m_conditionBaseIcon1;
	private GameObject m_conditionBaseIcon2;

	public GameCockpitCharaCondition(GameObject obj, GlobalWork.PartyCharaID playerId, GlobalWork.PartySideType partyType)
		: base(obj, playerId, partyType)
	{
	}

	/// <summary>
	/// Indices into this table are the cockpit cursor values. Its eight entries match, in order,
	/// the first eight of modelDispConditions, so indices 0 to 7 mean the same condition in both
	/// tables.
	/// </summary>
	public static readonly Game.Utility.conditionType[] cockpitDispConditions = new Game.Utility.conditionType[] {
		Game.Utility.conditionType.Poison,
		Game.Utility.conditionType.Paralysis,
		Game.Utility.conditionType.Runaway,
		Game.Utility.conditionType.Darkness,
		Game.Utility.conditionType.S_Poison,
		Game.Utility.conditionType.S_Paralysis,
		Game.Utility.conditionType.S_Runaway,
		Game.Utility.conditionType.S_Darkness,
	};
	/// <summary>
	/// Indices into this table are the model cursor values. The order sets the round-robin cycle
	/// and the numbers GetAllConditionType returns; for example, index 34 is Burns.
	/// </summary>
	public static readonly Game.Utility.conditionType[] modelDispConditions = new Game.Utility.conditionType[] {
		Game.Utility.conditionType.Poison,
		Game.Utility.conditionType.Paralysis,
		Game.Utility.conditionType.Runaway,
		Game.Utility.conditionType.Darkness,
		Game.Utility.conditionType.S_Poison,
		Game.Utility.conditionType.S_Paralysis,
		Game.Utility.conditionType.S_Runaway,
		Game.Utility.conditionType.S_Darkness,
		Game.Utility.conditionType.AttackUp,
		Game.Utility.conditionType.AttackUpItem,
		Game.Utility.conditionType.AttackDown,
		Game.Utility.conditionType.DefenceUp,
		Game.Utility.conditionType.DefenceUpItem,
		Game.Utility.conditionType.DefenceDown,
		Game.Utility.conditionType.ResilienceUp,
		Game.Utility.conditionType.ResilienceDown,
		Game.Utility.conditionType.CriticalRateUp,
		Game.Utility.conditionType.CriticalRateDown,
		Game.Utility.conditionType.SkillCrystalRateUp,
		Game.Utility.conditionType.HeartCrystalRateUp,
		Game.Utility.conditionType.AttributeAddRed,
		Game.Utility.conditionType.AttributeAddBlue,
		Game.Utility.conditionType.AttributeAddGreen,
		Game.Utility.conditionType.AttributeAddYellow,
		Game.Utility.conditionType.AttributeAddPurple,
		Game.Utility.conditionType.AvoidAbnormalCondition,
		Game.Utility.conditionType.DefenseIgnored,
		Game.Utility.conditionType.HpAutoRecovery,
		Game.Utility.conditionType.AllDamageDown,
		Game.Utility.conditionType.SkillGaugeAddUp,
		Game.Utility.conditionType.SkillGaugeAutoAdd,
		Game.Utility.conditionType.DeadDamageEndure,
		Game.Utility.conditionType.HpAbsorption,
		Game.Utility.conditionType.ComboDamageUp,
		Game.Utility.conditionType.Burns,
		Game.Utility.conditionType.Frostbite,
		Game.Utility.conditionType.Lacerations,
		Game.Utility.conditionType.ElectricShock,
		Game.Utility.conditionType.Corrosion,
		Game.Utility.conditionType.Avoid_S_AbnormalCondition
	};

	/// <summary>
	/// Here type is an index into the chosen table, not an enum value. For example, (true, 4) finds
	/// S_Poison and returns "icon-curse", and (false, 9) finds AttackUpItem and returns the same
	/// sprite as AttackUp. An index outside the table throws.
	/// </summary>
	public static string getConditionSpriteName(bool bCockpit, int type)
	{
		Game.Utility.conditionType[] conditions = bCockpit ? cockpitDispConditions : modelDispConditions;
		switch (conditions[type])
		{
		case Game.Utility.conditionType.Poison:
			return "icon-poison";
		case Game.Utility.conditionType.Paralysis:
			return "icon-paralyzed";
		case Game.Utility.conditionType.Runaway:
			return "icon-berserk";
		case Game.Utility.conditionType.Darkness:
			return "icon-dark";
		case Game.Utility.conditionType.S_Poison:
			return "icon-curse";
		case Game.Utility.conditionType.S_Paralysis:
			return "icon-stone";
		case Game.Utility.conditionType.S_Runaway:
			return "icon-frenzy";
		case Game.Utility.conditionType.S_Darkness:
			return "icon-black";
		case Game.Utility.conditionType.AttackUp:
		case Game.Utility.conditionType.AttackUpItem:
			return "icon-attack-up";
		case Game.Utility.conditionType.AttackDown:
			return "icon-attack-down";
		case Game.Utility.conditionType.DefenceUp:
		case Game.Utility.conditionType.DefenceUpItem:
			return "icon-guard-up";
		case Game.Utility.conditionType.DefenceDown:
			return "icon-guard-down";
		case Game.Utility.conditionType.ResilienceUp:
			return "icon-recovery-up";
		case Game.Utility.conditionType.ResilienceDown:
			return "icon-recovery-down";
		case Game.Utility.conditionType.CriticalRateUp:
			return "icon-critical-up";
		case Game.Utility.conditionType.CriticalRateDown:
			return "icon-critical-down";
		case Game.Utility.conditionType.SkillCrystalRateUp:
			return "icon-crystal-up";
		case Game.Utility.conditionType.HeartCrystalRateUp:
			return "icon-heart-up";
		case Game.Utility.conditionType.AttributeAddRed:
			return "icon-plus-fire";
		case Game.Utility.conditionType.AttributeAddBlue:
			return "icon-plus-water";
		case Game.Utility.conditionType.AttributeAddGreen:
			return "icon-plus-tree";
		case Game.Utility.conditionType.AttributeAddYellow:
			return "icon-plus-light";
		case Game.Utility.conditionType.AttributeAddPurple:
			return "icon-plus-dark";
		case Game.Utility.conditionType.AttributeReductionRed:
			return string.Empty;
		case Game.Utility.conditionType.AttributeReductionBlue:
			return string.Empty;
		case Game.Utility.conditionType.AttributeReductionGreen:
			return string.Empty;
		case Game.Utility.conditionType.AttributeReductionYellow:
			return string.Empty;
		case Game.Utility.conditionType.AttributeReductionPurple:
			return string.Empty;
		case Game.Utility.conditionType.AvoidAbnormalCondition:
			return "icon-ijou-avoid";
		case Game.Utility.conditionType.DefenseIgnored:
			return "icon-regect-guard";
		case Game.Utility.conditionType.HpAutoRecovery:
			return "icon-recovery-auto";
		case Game.Utility.conditionType.AllDamageDown:
			return "icon-damage-cut";
		case Game.Utility.conditionType.SkillGaugeAddUp:
			return "icon-skill-up";
		case Game.Utility.conditionType.SkillGaugeAutoAdd:
			return "icon-skill-auto";
		case Game.Utility.conditionType.DeadDamageEndure:
			return "icon-die-bear";
		case Game.Utility.conditionType.HpAbsorption:
			return "icon-damage-get";
		case Game.Utility.conditionType.ComboDamageUp:
			return "icon-rush-up";
		case Game.Utility.conditionType.Burns:
			return "icon-burn";
		case Game.Utility.conditionType.Frostbite:
			return "icon-ice";
		case Game.Utility.conditionType.Lacerations:
			return "icon-split";
		case Game.Utility.conditionType.ElectricShock:
			return "icon-shock";
		case Game.Utility.conditionType.Corrosion:
			return "icon-rot";
		case Game.Utility.conditionType.Avoid_S_AbnormalCondition:
			return "icon-saika-avoid";
		}

		// A table entry with no matching case is logged and gets an empty sprite name.
		Debug.Log("unknow type : " + conditions[type].ToString());
		return string.Empty;
	}

	public override void Init()
	{
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
		// The root stays hidden until Update finds a condition to show, and both backgrounds start
		// off.
		m_object.SetActive(false);
		m_conditionObject = Utility.findChildObjectPath(m_object, "ailment-balloon_icon");
		m_conditionObject.SetActive(true);
		m_conditionBaseIcon1 = Utility.findChildObjectPath(m_object, "ailment-balloon_bg");
		m_conditionBaseIcon2 = Utility.findChildObjectPath(m_object, "ailment-balloon_bg_02");
		m_conditionBaseIcon1.SetActive(false);
		m_conditionBaseIcon2.SetActive(false);
		// -1 means no condition is picked.
		m_dispCockpitCondition = m_dispModelCondition = -1;
		// -2 is a value dispType can never take, so the first Update always applies the shown or
		// hidden state, even when there is nothing to show.
		m_oldDispModelCondition = -2;
		// A far-away starting position makes the first distance check pass, so the balloon is
		// placed on the first frame it is shown.
		m_oldCharaPos = new Vector3(1.7014117e+38f, 1.7014117e+38f, 1.7014117e+38f);
		m_visible = false;
		// Scratch buffer filled again by each GetCharaConditionParam call.
		m_paramData = new GameCharaStatus.ParamData(null);
		m_paramData.conditionBit = new BitDataArray();
	}

	/// <summary>
	/// Returns 1, which selects the second background, for the stronger conditions listed here and
	/// 0 for all others. For example, (false, 34) is Burns, so it returns 1.
	/// </summary>
	public static int getConditionBaseType(bool bCockpit, int type)
	{
		Game.Utility.conditionType[] conditions = bCockpit ? cockpitDispConditions : modelDispConditions;
		switch (conditions[type])
		{
		case Game.Utility.conditionType.Burns:
		case Game.Utility.conditionType.Frostbite:
		case Game.Utility.conditionType.Lacerations:
		case Game.Utility.conditionType.ElectricShock:
		case Game.Utility.conditionType.Corrosion:
		case Game.Utility.conditionType.S_Poison:
		case Game.Utility.conditionType.S_Paralysis:
		case Game.Utility.conditionType.S_Runaway:
		case Game.Utility.conditionType.S_Darkness:
		case Game.Utility.conditionType.Avoid_S_AbnormalCondition:
			return 1;
		}
		return 0;
	}

	public override void Update()
	{
		// Both cursors are checked first, so a condition that ended since the last
		// calcNextCondition is never drawn.
		checkEnableDispCondition(true, ref m_dispCockpitCondition);
		checkEnableDispCondition(false, ref m_dispModelCondition);

		GameCharaStatus.ParamData paramData = m_charaManager.GetCharaParam(m_partyType, m_playerId);

		// This overwrites whatever setVisible stored, every frame.
		m_visible = paramData.IsConditionIconDraw();

		int dispType = -1;
		if (m_visible && m_dispModelCondition != -1) {
			dispType = m_dispModelCondition;
		}
		// The sprite and background are only set again when the shown index changes, including the
		// change to hidden (-1).
		if (m_oldDispModelCondition != dispType)
		{
			m_oldDispModelCondition = dispType;
			if (dispType != -1)
			{
				m_object.SetActive(true);
				Utility.setSpriteNo(m_conditionObject, getConditionSpriteName(false, m_dispModelCondition));
				if (getConditionBaseType(false, m_dispModelCondition) == 0)
				{
					m_conditionBaseIcon1.SetActive(true);
					m_conditionBaseIcon2.SetActive(false);
				}
				else
				{
					m_conditionBaseIcon1.SetActive(false);
					m_conditionBaseIcon2.SetActive(true);
				}
			}
			else
			{
				m_object.SetActive(false);
			}
		}
		if (dispType != -1)
		{
			Vector3 charaPos = m_charaManager.GetCharaJointPosVector3(m_partyType, m_playerId, GlobalWork.JointType.Status, true);
			// The balloon moves only when the joint has moved. A stored position survives while
			// hidden, so if the balloon reappears with the character in the same place, it keeps
			// its last UI position.
			if ((charaPos - m_oldCharaPos).sqrMagnitude >= float.Epsilon)
			{
				m_oldCharaPos = charaPos;
				charaPos = m_cockpitManager.CharaGlobalToUIPoint(charaPos);
				m_object.transform.localPosition = charaPos;
			}
		}
	}

	/// <summary>
	/// This only clears a cursor: it becomes -1 when its condition is gone or the character is
	/// disabled or dead. Picking a new one is left to calcNextCondition.
	/// </summary>
	private void checkEnableDispCondition(bool bCockpit, ref int dispCondition)
	{
		if (dispCondition == -1) {
			return;
		}
		bool bNotDisp = false;
		GameCharaStatus.ParamData paramData = GetCharaConditionParam();
		if (paramData.enable && !paramData.dead) {
			Game.Utility.conditionType[] conditions = bCockpit ? cockpitDispConditions : modelDispConditions;
			if (!paramData.CheckCondition(conditions[dispCondition])) {
				bNotDisp = true;
			}
		}
		else {
			bNotDisp = true;
		}
		if (bNotDisp) {
			dispCondition = -1;
		}
	}

	/// <summary>
	/// The returned object is the shared scratch instance, and the next call overwrites it, so
	/// callers must not keep it. An item-granted attack or defence boost is moved onto the plain
	/// boost bit. For example, AttackUpItem alone becomes AttackUp, so both kinds share one icon
	/// and one place in the cycle.
	/// </summary>
	private GameCharaStatus.ParamData GetCharaConditionParam()
	{
		GameCharaStatus.ParamData param = m_charaManager.GetCharaParam(m_partyType, m_playerId);
		
		m_paramData.conditionBit.Copy(param.conditionBit);
		m_paramData.enable = param.enable;
		m_paramData.dead = param.dead;
		
		if (m_paramData.CheckCondition(Game.Utility.conditionType.AttackUpItem)) {
			m_paramData.conditionBit.Set((int)Game.Utility.conditionType.AttackUpItem, false);
			m_paramData.conditionBit.Set((int)Game.Utility.conditionType.AttackUp, true);
		}
		if (m_paramData.CheckCondition(Game.Utility.conditionType.DefenceUpItem)) {
			m_paramData.conditionBit.Set((int)Game.Utility.conditionType.DefenceUpItem, false);
			m_paramData.conditionBit.Set((int)Game.Utility.conditionType.DefenceUp, true);
		}
		return m_paramData;
	}
	
	public void calcNextCondition()
	{
		// Moves both cursors on, each within its own table.
		calcNextCondition(true, ref m_dispCockpitCondition);
		calcNextCondition(false, ref m_dispModelCondition);
	}
			
	/// <summary>
	/// The search starts one past the previous index and wraps around the table. For example, with
	/// 8 entries, a previous value of 6, and active conditions at 1 and 7, the result is 7. The
	/// next call starts at 8, wraps to 0, and returns 1. From -1 the search starts at 0. If only
	/// the previous condition is still active, the wrap comes back to it. With no active condition,
	/// or a disabled or dead character, the result is -1.
	/// </summary>
	public void calcNextCondition(bool bCockpit, ref int dispCondition)
	{
		GameCharaStatus.ParamData paramData = GetCharaConditionParam();
		int prevCondition = dispCondition;
		dispCondition = -1;

		if (paramData.enable && !paramData.dead)
		{
			prevCondition += 1;
			Game.Utility.conditionType[] conditions = bCockpit ? cockpitDispConditions : modelDispConditions;
			for (int i = 0, count = conditions.Length; i < count; ++i)
			{
				int j = (prevCondition + i) % count;
				if (paramData.CheckCondition(conditions[j]))
				{
					dispCondition = j;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns an index into cockpitDispConditions, or -1.
	/// </summary>
	public int getDispCondition()
	{
		return m_dispCockpitCondition;
	}

	public void setVisible(bool bVisible)
	{
		// Update replaces this value on its next run with the character's own icon-draw flag.
		m_visible = bVisible;
	}

	public bool CheckCondition(Game.Utility.conditionType checkCondition)
	{
		// 現在キャラクターにチェックしたい状態異常がかかっているか
		GameCharaStatus.ParamData paramData = GetCharaConditionParam();
		// Because of the merge in GetCharaConditionParam, asking for AttackUpItem or DefenceUpItem
		// always returns false here, while AttackUp or DefenceUp returns true for either source.
		if (paramData.enable && !paramData.dead) {
			return paramData.CheckCondition(checkCondition);
		}
		return false;
	}
	
	/// <summary>
	/// Returns indices into modelDispConditions, not enum values. Indices 9 and 12 never appear
	/// because of the item merge. Unlike the other queries, this one does not check whether the
	/// character is enabled or alive.
	/// </summary>
	public int[] GetAllConditionType()
	{
		GameCharaStatus.ParamData paramData = GetCharaConditionParam();
		System.Collections.Generic.List<int> ret = new System.Collections.Generic.List<int>();
		
		for(var i = 0; i < modelDispConditions.Length; ++i){
			if(paramData.CheckCondition(modelDispConditions[i]))
				ret.Add(i);
		}
		
		return ret.ToArray();
	}
}
