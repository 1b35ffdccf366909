/*
 * Builds the display data for one icon in the DataList. Each constructor takes either raw numbers
 * or one record from the mypage data (owned unit, evolved unit, material unit, item or equipment)
 * and fills the public fields that UnitIcon draws. SetUnit, SetUnitMaster and SetEquip copy the
 * fields each record kind shares. The constructors then overwrite mark, append, filter and text on
 * top, so their assignment order decides which value wins. The texts above and below the icon come
 * either as direct strings or as eTextType lists, which GetTextTypeStrings turns into strings
 * through GetTextTypeString and the system message table.
 */
using System.Collections.Generic;

//-----------------------------------------------------
// アイコンリスト(DataList)の1件分のデータ
// 画像番号, カテゴリ, マーク, 追加アイコン, フィルター, 上下の文字列など UnitIcon に表示する内容
//-----------------------------------------------------
public class DataListTemp
{
	//-------------------------------------------------
	// 定義
	//-------------------------------------------------
	// アイコンを押したときの動作
	public enum eButtonType
	{
		None = 0,
		Action,			// 押したら動作する
	}

	// アイコンの上下に出す文字の種類
	public enum eTextType
	{
		None = 0,
		Level,						// レベル(装備は強化値)
		Rarity,						// レアリティ
		Cost,						// コスト
		Hp,							// HP
		Attack,						// 攻撃
		Defense,					// 防御
		Recover,					// 回復
		New,						// 新着
		Possession,					// 所持数 ( {0} に数を入れる書式 )
		PartyMember,				// パーティ
		StrengthMember,				// 強化
		EvolveMember,				// 進化
		SaleMember,					// 売却
		ShopMember,					// 工房の看板
		PartyShopMember,			// パーティ, なければ工房の看板
		StrengthEvolveSaleMember,	// 強化, 進化, 売却のどれか
		Bbup1,						// 必殺技レベルアップ1
		Bbup2,						// 必殺技レベルアップ2
		DsChange,					// 聖装で姿が変わる
		LvMaxUp,					// レベル上限アップ
	}

	//-------------------------------------------------
	// データ
	//-------------------------------------------------
	public int						iconNo_			= 0;						// 画像番号
	public int						rarity_			= 0;						// レアリティ
	public DataList.eCategory		category_		= DataList.eCategory.Empty;	// カテゴリ
	public DataList.eMarkType		mark_			= DataList.eMarkType.None;	// 左上のマーク
	public DataList.eAppendType		append_			= DataList.eAppendType.None;// 追加アイコン
	/// <summary>
	/// Its meaning depends on the constructor. Unit constructors store an equipment count, taken
	/// from equip_count or from the number of non-null entries in the equips array. The equipment
	/// constructor with equipFlag stores the flag passed in, and the other constructors leave 0.
	/// </summary>
	public int						equip_			= 0;						// 装備数 / 装備中フラグ ( DataList.eEquip )
	public bool						favorite_		= false;					// お気に入り
	public DataList.eFilter			filter_			= DataList.eFilter.None;	// フィルター
	/// <summary>
	/// Holds one entry per requested text type, in the same order. It is null when the constructor
	/// received a null type array, and a one-element array when a string was given directly.
	/// </summary>
	public string[]					upperText_		= null;						// 上の文字
	public string[]					underText_		= null;						// 下の文字
	public UnitIcon.eAttackType		attackType_		= UnitIcon.eAttackType.None;// 系統
	public bool						boost_			= false;					// ブースト中のユニット
	/// <summary>
	/// Set only for owned, evolved and material units; items, equipment and the numeric constructor
	/// leave it 0.
	/// </summary>
	public ulong					unitId_			= 0;						// ユニットID(ユニットのとき)

	// 元データ
	public INetReqMypages_getAsyncMypageData.SUnit		unit_		= null;
	public INetReqMypages_getAsyncMypageData.SEquip		equipData_	= null;
	public INetReqMypages_getAsyncMypageData.SEquip[]	unitEquips_	= null;
	public INetReqMypages_getAsyncMypageData.SItem		item_		= null;

	//-------------------------------------------------
	// 生成
	//-------------------------------------------------
	// 数値で指定
	public DataListTemp(int iconNo, int rarity, DataList.eCategory category, DataList.eMarkType mark, DataList.eAppendType append,
		int equip, bool favorite, DataList.eFilter filter, string[] upperText = null, string[] underText = null)
	{
		// Nothing is derived here: unitId_, attackType_, boost_ and all source records keep their
		// defaults.
		iconNo_ = iconNo;
		rarity_ = rarity;
		category_ = category;
		mark_ = mark;
		append_ = append;
		equip_ = equip;
		favorite_ = favorite;
		filter_ = filter;
		upperText_ = upperText;
		underText_ = underText;
	}

	// 画像なし(？アイコンなど)
	public DataListTemp(DataList.eCategory category, string upperText, string underText)
	{
		// Only category and text are set, so iconNo_ stays 0 and every source record stays null.
		category_ = category;
		upperText_ = new string[] { upperText };
		underText_ = new string[] { underText };
	}

	// ユニット
	public DataListTemp(INetReqMypages_getAsyncMypageData.SUnit unit, DataList.eMarkType mark, DataList.eAppendType append, DataList.eFilter filter,
		DataListTemp.eTextType[] upperType, DataListTemp.eTextType[] underType, INetReqMypages_getAsyncMypageData.SEquip[] equips = null)
		: this(null, unit, mark, append, filter, upperType, underType, equips)
	{
	}

	// ユニット ( パーティ情報から所属を表示 )
	public DataListTemp(List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDecks, INetReqMypages_getAsyncMypageData.SUnit unit,
		DataList.eMarkType mark, DataList.eAppendType append, DataList.eFilter filter,
		DataListTemp.eTextType[] upperType, DataListTemp.eTextType[] underType, INetReqMypages_getAsyncMypageData.SEquip[] equips)
	{
		// SetUnit runs first because it fills equip_ and the other unit fields, which the lines
		// below then overwrite or rely on.
		SetUnit(unit);
		mark_ = mark;
		append_ = append;
		filter_ = filter;
		unitEquips_ = equips;
		// When equips is given, the number of filled slots replaces unit.equip_count; for example
		// { e1, null, e3 } gives 2. A null array keeps the value from SetUnit.
		if (equips != null)
		{
			equip_ = 0;
			foreach (INetReqMypages_getAsyncMypageData.SEquip e in equips)
			{
				if (e != null) equip_++;
			}
		}
		// partyDecks is passed through so PartyShopMember can show the party label. The delegating
		// unit constructor passes null, which leaves only the workshop sign check.
		upperText_ = GetTextTypeStrings(upperType, unit, partyDecks);
		underText_ = GetTextTypeStrings(underType, unit, partyDecks);
	}

	// ユニット ( 文字を直接指定 )
	public DataListTemp(INetReqMypages_getAsyncMypageData.SUnit unit, DataList.eMarkType mark, DataList.eAppendType append, DataList.eFilter filter,
		string upperText, string underText)
	{
		SetUnit(unit);
		mark_ = mark;
		append_ = append;
		filter_ = filter;
		// Each text is wrapped in a one-element array even when it is null.
		upperText_ = new string[] { upperText };
		underText_ = new string[] { underText };
	}

	// ユニット ( フィルターと文字 )
	public DataListTemp(INetReqMypages_getAsyncMypageData.SUnit unit, DataList.eFilter filter, string upperText, string underText)
		: this(unit, DataList.eMarkType.None, DataList.eAppendType.None, filter, upperText, underText)
	{
	}

	// 進化後のユニット
	public DataListTemp(INetReqMypages_getAsyncMypageData.SEvolvedUnit unit, int attribute, DataList.eMarkType mark, DataList.eAppendType append,
		DataList.eFilter filter, DataListTemp.eTextType upperType, DataListTemp.eTextType underType)
	{
		// The master lookup may return null; SetUnitMaster then marks the entry as QuestionUnit.
		MessageData.UnitMaster master = GameManager.getUnitMaster(unit.unit_id);
		SetUnitMaster(master, unit.unit_id);
		// This runs after SetUnitMaster, so the attribute argument replaces whatever category it
		// chose, including QuestionUnit.
		category_ = (DataList.eCategory)attribute;
		mark_ = mark;
		append_ = append;
		filter_ = filter;
		// Single types rather than arrays go straight to GetTextTypeString. PartyShopMember yields
		// an empty string here because an evolved unit is not an SUnit.
		upperText_ = new string[] { GetTextTypeString(upperType, unit) };
		underText_ = new string[] { GetTextTypeString(underType, unit) };
	}

	// 素材ユニット
	public DataListTemp(INetReqMypages_getAsyncMypageData.SMaterialUnit unit, DataList.eMarkType mark, DataList.eAppendType append,
		DataList.eFilter filter, string upperText, string underText)
	{
		SetUnitMaster(GameManager.getUnitMaster(unit.unit_id), unit.unit_id);
		// Assigned after SetUnitMaster, so the material unit's own rarity replaces the master
		// rarity.
		rarity_ = unit.rarity;
		mark_ = mark;
		append_ = append;
		filter_ = filter;
		upperText_ = new string[] { upperText };
		underText_ = new string[] { underText };
	}

	// アイテム
	public DataListTemp(INetReqMypages_getAsyncMypageData.SItem item, DataList.eFilter filter, string upperText, string underText)
	{
		item_ = item;
		// Rarity is not set for items and stays 0.
		iconNo_ = item.image_no;
		category_ = DataList.eCategory.Item;
		filter_ = filter;
		upperText_ = new string[] { upperText };
		underText_ = new string[] { underText };
	}

	// 装備 ( 文字を直接指定 )
	public DataListTemp(INetReqMypages_getAsyncMypageData.SEquip equip, DataList.eFilter filter, string upperText, string underText)
	{
		SetEquip(equip);
		filter_ = filter;
		upperText_ = new string[] { upperText };
		underText_ = new string[] { underText };
	}

	// 装備 ( 装備中フラグと文字の種類 )
	public DataListTemp(INetReqMypages_getAsyncMypageData.SEquip equip, DataList.eFilter filter, int equipFlag,
		DataListTemp.eTextType[] upperType, DataListTemp.eTextType[] underType)
	{
		SetEquip(equip);
		filter_ = filter;
		// SetEquip does not touch equip_, so the caller's flag is the only value it gets.
		equip_ = equipFlag;
		// No party data is passed, and an equipment record is not an SUnit, so PartyShopMember
		// gives an empty string.
		upperText_ = GetTextTypeStrings(upperType, equip, null);
		underText_ = GetTextTypeStrings(underType, equip, null);
	}

	/// <summary>
	/// Copies the owned unit's display fields; unit must be non-null because its members are read
	/// directly. is_favorite counts as true for any value above 0, and the category is the numeric
	/// attribute cast to DataList.eCategory.
	/// </summary>
	private void SetUnit(INetReqMypages_getAsyncMypageData.SUnit unit)
	{
		unit_ = unit;
		unitId_ = unit.unit_id;
		iconNo_ = unit.image_no;
		rarity_ = unit.rarity;
		category_ = (DataList.eCategory)unit.attribute;
		equip_ = unit.equip_count;
		favorite_ = unit.is_favorite > 0;
		attackType_ = UnitIcon.GetAttackType(unit);
		boost_ = GameManager.isNowBoostUnit(unit.unit_id);
	}

	/// <summary>
	/// Fills icon, rarity, category, attack type and boost from the unit master. With a null master
	/// only unitId_ and the QuestionUnit category are set, so iconNo_ and rarity_ keep their
	/// earlier values and the boost check is skipped.
	/// </summary>
	private void SetUnitMaster(MessageData.UnitMaster master, ulong unitId)
	{
		unitId_ = unitId;
		if (master == null)
		{
			category_ = DataList.eCategory.QuestionUnit;
			return;
		}
		iconNo_ = master.image_no;
		rarity_ = master.rarity;
		category_ = (DataList.eCategory)master.attribute;
		attackType_ = UnitIcon.GetAttackType(master);
		boost_ = GameManager.isNowBoostUnit(unitId);
	}

	private void SetEquip(INetReqMypages_getAsyncMypageData.SEquip equip)
	{
		equipData_ = equip;
		iconNo_ = equip.image_no;
		rarity_ = equip.rarity;
		// Any non-null sacred value makes the entry an EquipSacred icon.
		category_ = (equip.sacred != null) ? DataList.eCategory.EquipSacred : DataList.eCategory.Equip;
	}

	//-------------------------------------------------
	// 文字
	//-------------------------------------------------
	private static string[] GetTextTypeStrings(DataListTemp.eTextType[] types, object data, List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDecks)
	{
		// A null type array yields null rather than an empty array, so upperText_ or underText_
		// can end up null.
		if (types == null)
		{
			return null;
		}
		string[] ret = new string[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			// PartyShopMember needs the party decks, which GetTextTypeString cannot receive, so it
			// is handled here. For data that is not an SUnit the cast gives null and the result is
			// an empty string.
			if (types[i] == eTextType.PartyShopMember)
			{
				ret[i] = GetPartyShopMemberString(data as INetReqMypages_getAsyncMypageData.SUnit, partyDecks);
			}
			else
			{
				ret[i] = GetTextTypeString(types[i], data);
			}
		}
		return ret;
	}

	// パーティにいればパーティ、工房の看板なら看板
	private static string GetPartyShopMemberString(INetReqMypages_getAsyncMypageData.SUnit unit, List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDecks)
	{
		// Returns the party label if any slot in any deck has the unit's unit_seq_id. Otherwise it
		// returns the workshop sign label when is_pig_base is set, and otherwise an empty string.
		// Party membership wins when both apply.
		if (unit == null)
		{
			return string.Empty;
		}
		if (partyDecks != null)
		{
			foreach (INetReqMypages_getSyncMypageData.SPartyDeck deck in partyDecks)
			{
				// Null decks, null party lists and null slots are skipped rather than treated as
				// errors.
				if (deck == null || deck.partyList == null) continue;
				foreach (INetReqMypages_getSyncMypageData.SParty party in deck.partyList)
				{
					if (party != null && party.unit_seq_id == unit.unit_seq_id)
					{
						return GetTextTypeString(eTextType.PartyMember, unit);
					}
				}
			}
		}
		if (unit.is_pig_base)
		{
			return GetTextTypeString(eTextType.ShopMember, unit);
		}
		return string.Empty;
	}

	/// <summary>
	/// With no arguments the message is fetched unchanged. With arguments the formatting call fills
	/// its placeholders, for example the equipment plus value for EQUIP_LEVEL.
	/// </summary>
	private static string SystemText(systemMessage.ELabels label, params object[] args)
	{
		MessageManager manager = SystemManager.getMessageManager();
		if (args.Length == 0)
		{
			return manager.getMessage(EResourceMessage.SYSTEM, (int)label);
		}
		return manager.getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
	}

	// 文字の種類から表示する文字列 ( data はユニット, 進化後ユニット, 素材ユニット, 装備のどれか )
	public static string GetTextTypeString(DataListTemp.eTextType type, object data)
	{
		// At most one of these casts succeeds for a given object. A null or other type leaves all
		// four null, and every case then ends in the empty string.
		INetReqMypages_getAsyncMypageData.SUnit unit = data as INetReqMypages_getAsyncMypageData.SUnit;
		INetReqMypages_getAsyncMypageData.SEvolvedUnit evolved = data as INetReqMypages_getAsyncMypageData.SEvolvedUnit;
		INetReqMypages_getAsyncMypageData.SEquip equip = data as INetReqMypages_getAsyncMypageData.SEquip;
		INetReqMypages_getAsyncMypageData.SMaterialUnit material = data as INetReqMypages_getAsyncMypageData.SMaterialUnit;

		switch (type)
		{
		case eTextType.Level:
			// Equipment with plus 0 shows nothing, and an evolved unit shows its lv_max in the
			// Level message. A material unit has no level branch, so it gets an empty string.
			if (unit != null)		return GameManager.getLvText(unit);
			if (equip != null)		return (equip.plus > 0) ? SystemText(systemMessage.ELabels.EQUIP_LEVEL, equip.plus) : string.Empty;
			if (evolved != null)	return SystemText(systemMessage.ELabels.Level, evolved.lv_max);
			break;
		// Each value case covers only the record kinds listed; for example Cost on equipment
		// leaves the switch and returns an empty string.
		case eTextType.Rarity:
			if (unit != null)		return unit.rarity.ToString();
			if (equip != null)		return equip.rarity.ToString();
			if (material != null)	return material.rarity.ToString();
			break;
		case eTextType.Cost:
			if (unit != null)		return unit.cost.ToString();
			if (evolved != null)	return evolved.cost.ToString();
			break;
		case eTextType.Hp:
			if (unit != null)		return unit.hp.ToString();
			if (evolved != null)	return evolved.hp.ToString();
			break;
		case eTextType.Attack:
			if (unit != null)		return unit.attack.ToString();
			if (evolved != null)	return evolved.atk.ToString();
			break;
		case eTextType.Defense:
			if (unit != null)		return unit.defense.ToString();
			if (evolved != null)	return evolved.def.ToString();
			break;
		case eTextType.Recover:
			if (unit != null)		return unit.recover.ToString();
			if (evolved != null)	return evolved.rec.ToString();
			break;
		case eTextType.New:
			// The label appears only when the record's is_new is above 0; evolved and material
			// units never get it.
			if ((unit != null && unit.is_new > 0) || (equip != null && equip.is_new > 0))
			{
				return SystemText(systemMessage.ELabels.NEW);
			}
			break;
		// No count is passed, so the message comes back with its placeholder unfilled.
		case eTextType.Possession:		return SystemText(systemMessage.ELabels.POSSESSION);
		case eTextType.PartyMember:		return SystemText(systemMessage.ELabels.PARTY_MEMBER);
		case eTextType.StrengthMember:	return SystemText(systemMessage.ELabels.STRENGTH_MEMBER);
		case eTextType.EvolveMember:	return SystemText(systemMessage.ELabels.EVOLVE_MEMBER);
		case eTextType.SaleMember:		return SystemText(systemMessage.ELabels.SALE_MEMBER);
		case eTextType.ShopMember:		return SystemText(systemMessage.ELabels.SHOP_MEMBER);
		// Without party decks only the workshop sign can be shown, and only for an SUnit.
		case eTextType.PartyShopMember:	return GetPartyShopMemberString(unit, null);
		case eTextType.Bbup1:			return SystemText(systemMessage.ELabels.BBUP_1);
		case eTextType.Bbup2:			return SystemText(systemMessage.ELabels.BBUP_2);
		case eTextType.DsChange:		return SystemText(systemMessage.ELabels.DS_CHANGE);
		case eTextType.LvMaxUp:			return SystemText(systemMessage.ELabels.LevelMax);
		}
		return string.Empty;
	}
}
