/*
 * Rides the player on an object moved by SWS splineMove for InteractTime seconds. It saves the
 * player's position and rotation, snaps and parents the player under RideOnPoint, and makes the
 * player kinematic. It can also start the camera, spline mover, animation, shake and audio.
 * ReturnToStart undoes these steps, ends the audio and runs the follow-on. CharController and
 * ShadowFollow are found by name at Start, so both must exist then.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System;
using UnityEngine;


public class SWSSplineInteraction : Interaction
{

    public GameObject RideOnPoint;
    public GameObject AutoCamPoint;
    public bool AnimateSpline;
    public bool StartWithAnimtedSpline;
    public float InteractTime = 15;
    public bool StopSplineOnFinish = true;
    public bool RandomShake;
    public string AnimationTrigger;
    private Vector3 startPoint;
    private Vector3 startRotation;
    private GameObject charController;
    private SWS.splineMove splineAnimator;
    private GameObject shadowFollow;

    // Use this for initialization
    void Start()
    {
        splineAnimator = GetComponent<SWS.splineMove>();
        if (splineAnimator != null)
        {
            // The mover stays off until HandleInteraction unless StartWithAnimtedSpline is set.
            splineAnimator.enabled = StartWithAnimtedSpline;
        }
        charController = GameObject.Find("CharController");
        shadowFollow = GameObject.Find("ShadowFollow");
    }
    override public void HandleInteraction()
    {
        // Captured first because the next lines move the player; ReturnToStart sets them back.
        startPoint = charController.transform.position;
        startRotation = charController.transform.eulerAngles;

        charController.transform.position = RideOnPoint.transform.position;
        charController.transform.eulerAngles = RideOnPoint.transform.eulerAngles;
        // Parented to RideOnPoint itself, so the player follows that point's own motion as well as
        // its parents' motion.
        charController.transform.parent = RideOnPoint.transform;
        // Kinematic so gravity and collisions do not separate the player from the ride.
        charController.GetComponent<Rigidbody>().isKinematic = true;

        if (AutoCamPoint != null)
        {
            GameObject.Find("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(AutoCamPoint.transform);
        }
        if (AnimateSpline && splineAnimator != null)
        {
            splineAnimator.enabled = true;
        }
        Invoke("ReturnToStart", InteractTime);
        // Hidden during the ride and shown again in ReturnToStart.
        shadowFollow.SetActive(false);
        if (!String.IsNullOrEmpty(AnimationTrigger))
        {
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger(AnimationTrigger);
        }


        if (RandomShake)
        {
            float timeOffset = 9.5f;

            // The noise input is fixed, so the amount never varies. A noise value of 0.5 gives 25,
            // then 187.5, then 37.5 degrees.
            var shakeAmount = Mathf.PerlinNoise(timeOffset, 0) * 50;
            shakeAmount = shakeAmount * shakeAmount * 0.3f;

            shakeAmount = shakeAmount * .2f;
            // Loops until ReturnToStart cancels it; the value tween below fades its angle to zero
            // over 5 s.
            LTDescr shakeTween = LeanTween.rotateAroundLocal(gameObject, Vector3.right, shakeAmount, 0.32f).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(-1);

            LeanTween.value(gameObject, shakeAmount, 0, 5f).setOnUpdate((float val) =>
            {
                shakeTween.setTo(Vector3.right * val);
            }).setEase(LeanTweenType.easeOutQuad);
        }

        StartAudio();
    }

    void ReturnToStart()
    {
        charController.transform.position = startPoint;
        charController.transform.eulerAngles = startRotation;
        if (AutoCamPoint != null)
        {
            GameObject.Find("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(GameObject.Find("CharController").transform);
        }
        // Changing the parent keeps the restored world position.
        charController.transform.parent = null;
        charController.GetComponent<Rigidbody>().isKinematic = false;
        // Cancels all tweens on this object, both the shake and its value tween.
        if (RandomShake)
            LeanTween.cancel(gameObject);

        if (splineAnimator != null && StopSplineOnFinish)
        {
            splineAnimator.enabled = false;
        }
        // The player must have a JoystickEventMecanim to reset its animation to idle.
        charController.GetComponent<JoystickEventMecanim>().AnimIdle();

        shadowFollow.SetActive(true);
        if (!String.IsNullOrEmpty(AnimationTrigger))
        {
            GetComponent<Animator>().enabled = false;
        }

        EndAudio();
        HandleFollowOnInteraction();
    }
}
