/*
 * A list that removes an item by index or by reference, returning bool.
 */
namespace MeshCombineStudio
{
	public interface IFastIndexList
	{
		bool RemoveAt (int index);

		bool Remove (IFastIndex item);
	}
}
