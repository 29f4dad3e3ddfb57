// Stand-in for the SplineAnimator component: a plain component the scripts switch on and off.
using UnityEngine;

public class SplineAnimator : MonoBehaviour
{
}
