/*
 * Declares nine lowercase actions numbered 0 to 8, with none as the zero default.
 */
using System.Runtime.CompilerServices;

public enum KeyAction
{
	none,
	up,
	down,
	left,
	right,
	forward,
	backward,
	openinv,
	quickselect
}
