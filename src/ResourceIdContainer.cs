/*
 * Collects requested resource IDs so a caller can check that all are loaded and release them one
 * at a time or all at once through ResourceManager.
 */
using System.Collections.Generic;

//-----------------------------------------------------
// リソースIDの入れ物
// 読み込みを要求したリソースIDをまとめて覚えておき、まとめて解放する
//-----------------------------------------------------
public class ResourceIdContainer
{
	private List<uint> resourceIdList_ = new List<uint>();

	// 登録 ( 渡したIDをそのまま返す )
	public uint Add(uint resourceId)
	{
		// INVALID_UID is not stored, so it never blocks IsLoaded and is never released.
		if (resourceId != ResourceManager.INVALID_UID)
		{
			resourceIdList_.Add(resourceId);
		}
		return resourceId;
	}

	// 登録したものがすべて読み込み済みか
	public bool IsLoaded()
	{
		// An empty container counts as loaded.
		foreach (uint id in resourceIdList_)
		{
			if (!ResourceManager.isLoaded(id))
			{
				return false;
			}
		}
		return true;
	}

	// 指定IDを解放
	public void ReleaseResource(uint resourceId)
	{
		// A duplicate ID loses one list entry and is released once per call.
		if (resourceIdList_.Remove(resourceId))
		{
			ResourceManager.release(resourceId);
		}
	}

	// 全部解放
	public void ReleaseResourceAll()
	{
		foreach (uint id in resourceIdList_)
		{
			ResourceManager.release(id);
		}
		resourceIdList_.Clear();
	}
}
