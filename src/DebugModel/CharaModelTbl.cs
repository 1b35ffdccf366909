/*
 * Keeps a list of two model numbers and one motion-path table for each of them. GetMotionNameTable
 * picks a table by model number with a switch, and it returns null for any number that has no
 * case.
 */
using UnityEngine;
using DebugModel;

namespace DebugModel
{
	public class CharaModelTbl{
		

		#region モデルテーブル
		/// <summary>
		/// Position in this array is the model index and each value is the number that
		/// GetMotionNameTable switches on, so an entry added here also needs a motion table and a
		/// case there.
		/// </summary>
		public int[] s_c_charaModelList =
		{	
			/*0*/ (int)(Define.MODEL_NO.dia00010),
			/*1*/ (int)(Define.MODEL_NO.dia00030),
		};
		#endregion

		#region 技テーブル
		/// <summary>
		/// Holds 24 paths, indices 0 to 23. Indices 0 to 7 are single motions, and from index 8 the
		/// jump, skill and trans triple repeats five times before a final jump.
		/// </summary>
		private string[] s_c_chara00010_motionTable = 
		{
			#region talk
			/*0*/ "DIA00_00/fw","DIA00_00/dmg","DIA00_00/dmg_e","DIA00_00/trans",
					"DIA00_00/dead_L","DIA00_00/dead_R","DIA00_00/hand","DIA00_00/trans",
			/*8*/ "DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*11*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*14*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*17*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*20*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*23*/"DIA00_00/jump",
			#endregion
		};

		private string[] s_c_chara00030_motionTable = 
		{
			#region talk
			/*0*/ "DIA00_00/fw","DIA00_00/dmg","DIA00_00/dmg_e","DIA00_00/trans",
					"DIA00_00/dead_L","DIA00_00/dead_R","DIA00_00/hand","DIA00_00/trans",
			/*8*/ "DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*11*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*14*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*17*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*20*/"DIA00_00/jump","DIA00_00/skill","DIA00_00/trans",
			/*23*/"DIA00_00/jump",
			#endregion
		};
		
		#endregion
		/// <summary>
		/// Returns the stored array itself, so a caller that writes into it changes the table for
		/// every later caller.
		/// </summary>
		public string[] GetMotionNameTable(int modelNo)
		{
			switch( modelNo ){
			case (int)Define.MODEL_NO.dia00010://差遣使
				return s_c_chara00010_motionTable;
			case (int)Define.MODEL_NO.dia00030://小蘭
				return s_c_chara00030_motionTable;
			}
			// Any model number without a case lands here, so callers must check for null before
			// they index the result.
			return null;
		}
	}
}
