/*
 * Writes MessageText into the GameTalkText label and plays the clip. After 5 s it hides the label,
 * runs the follow-on and, if DestroyAfter is set, removes this component.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// MonoBehavior class that show Text
/// </summary>
public class SpeechInteraction : Interaction
{

    [TextArea(3, 10)]
    public string MessageText;
    private Text SpeedBubbleLabel;

    public bool DestroyAfter;

    public override void HandleInteraction()
    {
        // Looked up on every call, so the object must exist whenever the interaction fires.
        SpeedBubbleLabel = GameObject.Find("GameTalkText").GetComponent<Text>();
        //Show speed bubble on 
        Debug.Log("SpeechInteraction HandleInteraction");
        if (SpeedBubbleLabel != null && !String.IsNullOrEmpty(MessageText))
        {
            SpeedBubbleLabel.enabled = true;
            SpeedBubbleLabel.text = MessageText;
        }

        Invoke("HideBubble", 5);
        StartAudio();

    }

    void HideBubble()
    {
        SpeedBubbleLabel.enabled = false;
        // Calls this class's own HandleFollowOnInteraction, which hides the base version and skips
        // its particle removal.
        HandleFollowOnInteraction();
        if (DestroyAfter)
        {
            Destroy(this);
        }
    }


    /// <summary>
    /// Handles the interaction function
    /// </summary>

    public void HandleFollowOnInteraction()
    {
        if (FollowOnInteraction != null)
        {
            FollowOnInteraction.HandleInteraction();
        }
    }


}
