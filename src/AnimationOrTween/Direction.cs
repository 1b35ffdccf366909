/*
 * Three play directions whose values carry a sign: negative for reverse, zero for toggle, positive
 * for forward.
 */
namespace AnimationOrTween
{
public enum Direction
{
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}
}
