/*
 * Displays one item slot of the cockpit: its icon, name, remaining count and selection highlight.
 * Init resolves the child objects by path and fetches the slot data for the slot number. A missing
 * slot hides the whole object and makes every accessor return a zero, empty or null result. Update
 * compares the remaining count each frame against the last value shown and rewrites the count
 * label only when it changes, colouring it by whether the slot is full.
 */
using UnityEngine;

public class GameCockpitItem : GameCockpitBase
{
	public enum ObjType
	{
		NONE		= -1,

		ICON		= 0,
		SELECT		= 1,
		DIGIT		= 2,
		NAME		= 3,
	}
	private UILabel digitLabel_ = null;
	/// <summary>
	/// Starts at -1 so that the first Update with a non-negative count always writes the label.
	/// </summary>
	private int oldNum_ = -1;

	/// <summary>
	/// 所持数フォーマット.
	/// </summary>
	private const string ITEM_MAX_COLOR = @"[ffffff]";
	/// <summary>
	/// These are NGUI colour tags: white when the count is at its maximum and red when it is below.
	/// Update closes each value with [-].
	/// </summary>
	private const string ITEM_NOT_MAX_COLOR = @"[ff0000]";
	
	/// <summary>
	/// 名前.
	/// </summary>
	private static readonly string[] objName = {
		@"item-list_item-icon",
		@"item-list_item-effect",
		@"item-list_item-count",
		@"item-list_item-label",
	};
	
	/// <summary>
	/// Filled in Init in objName order, so the entries are indexed by ObjType.
	/// </summary>
	private GameObject[] m_objList;
	private int m_slotNum;
	/// <summary>
	/// Null when there is no slot response for m_slotNum. Every public accessor checks this field
	/// and falls back to a zero, empty or null result.
	/// </summary>
	private INetReqQuests_decideQuest.CItemFormSlot	m_slotData;

	protected GameCockpitManager m_cockpitManager;
	protected MessageManager m_messageMgr;
	
	public GameCockpitItem( GameObject obj, int slotNum ) {
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;
		m_messageMgr = SystemManager.getMessageManager();
		m_object = obj;
		m_slotNum = slotNum;
	}
	
	public override void Init()
	{
		if ( !m_object ) { return; }

		m_objList = new GameObject[objName.Length];
		for ( int i=0; i<objName.Length; i++ ) {
			m_objList[i] = Utility.findChildObjectPath( m_object, objName[i] );
		}

		// スロット情報取得.
		GameScreen	gameScreen = Game.Utility.s_gameScreen;
		m_slotData = gameScreen.GetResponceItemSlot( m_slotNum );
		if ( m_slotData == null ) {
			m_object.SetActive(false);
		} else {
			GameResourceManager	resourceManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;
			Texture	tex = ResourceManager.getTexture( resourceManager.GetUseItemIconId( m_slotData.image_no ) );
			m_objList[(int)ObjType.ICON].GetComponent<UITexture>().mainTexture = tex;
			m_objList[(int)ObjType.NAME].GetComponent<UILabel>().text = GetIconItemName();
		}

		// Fetched even for an empty slot. Update returns early in that case, so the label is never
		// written.
		digitLabel_ = m_objList[(int)ObjType.DIGIT].GetComponent<UILabel>();
	}
	
	public override void Update() {
		if ( m_slotData == null ) {
			return;
		}

		int	num = GetItemNum();
		if ( oldNum_ != num ) {
			oldNum_ = num;
			// Example: an amount of 3 with 1 used and a maximum of 3 gives 2, which is below the
			// maximum, so the label becomes [ff0000]2[-].
			if ( num < GetItemMax() ) {
				digitLabel_.text = ITEM_NOT_MAX_COLOR + num.ToString() + @"[-]";
			} else {
				digitLabel_.text = ITEM_MAX_COLOR + num.ToString() + @"[-]";
			}
		}
	}

	public void SelectItem( bool bSelect ) {
		if ( m_slotData == null ) {
			return;
		}
		m_objList[(int)ObjType.SELECT].SetActive( bSelect );
	}

	//-------------------------------------------------------
	// アイテム所持数.
	//-------------------------------------------------------
	public int GetItemNum() {
		if ( m_slotData == null ) {
			return 0;
		}

		// Subtracts the uses recorded in the save data for this slot number from the amount the
		// slot was given.
		int	used = Common.GlobalWork.s_gameSaveData.GetUseItemNum( m_slotNum );
		return m_slotData.amount-used;
	}

	//-------------------------------------------------------
	// アイテム所持数最大値.
	//-------------------------------------------------------
	public int GetItemMax() {
		if ( m_slotData == null ) {
			return 0;
		}

		return m_slotData.amount_max;
	}

	public Texture GetTexture() {
		if ( m_slotData == null ) {
			return null;
		}

		GameResourceManager	resourceManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;
		return ResourceManager.getTexture( resourceManager.GetUseItemIconId( m_slotData.image_no ) );
	}
	
	public string GetItemName() {
		if ( m_slotData == null ) {
			return string.Empty;
		}
		return GameManager.getItemName( m_slotData.item_id );
	}
	
	public string GetIconItemName() {
		if ( m_slotData == null ) {
			return string.Empty;
		}
		return GameManager.getItemIconName( m_slotData.item_id );
	}
	
	public string GetItemDescription() {
		if ( m_slotData == null ) {
			return string.Empty;
		}
		return GameManager.getItemDescription( m_slotData.item_id );
	}
	
	public bool IsItemSet() {
		return m_slotData != null ? true : false;
	}
}
