/*
 * Holds the object's world rotation at identity every frame, whatever its parent does.
 */
using UnityEngine;

public class Lookup : MonoBehaviour
{

    void Update()
    {
        transform.rotation = Quaternion.identity;
    }
}
