/*
 * On collision with an object tagged Player, pushes it backward along its own facing with an
 * impulse of RepelForce, 400 by default.
 */
using UnityEngine;

public class WallColliderRepel : MonoBehaviour
{

    public float RepelForce = 400f;

	// Use this for initialization
	void Start()
	{

	}

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("WallRepel");
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("WallRepel Player");
            collision.gameObject.GetComponent<Rigidbody>().AddForce(-collision.transform.forward * RepelForce, ForceMode.Impulse);
        }
    }
}
