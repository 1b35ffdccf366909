/*
 * Fixed-size bit set stored in 32-bit words. Single bits are read and written through
 * Utility.SetBit and GetBit, while And, Or, Xor and Not work a word at a time and return new
 * instances. The binary operations and AndAny require both sides to have the same bit count and
 * throw ArgumentException otherwise. All, None and AndAny test whole words first, then check the
 * bits of a final partial word one at a time.
 */
using KopiLua;
using System;
using System.Security.Cryptography;
using UnityEngine;

// ビット演算クラス.
public class BitDataArray
{
	// -メンバー変数-
	public uint[] m_flags = new uint[1];// ビット配列

	/// <summary>
	/// The number of bits in use; the array holds this many rounded up to whole words.
	/// </summary>
	public int m_flagNum = 1;// ビット数

	// --------------
	// -実装-
	// コンストラクタ.
	public BitDataArray()
	{
		Init(m_flagNum);
	}

	// コンストラクタ.
	public BitDataArray(int flagNum)
	{
		Init(flagNum);
	}

	// コピーコンストラクタ.
	public BitDataArray(BitDataArray bitDataArray)
	{
		Init(bitDataArray.m_flagNum);

		// Copies as many words as the source has; Init has already given this instance the same
		// word count.
		for (int i = bitDataArray.m_flags.Length, l = 0; l < i; ++l)
		{
			m_flags[l] = bitDataArray.m_flags[l];
		}
	}

	// 初期化.
	private void Init(int flagNum)
	{
		// Rounds up to whole words: 40 bits need (40+31)/32 = 2 words, 32 bits need 1 and 0 bits
		// need 0.
		int max = (flagNum + 32 - 1) / 32;

		m_flagNum = flagNum;
		m_flags = new uint[max];

		for (int i = 0; i < max; ++i)
		{
			m_flags[i] = 0;
		}
	}

	// 指定した位置のビットに値をセットする.
	public void Set(int index, bool flag)
	{
		Utility.SetBit(ref m_flags, m_flags.Length, index, flag);
	}

	// 指定した位置のビットの値を取得する.
	public bool Get(int index)
	{
		return Utility.GetBit(m_flags, m_flags.Length, index);
	}

	// 指定した位置のビットを反転する.
	public void Flip(int index)
	{
		Set(index, !Get(index));
	}

	// indexerの実装.
	public bool this[int index]
	{
		get { return Get(index); }
		set { Set(index, value); }
	}

	// すべてのビットを指定した値にセットする.
	public void SetAll(bool flag)
	{
		// Sets only the m_flagNum bits in use, one at a time; padding bits in the last word keep
		// their values.
		for (int i = 0; i < m_flagNum; i++)
		{
			Utility.SetBit(ref m_flags, m_flags.Length, i, flag);
		}
	}

	// &演算子.
	public BitDataArray And(BitDataArray value)
	{
		// ビットフラグ数が違う場合はエラー
		if (m_flagNum != value.m_flagNum)
		{
			throw new System.ArgumentException();
		}

		BitDataArray outValue = new BitDataArray(m_flagNum);

		for (int i = 0; i < m_flags.Length; i++)
		{
			outValue.m_flags[i] = m_flags[i] & value.m_flags[i];
		}

		return outValue;
	}

	// |演算子.
	public BitDataArray Or(BitDataArray value)
	{
		// ビットフラグ数が違う場合はエラー
		if (m_flagNum != value.m_flagNum)
		{
			throw new System.ArgumentException();
		}

		BitDataArray outValue = new BitDataArray(m_flagNum);

		for (int i = 0; i < m_flags.Length; i++)
		{
			outValue.m_flags[i] = m_flags[i] | value.m_flags[i];
		}

		return outValue;
	}

	// ~演算子.
	public BitDataArray Not()
	{
		BitDataArray outValue = new BitDataArray(m_flagNum);

		for (int i = 0; i < m_flags.Length; i++)
		{
			outValue.m_flags[i] = ~m_flags[i];
		}

		return outValue;
	}

	// ^演算子.
	public BitDataArray Xor(BitDataArray value)
	{
		// ビットフラグ数が違う場合はエラー
		if (m_flagNum != value.m_flagNum)
		{
			throw new System.ArgumentException();
		}

		BitDataArray outValue = new BitDataArray(m_flagNum);

		for (int i = 0; i < m_flags.Length; i++)
		{
			outValue.m_flags[i] = m_flags[i] ^ value.m_flags[i];
		}

		return outValue;
	}

	// すべて true かどうか.
	public bool All()
	{
		// Example with 40 bits: word 0 must equal uint.MaxValue, then bits 32 to 39 are checked
		// one by one, and bits past 39 are ignored.
		int max = m_flagNum / 32;
		for(int i = 0; i < max; ++i)
		{
			if (m_flags[i] != uint.MaxValue) { return false; }
		}

		for (int i = max * 32; i < m_flagNum; ++i)
		{
			if (Get(i) == false) { return false; }
		}

        return true;
	}

	// すべて false かどうか.
	public bool None()
	{
		int max = m_flagNum / 32;
		for (int i = 0; i < max; ++i)
		{
			if (m_flags[i] != 0) { return false; }
		}

		for (int i = max * 32; i < m_flagNum; ++i)
		{
			if (Get(i)) { return false; }
		}

		return true;
	}

	// 一つでも点灯がしていたらtrue
	public bool Any()
	{
        return (None() == false);
	}

	// 二つのビットデータに同じ位置で点灯しているビットがあるかどうか
	// 戻り値：点灯をしているかどうか
	public bool AndAny(BitDataArray value)
	{
		// ビットフラグ数が違う場合はエラー.
		if (m_flagNum != value.m_flagNum)
		{
			throw new System.ArgumentException();
		}

		int max = m_flagNum / 32;
		for (int i = 0; i < max; ++i)
		{
			// An overlap anywhere in a full word is enough; the partial word is again checked bit
			// by bit.
			if ((m_flags[i] & value.m_flags[i]) != 0) { return true; }
		}

		for (int i = max * 32; i < m_flagNum; ++i)
		{
			if (Get(i) && value.Get(i)) { return true; }
		}

		return false;
	}

	//ビットデータのコピー
	public void Copy(BitDataArray value)
	{
		// Reallocates only when the word counts differ, then copies the words and the bit count,
		// so this instance takes on the source's size.
		if (value.m_flags.Length != m_flags.Length)
		{
			m_flags = new uint[value.m_flags.Length];
		}

		for (int i = 0; i < value.m_flags.Length; ++i)
		{
			m_flags[i] = value.m_flags[i];
		}
		m_flagNum = value.m_flagNum;
	}
}
