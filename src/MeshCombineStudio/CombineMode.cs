/*
 * Lists the kinds of objects to combine: static ones or dynamic ones.
 */
namespace MeshCombineStudio
{
	public enum CombineMode
	{
		StaticObjects,
		DynamicObjects
	}
}
