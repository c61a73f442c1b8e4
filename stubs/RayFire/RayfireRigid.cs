// Stand-in for RayFire's RayfireRigid: a destructible object that keeps the damage applied to it.
// Nothing is fractured; Demolished turns true once the damage reaches maxDamage.
using UnityEngine;

namespace RayFire
{
    public class RayfireRigid : MonoBehaviour
    {
        public float maxDamage = 100f;
        public float currentDamage;

        public bool Demolished { get { return currentDamage >= maxDamage; } }

        /// <summary>Adds the damage at the point; true when the object is (now) demolished.</summary>
        public bool ApplyDamage(float damageValue, Vector3 damagePoint, float damageRadius = 0f)
        {
            currentDamage += damageValue;
            return Demolished;
        }
    }
}
