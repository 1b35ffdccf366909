/// <summary>
/// ステータスビットを保持するクラス
/// 上限64桁*64要素管理したい場合は、<uint, uint>にすること
/// </summary>
public class CStats:System.Collections.Generic.Dictionary<uint, string>
{
	// 図鑑の状態 (0:未発見)
	public enum BOOK_STATE
	{
		READ = 1,		// 見た(未所持)
		UNLOCKED = 2,	// 手に入れた
	}

	public CStats()
		: base()
	{

	}
	/// <summary>
	/// 指定ステータスの取得
	/// </summary>
	/// <param name="statNo">ステータス番号</param>
	/// <returns>取得結果</returns>
	public uint getState(uint statNo)
	{
		// Each entry is a 64-character digit string: key = statNo / 64, index = statNo % 64. A
		// missing key, or a character that is not a digit, reads as 0.
		uint dirNo = statNo >> 6;
		if (!this.ContainsKey(dirNo))
		{
			return 0;
		}
		int shNo = (int)statNo&0x3f;
		uint result;
		try
		{
			result = System.UInt32.Parse(this[dirNo].Substring(shNo, 1));
		}
		catch (System.Exception)
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// 指定ステータスのセット
	/// </summary>
	/// <param name="statNo">ステータス番号</param>
	/// <param name="stat">セットするステータス</param>
	/// <param name="force">状態に関わらず上書きを行う</param>
	/// <returns>成否</returns>
	public bool setState(uint statNo, uint stat, bool force=false)
	{
		if (stat > 9)
		{
			return false;
		}
		uint bstat = this.getState(statNo);
		if(bstat == stat)
		{
			return true;
		}
		// A state only rises unless force is set; lowering it without force returns false and
		// changes nothing.
		if(bstat > stat && !force)
		{
			return false;
		}

		uint dirNo = statNo >> 6;
		if (!this.ContainsKey(dirNo))
		{
			// A missing key is created as 64 '0' characters, so a set on any index within it is
			// valid.
			this.Add(dirNo, "0000000000000000000000000000000000000000000000000000000000000000");
		}
		int shNo = (int)statNo&0x3f;
		this[dirNo] = this[dirNo].Remove(shNo, 1);
		// The state is written with ToString as a single digit; values of 10 or more are refused
		// above, so no later slot shifts.
		this[dirNo] = this[dirNo].Insert(shNo, stat.ToString());
		return true;
	}

	/// <summary>
	/// 指定ステータスを持つ個数を返す
	/// </summary>
	/// <param name="state">カウントステータス</param>
	/// <returns>指定ステータスを持つ個数</returns>
	public int countState(uint state)
	{
		int count = 0;
		foreach(System.Collections.Generic.KeyValuePair<uint, string> i in this)
		{
			// Counts matches of the state's text: removing every occurrence and comparing lengths
			// gives the number of characters removed, for example 3 matches of "2" give 3.
			count += i.Value.Length - i.Value.Replace(state.ToString(), string.Empty).Length;
		}
		return count;
	}
}
