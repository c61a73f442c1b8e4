/// <summary>
/// Declares three effects with None last, so the zero default is Pulsing rather than None.
/// </summary>
public enum ItemEffect
{
	Pulsing,
	Fade,
	None
}
