/*
 * Only plays the clip when triggered; no follow-on interaction runs.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class SimpleInteraction : Interaction {


	override public void HandleInteraction ()
	{
		StartAudio ();
	}


}
