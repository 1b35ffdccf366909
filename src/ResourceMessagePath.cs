/*
 * Builds a lookup table on the first Get, with one SResourceMessageData per EResourceMessage index
 * below MAX. Each entry gets a location, a format and a lowercased name. Get indexes by the enum's
 * integer value, so an id at or beyond MAX throws IndexOutOfRangeException.
 */
using System;

/// <summary>
/// メッセージテーブルごとの読み込み情報(書式とファイルパス).
/// ファイル名は EResourceMessage の名前を小文字にしたもの("Message/Japanese/mypage.txt" など).
/// SYSTEM だけは内蔵(LOCAL)で拡張子なし、他はダウンロード(OVER_RIDE)で ".txt".
/// 番号で引く文言表(システム、マイページ、バトル、ストーリー台本など)は TEXT、
/// コード(ID)で引くマスター系の表は CODE.
/// </summary>
public static class ResourceMessagePath
{
	private static SResourceMessageData[] s_table = null;

	public static SResourceMessageData Get(EResourceMessage id)
	{
		if (s_table == null)
		{
			create();
		}
		return s_table[(int)id];
	}

	private static void create()
	{
		// Each slot i is cast back to the enum, so the table covers exactly the values 0 through
		// MAX-1.
		s_table = new SResourceMessageData[(int)EResourceMessage.MAX];
		for (int i = 0; i < s_table.Length; i++)
		{
			EResourceMessage id = (EResourceMessage)i;
			// Only SYSTEM is LOCAL; every other table is OVER_RIDE.
			EResourceLocation location = (id == EResourceMessage.SYSTEM) ? EResourceLocation.LOCAL : EResourceLocation.OVER_RIDE;
			s_table[i] = new SResourceMessageData(id, isText(id) ? EMessageFormat.TEXT : EMessageFormat.CODE, getName(id).ToLower(), location);
		}
	}

	// 値が重なる名前(START_AUTO と MYPAGE など)はデータの名前を使う
	private static string getName(EResourceMessage id)
	{
		switch (id)
		{
			case EResourceMessage.MYPAGE:				return "MYPAGE";
			case EResourceMessage.TUTORIAL_001_DATA:	return "TUTORIAL_001_DATA";
			case EResourceMessage.TUTORIAL_001_TEXT:	return "TUTORIAL_001_TEXT";
			case EResourceMessage.STORY_001:			return "STORY_001";
			case EResourceMessage.TLK_00001:			return "TLK_00001";
			case EResourceMessage.EVENT01:				return "EVENT01";
		}
		// Enum.GetName may return any one of several names that share a value, hence the fixed
		// names above; "MYPAGE" becomes "mypage" after ToLower.
		return Enum.GetName(typeof(EResourceMessage), id);
	}

	private static bool isText(EResourceMessage id)
	{
		switch (id)
		{
			case EResourceMessage.SYSTEM:
			case EResourceMessage.MYPAGE:
			case EResourceMessage.BATTLE:
			case EResourceMessage.TUTORIAL:
			case EResourceMessage.BOSS_MSG:
			case EResourceMessage.BASE_NEXT_LV_TEXT:
			case EResourceMessage.SMITHY_NEXT_LV_TEXT:
			case EResourceMessage.CHEMIST_NEXT_LV_TEXT:
				return true;
		}
		// ストーリー、会話(tlk)、イベントの台本は番号で引く
		return id >= EResourceMessage.STORY_START;
	}
}
