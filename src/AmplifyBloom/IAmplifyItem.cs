/*
 * Internal contract visible only inside its assembly, with one parameterless Destroy method.
 */
namespace AmplifyBloom
{
	internal interface IAmplifyItem
	{
		void Destroy();
	}
}
