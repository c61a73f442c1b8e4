// Stand-in for the Tenkoku sky system: its module component (referenced only) and its namespaces.
using UnityEngine;

namespace Tenkoku.Core
{
    public class TenkokuModule : MonoBehaviour
    {
    }
}

namespace Tenkoku.Effects
{
}
