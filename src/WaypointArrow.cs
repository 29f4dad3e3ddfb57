/*
 * Turns the arrow toward Waypoint each physics step while one is assigned, and SetActive shows or
 * hides the arrow's game object.
 */
using UnityEngine;

public class WaypointArrow : MonoBehaviour
{

    public Transform Waypoint;

    public float MinDistanceArrow = 20f;
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (Waypoint != null)
        {
            transform.LookAt( Waypoint);
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

}
