/*
 * Each time the boy is enabled, one of two activities is picked at random. Only that activity's
 * props are shown and its animation is started. An interaction then stops whichever activity is
 * running.
 */
using UnityEngine;

public class BoyBehavior : PeopleBehavior
{
    private enum BoyActivity
    {
        RemoteControlTank,
        ReadingBook
    }
    public GameObject RemoteControl;
    public GameObject Book;
    public GameObject Tank;

    public Transform Chair;
    public Vector3 ChairPosition;
    public Vector3 ChainAngles;
    BoyActivity currentActivity;

    void OnEnable()
    {
        var options = System.Enum.GetValues(typeof(BoyBehavior.BoyActivity));
        // Random.Range with integer bounds excludes the upper bound, so with two enum values it
        // returns 0 or 1 and each activity is equally likely.
        currentActivity = (BoyBehavior.BoyActivity)options.GetValue(Random.Range(0, options.Length));
        Debug.Log(currentActivity);
        if (currentActivity == BoyActivity.RemoteControlTank)
        {
            RemoteControl.SetActive(true);
            Tank.SetActive(true);
            Book.SetActive(false);
            GetComponent<Animator>().SetTrigger("rc_trigger");
            Tank.GetComponent<SplineAnimator>().enabled = true;
        }
        else if (currentActivity == BoyActivity.ReadingBook)
        {
            Tank.SetActive(false);
            Book.SetActive(true);
            RemoteControl.SetActive(false);


            // Only the reading branch moves the chair, to the stored local position and world
            // angles; the tank branch leaves the chair where it is.
            Chair.localPosition = ChairPosition;
            Chair.eulerAngles = ChainAngles;

            GetComponent<Animator>().SetTrigger("read_trigger");
        }
    }

    public override void HandleInteraction()
    {
        CountBehaviourInteraction();
        Debug.Log("BoyBehavior HandleInteraction");
        if (currentActivity ==  BoyActivity.RemoteControlTank)
        {
            RemoteControl.SetActive(false);
            // The tank stays visible but stops following its spline, while the reading case only
            // hides the book.
            Tank.GetComponent<SplineAnimator>().enabled = false;
        }
        else if (currentActivity == BoyActivity.ReadingBook)
        {
            Book.SetActive(false);
        }


    }



}
