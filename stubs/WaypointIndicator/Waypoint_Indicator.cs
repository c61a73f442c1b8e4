// Stand-in for the Waypoint Indicator asset's on-screen marker component (only its transform is used).
using UnityEngine;

public class Waypoint_Indicator : MonoBehaviour
{
}
