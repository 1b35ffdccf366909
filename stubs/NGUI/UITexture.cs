// Stand-in for NGUI's UITexture: keeps the texture, material and UV rectangle as set.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Material material;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
