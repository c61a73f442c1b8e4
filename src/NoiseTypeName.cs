/// <summary>
/// Declares four noise kinds in alphabetical order, with Billow as the zero default.
/// </summary>
public enum NoiseTypeName
{
	Billow,
	Perlin,
	Ridge,
	Value
}
