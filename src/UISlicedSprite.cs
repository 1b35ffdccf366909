using UnityEngine;

/// <summary>
/// Sprite class is able to display sliced or tiled sprites.
/// Slicing: http://en.wikipedia.org/wiki/9-slice_scaling
/// Tiling: http://en.wikipedia.org/wiki/Tiling_(textile_art)
/// </summary>

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// Always reports Sliced, whatever type is set on the base sprite.
	/// </summary>
	public override Type type { get { return Type.Sliced; } }
}
