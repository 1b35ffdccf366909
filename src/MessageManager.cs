/*
 * Tracks the loading of message tables through ResourceManager and holds the parsed table objects
 * that text lookups read from. A table goes through four steps in order: requestLoadMessage starts
 * the load, isWasReadyMessage reports when the resource is open, createData parses the text into a
 * MessageString or MessageCode, and the getters read from it. Both the resource ids and the parsed
 * tables are static, so every instance shares them. Lookups need the resource to still be open and
 * the parsed table to exist, so after releaseMessage they return empty results even if parsed data
 * remains.
 */
using System.Collections.Generic;

public class MessageManager
{
	private class MessageListParam
	{
		public Message pMessage;
	}

	/// <summary>
	/// Resource request id per table, indexed by the enum value; 0 means no request is held, which
	/// requestLoadMessage and releaseMessage both test.
	/// </summary>
	private static uint[] m_messageResourceId = new uint[267];

	private static Dictionary<EResourceMessage, MessageListParam> listMessageParam = null;

	/// <summary>
	/// Constructing a manager replaces the parsed-table dictionary and zeroes every id without
	/// releasing held requests, then starts loading the SYSTEM table.
	/// </summary>
	public MessageManager()
	{
		listMessageParam = new Dictionary<EResourceMessage, MessageListParam>();
		for (int i = 0; i < 267; i++)
		{
			m_messageResourceId[i] = 0u;
		}
		requestLoadMessage(EResourceMessage.SYSTEM);
	}

	/// <summary>
	/// Empties and drops only the parsed tables, so resource requests stay held; createData
	/// recreates the dictionary when needed.
	/// </summary>
	public static void release()
	{
		if (listMessageParam != null)
		{
			listMessageParam.Clear();
		}
		listMessageParam = null;
	}

	/// <summary>
	/// Compares every table's path for an exact match and returns that table's enum value, or 267
	/// when no path matches.
	/// </summary>
	public uint getMessagePath(string name)
	{
		EResourceMessage eResourceMessage = EResourceMessage.MAX;
		for (int i = 0; i < 267; i++)
		{
			if (ResourceMessagePath.Get((EResourceMessage)i).path == name)
			{
				eResourceMessage = (EResourceMessage)i;
				break;
			}
		}
		if (eResourceMessage >= EResourceMessage.MAX)
		{
			return 267u;
		}
		return (uint)eResourceMessage;
	}

	public void requestLoadMessage(EResourceMessage msgId)
	{
		// A table that already has a request id is skipped, so calling this twice does not start a
		// second load.
		if (msgId >= EResourceMessage.MAX || m_messageResourceId[(int)msgId] != 0)
		{
			return;
		}
		SResourceMessageData sResourceMessageData = ResourceMessagePath.Get(msgId);
		// SYSTEM loads only from local resources, and every other table loads from the override
		// location.
		// Tables are resident: the release after a battle (releaseAllNoResident) keeps them.
		if (msgId == EResourceMessage.SYSTEM)
		{
			m_messageResourceId[(int)msgId] = ResourceManager.requestLoad(sResourceMessageData.path, EResourceDataType.TEXT_NORMAL, EResourceLocation.LOCAL, true);
		}
		else
		{
			m_messageResourceId[(int)msgId] = ResourceManager.requestLoad(sResourceMessageData.path, EResourceDataType.TEXT_NORMAL, EResourceLocation.OVER_RIDE, true);
		}
	}

	public void releaseMessage(EResourceMessage msgId)
	{
		if (msgId >= EResourceMessage.MAX || m_messageResourceId[(int)msgId] == 0)
		{
			return;
		}
		ResourceManager.release(m_messageResourceId[(int)msgId]);
		m_messageResourceId[(int)msgId] = 0u;
	}

	/// <summary>
	/// True only while the resource's request phase is OPEN; a table never requested or already
	/// released gives false.
	/// </summary>
	public bool isWasReadyMessage(EResourceMessage msgId)
	{
		if (msgId >= EResourceMessage.MAX || m_messageResourceId[(int)msgId] == 0)
		{
			return false;
		}
		if (ResourceManager.getRequestPhase(m_messageResourceId[(int)msgId]) == ResourceManager.ERequestPhase.OPEN)
		{
			return true;
		}
		return false;
	}

	public string getResourceText(EResourceMessage msgId)
	{
		string empty = string.Empty;
		if (isWasReadyMessage(msgId))
		{
			return ResourceManager.getText(m_messageResourceId[(int)msgId]);
		}
		return empty;
	}

	/// <summary>
	/// Returns false when the text is empty or not yet ready, or when the table was already parsed,
	/// in which case the first object is kept. The table's format chooses between plain text
	/// parsing and coded parsing.
	/// </summary>
	public bool createData(EResourceMessage msgId)
	{
		string resourceText = getResourceText(msgId);
		if (string.IsNullOrEmpty(resourceText))
		{
			return false;
		}
		SResourceMessageData sResourceMessageData = ResourceMessagePath.Get(msgId);
		if (listMessageParam == null)
		{
			listMessageParam = new Dictionary<EResourceMessage, MessageListParam>();
		}
		if (listMessageParam.ContainsKey(msgId))
		{
			return false;
		}
		MessageListParam messageListParam = new MessageListParam();
		Message message = null;
		if (sResourceMessageData.format == EMessageFormat.TEXT)
		{
			message = new MessageString(resourceText);
		}
		else
		{
			message = new MessageCode(resourceText);
		}
		messageListParam.pMessage = message;
		listMessageParam.Add(msgId, messageListParam);
		return true;
	}

	public bool isCreateMessage(EResourceMessage msgId)
	{
		if (listMessageParam != null && listMessageParam.ContainsKey(msgId))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always returns true, even when nothing was stored, so deleteDataAuto and deleteDataTutorial
	/// always return true.
	/// </summary>
	public bool deleteData(EResourceMessage msgId)
	{
		if (listMessageParam != null && listMessageParam.ContainsKey(msgId))
		{
			listMessageParam.Remove(msgId);
		}
		return true;
	}

	/// <summary>
	/// The auto range is START_AUTO up to but not including END_AUTO. The tutorial range starts at
	/// END_AUTO and stops before TUTORIAL_END: the data tables, then the text tables.
	/// </summary>
	public void requestLoadMessageAuto()
	{
		for (EResourceMessage eResourceMessage = EResourceMessage.START_AUTO; eResourceMessage < EResourceMessage.END_AUTO; eResourceMessage++)
		{
			requestLoadMessage(eResourceMessage);
		}
	}

	public void releaseMessageAuto()
	{
		for (EResourceMessage eResourceMessage = EResourceMessage.START_AUTO; eResourceMessage < EResourceMessage.END_AUTO; eResourceMessage++)
		{
			releaseMessage(eResourceMessage);
		}
	}

	/// <summary>
	/// Stops at the first table that is not yet open.
	/// </summary>
	public bool isWasReadyMessageAuto()
	{
		for (EResourceMessage eResourceMessage = EResourceMessage.START_AUTO; eResourceMessage < EResourceMessage.END_AUTO; eResourceMessage++)
		{
			if (!isWasReadyMessage(eResourceMessage))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Tries every table in the range even after a failure, and a table that is already parsed
	/// counts as a failure here.
	/// </summary>
	public bool createDataAuto()
	{
		bool result = true;
		for (EResourceMessage eResourceMessage = EResourceMessage.START_AUTO; eResourceMessage < EResourceMessage.END_AUTO; eResourceMessage++)
		{
			if (!createData(eResourceMessage))
			{
				result = false;
			}
		}
		return result;
	}

	public bool deleteDataAuto()
	{
		bool result = true;
		for (EResourceMessage eResourceMessage = EResourceMessage.START_AUTO; eResourceMessage < EResourceMessage.END_AUTO; eResourceMessage++)
		{
			if (!deleteData(eResourceMessage))
			{
				result = false;
			}
		}
		return result;
	}

	public void requestLoadMessageTutorial()
	{
		for (EResourceMessage eResourceMessage = EResourceMessage.END_AUTO; eResourceMessage < EResourceMessage.TUTORIAL_END; eResourceMessage++)
		{
			requestLoadMessage(eResourceMessage);
		}
	}

	public void releaseMessageTutorial()
	{
		for (EResourceMessage eResourceMessage = EResourceMessage.END_AUTO; eResourceMessage < EResourceMessage.TUTORIAL_END; eResourceMessage++)
		{
			releaseMessage(eResourceMessage);
		}
	}

	public bool isWasReadyMessageTutorial()
	{
		for (EResourceMessage eResourceMessage = EResourceMessage.END_AUTO; eResourceMessage < EResourceMessage.TUTORIAL_END; eResourceMessage++)
		{
			if (!isWasReadyMessage(eResourceMessage))
			{
				return false;
			}
		}
		return true;
	}

	public bool createDataTutorial()
	{
		bool result = true;
		for (EResourceMessage eResourceMessage = EResourceMessage.END_AUTO; eResourceMessage < EResourceMessage.TUTORIAL_END; eResourceMessage++)
		{
			if (!createData(eResourceMessage))
			{
				result = false;
			}
		}
		return result;
	}

	public bool deleteDataTutorial()
	{
		bool result = true;
		for (EResourceMessage eResourceMessage = EResourceMessage.END_AUTO; eResourceMessage < EResourceMessage.TUTORIAL_END; eResourceMessage++)
		{
			if (!deleteData(eResourceMessage))
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Counts entries only when the table is both open and parsed; otherwise the count is 0.
	/// </summary>
	public int getMessageNum(EResourceMessage msgId)
	{
		int result = 0;
		if (isWasReadyMessage(msgId) && listMessageParam != null && listMessageParam.TryGetValue(msgId, out MessageListParam value))
		{
			result = value.pMessage.GetNum();
		}
		return result;
	}

	public string getMessage(EResourceMessage msgId, int no)
	{
		string empty = string.Empty;
		if (isWasReadyMessage(msgId) && listMessageParam != null && listMessageParam.TryGetValue(msgId, out MessageListParam value))
		{
			empty = value.pMessage.GetString(no);
		}
		return empty;
	}

	/// <summary>
	/// When the table is not ready, the empty format string yields an empty result. Otherwise the
	/// stored text must hold valid composite format placeholders, or string.Format throws.
	/// </summary>
	public string getFormatMessage(EResourceMessage msgId, int no, params object[] args)
	{
		string empty = string.Empty;
		if (isWasReadyMessage(msgId) && listMessageParam != null && listMessageParam.TryGetValue(msgId, out MessageListParam value))
		{
			empty = value.pMessage.GetString(no);
		}
		return string.Format(empty, args);
	}

	public string getMessageCode(EResourceMessage msgId, ulong code)
	{
		string empty = string.Empty;
		if (isWasReadyMessage(msgId) && listMessageParam != null && listMessageParam.TryGetValue(msgId, out MessageListParam value))
		{
			empty = value.pMessage.GetStringCode(code);
		}
		return empty;
	}

	/// <summary>
	/// Gives ulong.MaxValue with an empty string when the table is unavailable, the same code
	/// MessageCode.GetCode returns for an index past the end.
	/// </summary>
	public KeyValuePair<ulong, string> getMessageCodeFromIndex(EResourceMessage msgId, int index)
	{
		if (isWasReadyMessage(msgId) && listMessageParam != null && listMessageParam.TryGetValue(msgId, out MessageListParam value))
		{
			ulong code = value.pMessage.GetCode(index);
			string value2 = value.pMessage.GetString(index);
			return new KeyValuePair<ulong, string>(code, value2);
		}
		return new KeyValuePair<ulong, string>(ulong.MaxValue, string.Empty);
	}

	/// <summary>
	/// Returns the shared parsed object itself; removing it later with deleteData does not change
	/// the caller's reference.
	/// </summary>
	public Message getMessageObject(EResourceMessage msgId)
	{
		if (isWasReadyMessage(msgId) && listMessageParam != null && listMessageParam.TryGetValue(msgId, out MessageListParam value))
		{
			return value.pMessage;
		}
		return null;
	}
}
