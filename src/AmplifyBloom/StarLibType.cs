/*
 * Declares five members numbered 0 to 4, with Cross as the zero default.
 */
namespace AmplifyBloom
{
	public enum StarLibType
	{
		Cross,
		Cross_Filter,
		Snow_Cross,
		Vertical,
		Sunny_Cross
	}
}
