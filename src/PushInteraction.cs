/*
 * Releases this object's rigidbody and pushes it. Timers then enable the listed objects, can
 * freeze the object in place, and after 20 s end its audio and remove this component. The
 * follow-on interaction runs immediately, not after the push.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class PushInteraction : Interaction
{

    public Vector3 PushDirection;
    public GameObject[] EnableObjectAfterPush;
    public float EnableDelay;
    public float FreezeAfterSeconds;
    public bool DestoryOnFinish;
    // Use this for initialization
    void Start()
    {

    }
    override public void HandleInteraction()
    {
        Debug.Log("PushInteraction HandleInteraction");
        GetComponent<Rigidbody>().isKinematic = false;
        // Applied once in the default Force mode along the local axes, so it acts for a single
        // physics step.
        GetComponent<Rigidbody>().AddRelativeForce(PushDirection);

        Invoke("EnableObjects", EnableDelay);

        // A value of zero or less leaves the object free.
        if (FreezeAfterSeconds > 0)
        {
            Invoke("FreezePositionRotation", FreezeAfterSeconds);
        }
        Invoke("DestoryInteraction", 20);
        StartAudio();
        HandleFollowOnInteraction();
    }

    void FreezePositionRotation()
    {
        Debug.Log("FreezePositionRotation");
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
    }

    void EnableObjects()
    {

        foreach (var obj in EnableObjectAfterPush)
        {
            obj.SetActive(true);
        }
    }

    void DestoryInteraction()
    {
        EndAudio();
        Destroy(this);
    }
}
