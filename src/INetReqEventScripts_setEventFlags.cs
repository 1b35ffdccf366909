/*
 * Sends the player's event-script progress flags to the server and reads back the stored flags and
 * any rewards. The request writes the flag dictionary as a JSON string inside a session-ID JSON
 * object. The reply is mapped into a response object. The nested flag dictionary packs event type
 * and sub id into one key and lets a step only move forward.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class INetReqEventScripts_setEventFlags : INetBase
{
	public SResponce _data;
	private SEventScriptFlags _flags;
	
	public INetReqEventScripts_setEventFlags(SEventScriptFlags flags)
		: base(RESPONSE_CALLBACK_ID.REQUEST_EVENTSCRIPTS_SETEVENTFLAG, "http://api.game.example/Server/v13010/EventScripts/setEventFlags")
	{
		_flags = flags;
	}
	
	public override bool isCancelEnable
	{
		get
		{
			return false;
		}
	}

	protected override void OnRequest()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID();
		json.WritePropertyName("eventScriptFlags");
		// The flags go out as one JSON-encoded string value, not as a nested object.
		json.Write(JsonMapper.ToJson(_flags));
		json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, json.ToString(), true);
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		// A null reply reports failure and leaves _data as it was.
		if (dataText == null)
		{
			return false;
		}
		_data = NetJsonMapper.ToObject<SResponce>(dataText);
		return true;
	}
	
	public class SResponce
	{
		public SEventScriptFlags flags;
		public List<Reward> reward;
	}
	
	public class SEventScriptFlags : Dictionary<int, int>
	{
		/// <summary>
		/// Key is eventType * 1000 + subId, so type 3, sub 12 gives 3012; subId must stay within 0
		/// to 999 for keys to stay distinct.
		/// </summary>
		private const int EVENT_TYPE_MUL = 1000;
		
		private enum Step
		{
			NOT_OPEN = 0,
			START,
			END,
		}
		
		public SEventScriptFlags()
			: base()
		{
		}
		
		public bool GetStartFlag(int eventType, int subId)
		{
			return (GetStep(eventType, subId) == Step.START);
		}
		
		public void SetStartFlag(int eventType, int subId)
		{
			SetStep(eventType, subId, Step.START);
		}

		public bool GetEndFlag(int eventType, int subId)
		{
			return (GetStep(eventType, subId) == Step.END);
		}
		
		public void SetEndFlag(int eventType, int subId)
		{
			SetStep(eventType, subId, Step.END);
		}
		
		public int GetFirstStartFlagId(int eventType)
		{
			foreach (KeyValuePair<int, int> item in this)
			{
				if (item.Value == (int)Step.START)
				{
					// Integer division and modulo split the key back: 3012 gives type 3 and sub id
					// 12.
					int evtId = (item.Key / EVENT_TYPE_MUL);
					if (evtId == eventType)
					{
						return (item.Key % EVENT_TYPE_MUL);
					}
				}
			}
			// Returns -1 when no START entry matches; otherwise the first match in dictionary
			// enumeration order.
			return -1;
		}
		
		private Step GetStep(int eventType, int subId)
		{
			int val;
            if (TryGetValue(GetIndex(eventType, subId), out val))
            {
				return (Step)val;
			}
			else
			{
				// A missing key reads as NOT_OPEN, while ExistsStep tells missing keys apart from
				// stored ones.
				return Step.NOT_OPEN;
			}
		}
		
		private void SetStep(int eventType, int subId, Step step)
		{
			int index = GetIndex(eventType, subId);
			if (ContainsKey(index))
			{
				// Steps only advance, so setting START on an END entry changes nothing.
				if (step > (Step)this[index])
				{
					this[index] = (int)step;
				}
			}
			else
			{
				Add(index, (int)step);
			}
		}
		
		public bool ExistsStep(int eventType, int subId)
		{
			int index = GetIndex(eventType, subId);
			return ContainsKey(index);
		}
		
		private static int GetIndex(int eventType, int subId)
		{
			return eventType * EVENT_TYPE_MUL + subId;
		}
	}
	
	public class Reward
	{
		public ulong uid;
		public int amount;
	}
}
