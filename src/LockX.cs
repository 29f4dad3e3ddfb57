/*
 * After all Update calls each frame, clears the local z rotation and keeps x and y.
 */
using UnityEngine;

public class LockX : MonoBehaviour
{

    void LateUpdate()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 0);
    }
}
