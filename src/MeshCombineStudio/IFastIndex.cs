/*
 * Lets an item record the list that holds it and its index there.
 */
namespace MeshCombineStudio
{
	public interface IFastIndex
	{
		IFastIndexList List { get; set; }

		int ListIndex { get; set; }
	}
}
