/*
 * Moves a rigidbody character with its own downward force, velocity-based jumps and a short punch
 * that stretches the capsule. Contacts reported in OnCollisionStay set grounded. The next
 * FixedUpdate reads it to re-enable jumping and run a queued space-key jump, then clears it, so
 * grounded reflects only the last physics step.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (CapsuleCollider))]
public class RigidbodyFPSController : MonoBehaviour {

	public bool grounded;
	
	JoystickEventMecanim joystickEvent;
	CapsuleCollider bodyCollider;
	Vector3 bodyColliderCenter;
	float bodyColliderHeight;
	public float gravity = 10;
	public bool canJump = true;
	public float jumpHeight = 2;
	bool jumpPressed;
	
	void Awake () {
		GetComponent<Rigidbody>().freezeRotation = true;
		// Built-in gravity is off because FixedUpdate applies its own gravity force every step.
		GetComponent<Rigidbody>().useGravity = false;
	}
	
	void Start() {
		joystickEvent = GetComponent<JoystickEventMecanim>();
		bodyCollider = GetComponent<CapsuleCollider>();
		bodyColliderCenter = bodyCollider.center;
		bodyColliderHeight = bodyCollider.height;
	}
	
	void FixedUpdate () {
		if(grounded)
		{
			canJump =true;
			if(joystickEvent != null){
				joystickEvent.StopJump();
			}
			if (jumpPressed) {
				Jump();
			}
		}
		
		// Scaling by mass makes the acceleration equal gravity for any mass, 10 units per second
		// squared by default.
		GetComponent<Rigidbody>().AddForce(new Vector3 (0, -gravity * GetComponent<Rigidbody>().mass, 0));
		grounded = false;
		jumpPressed = false;
	}
	
	/// <summary>
	/// A key press lasts one frame, which may have no physics step, so it is kept for the next one.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown("space"))
			jumpPressed = true;
	}
	
	public void JumpWithSpeed(float verticalSpeed) {
		Debug.Log("JumpWithSpeed " +verticalSpeed);
		if(joystickEvent){
			joystickEvent.HandleJump();			
		}
		Vector3 velocity = GetComponent<Rigidbody>().velocity;
		Debug.Log ("canJump :"+canJump);
		if(canJump)
		{		
			// Unlike Jump, this leaves canJump set, so each call before the next grounded step can
			// reset the vertical speed again.
			GetComponent<Rigidbody>().velocity = new Vector3(velocity.x, verticalSpeed, velocity.z);
		}
	}
	
	public void Jump() { 
		
		if(joystickEvent){
			joystickEvent.HandleJump();			
		}
		Vector3 velocity = GetComponent<Rigidbody>().velocity;
		
		if(canJump)
		{
			// With the defaults jumpHeight 2 and gravity 10, the launch speed is sqrt(40), about
			// 6.32. canJump stays false until a grounded FixedUpdate.
			GetComponent<Rigidbody>().velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);			
			canJump=false;
		}
	}
	
	public void Punch() {
		StartCoroutine(HandlePunch());
	}
	
	IEnumerator HandlePunch() {
		
		if(joystickEvent){
			joystickEvent.HitWithPaw(null);			
		}
		// For 0.25 seconds the capsule is 0.25 taller and its centre is shifted 0.1 back along z.
		// Then both return to the values saved in Start.
		bodyCollider.height = bodyColliderHeight + 0.25f;
		float bodyOffset = -0.1f;
		bodyCollider.center = new Vector3(bodyColliderCenter.x, bodyColliderCenter.y, bodyColliderCenter.z+bodyOffset);
		yield return new WaitForSeconds(0.25f);
		bodyCollider.center = bodyColliderCenter;
		bodyCollider.height = bodyColliderHeight;	
	}
	
	void OnCollisionStay () {
		// Any contact sets this, including walls, not only the floor below.
		grounded = true;    
	}
	
	float CalculateJumpVerticalSpeed () {
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt (2 * jumpHeight * gravity);
	}
}
