/*
 * Declares ten members numbered 0 to 9 in declared order, with Custom last at 9.
 */
namespace AmplifyBloom
{
	public enum GlareLibType
	{
		CheapLens,
		CrossScreen,
		CrossScreenSpectral,
		SnowCross,
		SnowCrossSpectral,
		SunnyCross,
		SunnyCrossSpectral,
		VerticalSlits,
		HorizontalSlits,
		Custom
	}
}
