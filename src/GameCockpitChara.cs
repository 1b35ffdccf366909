using UnityEngine;
using Common;
using Game;

/// <summary>
/// Base for one character's cockpit panel. It keeps a link to that character's condition-balloon
/// object and forwards condition checks to it. It also answers whether the character's SP is full.
/// The remaining behaviour comes from empty virtual hooks for item use, cockpit mode and movie
/// display, which subclasses fill in.
/// </summary>
public class GameCockpitChara : GameCockpitBase
{
	protected GameCockpitManager m_cockpitManager;
	protected GameCharaManager m_charaManager;
	protected GameCharaStatus.ParamData m_charaParam;
	
	protected int m_oldAffinity;
	protected int m_oldWeaknessIcon;
	protected int m_oldWeaknessRate;

	public GameCockpitCharaCondition m_conditionObj;
	
	protected Sofdec2Manager m_sofdec2Manager;

	protected bool m_movieMaterialVisible;
	
	protected	bool	m_bUpdateHpProhibition;

	protected GameObject[] m_ObjBase;
	
	/// <summary>
	/// Five element names, listed in the same order as elementColor, so one index selects both a
	/// name and its color.
	/// </summary>
	public readonly static string[] elementName = new string[]{
		"element-red",
		"element-blue",
		"element-green",
		"element-yellow",
		"element-purple",
	};
	protected readonly static Color[] elementColor = new Color[]{
		new Color32(200, 0, 0, 255),
		new Color32(0,   100, 255, 255),
		new Color32(0,   150, 0, 255),
		new Color32(255, 200, 0, 255),
		new Color32(100, 0, 150, 255),
	};

	protected CockpitMode m_cockpitMode;

	public bool bUpdateHpProhibition {
		get {
			return m_bUpdateHpProhibition;
		}
		set {
			m_bUpdateHpProhibition = value;
		}
	}
	
	public GameCockpitChara(GameObject charaObj, GlobalWork.PartySideType partyType, GlobalWork.PartyCharaID playerId)
	{
		m_playerId = playerId;
		// This constructor does not pass arguments to the base, so the parameterless base
		// constructor runs. That builds the quake list but does not capture m_pos.
		m_partyType = partyType;
		m_object = charaObj;
		m_bUpdateHpProhibition = false;
	}

	public override void Init() { }
	public override void Update() { }

	public void SetConditionObject(GameCockpitCharaCondition conditionObj)
	{
		m_conditionObj = conditionObj;
	}
	
	public bool CheckCondition(Game.Utility.conditionType checkCondition)
	{
		// Returns false until SetConditionObject has supplied a condition object.
		if (m_conditionObj == null) {
			return false;
		}
		return m_conditionObj.CheckCondition(checkCondition);
	}
	
	public bool IsSpMax()
	{
		// Only an enabled, living character can report full SP; any other character reports false.
		if (m_charaParam.enable && !m_charaParam.dead) {
			return m_charaParam.IsSpMax();
		}
		return false;
	}
	
	public virtual void SetUsableItem(bool bUsable) {	}
	public virtual void ChangeMode(CockpitMode mode) { }
	public virtual void ChangeMovieSetting(bool enable) { }
}
