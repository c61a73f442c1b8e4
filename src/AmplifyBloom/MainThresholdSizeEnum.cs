/*
 * Declares three sizes: Full is the zero default, then Half as 1 and Quarter as 2.
 */
using System;

namespace AmplifyBloom
{
	public enum MainThresholdSizeEnum
	{
		Full,
		Half,
		Quarter
	}
}
