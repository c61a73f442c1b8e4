/*
 * Declares three members that take the implicit values 0, 1 and 2 in declared order.
 */
namespace AmplifyBloom
{
	public enum ApertureShape
	{
		Square,
		Hexagon,
		Octagon
	}
}
