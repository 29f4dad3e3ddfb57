/*
 * Rotates OpenItem around the local axis OpenDoorFromPoint by OpenDoorAngle degrees over
 * OpenDoorSpeed seconds, plays the clip, and runs the follow-on after FollowOnWaitTime seconds.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class TurnObjectInteraction : Interaction
{

    public GameObject OpenItem;
    public float OpenDoorAngle = 60;
    public float OpenDoorSpeed = 2;
    public bool RemoveInteraction;
    public Vector3 OpenDoorFromPoint = new Vector3(0, 10, 0);
    public float FollowOnWaitTime =3;
    // Use this for initialization
    void Start()
    {

    }
    override public void HandleInteraction()
    {
        Debug.Log("OpenDoorInteraction HandleInteraction");
        LeanTween.rotateAroundLocal(OpenItem, OpenDoorFromPoint, OpenDoorAngle, OpenDoorSpeed);
        // The string names the private method below, which shares its name with the inherited
        // field; that field still holds the next interaction.
        Invoke("FollowOnInteraction", FollowOnWaitTime);
        StartAudio();
        if (RemoveInteraction){
			gameObject.tag = "Untagged";
		}
    }

    void FollowOnInteraction()
    {
        HandleFollowOnInteraction();
    }
}
