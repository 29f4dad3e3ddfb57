/*
 * Drops held items by activating them, unparenting them and handing them to physics. With DropAll
 * every listed item falls at once. Otherwise each call drops one item, Item if set or else the
 * first entry left in Items. The follow-on runs only when something fell.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItemInteraction:Interaction {
	public GameObject Item;

	public List<GameObject> Items;

	public bool DeleteOnComplete;
	public bool DropAll;

	// Use this for initialization
	void Start () {
	
	}

	public override void HandleInteraction () {
		
		Debug.Log ("DropItemInteraction HandleInteraction");

		if (DropAll) {
			foreach (GameObject go in Items) {
				go.SetActive (true);
				go.transform.parent = null;
				
				go.GetComponent<Rigidbody> ().useGravity = true;
				go.GetComponent<Rigidbody> ().isKinematic = false;
			}
		}else {
			if(Item==null && Items.Count>0) {
				// Taking and removing the first entry means repeated calls work through the list
				// in order until it is empty.
				Item = Items[0];
				Items.Remove(Item);
			}

			if(Item!=null) {
				Item.SetActive (true);
				Item.transform.parent = null;
				
				Item.GetComponent<Rigidbody> ().useGravity = true;
				Item.GetComponent<Rigidbody> ().isKinematic = false;
				// Cleared so the next call takes the next entry in the list.
				Item=null;	
				HandleFollowOnInteraction ();
			}
		}
		StartAudio ();
		if(DeleteOnComplete) {
			// Removal waits 2 seconds; Delete clears the tag before destroying the component.
			Invoke ("Delete", 2);
		}
	}

	void Delete() {
		this.gameObject.tag = "Untagged";
		Destroy (this);
	}
}
