/*
 * Offers and performs context actions for tagged objects the trigger touches. While touching an
 * object with one of the action tags, it shows Game's action button and remembers that object.
 * HandleAction then scores it through ItemInteract and runs its Interaction. For most tags it also
 * plays a JoystickEventMecanim action, locks the controls after 0.1 s and restores them after a
 * delay set per tag. While the controls are locked, hidingAction stops new objects from being
 * picked up.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class HandleObjectAction : MonoBehaviour 
{
	public const string HitTag = "HitObject";
	public const string ScratchTag = "ScratchObject";
	public const string EatDrinkTag = "EatDrinkObject";
	public const string SleepTag = "SleepObject";
	public const string SwitchOnTag = "SwitchOnObject";
	public const string HitWithPawTag = "HitWithPawObject";
	public const string JumpAtTag = "JumpAtObject";
	public const string RideOnTag = "RideObject";
	public const string DriveOnTag = "DriveObject";
	public const string MoveAwayTag = "MoveAwayObject";
	public const string GiveItemTag = "GiveItemObject";
	public const string DriveToTag = "DriveToObject";
	public const string ClimbObjectTag = "ClimbObject";
	public const string PopupObjectTag = "PopupObject";

	public const string TimeTrialObject = "TimeTrialObject";

	public const string WaitTimeTagObject = "WaitTimeObject";
	public const string BuildObjectTagObject = "BuildObject";

	/// <summary>
	/// Seconds that each action keeps the controls locked before ReturnControllers runs; ride and
	/// climb delays come from the target object instead.
	/// </summary>
	public float NumSecsDelayScratch = 4;
	public float NumSecsDelayEat = 4;
	public float NumSecSleep = 4;
	public float NumSecSwitchOn = 4;
	public float NumSecHit = 4;
	public float NumSecJump = 4;
	public float NumSecWaitTimeDetault = 10;
	public float NumSecBuildTimeDefault = 15;

	public GameObject JoyStick;
	public GameObject JumpButton;
	public GameObject HitButton;

	/// <summary>
	/// The last tagged object touched. HandleAction acts on it, and OnTriggerExit hides the button
	/// only when leaving it.
	/// </summary>
	private GameObject CurrentActionObject;
	private JoystickEventMecanim joystickEvent;
	private EasyJoystick easyJoystick;
	/// <summary>
	/// Set while the controls are locked; trigger events then skip HandleTrigger, so no new action
	/// is offered mid-animation.
	/// </summary>
	private bool hidingAction;

	void Start()
	{
		// The inspector values for JoyStick and HitButton are replaced by scene lookups by name,
		// while JumpButton keeps its assigned object. easyJoystick is fetched only when
		// CharController has a JoystickEventMecanim.
		JoyStick = GameObject.Find("Move_Turn_Joystick");
		HitButton = GameObject.Find("PunchButton");
		joystickEvent = GameObject.Find("CharController").GetComponent<JoystickEventMecanim>();
		if (joystickEvent)
		{
			easyJoystick = JoyStick.GetComponent<EasyJoystick>();
		}
	}
	void OnTriggerEnter(Collider col)
	{
		if (!hidingAction)
		{
			HandleTrigger(col);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		// Leaving other tagged objects keeps the button up for the remembered one.
		if (col.gameObject == CurrentActionObject)
		{
			Game.Instance.ShowHideActionButton(false);
		}
	}

	void OnTriggerStay(Collider col)
	{
		if (!hidingAction)
		{
			HandleTrigger(col);
		}
	}
	
	void HandleTrigger(Collider col)
	{
		// Each tag listed here enables the action button. Non-cat pets never match ScratchObject
		// because Game removes that tag at start.
		if (col.tag == HitTag ||
		    col.tag == ScratchTag ||
		    col.tag == EatDrinkTag ||
		    col.tag == SleepTag ||
		    col.tag == SwitchOnTag ||
		    col.tag == HitWithPawTag ||
		    col.tag == JumpAtTag ||
		    col.tag == RideOnTag ||
		    col.tag == DriveOnTag ||
		    col.tag == MoveAwayTag ||
		    col.tag == GiveItemTag ||
		    col.tag == DriveToTag ||
		    col.tag == ClimbObjectTag ||
		    col.tag == PopupObjectTag ||
		    col.tag == TimeTrialObject ||
		    col.tag == WaitTimeTagObject ||
		    col.tag == BuildObjectTagObject
		    )
		{
			Game.Instance.ShowHideActionButton(true);
			CurrentActionObject = col.gameObject;
		}
	}

	public void HandleAction()
	{
		Debug.Log("HandleObjectAction HandleAction");
		Game.Instance.ShowHideActionButton(false);

		// If the object has both components, scoring runs first, then the Interaction.
		if (CurrentActionObject.GetComponent<ItemInteract>() != null)
		{
			CurrentActionObject.GetComponent<ItemInteract>().HandleInteractionScore();
		}

		if (CurrentActionObject.GetComponent<Interaction>() != null)
		{
			CurrentActionObject.GetComponent<Interaction>().HandleInteraction();
		}

		switch (CurrentActionObject.tag)
		{
	    case ScratchTag:
			// Scratch also plays a cat sound once.
			GetComponent<CatSoundEffects>().PlayCatNoiseOnce();
			Invoke("KillJoystick", .1f);
			joystickEvent.Scratch(CurrentActionObject);
			Invoke("ReturnControllers", NumSecsDelayScratch);
			break;
	    case EatDrinkTag:
			Invoke("KillJoystick", .1f);
			joystickEvent.EatDrink(CurrentActionObject);
			Invoke("ReturnControllers", NumSecsDelayEat);
			break;
	    case SleepTag:
			Invoke("KillJoystick", .1f);
			joystickEvent.Sleep(CurrentActionObject);
			Invoke("ReturnControllers", NumSecSleep);
			break;
	    case SwitchOnTag:
			joystickEvent.SwitchOnObject(CurrentActionObject);
			Invoke("KillJoystick", .1f);
			Invoke("ReturnControllers", NumSecSwitchOn);
			break;
	    case HitWithPawTag:
			joystickEvent.HitWithPaw(CurrentActionObject);
			Invoke("KillJoystick", .1f);
			Invoke("ReturnControllers", NumSecHit);
			break;
	    case JumpAtTag:
			joystickEvent.JumpAt(CurrentActionObject);
			Invoke("KillJoystick", .1f);
			Invoke("ReturnControllers", NumSecJump);
			break;
		case WaitTimeTagObject:
			Invoke("KillJoystick", .1f);
			Invoke("ReturnControllers", NumSecWaitTimeDetault);
			break;
		case BuildObjectTagObject:
			Invoke("KillJoystick", .1f);
			Invoke("ReturnControllers", NumSecBuildTimeDefault);
			break;
	    case RideOnTag:
			// A ride lasts 15 s unless a RideObjectInteraction or SWSSplineInteraction supplies
			// InteractTime. With both present, the spline's value wins because it is read last.
			float rideTime = 15f;
			if (CurrentActionObject.GetComponent<RideObjectInteraction>() != null)
			{
				rideTime = CurrentActionObject.GetComponent<RideObjectInteraction>().InteractTime;
			}

			if (CurrentActionObject.GetComponent<SWSSplineInteraction>() != null)
			{
				rideTime = CurrentActionObject.GetComponent<SWSSplineInteraction>().InteractTime;
			}
			Debug.Log(rideTime);
			
			Invoke("KillJoystick", .1f);
			Invoke("ReturnControllers", rideTime);
			break;
	    case TimeTrialObject:
			// The time-trial pickup is destroyed so it cannot be triggered again.
			Game.Instance.ShowTimeTrialInfo();
			Destroy(CurrentActionObject);
			break;
	    // Drive, drive-to, move-away and give-item tags, like PopupObject, get only the scoring
	    // and Interaction above and leave the controls unlocked.
	    case DriveOnTag:
			break;
	    case DriveToTag:
			break;
	    case MoveAwayTag:
			break;
	    case GiveItemTag:
			break;
	   	case ClimbObjectTag:
			// The climb lock time is ClimbObjectInteraction's Speed value, used as seconds, with a
			// default of 10.
			float climbSpeed = 10;
			if (CurrentActionObject.GetComponent<ClimbObjectInteraction>() != null)
			{
				climbSpeed = CurrentActionObject.GetComponent<ClimbObjectInteraction>().Speed;
			}
			
			Invoke("KillJoystick", .1f);
			Invoke("ReturnControllers", climbSpeed);
			break;
		}
	}

	/// <summary>
	/// Disables joystick input, hides the jump, hit and action buttons, and sets hidingAction.
	/// ReturnControllers reverses each of these and also reactivates the joystick GameObject.
	/// </summary>
	void KillJoystick()
	{
		Debug.Log("KillJoystick");
		easyJoystick.enable = false;
		easyJoystick.isActivated = false;
		JumpButton.SetActive(false);
		HitButton.SetActive(false);
		hidingAction = true;
		Game.Instance.ShowHideActionButton(false);
	}

	void ReturnControllers()
	{
		Debug.Log("ReturnControllers");
		JoyStick.SetActive(true);
		JumpButton.SetActive(true);
		HitButton.SetActive(true);
		easyJoystick.enable = true;
		easyJoystick.isActivated = true;
		hidingAction = false;
	}
}
