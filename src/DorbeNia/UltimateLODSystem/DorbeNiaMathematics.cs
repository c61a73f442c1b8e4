using System.Collections.Generic;
using UnityEngine;

namespace DorbeNia.UltimateLODSystem
{
    public static class ListMethodsExtensions
    {
        /// <summary>
        /// Walks backward so RemoveAt never shifts an item that is still to be checked.
        /// </summary>
        public static void RemoveAllNullItems<T>(this List<T> list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == null)
                {
                    list.RemoveAt(i);
                }
            }
        }
    }

    [AddComponentMenu("")] // Do not show in Add Component.

    public class DorbeNiaMathematics : MonoBehaviour
    {
        /// <summary>
        /// Fisher-Yates shuffle done in place; the returned list is the argument itself. The int
        /// Random.Range excludes count, so r is always a valid index. Lists of zero or one item are
        /// left unchanged.
        /// </summary>
        public static List<T> RandomizeThisList<T>(List<T> list)
        {
            int count = list.Count;
            int last = count - 1;
            for (int i = 0; i < last; ++i)
            {
                int r = UnityEngine.Random.Range(i, count);
                T tmp = list[i];
                list[i] = list[r];
                list[r] = tmp;
            }

            return list;
        }

        /// <summary>
        /// Get position between two points.
        /// </summary>
        /// <param name="pointA">First point.</param>
        /// <param name="pointB">Second point.</param>
        /// <return>A position on middle of both points.</return>
        public static Vector3 GetHalfPositionBetweenTwoPoints(Vector3 pointA, Vector3 pointB)
        {
            return Vector3.Lerp(pointA, pointB, 0.5f);
        }
    }
}
