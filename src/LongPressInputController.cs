/*
 * Tells taps from long presses on the used object. A Receiver component added in initialize
 * forwards OnPress to onPress. A press-down starts the timer, update adds frame time and fires the
 * long-press callback once at 0.5 seconds, and a release before that fires the tap callback. Each
 * callback goes to the parent, the screen or a given object, depending on its target settings.
 * release detaches the receiver.
 */
using UnityEngine;

/// <summary>
/// 当たり判定のあるオブジェクトのタップと長押しを見分けて、登録したメッセージを送る.
/// 押してから LONG_PRESS_TIME 秒離さなければ長押し(離してもタップにはならない)、それより前に離せばタップ.
/// 送り先はオブジェクトID. 0 ならスクリーン、指定しなければ親オブジェクト.
/// </summary>
public class LongPressInputController : BaseObject
{
	private const float LONG_PRESS_TIME = 0.5f;		// 長押しになるまでの秒数

	private class Callback
	{
		public object message;
		public object[] args;
		public bool enable = true;
		/// <summary>
		/// objectSet false sends to the parent; objectSet true with objectId 0 sends to the screen.
		/// </summary>
		public bool objectSet = false;	// 送り先を指定した
		public uint objectId = 0;
	}

	// 押した、離したを受け取る部品(当たり判定のあるオブジェクトに付ける)
	private class Receiver : MonoBehaviour
	{
		public LongPressInputController owner;

		void OnPress(bool isPressed)
		{
			if (owner != null)
			{
				owner.onPress(isPressed);
			}
		}
	}

	private Callback tap_ = null;
	private Callback longPress_ = null;
	private Receiver receiver_ = null;
	private bool pressed_ = false;
	private bool longPressed_ = false;
	private float pressTime_ = 0.0f;
	private bool setButtonMessage_ = false;
	private int buttonUniqueId_ = 0;
	private int buttonLocalId_ = 0;

	public void SetTapCallback(object message, params object[] args)
	{
		tap_ = createCallback(tap_, message, args);
	}

	/// <summary>
	/// Does nothing before SetTapCallback has created tap_, so the callback must be set first.
	/// </summary>
	public void SetTapCallbackObject(uint objectId)
	{
		setObject(tap_, objectId);
	}

	public void SetTapEnable(bool enable)
	{
		if (tap_ != null)
		{
			tap_.enable = enable;
		}
	}

	public void SetLongPressCallback(object message, params object[] args)
	{
		longPress_ = createCallback(longPress_, message, args);
	}

	public void SetLongPressCallbackObject(uint objectId)
	{
		setObject(longPress_, objectId);
	}

	public void SetLongPressEnable(bool enable)
	{
		if (longPress_ != null)
		{
			longPress_.enable = enable;
		}
	}

	// タップを通常のボタンメッセージ(ユニークID、ローカルID)としても送る
	public void SetButtonMessageParam(int uniqueId, int localId)
	{
		setButtonMessage_ = true;
		buttonUniqueId_ = uniqueId;
		buttonLocalId_ = localId;
		setupButtonMessage();
	}

	public override void initialize()
	{
		receiver_ = Utility.getOrAddComponent<Receiver>(pUsedObject_);
		receiver_.owner = this;
		// 判定を切ってある雛形(UnitFrameManageObject)の複製でも押せるように、判定を有効にして大きさを合わせる
		Collider col = pUsedObject_.GetComponent<Collider>();
		if (col != null) { col.enabled = true; pUsedObject_.GetComponent<UIWidget>()?.ResizeCollider(); }
		setupButtonMessage();
	}

	public override void update()
	{
		if (!pressed_ || longPressed_)
		{
			return;
		}
		pressTime_ += Time.deltaTime;
		// Uses scaled deltaTime, so timeScale changes the hold time. When the long-press callback
		// is missing or disabled, longPressed_ stays false, and a release after 2 seconds still
		// sends a tap.
		if (pressTime_ >= LONG_PRESS_TIME && longPress_ != null && longPress_.enable)
		{
			longPressed_ = true;
			send(longPress_);
		}
	}

	public override void release()
	{
		if (receiver_ != null)
		{
			receiver_.owner = null;
			// owner is cleared before destruction, so a late OnPress reaches nothing.
			Utility.DestroyImmediate(receiver_);
			receiver_ = null;
		}
	}

	private void onPress(bool isPressed)
	{
		if (isPressed)
		{
			pressed_ = true;
			longPressed_ = false;
			pressTime_ = 0.0f;
			return;
		}
		// A tap needs a press-down seen here and no long press fired during it.
		if (pressed_ && !longPressed_ && tap_ != null && tap_.enable)
		{
			send(tap_);
		}
		pressed_ = false;
		longPressed_ = false;
	}

	private void send(Callback callback)
	{
		if (!callback.objectSet)
		{
			sendMessageParent(callback.message, callback.args);
		}
		else if (callback.objectId == 0)
		{
			sendMessageScreen(callback.message, callback.args);
		}
		else
		{
			sendMessageObject(callback.objectId, callback.message, callback.args);
		}
	}

	private static Callback createCallback(Callback old, object message, object[] args)
	{
		Callback callback = new Callback();
		callback.message = message;
		callback.args = args;
		// Replacing a callback keeps its target and enable flag, so the target setters may run
		// before or after a message change.
		if (old != null)
		{
			// 送り先と有効フラグは引き継ぐ
			callback.enable = old.enable;
			callback.objectSet = old.objectSet;
			callback.objectId = old.objectId;
		}
		return callback;
	}

	private static void setObject(Callback callback, uint objectId)
	{
		if (callback != null)
		{
			callback.objectSet = true;
			callback.objectId = objectId;
		}
	}

	private void setupButtonMessage()
	{
		// Called from both SetButtonMessageParam and initialize; parameters set before
		// pUsedObject_ exists are applied when initialize runs.
		if (!setButtonMessage_ || pUsedObject_ == null)
		{
			return;
		}
		UIButtonMessage button = Utility.getOrAddComponent<UIButtonMessage>(pUsedObject_);
		button.uniqueId = buttonUniqueId_;
		button.localId = buttonLocalId_;
	}
}
