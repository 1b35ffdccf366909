/*
 * Array lengths: 2 for both sides, and 7, the value of PartyCharaID.Max7, covering every party
 * slot including supports.
 */
namespace Common
{
	// 配列の大きさ
	public enum ArrayGlobalDefineRange
	{
		PARTY_SIDE_BOTH	= 2,									// 味方と敵
		PARTY_ALL		= (int)GlobalWork.PartyCharaID.Max7,	// サポートを含めたパーティ全員
	}
}
