// Stand-in for NGUI's UIButtonColor and UIButton: the state colours are applied to the widget on
// tweenTarget (this object unless set) at once; isEnabled also switches a collider on the object
// (UICamera.Click ignores disabled buttons); normalSprite goes to the target's sprite while normal.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.gray;
	public float duration = 0.2f;

	GameObject mTweenTarget;
	Color mDefaultColor = Color.white;
	bool mInit;
	protected State mState = State.Normal;

	public GameObject tweenTarget
	{
		get { return mTweenTarget != null ? mTweenTarget : gameObject; }
		set { mTweenTarget = value; mInit = false; }
	}

	// Colour of the normal state: taken from the target widget the first time it is needed.
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; if (mState == State.Normal) Apply(value); }
	}

	void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget w = NGUITools.Find<UIWidget>(tweenTarget);
		if (w != null) mDefaultColor = w.color;
	}

	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		switch (state)
		{
			case State.Hover: Apply(hover); break;
			case State.Pressed: Apply(pressed); break;
			case State.Disabled: Apply(disabledColor); break;
			default: Apply(mDefaultColor); break;
		}
	}

	void Apply(Color c)
	{
		UIWidget w = NGUITools.Find<UIWidget>(tweenTarget);
		if (w != null) w.color = c;
	}
}

public class UIButton : UIButtonColor
{
	bool mEnabled = true;
	string mNormalSprite;

	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set
		{
			Collider col = NGUITools.Find<Collider>(gameObject);
			if (col != null) col.enabled = value;
			if (mEnabled == value) return;
			mEnabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal && !string.IsNullOrEmpty(mNormalSprite)) SetSprite(mNormalSprite);
	}

	void SetSprite(string name)
	{
		UISprite s = NGUITools.Find<UISprite>(tweenTarget);
		if (s != null && !string.IsNullOrEmpty(name)) s.spriteName = name;
	}

	void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
