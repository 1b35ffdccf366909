using UnityEngine;
using System.Collections.Generic;

 public class FindChildObject : System.IDisposable {
	/// <summary>
	/// Name-to-Transform cache filled by the walk; when names repeat, the first node reached in
	/// depth-first order wins.
	/// </summary>
	private Dictionary<string, Transform> objList_;
	private IEnumerator<Transform> iterator_;
	private string findName_;
	private Transform root_;
	public FindChildObject(GameObject rootObj) {
		Transform rootTransform = rootObj.transform;
		root_ = rootTransform;
		objList_ = new Dictionary<string, Transform>();
		objList_[rootObj.name] = rootTransform;
		// One lazy depth-first walk over the whole hierarchy, resumed by each Find call, so each
		// node is visited at most once overall.
		iterator_ = FindFunc(rootTransform).GetEnumerator();
	}

	public GameObject Find(string name) {
		Transform result;
		if (objList_.TryGetValue(name, out result)) {
			return result.gameObject;
		} else {
			// The running walk reads this field, so it stops only at nodes named for the current
			// call and caches every name it passes.
			findName_ = name;
			if (iterator_ != null)
			{
				if (iterator_.MoveNext()) {
					return iterator_.Current.gameObject;
				} else {
					// The walk is exhausted, so every node is now cached.
					iterator_.Dispose();
					iterator_ = null;
				}
			}
		}
		// Not under the root: Transform.Find answers, from the root down (null in a loaded scene; an engine stand-in's blank placeholder makes one up).
		if (root_ != null) {
			// The true argument includes inactive descendants.
			foreach (Transform t in root_.GetComponentsInChildren<Transform>(true)) {
				Transform found = t.Find(name);
				if (found != null) return found.gameObject;
			}
		}
		return null;
	}
	
	IEnumerable<Transform> FindFunc(Transform t) {
		int max = t.childCount;
		for(int i=0;i<max;i++) {
			Transform child = t.GetChild(i);
			string objName = child.name;
			if (!objList_.ContainsKey(objName)) {
				objList_[objName] = child;
			}
			if (objName == findName_) {
				yield return child;
			}
			foreach (Transform e in FindFunc(child)) {
				yield return e;
			};
		};
	}

	/// <summary>
	/// Find uses the cleared cache, so it belongs before Dispose.
	/// </summary>
	public void Dispose() {
		objList_ = null;
		root_ = null;
		if (iterator_ != null) {
			iterator_.Dispose();
			iterator_ = null;
		}
		findName_ = null;
	}
}
