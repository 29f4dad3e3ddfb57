/*
 * Declares an interaction whose handler and helper methods all have empty bodies, so triggering it
 * does nothing.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;
using UnityEngine.UI;


public class WinItemInteraction : Interaction
{

    // Use this for initialization
    void Start()
    {

    }
    override public void HandleInteraction()
    {

    }

    void HideBubble()
    {

    }

    void PutItemOnPet()
    {

    }
}
