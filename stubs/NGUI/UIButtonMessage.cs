// Stand-in for NGUI's UIButtonMessage as this game uses it: on the event named by trigger it sends
// functionName to target with this GameObject as the argument. Unless set, target is the game's
// "__ButtonMessageCallback" object and functionName "cbReceiveButtonMessage", which reads trigger,
// uniqueId, localId and GetValue() back from the sender (ButtonMessageThread). Disabled: nothing sent.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName = "cbReceiveButtonMessage";
	public Trigger trigger = Trigger.OnClick;
	public int uniqueId;
	public int localId;

	int mValue;

	public void SetValue(int value) { mValue = value; }
	public int GetValue() { return mValue; }

	void OnHover(bool isOver)
	{
		if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)) Send();
	}

	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (trigger == Trigger.OnDoubleClick) Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject to = target;
		if (to == null) to = GameObject.Find("__ButtonMessageCallback");
		if (to == null) to = gameObject;
		to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
