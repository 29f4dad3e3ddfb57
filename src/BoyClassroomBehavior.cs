/*
 * Counts an interaction with the classroom boy and drops him to height zero, keeping his x and z.
 */
using UnityEngine;

public class BoyClassroomBehavior : PeopleBehavior
{

    public override void HandleInteraction()
    {
        CountBehaviourInteraction();
        Debug.Log("BoyClassroomBehavior HandleInteraction");
        transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
    }
}
