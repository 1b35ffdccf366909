// Stand-in for NGUI's UICamera (event delivery). Nothing is ray-cast: the device (stubs/Player)
// names the object that is touched.
//
// Click API for the Player:  UICamera.Click(GameObject go)  -> true if delivered.
//   A click is refused when go is null or inactive in the hierarchy, when a UIButton on it has
//   isEnabled == false, or when it has a Collider that is disabled (NGUI could not hit it).
//   Otherwise, as NGUI delivers a tap: lastHit is set to go's collider (if any), selectedObject
//   becomes go (OnSelect(false) to the previous one, OnSelect(true) to go), then go gets
//   SendMessage("OnPress", true), SendMessage("OnPress", false) and SendMessage("OnClick"), each
//   with SendMessageOptions.DontRequireReceiver, so every component on go (UIButtonMessage,
//   UIButton, the game's own scripts) reacts as under NGUI.
//   UICamera.Press(go, bool) sends one OnPress alone (for hold-type buttons).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
	static GameObject mSelected;

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null && old.activeInHierarchy) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	public static bool IsTouchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton button = NGUITools.Find<UIButton>(go);
		if (button != null && !button.isEnabled) return false;
		Collider col = NGUITools.Find<Collider>(go);
		return col == null || col.enabled;
	}

	public static bool Click(GameObject go)
	{
		if (!Press(go, true)) return false;
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		return true;
	}

	public static bool Press(GameObject go, bool isPressed)
	{
		if (!IsTouchable(go)) return false;
		if (isPressed)
		{
			lastHit = new RaycastHit();
			lastHit.collider = NGUITools.Find<Collider>(go);
			selectedObject = go;
		}
		Notify(go, "OnPress", isPressed);
		return true;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
