/*
 * When an object enters this trigger, Disembark is called on its DriveObjectInteraction and on its
 * DriveToObjectInteraction; both run if both are present.
 */
using UnityEngine;

public class DisembarkCollider : MonoBehaviour
{

    public GameObject DisembarkObject;
	void OnTriggerEnter(Collider col)
	{
        if (col.gameObject.GetComponent<DriveObjectInteraction>() != null) 
        {
            col.gameObject.GetComponent<DriveObjectInteraction>().Disembark();
        }

        if (col.gameObject.GetComponent<DriveToObjectInteraction>() != null)
        {
            col.gameObject.GetComponent<DriveToObjectInteraction>().Disembark();
        }
	}
}
