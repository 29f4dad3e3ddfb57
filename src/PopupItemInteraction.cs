/*
 * Pops each listed object upward by releasing its rigidbody and applying an impulse along its own
 * up axis, plays the clip, and destroys the objects after DestroyAfterSec seconds.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class PopupItemInteraction : Interaction
{
    public float Force = 200;
    public GameObject[] ObjectsToPopup;
    public float DestroyAfterSec = 5;

    override public void HandleInteraction()
    {
        Debug.Log("PopupItemInteraction HandleInteraction");
        StartAudio();

        foreach (GameObject obj in ObjectsToPopup)
        {
            if (obj != null)
            {
                // Null entries are skipped; every other entry needs a Rigidbody.
                obj.GetComponent<Rigidbody>().isKinematic = false;
                obj.GetComponent<Rigidbody>().AddForce(obj.transform.up * Force, ForceMode.Impulse);
            }
        }
        gameObject.tag = "Untagged";
        // The string must match the method name below exactly as spelled.
        Invoke("DestoryObjects", DestroyAfterSec);

    }

    void DestoryObjects()
    {
        foreach (GameObject obj in ObjectsToPopup)
        {
            Destroy(obj);
        }
    }

}
