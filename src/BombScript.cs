using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BombScript : MonoBehaviour
{
	static float		power;
	public static bool	canExploade;
	public static int	noHitCounter;
	static int			pushFrame				= -1;
	public bool			canBombMove				= true;
	public bool			finalPlacement;
	public float		blastRadius				= 3f;
	public float		upwardsModifier			= 1f;
	public GameObject	explosionFx;
	
	// gameManager.Awake sets this once per level load (its statics' reset point), so the bomb statics start fresh there too.
	public static float _power
	{
		get { return power; }
		set { power = value; canExploade = false; noHitCounter = 0; pushFrame = -1; }
	}
	
	// While it may move and the pointer is held, the bomb follows the pointer on the horizontal plane at its height.
	public virtual void Update ()
	{
		if (!canBombMove)
			return;
		bool held = Input.touchCount > 0 || Input.GetMouseButton(0);
		if (!held)
		{
			canBombMove = false;
			finalPlacement = true;
			return;
		}
		if (Camera.main == null)
			return;
		Vector3 screen = Input.touchCount > 0 ? (Vector3)Input.touches[0].position : Input.mousePosition;
		Ray ray = Camera.main.ScreenPointToRay(screen);
		if (Mathf.Abs(ray.direction.y) < 1e-5f)
			return;
		float t = (transform.position.y - ray.origin.y) / ray.direction.y;
		if (t > 0)
			transform.position = ray.origin + ray.direction * t;
	}
	
	// A push is seen in LateUpdate (after gameManager's Update set the flag); the first bomb to see it turns it into this frame's number and clears it, so only bombs placed at that frame explode and later ones wait for the next push.
	public virtual void LateUpdate ()
	{
		if (canExploade)
		{
			canExploade = false;
			pushFrame = Time.frameCount;
		}
		if (pushFrame == Time.frameCount && finalPlacement)
			Explode();
	}
	
	public virtual void Explode ()
	{
		finalPlacement = false;
		Vector3 at = transform.position;
		bool hit = false;
		HashSet<Object> seen = new HashSet<Object>();
		foreach (Collider c in Physics.OverlapSphere(at, blastRadius))
		{
			GameObject go = c.gameObject;
			if (go == gameObject)
				continue;
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && seen.Add(rb))
				rb.AddExplosionForce(_power, at, blastRadius, upwardsModifier, ForceMode.Impulse);
			if (!seen.Add(go))
				continue;
			if (go.tag == "monster")
				gameManager.destroyedEnemy++;
			else if (go.tag == "goodguy")
				gameManager.destroyedGoodguy++;
			else
				continue;
			hit = true;
			// Inactive at once, so another bomb of the same push cannot count it again.
			go.SetActive(false);
			Destroy(go);
		}
		if (!hit)
			noHitCounter++;
		if (explosionFx != null)
			Destroy(Instantiate(explosionFx, at, Quaternion.identity), 2f);
		Destroy(gameObject);
	}
}
