/*
 * Declares two modes: Low is the zero default and High is 1.
 */
namespace AmplifyBloom
{
	public enum PrecisionModes
	{
		Low,
		High
	}
}
