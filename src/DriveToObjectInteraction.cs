/*
 * Runs a ride that ends at a destination. Start caches the character, joystick, shadow and speech
 * label and holds the wheel animation still. HandleInteraction boards the character, shows an
 * optional message and arrow, and subscribes to joystick events. Those events make the wheel
 * animation follow forward input. When this object's trigger touches DriveToPoint, Disembark
 * undoes the boarding and unsubscribes. It then scores the destination, leaves the character at
 * the vehicle and runs the follow-on, and finally the destination is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriveToObjectInteraction : Interaction {

	public GameObject DriveToPoint;

	[TextArea(3,10)]
	public string MessageText;
	
	Text SpeedBubbleLabel;
	
	public GameObject DirectionalArrow;
	public EasyJoystick joystick;
	public GameObject RideOnPoint;

	public GameObject AutoCamPoint;

	public EasyButton ActionStopButton;

	public Transform DriveController;

	public GameObject JumpButton;
	public GameObject DriveParticles;

	public float LimitSpeed;
	public float LimitTurnSpeed;

	public bool ReturnDriveObjectToPosition;
	public string WheelAnimation;

	// Use this for initialization
	void Start () {
		// These name lookups run at scene start, so the objects must already exist then.
		// WheelAnimation must name a clip on this object's Animation.
		SpeedBubbleLabel = GameObject.Find("GameTalkText").GetComponent<Text>();
		charController = GameObject.Find ("CharController");
		joystick = GameObject.Find ("Move_Turn_Joystick").GetComponent<EasyJoystick> ();
		joystickEvent = charController.GetComponent<JoystickEventMecanim> ();
		shadowFollow = GameObject.Find ("ShadowFollow");

		if (DriveParticles != null)
						DriveParticles.SetActive (false);

		if (DirectionalArrow != null)
						DirectionalArrow.SetActive (false);

		// A speed of 0 holds the wheel clip still until joystick input arrives.
		GetComponent<Animation> ()[WheelAnimation].speed =0;
	}

	GameObject charController;
	JoystickEventMecanim joystickEvent;
	
	GameObject shadowFollow;
	
	float initialSpeed;

	float initialTurnSpeed;

	Vector3 driveStartPoint;
	
	Vector3 driveStartRotation;
	
	public override void HandleInteraction () {
		Debug.Log ("DriveToObjectInteraction HandleInteraction");
		JumpButton.SetActive (false);

		driveStartPoint = transform.position;
		driveStartRotation = transform.eulerAngles;
		
		charController.transform.position = RideOnPoint.transform.position;
		charController.transform.eulerAngles = RideOnPoint.transform.eulerAngles;
		
		charController.transform.parent = RideOnPoint.transform.parent;
		
		charController.GetComponent<Rigidbody> ().isKinematic = true;

	
		if(AutoCamPoint!=null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(AutoCamPoint.transform);
		}
		joystick.XAxisTransform = DriveController;
		joystick.YAxisTransform = DriveController;
		
		// x is the turn speed and y the forward speed, and each is saved separately. A zero limit
		// leaves its axis unchanged, so LimitSpeed 5 with LimitTurnSpeed 0 gives (old x, 5).
		initialSpeed = joystick.speed.y;
		initialTurnSpeed = joystick.speed.x;
		if (LimitSpeed != 0) {
			joystick.speed =new Vector2 (joystick.speed.x, LimitSpeed);
		}

		if (LimitTurnSpeed != 0) {
			joystick.speed =new Vector2 (LimitTurnSpeed, joystick.speed.y);
		}


		DriveController.GetComponent<Rigidbody> ().isKinematic = false;

		
		if (ActionStopButton != null) {
			ActionStopButton.gameObject.SetActive(true);
			ActionStopButton.receiverGameObject = this.gameObject;
		}
		joystickEvent.enabled = false;
		shadowFollow.SetActive (false);
		

		if (DriveParticles != null) {
			DriveParticles.SetActive (true);
		}
		
		if (DirectionalArrow != null) {
			DirectionalArrow.SetActive (true);
		}

		if(SpeedBubbleLabel!=null) {
			
			if(!string.IsNullOrEmpty(MessageText)) {
				SpeedBubbleLabel.enabled = true;
				SpeedBubbleLabel.text = MessageText;
			}
		}

		// The bubble hide is scheduled even when no message was shown.
		Invoke ("HideBubble", 5);
		// These are static events, so Disembark must remove the handlers. Removing them with a new
		// delegate works because delegates with the same target and method compare equal.
		EasyJoystick.On_JoystickMove += new EasyJoystick.JoystickMoveHandler(On_JoystickMove);
		EasyJoystick.On_JoystickMoveEnd += new EasyJoystick.JoystickMoveEndHandler(On_JoystickMoveEnd);
		StartAudio ();
	} 

	void HideBubble()
	{
		
		SpeedBubbleLabel.enabled = false;   
	}

	public void Disembark () {
		
		if (ActionStopButton != null)
			ActionStopButton.gameObject.SetActive (false);
		
		if (ReturnDriveObjectToPosition) {
			transform.position = driveStartPoint;
			transform.eulerAngles = driveStartRotation;
		}

		if(AutoCamPoint!=null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(GameObject.Find("CharController").transform);
		}
		charController.transform.parent = null;

		charController.GetComponent<Rigidbody> ().isKinematic = false;

		joystick.XAxisTransform = charController.transform;
		joystick.YAxisTransform = charController.transform;

		JumpButton.SetActive (true);

		joystickEvent.enabled = true;
		shadowFollow.SetActive (true);

		DriveController.GetComponent<Rigidbody> ().isKinematic = true;

		if (DriveParticles != null) {
			DriveParticles.SetActive (false);
		}
		if (LimitSpeed != 0) {
			joystick.speed = new Vector2 (joystick.speed.x, initialSpeed);
		}
		if (LimitTurnSpeed != 0) {
			joystick.speed = new Vector2 ( initialTurnSpeed, joystick.speed.y);
		}

		if (DirectionalArrow != null) {
			DirectionalArrow.SetActive (false);
		}
		EasyJoystick.On_JoystickMove -= new EasyJoystick.JoystickMoveHandler(On_JoystickMove);
		EasyJoystick.On_JoystickMoveEnd -= new EasyJoystick.JoystickMoveEndHandler(On_JoystickMoveEnd);
		// Stops the wheels, since the move-end handler has just been removed and can no longer do
		// it.
		GetComponent<Animation> ()[WheelAnimation].speed =0;


		// Scores the destination object, not this vehicle.
		if (DriveToPoint.GetComponent<ItemInteract> () != null) {
			DriveToPoint.GetComponent<ItemInteract>().HandleInteractionScore();
		}
		// The character is left at the vehicle's current position, not where it boarded.
		charController.transform.position = transform.position;
		// Clearing the tag stops tag checks such as those in ColliderInteractionTrigger from
		// matching this vehicle again.
		this.gameObject.tag = "Untagged";
		EndAudio ();
		HandleFollowOnInteraction ();
		
	}
	
	void OnTriggerEnter (Collider col) {
		
		// Only the chosen destination ends the ride. Disembark runs first, then the destination is
		// deactivated so it cannot fire again.
		if (col.gameObject == DriveToPoint) {
				Disembark ();
			DriveToPoint.SetActive (false);
		}
	}

	void On_JoystickMoveEnd (MovingJoystick move){

		GetComponent<Animation> ()[WheelAnimation].speed =0;
	}

	void On_JoystickMove (MovingJoystick move){
		// Wheel clip speed follows the forward axis, so reverse input plays the clip backwards.
		GetComponent<Animation> ()[WheelAnimation].speed =move.joystickAxis.y;
	}
}
