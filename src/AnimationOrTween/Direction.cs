/*
 * Play direction as signed values, with Toggle at zero between Reverse and Forward.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}
