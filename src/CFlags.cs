/// <summary>
/// フラグビットを保持するクラス
/// 上限64*64=4096bit管理したい場合は、<uint, uint>にすること
/// </summary>
public class CFlags:System.Collections.Generic.Dictionary<uint, long>
{
	public CFlags()
		: base()
	{

	}

	/// <summary>
	/// 指定フラグの取得
	/// </summary>
	/// <param name="flagNo">フラグ番号</param>
	/// <returns>取得結果</returns>
	public bool getFlag(uint flagNo)
	{
		// Each dictionary entry holds 64 flags: key = flagNo / 64, bit = flagNo % 64. For example,
		// flag 130 is key 2, bit 2.
		uint dirNo = flagNo >> 6;
		if (!this.ContainsKey(dirNo))
		{
			return false;
		}
		int shNo = (int)flagNo&0x3f;
		if ((this[dirNo] & (1L<<shNo)) == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 指定フラグのセット
	/// </summary>
	/// <param name="flagNo">フラグ番号</param>
	/// <returns>成否</returns>
	public bool setFlag(uint flagNo)
	{
		uint dirNo = flagNo >> 6;
		// A word that was never added cannot be set, and the call returns false; the caller has to
		// add the key first.
		if (!this.ContainsKey(dirNo))
		{
			return false;
		}
		int shNo = (int)flagNo&0x3f;
		this[dirNo] |= 1L<<shNo;
		return true;
	}
}
