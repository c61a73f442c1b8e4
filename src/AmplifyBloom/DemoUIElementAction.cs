/*
 * Declares two members: Press is 0, which makes it the default, and Slide is 1.
 */
namespace AmplifyBloom
{
	public enum DemoUIElementAction
	{
		Press,
		Slide
	}
}
