// Stand-in for NGUI's NGUITools: FindInParents and RandomRange as the game calls them, plus a small
// internal helper for positions relative to an ancestor (hierarchy offsets, no rotation/scale).
using UnityEngine;

public static class NGUITools
{
	// First component of type T on the object or on one of its parents (on a placeholder with none,
	// the blank one the engine stand-in makes up on the object itself).
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = Find<T>(t.gameObject);
			if (comp != null) return comp;
		}
		return go.GetComponent<T>();
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}

	// Random integer between min and max, both included.
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}

	// Component of type T on go if it has one; never makes one up.
	internal static T Find<T>(GameObject go) where T : Component
	{
		T[] all = go.GetComponents<T>();
		return all.Length > 0 ? all[0] : null;
	}

	// Position of t in the space of ancestor (sum of local positions on the way up).
	internal static Vector3 OffsetIn(Transform t, Transform ancestor)
	{
		Vector3 p = Vector3.zero;
		for (; t != null && t != ancestor; t = t.parent) p += t.localPosition;
		return p;
	}
}
