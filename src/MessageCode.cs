/*
 * Parses a tab-separated table of numeric codes and texts into a list kept sorted by code, and
 * answers lookups by position or by code through a binary search. split runs once from the
 * constructor, and GetStringCode depends on the sort order it leaves behind.
 */
using System.Collections.Generic;
using System.Globalization;

public class MessageCode : Message
{
	private struct Data
	{
		public ulong code;

		public string data;

		public Data(ulong code, string data)
		{
			this.code = code;
			this.data = data;
		}
	}

	private List<Data> m_data;

	public MessageCode(string str)
	{
		split(str);
	}

	/// <summary>
	/// Only lines containing a tab become entries, and each '#n' becomes a newline. A key of "0x1A"
	/// parses as hex 26, "12" parses as decimal, an empty key becomes 0, and a non-numeric key
	/// makes ulong.Parse throw.
	/// </summary>
	private void split(string str)
	{
		int num = 0;
		string[] array = str.Split('\n');
		m_data = new List<Data>(array.Length);
		bool flag = false;
		ulong num2 = 0uL;
		char[] separator = new char[1]
		{
			'\t'
		};
		for (int i = 0; i < array.Length; i++)
		{
			num = array[i].IndexOf("\t");
			if (num != -1)
			{
				array[i] = array[i].Replace("#n", "\n");
				string[] array2 = array[i].Split(separator, 2);
				ulong num3;
				if (string.IsNullOrEmpty(array2[0]))
				{
					num3 = 0uL;
				}
				else
				{
					bool flag2 = array2[0].StartsWith("0x");
					num3 = ((!flag2) ? ulong.Parse(array2[0]) : ulong.Parse(array2[0].Remove(0, 2), NumberStyles.AllowHexSpecifier));
				}
				m_data.Add(new Data(num3, array2[1]));
				// Sorting runs only when some code is lower than the one before it, so input that
				// is already in order skips it.
				if (num3 < num2)
				{
					flag = true;
				}
				num2 = num3;
			}
		}
		if (flag)
		{
			m_data.Sort((Data l, Data r) => l.code.CompareTo(r.code));
		}
	}

	public override int GetNum()
	{
		return m_data.Count;
	}

	public override string GetString(int no)
	{
		if (no >= GetNum())
		{
			return string.Empty;
		}
		if (m_data[no].data == "NULL")
		{
			return string.Empty;
		}
		return m_data[no].data;
	}

	public override ulong GetCode(int no)
	{
		if (no >= GetNum())
		{
			return ulong.MaxValue;
		}
		return m_data[no].code;
	}

	public override string GetStringCode(ulong code)
	{
		if (m_data.Count == 0)
		{
			return string.Empty;
		}
		int num = 0;
		int num2 = m_data.Count - 1;
		int num3 = (num + num2) / 2;
		while (m_data[num3].code != code)
		{
			if (num > num2)
			{
				return string.Empty;
			}
			if (m_data[num3].code < code)
			{
				num = num3 + 1;
			}
			else if (m_data[num3].code > code)
			{
				num2 = num3 - 1;
			}
			num3 = (num + num2) / 2;
		}
		if (m_data[num3].data == "NULL")
		{
			return string.Empty;
		}
		return m_data[num3].data;
	}
}
