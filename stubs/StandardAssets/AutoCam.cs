// Stand-in for the Standard Assets AutoCam camera rig: moves toward its target's position each LateUpdate.
using System;
using UnityEngine;

public class AutoCam : MonoBehaviour
{
    public float moveSpeed = 3f;
    Transform target;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    void LateUpdate()
    {
        if (target == null)
            return;
        float k = Math.Min(1f, moveSpeed * Time.deltaTime);
        transform.position = transform.position + (target.position - transform.position) * k;
    }
}
