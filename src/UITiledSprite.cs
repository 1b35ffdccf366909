using UnityEngine;

/// <summary>
/// Sprite class is able to display sliced or tiled sprites.
/// Slicing: http://en.wikipedia.org/wiki/9-slice_scaling
/// Tiling: http://en.wikipedia.org/wiki/Tiling_(textile_art)
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Derives from the sliced variant but overrides its type to report Tiled.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
