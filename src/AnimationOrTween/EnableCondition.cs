/*
 * Three ways to handle a disabled target; the values default to 0, 1 and 2.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState
	}
}
