/*
 * Three disable choices whose values mirror Direction's signs: -1 after reverse, 0 never, 1 after
 * forward.
 */
namespace AnimationOrTween
{
public enum DisableCondition
{
	DisableAfterReverse = -1,
	DoNotDisable = 0,
	DisableAfterForward = 1,
}
}
