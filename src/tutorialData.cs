/*
 * Parses tab-separated text, one record per line, into Data objects holding seven unsigned 64-bit
 * columns, and lets callers fetch records by index or by step. The constructor first runs split,
 * which must fill _data before the scan that finds the largest step; checkDataEnd compares against
 * that maximum. A "#n" in a line becomes a newline before its fields are cut out.
 */
using System;

public class tutorialData
{
	// データ本体
	private tutorialData.Data[] _data;
	// 最大ステップ値
	private System.UInt64 _stepMax;

	// コンストラクタ
	public tutorialData(string str)
	{
		// 分解
		split(str);

		// ステップの最大値を求める
		for(int i=0;i<getDataCount();i++)
		{
			// _stepMax starts at 0, so a table whose steps are all 0 keeps a maximum of 0.
			if(_stepMax < _data[i].step)
			{
				_stepMax = _data[i].step;
			}
		}
	}

	// データ数を返す
	public int getDataCount()
	{
		return _data.Length;
	}

	// データの情報を返す
	public tutorialData.Data getData(int tblno)
	{
		// Out-of-range indices, negative or too large, return null instead of throwing.
		if(tblno >= getDataCount() || tblno < 0)
		{
			return null;
		}

		return _data[tblno];
	}

	// データの最終ステップ？
	public bool checkDataEnd(int step)
	{
		// True only once step passes the largest step: with a maximum of 5, step 5 gives false and
		// 6 gives true. A negative step cast to UInt64 wraps to a huge value and so gives true.
		if(_stepMax < (System.UInt64)step)
		{
			return true;
		}

		return false;
	}

	// データの情報を返す
	public tutorialData.Data getDataSearch(int step)
	{
		for(int i=0;i<getDataCount();i++)
		{
			// Returns the first record with a matching step; later records with the same step are
			// never reached here.
			if((long)_data[i].step == step)
			{
				return _data[i];
			}
		}

		return null;
	}

	// 各データのスプリット
	private void split(string str)
	{
		int sPos = 0;		// 開始値
		int ePos = 0;		// 終了値

		// Each column gets its own full copy of the lines, and each loop below overwrites its
		// array with just that column's text.
		string[] read_tbl0 = str.Split('\n');
		string[] read_tbl1 = str.Split('\n');
		string[] read_tbl2 = str.Split('\n');
		string[] read_tbl3 = str.Split('\n');
		string[] read_tbl4 = str.Split('\n');
		string[] read_tbl5 = str.Split('\n');
		string[] read_tbl6 = str.Split('\n');

		// IDの登録
		for(int i=0;i<read_tbl0.Length;i++)
		{
			if(string.IsNullOrEmpty(read_tbl0[i]))
			{
				continue;
			}

			sPos = 0;
			ePos = 0;

			// <br /> 解消
			read_tbl0[i] = read_tbl0[i].Replace("#n", "\n");

			// 前半
			for(int j=0;j<1;j++)
			{
				// The ID is the text before the first tab; a line with no tab keeps its whole
				// text.
				sPos = read_tbl0[i].IndexOf("\t",sPos);
			}

			if(sPos != -1)
			{
				read_tbl0[i] = read_tbl0[i].Remove(sPos);
			}
		}

		// Stepの登録
		for(int i=0;i<read_tbl1.Length;i++)
		{
			if(string.IsNullOrEmpty(read_tbl1[i]))
			{
				continue;
			}

			sPos = 0;
			ePos = 0;

			// <br /> 解消
			read_tbl1[i] = read_tbl1[i].Replace("#n", "\n");

			// 前半
			for(int j=0;j<2;j++)
			{
				// The loop runs once per column up to this one; ePos ends at the start of the
				// wanted field and sPos at the tab after it. For "7\t3\t9", j=0 finds the tab at
				// 1, j=1 sets ePos to 2 and finds the tab at 3, so Remove(3) then Remove(0,2)
				// leaves "3".
				if(j > 0)
				{
					sPos++;
					ePos = sPos;
				}

				sPos = read_tbl1[i].IndexOf("\t",sPos);
			}

			if(sPos != -1)
			{
				read_tbl1[i] = read_tbl1[i].Remove(sPos);
				read_tbl1[i] = read_tbl1[i].Remove(0,ePos);
			}
			else
			{
				// No tab after the field means it is the last on the line, so everything from ePos
				// on is kept.
				read_tbl1[i] = read_tbl1[i].Remove(0,ePos);
			}
		}

		// Functionの登録
		for(int i=0;i<read_tbl2.Length;i++)
		{
			if(string.IsNullOrEmpty(read_tbl2[i]))
			{
				continue;
			}

			sPos = 0;
			ePos = 0;

			// <br /> 解消
			read_tbl2[i] = read_tbl2[i].Replace("#n", "\n");

			// 前半
			for(int j=0;j<3;j++)
			{
				if(j > 0)
				{
					sPos++;
					ePos = sPos;
				}

				sPos = read_tbl2[i].IndexOf("\t",sPos);
			}

			if(sPos != -1)
			{
				read_tbl2[i] = read_tbl2[i].Remove(sPos);
				read_tbl2[i] = read_tbl2[i].Remove(0,ePos);
			}
			else
			{
				read_tbl2[i] = read_tbl2[i].Remove(0,ePos);
			}
		}

		// image_noの登録
		for(int i=0;i<read_tbl3.Length;i++)
		{
			if(string.IsNullOrEmpty(read_tbl3[i]))
			{
				continue;
			}

			sPos = 0;
			ePos = 0;

			// <br /> 解消
			read_tbl3[i] = read_tbl3[i].Replace("#n", "\n");

			// 前半
			for(int j=0;j<4;j++)
			{
				if(j > 0)
				{
					sPos++;
					ePos = sPos;
				}

				sPos = read_tbl3[i].IndexOf("\t",sPos);
			}

			if(sPos != -1)
			{
				read_tbl3[i] = read_tbl3[i].Remove(sPos);
				read_tbl3[i] = read_tbl3[i].Remove(0,ePos);
			}
			else
			{
				read_tbl3[i] = read_tbl3[i].Remove(0,ePos);
			}
		}

		// text_posの登録
		for(int i=0;i<read_tbl4.Length;i++)
		{
			if(string.IsNullOrEmpty(read_tbl4[i]))
			{
				continue;
			}

			sPos = 0;
			ePos = 0;

			// <br /> 解消
			read_tbl4[i] = read_tbl4[i].Replace("#n", "\n");

			// 前半
			for(int j=0;j<5;j++)
			{
				if(j > 0)
				{
					sPos++;
					ePos = sPos;
				}

				sPos = read_tbl4[i].IndexOf("\t",sPos);
			}

			if(sPos != -1)
			{
				read_tbl4[i] = read_tbl4[i].Remove(sPos);
				read_tbl4[i] = read_tbl4[i].Remove(0,ePos);
			}
			else
			{
				read_tbl4[i] = read_tbl4[i].Remove(0,ePos);
			}
		}

		// voiceの登録
		for(int i=0;i<read_tbl5.Length;i++)
		{
			if(string.IsNullOrEmpty(read_tbl5[i]))
			{
				continue;
			}

			sPos = 0;
			ePos = 0;

			// <br /> 解消
			read_tbl5[i] = read_tbl5[i].Replace("#n", "\n");

			// 前半
			for(int j=0;j<6;j++)
			{
				if(j > 0)
				{
					sPos++;
					ePos = sPos;
				}

				sPos = read_tbl5[i].IndexOf("\t",sPos);
			}

			if(sPos != -1)
			{
				read_tbl5[i] = read_tbl5[i].Remove(sPos);
				read_tbl5[i] = read_tbl5[i].Remove(0,ePos);
			}
			else
			{
				read_tbl5[i] = read_tbl5[i].Remove(0,ePos);
			}
		}

		// cursorの登録
		for(int i=0;i<read_tbl6.Length;i++)
		{
			if(string.IsNullOrEmpty(read_tbl6[i]))
			{
				continue;
			}

			sPos = 0;
			ePos = 0;

			// <br /> 解消
			read_tbl6[i] = read_tbl6[i].Replace("#n", "\n");

			// 前半
			for(int j=0;j<7;j++)
			{
				if(j > 0)
				{
					sPos++;
					ePos = sPos;
				}

				sPos = read_tbl6[i].IndexOf("\t",sPos);
			}

			if(sPos != -1)
			{
				read_tbl6[i] = read_tbl6[i].Remove(sPos);
				read_tbl6[i] = read_tbl6[i].Remove(0,ePos);
			}
			else
			{
				read_tbl6[i] = read_tbl6[i].Remove(0,ePos);
			}
		}

		if(read_tbl0.Length > 0)
		{
			// One record per split line, so empty lines, such as one after a trailing newline,
			// still produce a record whose fields are all 0.
			_data = new tutorialData.Data[read_tbl0.Length];

			for(int i=0;i<read_tbl0.Length;i++)
			{
				_data[i] = new tutorialData.Data();

				// id
				if(string.IsNullOrEmpty(read_tbl0[i]))
				{
					_data[i].id = 0;
				}
				else
				{
					// UInt64.Parse throws a FormatException for non-numeric text, such as a header
					// row, and an OverflowException for a negative value.
					_data[i].id = System.UInt64.Parse(read_tbl0[i]);
				}

				// step
				if(string.IsNullOrEmpty(read_tbl1[i]))
				{
					_data[i].step = 0;
				}
				else
				{
					_data[i].step = System.UInt64.Parse(read_tbl1[i]);
				}

				// function
				if(string.IsNullOrEmpty(read_tbl2[i]))
				{
					_data[i].function = 0;
				}
				else
				{
					_data[i].function = System.UInt64.Parse(read_tbl2[i]);
				}

				// image_no
				if(string.IsNullOrEmpty(read_tbl3[i]))
				{
					_data[i].image_no = 0;
				}
				else
				{
					_data[i].image_no = System.UInt64.Parse(read_tbl3[i]);
				}

				// text_pos
				if(string.IsNullOrEmpty(read_tbl4[i]))
				{
					_data[i].text_pos = 0;
				}
				else
				{
					_data[i].text_pos = System.UInt64.Parse(read_tbl4[i]);
				}

				// voice
				if(string.IsNullOrEmpty(read_tbl5[i]))
				{
					_data[i].voice = 0;
				}
				else if(string.Compare(read_tbl5[i],"NULL") == 0)
				{
					_data[i].voice = 0;
				}
				else
				{
					_data[i].voice = System.UInt64.Parse(read_tbl5[i]);
				}

				// cursor
				if(string.IsNullOrEmpty(read_tbl6[i]))
				{
					_data[i].cursor = 0;
				}
				else
				{
					_data[i].cursor = System.UInt64.Parse(read_tbl6[i]);
				}
			}
		}
	}

	// ＣＳＶ中身
	public class Data
	{
		public System.UInt64 id;			// ID
		public System.UInt64 step;			// 実行メイン番号
		public System.UInt64 function;		// 関数番号
		public System.UInt64 image_no;		// 画像番号
		public System.UInt64 text_pos;		// テキスト位置
		public System.UInt64 voice;			// 音
		public System.UInt64 cursor;		// カーソル
	}
}
