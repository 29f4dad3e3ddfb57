/*
 * Hides its props at start. On the first ActivateProps call, it shows them one at a time with
 * random 1 to 3 second gaps, turns on gravity for the first Rigidbody found on each prop or its
 * children, and hides each prop again 4 seconds after it appears.
 */
using UnityEngine;
using System.Collections;

public class EnableProps : MonoBehaviour 
{
	public GameObject[] Props;
	
	public bool DoEnable = true;
	
	bool activated = false;
	
	// Use this for initialization
	void Start () 
	{
		foreach(GameObject go in Props)
		{
			// Props tagged NoHideTag are left as they are.
			if(go.tag != "NoHideTag")
				go.SetActive(false);
		}
	}
	
	public void ActivateProps()
	{
		Debug.Log(gameObject + " ActivateProps");
		
		// The activated flag makes later calls do nothing, so the sequence runs once per
		// component.
		if(!activated)
			StartCoroutine(ActivateTimedProps());
			
		activated = true;
	}
	
	IEnumerator ActivateTimedProps()
	{
		// first is cleared only after a prop is shown, so the first prop appears with no delay.
		// With DoEnable false, nothing is shown and no wait happens.
		bool first = true;
		foreach(GameObject go in Props)
		{
			if(!first)
				yield return new WaitForSeconds(Random.Range(1f, 3f));
			
			if(DoEnable)
			{
				go.SetActive(true);
				
				if(go.GetComponentInChildren<Rigidbody>() != null)
				{
					go.GetComponentInChildren<Rigidbody>().useGravity = true;
				}
				
				StartCoroutine(DisableProp(go));
				
				first = false;
			}
		}
	}
	
	IEnumerator DisableProp(GameObject go)
	{
		// Each prop has its own timer, so it is hidden 4 seconds after it was shown, whatever
		// happens to the others.
		yield return new WaitForSeconds(4);
	
		go.SetActive(false);
	}
}
