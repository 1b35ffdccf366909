/*
 * Sends the money invested into each facility type to Bases/powerUp and parses the reply into one
 * combined set of facility data. OnRequest writes the investments one by one as JSON objects.
 * OnResponce maps the reply onto the nested S* classes below, so their field names must match the
 * reply's keys.
 */
using System.Collections.Generic;
using LitJson;

/// アイテム強化
/// @warning これはリクエスト送る前に各施設のレベルを参照し、配置の過疎化もチェックをしておく必要がある。
///          サーバ側でもちゃんとチェックするが、念の為
public class INetReqBases_powerUp : INetBase
{
	public SResponce	_data;
	
	/// <summary>
	/// These numeric values are what goes on the wire, so renumbering them changes the request.
	/// </summary>
	public enum BaseType {
		BASE_TYPE_BASE			= 1, //拠点
		BASE_TYPE_EQUIPMENT		= 2, //武器屋
		BASE_TYPE_COOK			= 3, //アイテム屋
	}
	
	public class SInvestedMoney
	{
		public BaseType type;
		public long		amount;
	}
	
	private SInvestedMoneyList		_investedMoneyList;
	/// <summary>
	/// A named subclass of List, used as the constructor's parameter type.
	/// </summary>
	public class	SInvestedMoneyList : List<SInvestedMoney>{};
	

	
	public INetReqBases_powerUp(SInvestedMoneyList investedMoneyList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_BASES_POWERUP, NetDefines.C_REQ_URL_HEAD + "Bases/powerUp") {
		_investedMoneyList = investedMoneyList;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		
		writer.WritePropertyName("investedMoney");
		// A null list is sent as a JSON null; an empty list is sent as [].
		if( _investedMoneyList != null){
			writer.WriteArrayStart();
			foreach( SInvestedMoney investedMoney in _investedMoneyList){
				writer.WriteObjectStart();

				writer.WritePropertyName("type");
				// The enum is cast to int, so BASE_TYPE_COOK with amount 500 is written as
				// {"type":3,"amount":500}.
				writer.Write( (int)investedMoney.type);
				writer.WritePropertyName("amount");
				writer.Write( investedMoney.amount);

				writer.WriteObjectEnd();
			}
			writer.WriteArrayEnd();
		}
		else{
			writer.Write( (string)null);
		}

		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
		
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		_data = JsonMapper.ToObject<SResponce>(dataText);
		
		return	true;
	}
	
	// データ構造 ////////////////////////////////////////
	public class    SCraftman{
		public	int						lv;
		public	int						exp;
		public	int						lvup_exp;
		public	List<int>				lvup_exp_list;	
	}
	
	public class    SPigBase{
		public	INetReqBases_powerUp.SCraftman				pigBase;
		public	List<INetReqMypages_getAsyncMypageData.SItem>	table_items;
		public	int						table_item_max;
		public	int						next_generate_time;
		public	bool					table_is_full;
		public	int						guest_min;
		public	int						guest_max;
		public	long					weiter_unit_seq_id;
		public	long					base_drop_money;
	}
	
	public class    SMaterial{
		public	ulong					item_id;
		public	int						image_no;
		public	int						cost;
	}
	
	public class    SSmithyEquip{
		public	ulong					equip_id;
		public	int						image_no;
		public	List<SMaterial>			materials;
		public	int						hawk_soul_cost;
		public	ushort					rarity;
	}
	
	public class    SSmithy{
		public	INetReqBases_powerUp.SCraftman				smithy;
		public	List<INetReqBases_powerUp.SSmithyEquip>		equipList;
		
	}
	
	public class    SChemistItem{
		public	ulong					item_id;
		public	int						image_no;
		public	List<SMaterial>			materials;
		public	int						hawk_soul_cost;
	}
	
	public class    SChemist{
		public	INetReqBases_powerUp.SCraftman				chemist;
		public	List<INetReqBases_powerUp.SChemistItem>		itemList;

	}
	
	
	/// <summary>
	/// Groups the base, smithy and chemist records, each of which nests its own SCraftman state.
	/// </summary>
	public class    SBase{
		public	INetReqBases_powerUp.SPigBase	pigBase;
		public	INetReqBases_powerUp.SSmithy	smithy;
		public	INetReqBases_powerUp.SChemist	chemist;
	}
	
	/// <summary>
	/// The whole reply is read from the single key pigBaseData, and every facility record nests
	/// under it.
	/// </summary>
	public class SResponce
	{
		public		INetReqBases_powerUp.SBase		pigBaseData;	// アイテム工房統合データ

	}
}
