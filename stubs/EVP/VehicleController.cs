// Stand-in for Edy's Vehicle Physics' VehicleController: the game only fetches the component.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
    }
}
