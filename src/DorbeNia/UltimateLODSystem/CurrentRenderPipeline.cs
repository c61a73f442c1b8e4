using UnityEngine;

namespace DorbeNia.UltimateLODSystem
{
    /// <summary>
    /// Holds whether the project uses a URP or HDRP package.
    /// </summary>
    [AddComponentMenu("")] // Do not show in Add Component.
    public class CurrentRenderPipeline : MonoBehaviour
    {
        /// <summary>
        /// Carry if exists a SRP package on this project. If false exists, is a Built-in project.
        /// </summary>
        public static bool haveAnotherSrpPackages = true;
        /// <summary>
        /// Both values are preset statics and nothing here computes them. They hold until other
        /// code assigns them.
        /// </summary>
        public static string packageDetected = "URP";
    }
}
