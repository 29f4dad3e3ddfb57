/*
 * Passes trigger entries from objects tagged Player, DriveToObject or CollideObject to two
 * handlers on this object. The enabled ItemInteract gets the score call when GiveScore is set,
 * then the enabled Interaction is handled.
 */
using UnityEngine;

public class ColliderInteractionTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public bool GiveScore=true;

	void OnTriggerEnter (Collider col) {

		if (col.tag == "Player" || col.tag == "DriveToObject" ||col.tag == "CollideObject") {
						if (GetComponent<ItemInteract> () != null) {
				if(GiveScore && GetComponent<ItemInteract>().enabled)
					GetComponent<ItemInteract>().HandleInteractionScore();
				}

						if (GetComponent<Interaction> () != null) {
								if (GetComponent<Interaction> ().enabled)
										GetComponent<Interaction> ().HandleInteraction ();
						}
				}
	}

}
