/*
 * Declares ten members numbered 0 to 9, with None first so it is the zero default.
 */
namespace AmplifyBloom
{
	public enum DebugToScreenEnum
	{
		None,
		Bloom,
		MainThreshold,
		FeaturesThreshold,
		TemporalFilter,
		BokehFilter,
		LensFlare,
		LensGlare,
		LensDirt,
		LensStarburst
	}
}
