// Stand-in for NGUI's UIBasicSprite and UISprite: keep the sprite name, type and fill amount as set.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	Type mType = Type.Simple;
	float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp(value, 0f, 1f); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}
