/*
 * Moves the object through MoveToPoints in order inside a coroutine, one LeanTween leg per point,
 * then fires the arrival animation trigger and the follow-on interaction. When DestroyOnArrival is
 * set, entering a RunToPoint trigger destroys the object, which stops the coroutine before the
 * follow-on runs.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System;
using System.Collections;
using UnityEngine;


public class MoveToMultiPointInteraction : Interaction
{
    public float Speed = 10f;
    public GameObject[] MoveToPoints;
    public bool DestroyOnArrival = true;
    public string AnimTrigger;
    public string AnimOnArrival;

    public bool UseMovePointHeight;

    void Start()
    {
    }

    override public void HandleInteraction()
    {

        Debug.Log("MoveToPointInteraction HandleInteraction");
        
        StartCoroutine(Move());

    }

    IEnumerator Move()
    {
        // An empty array does nothing, and no follow-on runs.
        if (MoveToPoints.Length > 0)
        {

            if (!String.IsNullOrEmpty(AnimTrigger))
            {
                // When a trigger is set, an Animator must exist on this object or a child.
                gameObject.GetComponentInChildren<Animator>().SetTrigger(AnimTrigger);
            }

            float moveTime = 0;
            for (int i = 0; i < MoveToPoints.Length; i++)
            {
                GameObject MoveToPoint = MoveToPoints[i];

                transform.LookAt(MoveToPoint.transform);
                Vector3 moveTo;
                // By default the object keeps its own height and moves only in x and z.
                if (UseMovePointHeight == false)
                {
                    moveTo = new Vector3(MoveToPoint.transform.position.x, transform.position.y, MoveToPoint.transform.position.z);
                }
                else
                {
                    moveTo = new Vector3(MoveToPoint.transform.position.x, MoveToPoint.transform.position.y, MoveToPoint.transform.position.z);
                }

                // Speed is a base duration in seconds, stretched at random by up to half again:
                // with Speed 10, a leg takes between 10 and 15 s.
                moveTime = Speed + UnityEngine.Random.Range(0, 0.5f) * Speed;
                LeanTween.move(gameObject, moveTo, moveTime);
                // Waiting the full leg time keeps the legs from overlapping.
                yield return new WaitForSeconds(moveTime);
            }
            if (!String.IsNullOrEmpty(AnimOnArrival))
            {
            
                Debug.Log("play idle " + AnimOnArrival);
                gameObject.GetComponentInChildren<Animator>().SetTrigger(AnimOnArrival);
            }
            HandleFollowOnInteraction();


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
