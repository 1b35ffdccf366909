/*
 * Fetches login bonus data and maps the JSON reply into _data. The response holds a habit bonus,
 * made of a current item, a next item and a character, and a limited-time bonus with per-day
 * entries. Each of those entries carries a get state and a bonus item.
 */
using System.Collections.Generic;
using LitJson;

//リクエストの部品

public class INetReqMypages_getLoginBonus : INetBase
{
	/// <summary>
	/// The ordinals run from 0 to 4. eAttribute casts the raw attribute int without any range
	/// check, so other values become unnamed enum values.
	/// </summary>
	public enum EAttribute
	{
		CharacterRed,
		CharacterBlue,
		CharacterGreen,
		CharacterYellow,
		CharacterPurple,
	}

	public enum EGetState
	{
		Already,	//獲得済み	※nullで届く
		Get,		//獲得		※trueで届く
		None,		//獲得不能	※trueで届かない
	}
	//-----------------------------------------

	public class CBonusItem
	{
		public int			day_count;
		public int			image_no;
		public ulong		id;

		public int			attribute;

		/// <summary>
		/// A value of 2 in attribute, for example, reads back as CharacterGreen.
		/// </summary>
		public EAttribute	eAttribute{get{return (EAttribute)attribute;}}

		public int			count;
		public uint			rarity;
	}

	public class CHabitBonusChara
	{
		public int			image_no;
		public int			font_no;
		public int			voice_no;
		public ulong		id;
	}

	public class CHabitBonus
	{
		public CBonusItem			item;
		public CBonusItem			next;
		public CHabitBonusChara		chara;
	}

	public class CLimitedBonusLeaf
	{
		public EGetState	get_state;
		public CBonusItem	bonus;
	}

	public class CLimitedBonus
	{
		public int				day_count;
		public List<CLimitedBonusLeaf>	bonus_list;
		public string			start_date;
		public string			end_date;
		public string			title;
		public int				voiceNo;
	}

	public class SResponce
	{
		public CHabitBonus		habitBonus;
		public CLimitedBonus		limitedBonus;
	}
	
	public INetReqMypages_getLoginBonus.SResponce _data;

	//-----------------------------------------

	public INetReqMypages_getLoginBonus():
		base(
		RESPONSE_CALLBACK_ID.REQUEST_MYPAGES_GETLOGINBONUS,
		// Mypages/getLoginBonus				POST	ボーナス取得
		"http://production.game-server.example/Server/v13010/mypages/getLoginBonus"
		)
	{
	}
	
	
	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );
		
		tmp.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine( 
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
			true);
	}
	
	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null body fails and keeps the previous _data. Otherwise _data is replaced wholesale by
		// the newly parsed reply.
		if ( dataText == null ) return false;
		
		_data = JsonMapper.ToObject<INetReqMypages_getLoginBonus.SResponce>( dataText );
		
		return	true;
	}
}
