/*
 * Declares two options: Realistic is the zero default and Natural is 1.
 */
namespace AmplifyBloom
{
	public enum UpscaleQualityEnum
	{
		Realistic,
		Natural
	}
}
