/*
 * Lets the player ride and steer a vehicle. HandleInteraction saves the character's and vehicle's
 * poses and parents the kinematic character to the ride point. It also points the joystick at
 * DriveController and swaps the normal buttons for the stop button. Disembark reverses each of
 * these steps and restores the saved poses. The scripts on EnabledObjects are enabled only between
 * those two calls.
 */
using UnityEngine;

public class DriveObjectInteraction : Interaction {
public EasyJoystick joystick;
public GameObject RideOnPoint;

	public GameObject AutoCamPoint;

	public EasyButton ActionStopButton;

	public Transform DriveController;
	public GameObject JumpButton;
	public GameObject PunchButton;

	public GameObject DriveParticles;

	public float LimitSpeed;
	private Vector3 charStartPoint;

	private Vector3 charStartRotation;

	public bool ReturnDriveObjectToPosition;

	// Use this for initialization
	void Start () {
		if (DriveParticles != null)
						DriveParticles.SetActive (false);

		// The drive-only scripts start disabled, so they do nothing until the player boards.
		foreach (GameObject go in  EnabledObjects) {
			MonoBehaviour[] scripts = go.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour mono in scripts) {
				mono.enabled = false;
			}
		}
	}

	GameObject charController;
	JoystickEventMecanim joystickEvent;
	/// <summary>
	/// Objects whose MonoBehaviours are all switched on at boarding and off again in Start and
	/// Disembark.
	/// </summary>
	public GameObject[] EnabledObjects;

	GameObject shadowFollow;

	/// <summary>
	/// Forward joystick speed saved at boarding, so Disembark can restore it after LimitSpeed has
	/// overridden it.
	/// </summary>
	float initialSpeed;

	Vector3 driveStartPoint;

	Vector3 driveStartRotation;

	public override void HandleInteraction () {
		
		// These scene objects are looked up by name at every boarding, so they must exist under
		// exactly these names.
		charController = GameObject.Find ("CharController");
		joystick = GameObject.Find ("Move_Turn_Joystick").GetComponent<EasyJoystick> ();
		joystickEvent = charController.GetComponent<JoystickEventMecanim> ();
		shadowFollow = GameObject.Find ("ShadowFollow");

		foreach (GameObject go in  EnabledObjects) {
			MonoBehaviour[] scripts = go.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour mono in scripts) {
				mono.enabled = true;
			}
		}
		if(JumpButton)
			JumpButton.SetActive (false);

		if(PunchButton)
			PunchButton.SetActive (false);

		// Saved before the character is moved, so Disembark can put it back where it boarded.
		charStartPoint = charController.transform.position;
		charStartRotation = charController.transform.eulerAngles;

		driveStartPoint = transform.position;
		driveStartRotation = transform.eulerAngles;

		charController.transform.position = RideOnPoint.transform.position;
		charController.transform.eulerAngles = RideOnPoint.transform.eulerAngles;

		// Parenting makes the character move with the vehicle, and making it kinematic keeps
		// physics from pulling it off.
		charController.transform.parent = RideOnPoint.transform.parent;

		charController.GetComponent<Rigidbody> ().isKinematic = true;

		if(AutoCamPoint!=null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(AutoCamPoint.transform);
		}

		joystick.XAxisTransform = DriveController;
		joystick.YAxisTransform = DriveController;

		// Only the y component is limited. A LimitSpeed of zero leaves the joystick speed
		// unchanged.
		initialSpeed = joystick.speed.y;
		if (LimitSpeed != 0) {
			joystick.speed =new Vector2 (joystick.speed.x, LimitSpeed);
		}

		// The vehicle's rigidbody responds to physics only while it is being driven; Disembark
		// makes it kinematic again.
		if (DriveController.GetComponent<Rigidbody> ())
				DriveController.GetComponent<Rigidbody> ().isKinematic = false;
		if (ActionStopButton != null) {
			ActionStopButton.gameObject.SetActive(true);
			// Shows the stop button and makes this object its receiver.
			ActionStopButton.receiverGameObject = this.gameObject;
		}
		// Turns off the character's own joystick handling and its shadow follower while riding, so
		// joystick input moves only the vehicle.
		joystickEvent.enabled = false;
		shadowFollow.SetActive (false);

		if (DriveParticles != null) {
			DriveParticles.SetActive (true);
				}
		StartAudio ();
		// Removes the twinkle marker child, if there is one, at the first boarding.
		if (transform.FindChildByName("InteractionStarTwinkle")) {
						Destroy (transform.FindChildByName("InteractionStarTwinkle").gameObject);
				}
	}

	public void Disembark () {

		foreach (GameObject go in  EnabledObjects) {
			MonoBehaviour[] scripts = go.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour mono in scripts) {
				mono.enabled = false;
			}
		}

		if (ActionStopButton != null)
			ActionStopButton.gameObject.SetActive (false);

		// Optionally puts the vehicle back to the pose saved at boarding.
		if (ReturnDriveObjectToPosition) {
			transform.position = driveStartPoint;
			transform.eulerAngles = driveStartRotation;
		}
		if(AutoCamPoint!=null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(GameObject.Find("CharController").transform);
		}
		// Unparenting stops the vehicle from carrying the character. The pose saved at boarding is
		// then restored.
		charController.transform.parent = null;
		charController.transform.position = charStartPoint;
		charController.transform.eulerAngles = charStartRotation;

		charController.GetComponent<Rigidbody> ().isKinematic = false;
		joystick.XAxisTransform = charController.transform;
		joystick.YAxisTransform = charController.transform;
		if(JumpButton)
			JumpButton.SetActive (true);

		if(PunchButton)
			PunchButton.SetActive (true);

		joystickEvent.enabled = true;
		shadowFollow.SetActive (true);

		if(DriveController.GetComponent<Rigidbody>())
			DriveController.GetComponent<Rigidbody>().isKinematic = true;

		if (DriveParticles != null) {
			DriveParticles.SetActive (false);
		}
		// The speed is restored only when a limit was applied, which matches the condition used at
		// boarding.
		if (LimitSpeed != 0) {
						joystick.speed = new Vector2 (joystick.speed.x, initialSpeed);
		}
		EndAudio ();
		HandleFollowOnInteraction ();
	}
}
