// Stand-in for Camera Filter Pack's drunk effect: a plain component the scripts switch on and off.
using UnityEngine;

public class CameraFilterPack_FX_Drunk2 : MonoBehaviour
{
}
