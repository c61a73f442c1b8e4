/*
 * Declares three levels: Normal is the zero default, then Warning as 1 and Error as 2.
 */
namespace AmplifyBloom
{
	public enum LogType
	{
		Normal,
		Warning,
		Error
	}
}
