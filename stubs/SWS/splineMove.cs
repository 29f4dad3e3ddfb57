// Stand-in for Simple Waypoint System's splineMove: a plain component the scripts switch on and off.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
    }
}
