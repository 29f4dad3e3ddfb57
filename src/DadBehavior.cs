/*
 * Runs a repeating putting routine while the dad is enabled. Each round resets his position,
 * spawns a ball linked back to him, plays the putt animation, pushes the ball and waits before
 * starting the next round. An interaction counts itself, stops further rounds, hides the club and
 * removes this component.
 */
using UnityEngine;
using System.Collections;

public class DadBehavior : PeopleBehavior
{
    public GameObject GolfBallPrefab;
    public GameObject RoomObject;
    public GameObject GolfClub;
    public GameObject BallStartPoint;
    private enum DadActivity
    {
        Putting
    }
    DadActivity currentActivity;
    GameObject currentGolfBall;
    bool StopPutting;
    Vector3 startPos;
    private float timeToNextPut = 10f;
    private float puttStrength = 2000f;

    void Start()
    {

    }

    void OnEnable()
    {
        GolfClub.SetActive(true);
        var options = System.Enum.GetValues(typeof(DadBehavior.DadActivity));
        currentActivity = (DadBehavior.DadActivity)options.GetValue(Random.Range(0, options.Length));

        // The start position is captured only while it is still zero, so later enables reset him
        // to the spot he first had.
        if (startPos == Vector3.zero)
        {
            startPos = transform.localPosition;
        }
        if (currentActivity == DadActivity.Putting)
        {
            StartCoroutine(HandleGolf());
        }
    }

    IEnumerator HandleGolf()
    {
        if (currentActivity == DadActivity.Putting)
        {
            transform.localPosition = startPos;
            currentGolfBall = Instantiate(GolfBallPrefab);
            currentGolfBall.transform.parent = RoomObject.transform;
            currentGolfBall.transform.position = BallStartPoint.transform.position;
            // The ball is given this script and this character as its first emoter.
            currentGolfBall.GetComponent<GolfBall>().DadBehavior = this;
            currentGolfBall.GetComponent<EmotionTrigger>().CharactersToEmote[0] = gameObject;
            yield return new WaitForSeconds(1f);
            GetComponent<Animator>().SetTrigger("putter_trigger");
            yield return new WaitForSeconds(1f);
            // About one putt in four, when the random value is above 0.75, goes straight left. The
            // rest get a sideways z offset of up to 0.1 before scaling. For example, z 0.05 gives
            // a force of (-2000, 0, 100).
            if (Random.Range(0f, 1f) > 0.75f)
            {
                // The ball can be destroyed during the waits, so force is applied only if it still
                // exists.
                if (currentGolfBall != null)
                {
                    currentGolfBall.GetComponent<Rigidbody>().AddForce(Vector3.left * puttStrength);
                }
            }
            else if (currentGolfBall != null)
            {
                currentGolfBall.GetComponent<Rigidbody>().AddForce((Vector3.left + new Vector3(0f, 0f, Random.Range(-.1f, .1f))) * puttStrength);
            }
            yield return new WaitForSeconds(timeToNextPut);

            // Each round starts a new coroutine instead of looping, and StopPutting ends the chain
            // after the current wait.
            if (!StopPutting)
            {
                StartCoroutine(HandleGolf());
            }
        }
    }

    public void HandleGoodPutt()
    {
        Debug.Log("HandleGoodPutt");
        GetComponent<Animator>().SetTrigger("cheer_trigger");
    }

    public override void HandleInteraction()
    {
        CountBehaviourInteraction();

        Debug.Log("DadBehavior HandleInteraction");
        if (currentActivity == DadActivity.Putting)
        {
            StopPutting = true;
            GolfClub.SetActive(false);
        }

        StopCoroutine(HandleGolf());
        // Destroying the component stops its coroutines, so no further round starts.
        Destroy(this);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

}
