using UnityEngine;
using UnityEngine.UI;

namespace DorbeNia.UltimateLODSystem
{
    /// <summary>
    /// Holds no fields or methods; only the type itself exists.
    /// </summary>
    [AddComponentMenu("")] // Do not show in Add Component.

    public class DorbeNiaEditorUi : MonoBehaviour
    {
    }
}
