/*
 * Sets or clears the favorite flag on one or more units by sequence ID. Both constructors end with
 * a list, which OnRequest writes element by element as objects with seqId and flag. The reply is
 * not read.
 */
using System.Collections.Generic;
using LitJson;

///	お気に入り設定
///
public class INetReqUnits_setFavorite : INetBase
{
	
	public class CSetUnitFavorite
	{
		public long seqId;
		
		public bool flag;
		private CSetUnitFavorite() { }

		public CSetUnitFavorite(long _seqId, bool _flag)
		{
			seqId = _seqId;
			flag = _flag;
		}
	}

	List<CSetUnitFavorite>	_unitList = null;
	
	public INetReqUnits_setFavorite(long unitSeqId, bool flag) :
		base(RESPONSE_CALLBACK_ID.REQUEST_UNITS_SETFAVORITE, NetDefines.C_REQ_URL_HEAD + "Units/setFavorite") {
		// Wraps the single unit in a one-element list so OnRequest handles both constructors
		// alike.
		_unitList = new List<CSetUnitFavorite>();
		_unitList.Add(new CSetUnitFavorite(unitSeqId, flag));
	}
	
	public INetReqUnits_setFavorite(List<CSetUnitFavorite> unitSeqIdList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_UNITS_SETFAVORITE, NetDefines.C_REQ_URL_HEAD + "Units/setFavorite") {
		// Stored as given; OnRequest iterates it with no null check, so it must not be null.
		_unitList = unitSeqIdList;
	}
	
	protected override void OnRequest()
	{
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		writer.WritePropertyName("unitList");
		
		writer.WriteArrayStart();
		foreach (CSetUnitFavorite unit in _unitList) {
			writer.WriteObjectStart();
			
			writer.WritePropertyName("seqId");
			writer.Write(unit.seqId);
			
			// For example, unit 42 with flag true is written as {"seqId":42,"flag":1}.
			writer.WritePropertyName("flag");
			// 配列が [1,0]になるように整数にして送りたいのでとりあえず論理値を整数に直す
			writer.Write(unit.flag ? 1 : 0);
			
			writer.WriteObjectEnd();
		}
		writer.WriteArrayEnd();
		
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		
		// 空のレスポンスが帰ってくる
	
		return	true;
	}
}
