/*
 * Sends the object to one randomly chosen point of MoveToPoints with a LeanTween move, fires an
 * optional animation trigger, can stop its spline animation, and starts audio. When the move time
 * has passed, Arrived fires the arrival trigger, can destroy the object or this component, ends
 * the audio and runs the follow-on.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System;
using UnityEngine;


public class MoveToPointInteraction : Interaction
{
    public float Speed = 10f;
    public GameObject[] MoveToPoints;
    public bool DestroyOnArrival = true;
    public bool DeactivateOnArrival;
    public bool LookToMovePoint = true;
    public string AnimTrigger;
    public string AnimOnArrival;

    public bool StopSplineAnimation;

    public bool UseMovePointHeight;

    void Start()
    {
    }

    override public void HandleInteraction()
    {

        Debug.Log("MoveToPointInteraction HandleInteraction");
        
        if (MoveToPoints.Length > 0)
        {
            Debug.Log("Start Move");
            // The int overload of Random.Range excludes its upper bound, so any index from 0 to
            // Length minus 1 can be picked.
            GameObject MoveToPoint = MoveToPoints[UnityEngine.Random.Range(0, MoveToPoints.Length)];
            if (LookToMovePoint)
            {
                transform.LookAt(MoveToPoint.transform);
            }
            
            Vector3 moveTo;
            if (UseMovePointHeight == false)
            {
                moveTo = new Vector3(MoveToPoint.transform.position.x, transform.position.y, MoveToPoint.transform.position.z);
            }
            else {
                moveTo = new Vector3(MoveToPoint.transform.position.x, MoveToPoint.transform.position.y, MoveToPoint.transform.position.z);
            }
            // With Speed 10 the trip lasts 10 to 15 s. The same value schedules Arrived, so
            // Arrived fires as the tween ends.
            float moveTime = Speed + UnityEngine.Random.Range(0, 0.5f) * Speed;
            LeanTween.move(gameObject, moveTo, moveTime);


          
            if (!String.IsNullOrEmpty(AnimTrigger))
            {
                gameObject.GetComponentInChildren<Animator>().SetTrigger(AnimTrigger);
            }
            if (StopSplineAnimation && GetComponent<SplineAnimator>() != null)
            {
                GetComponent<SplineAnimator>().enabled = false;
            }
            StartAudio();
            Invoke("Arrived", moveTime);


        }

    }

    void Arrived()
    {
        if (!String.IsNullOrEmpty(AnimOnArrival))
        {
            gameObject.GetComponentInChildren<Animator>().SetTrigger(AnimOnArrival);
        }
        if (DestroyOnArrival)
        {
            // Destroy takes effect at the end of the frame, so the audio and follow-on steps below
            // still run.
            Destroy(gameObject);
        }
        EndAudio();
        HandleFollowOnInteraction();
        if (DeactivateOnArrival)
        {
            Debug.Log("DeactivateOnArrival");
			// Removes only this component and leaves the object in place.
			Destroy (this);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "RunToPoint")
        {
            if (DestroyOnArrival)
            {
                Destroy(gameObject);
            }
        }
    }
}
