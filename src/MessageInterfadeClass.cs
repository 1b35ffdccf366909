/*
 * Reads entries from loaded message tables through the message manager and turns them into
 * objects. It either deserializes an entry's JSON with LitJson or assigns the entry's
 * tab-separated columns to named fields or properties. The guarded readers return the type's
 * default (null for the classes) when the manager is missing or the entry is empty. Column mapping
 * finds member names by reflection and caches each member it finds per type in a static
 * dictionary, so repeated reads of the same type skip the lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MessageInterfadeClass
{
	public class JsonArenaTriming
	{
		public int arena_image_triming_x;

		public int arena_image_triming_y;
	}

	public class JsonBattleStartWords
	{
		public string q_battle_text;

		public int q_battle_fuki;
	}

	public class JsonBattleChangeWords
	{
		public string q_battle_change_text;

		public int q_battle_change_fuki;
	}

	private class PropertyMetadata
	{
		public System.Reflection.MemberInfo Info;

		public bool IsField;

		public System.Type Type;
	}

	private class MetadataTable : Dictionary<string, PropertyMetadata>
	{
		public System.Type type;

		public MetadataTable(System.Type type)
		{
			this.type = type;
		}
	}

	/// <summary>
	/// Cache of member tables keyed by target type; it lasts for the whole process unless
	/// ClearMetadata empties it.
	/// </summary>
	private static Dictionary<System.Type, MetadataTable> properties = new Dictionary<System.Type, MetadataTable>();

	public static Type getMessageCodeJson<Type>(EResourceMessage msgId, ulong code)
	{
		if (SystemManager.getMessageManager() == null)
		{
			return default(Type);
		}
		string messageCode = SystemManager.getMessageManager().getMessageCode(msgId, code);
		if (messageCode == string.Empty)
		{
			return default(Type);
		}
		return LitJson.JsonMapper.ToObject<Type>(messageCode);
	}

	public static JsonArenaTriming getMessageCodeJsonArenaTriming(EResourceMessage msgId, ulong code)
	{
		if (SystemManager.getMessageManager() == null)
		{
			return null;
		}
		string messageCode = SystemManager.getMessageManager().getMessageCode(msgId, code);
		if (messageCode == string.Empty)
		{
			return null;
		}
		return LitJson.JsonMapper.ToObject<JsonArenaTriming>(messageCode);
	}

	public static JsonBattleStartWords getMessageCodeJsonBattleStartWords(EResourceMessage msgId, ulong code)
	{
		if (SystemManager.getMessageManager() == null)
		{
			return null;
		}
		string messageCode = SystemManager.getMessageManager().getMessageCode(msgId, code);
		if (messageCode == string.Empty)
		{
			return null;
		}
		return LitJson.JsonMapper.ToObject<JsonBattleStartWords>(messageCode);
	}

	public static JsonBattleChangeWords getMessageCodeJsonBattleChangeWords(EResourceMessage msgId, ulong code)
	{
		if (SystemManager.getMessageManager() == null)
		{
			return null;
		}
		string messageCode = SystemManager.getMessageManager().getMessageCode(msgId, code);
		if (messageCode == string.Empty)
		{
			return null;
		}
		return LitJson.JsonMapper.ToObject<JsonBattleChangeWords>(messageCode);
	}

	public static string getQuestCharaImageCodeJson(EResourceMessage msgId, ulong code)
	{
		return SystemManager.getMessageManager().getMessageCode(msgId, code);
	}

	private static MetadataTable GetMetadataTable(System.Type type)
	{
		if (properties.TryGetValue(type, out MetadataTable value))
		{
			return value;
		}
		value = new MetadataTable(type);
		properties[type] = value;
		return value;
	}

	/// <summary>
	/// Looks for a public field first and then a public property, so a field wins when both share a
	/// name. Misses are not stored, so an unknown name is looked up again on every call.
	/// </summary>
	private static PropertyMetadata GetPropertyMetadata(MetadataTable table, string name)
	{
		PropertyMetadata value;
		if (table.TryGetValue(name, out value))
		{
			return value;
		}
		System.Reflection.FieldInfo field = table.type.GetField(name);
		if (null != field)
		{
			value = new PropertyMetadata();
			value.Info = field;
			value.IsField = true;
			value.Type = field.FieldType;
			table.Add(name, value);
			return value;
		}
		System.Reflection.PropertyInfo property = table.type.GetProperty(name);
		if (null != property)
		{
			value = new PropertyMetadata();
			value.Info = property;
			value.IsField = false;
			value.Type = property.PropertyType;
			table.Add(name, value);
			return value;
		}
		return null;
	}

	private static void ClearMetadata()
	{
		properties.Clear();
	}

	/// <summary>
	/// Column i of the entry goes to the member named setTable[i]. An entry with fewer columns than
	/// names yields default, and extra columns are ignored. The type needs a parameterless
	/// constructor for Activator.CreateInstance.
	/// </summary>
	public static Type getMessageCodeData<Type>(EResourceMessage msgId, ulong code, string[] setTable)
	{
		if (SystemManager.getMessageManager() == null)
		{
			return default(Type);
		}
		string messageCode = SystemManager.getMessageManager().getMessageCode(msgId, code);
		if (messageCode == string.Empty)
		{
			return default(Type);
		}
		string[] array = messageCode.Split('\t');
		if (array.Length < setTable.Length)
		{
			return default(Type);
		}
		System.Type typeFromHandle = typeof(Type);
		MetadataTable metadataTable = GetMetadataTable(typeFromHandle);
		Type result = (Type)Activator.CreateInstance(typeFromHandle);
		for (int i = 0; i < setTable.Length; i++)
		{
			string name = setTable[i];
			string text = array[i];
			PropertyMetadata propertyMetadata = GetPropertyMetadata(metadataTable, name);
			if (propertyMetadata == null)
			{
				// An unknown name is logged and its column is skipped, while the remaining columns
				// still map.
				Debug.LogError("ERROR! FIELD \"" + name + "\" UNKNOWN");
				continue;
			}
			// A "NULL" column becomes an empty string for string members and leaves any other
			// member at its default.
			if (text == "NULL")
			{
				if (propertyMetadata.Type != typeof(string))
				{
					continue;
				}
				text = string.Empty;
			}
			object obj = ConvertType(text, propertyMetadata.Type);
			if (propertyMetadata.IsField)
			{
				((System.Reflection.FieldInfo)propertyMetadata.Info).SetValue(result, obj);
				continue;
			}
			((System.Reflection.PropertyInfo)propertyMetadata.Info).SetValue(result, obj, null);
		}
		return result;
	}

	/// <summary>
	/// Hex values for ulong are parsed as ulong, because a value such as 0xFFFFFFFFFFFFFFFF would
	/// overflow long.Parse. Other types parse hex as long and then convert, so "0xFF" for an int
	/// gives 255. Decimal text goes through Convert.ChangeType.
	/// </summary>
	public static object ConvertType(string value, System.Type type)
	{
		if (type == typeof(string))
		{
			return value;
		}
		if (value.StartsWith("0x"))
		{
			if (type == typeof(ulong))
			{
				return ulong.Parse(value.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);
			}
			return Convert.ChangeType(long.Parse(value.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier), type);
		}
		return Convert.ChangeType(value, type);
	}
}
