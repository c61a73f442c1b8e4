/*
 * Public contract with one parameterless Refresh method that each implementer must supply.
 */
using System.Runtime.CompilerServices;

public interface ILocalizationComponent
{
	void Refresh();
}
