/*
 * Holds resource ids: drop and material prefab ids plus a map from image number to texture id.
 */
using UnityEngine;

public class PubGimmickData
{
	//============================
	// メンバー変数
	//============================
	public uint dropId = 0;	// コモンリソースのPrefab id
	public uint materialId = 0;	// コモンリソースのマテリアル id
	public System.Collections.Generic.Dictionary<int, uint> materialImageId = new System.Collections.Generic.Dictionary<int, uint>();
}
