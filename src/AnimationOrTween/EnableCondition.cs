/*
 * Two enable choices; DoNothing is 0, so default(EnableCondition) yields DoNothing.
 */
namespace AnimationOrTween
{
public enum EnableCondition
{
	DoNothing = 0,
	EnableThenPlay = 1,
}
}
