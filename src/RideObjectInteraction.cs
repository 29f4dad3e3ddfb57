/*
 * Puts the player on a moving object for InteractTime seconds. It saves the player's position and
 * rotation, snaps and parents the player to the ride, and makes the player kinematic. It can also
 * retarget the camera, run the spline animator, fire an animation and shake the ride.
 * ReturnToStart undoes each of these steps and runs the follow-on interaction. Start caches
 * CharController and ShadowFollow by name, so both must exist at that point.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System;
using UnityEngine;


public class RideObjectInteraction : Interaction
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
    private SplineAnimator splineAnimator;
    private GameObject shadowFollow;

    // Use this for initialization
    void Start()
    {
        splineAnimator = GetComponent<SplineAnimator>();
        if (splineAnimator != null)
        {
            // When StartWithAnimtedSpline is false, the spline animator stays off until
            // HandleInteraction.
            splineAnimator.enabled = StartWithAnimtedSpline;
        }
        charController = GameObject.Find("CharController");
        shadowFollow = GameObject.Find("ShadowFollow");
    }
    override public void HandleInteraction()
    {
        // Saved before the snap below overwrites them; ReturnToStart restores the player from
        // these values.
        startPoint = charController.transform.position;
        startRotation = charController.transform.eulerAngles;

        charController.transform.position = RideOnPoint.transform.position;
        charController.transform.eulerAngles = RideOnPoint.transform.eulerAngles;
        // The player is parented to RideOnPoint's parent, not to RideOnPoint itself, so it moves
        // with that parent.
        charController.transform.parent = RideOnPoint.transform.parent;
        // Kinematic so physics does not pull the player off while parented.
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
        shadowFollow.SetActive(false);
        if (!String.IsNullOrEmpty(AnimationTrigger))
        {
            // The Animator is enabled only for the ride and disabled again in ReturnToStart.
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetTrigger(AnimationTrigger);
        }


        if (RandomShake)
        {
            float timeOffset = 9.5f;

            // PerlinNoise is deterministic and the input is fixed, so the amount is the same on
            // every call. If the noise returned 0.5, this gives 25, squaring and multiplying by
            // 0.3 gives 187.5, and multiplying by 0.2 gives 37.5 degrees.
            var shakeAmount = Mathf.PerlinNoise(timeOffset, 0) * 50;
            shakeAmount = shakeAmount * shakeAmount * 0.3f;

            shakeAmount = shakeAmount * .2f;
            // Repeats until ReturnToStart cancels it; the value tween below shrinks its angle to
            // zero over 5 s.
            LTDescr shakeTween = LeanTween.rotateAroundLocal(gameObject, Vector3.right, shakeAmount, 0.32f).setEase(LeanTweenType.easeShake).setLoopClamp().setRepeat(-1);

            LeanTween.value(gameObject, shakeAmount, 0, 5f).setOnUpdate((float val) =>
            {
                shakeTween.setTo(Vector3.right * val);
            }).setEase(LeanTweenType.easeOutQuad);
        }

        RemoveInteractionParticles();
    }

    void ReturnToStart()
    {
        charController.transform.position = startPoint;
        charController.transform.eulerAngles = startRotation;
        if (AutoCamPoint != null)
        {
            GameObject.Find("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(GameObject.Find("CharController").transform);
        }
        charController.transform.parent = null;
        charController.GetComponent<Rigidbody>().isKinematic = false;
        // Cancels every LeanTween on this object, both the shake and its fading value tween.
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

        HandleFollowOnInteraction();
    }
}
