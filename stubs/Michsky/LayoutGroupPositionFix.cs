// Stand-in for Michsky's LayoutGroupPositionFix (Frost UI): rebuilds a layout group, busy (isWorking) until the
// next frame.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Michsky.UI.Frost
{
    public class LayoutGroupPositionFix : MonoBehaviour
    {
        public bool isWorking;

        public void RefreshImmidiate() { StartCoroutine(Fix()); }

        IEnumerator Fix()
        {
            isWorking = true;
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            yield return null;
            isWorking = false;
        }
    }
}
