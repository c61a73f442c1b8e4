// Stand-in for Rewired's Control Mapper (the in-game key-binding window): it only opens and closes.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : MonoBehaviour
    {
        bool m_IsOpen;

        public bool isOpen { get { return m_IsOpen; } }

        public void Open() { m_IsOpen = true; }

        public void Close(bool save) { m_IsOpen = false; }
    }
}
