/*
 * Shows a message in a speech bubble label, fires an optional animation trigger on the giver, can
 * drop the held Item after a delay, and hides the bubble 5 s later. It never calls the follow-on
 * interaction.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System;
using UnityEngine;
using UnityEngine.UI;


public class RecieveItemInteraction : Interaction
{

    public GameObject Item;
    public GameObject[] TriggerObjects;
    [TextArea(3, 10)]
    public string MessageText;
    public Text SpeedBubbleLabel;
    public bool RemoveAfterShow;
    public bool DropItem;
    public float DropItemDelay;
    public string GiverStartAnimTrigger;

    // Use this for initialization
    void Start()
    {

    }
    override public void HandleInteraction()
    {
        Debug.Log("GiveItemInteraction HandleInteraction");
        // Both a label and non-empty text are needed; otherwise the bubble is left as it was.
        if (SpeedBubbleLabel != null && !String.IsNullOrEmpty(MessageText))
        {
            SpeedBubbleLabel.enabled = true;
            SpeedBubbleLabel.text = MessageText;
        }
        if (!String.IsNullOrEmpty(GiverStartAnimTrigger))
        {
            GetComponent<Animator>().SetTrigger(GiverStartAnimTrigger);
        }
        if (DropItem)
        {
            Invoke("HandleDropItem", DropItemDelay);
        }
        Invoke("HideBubble", 5);
    }

    void HandleDropItem()
    {
        // Making the item dynamic and detaching it from its parent lets it fall under physics from
        // where it was held.
        Item.GetComponent<Rigidbody>().isKinematic = false;
        Item.transform.parent = null;
    }

    void HideBubble()
    {
        // Runs 5 s later even without a message.
        if (SpeedBubbleLabel != null)
            SpeedBubbleLabel.enabled = false;
    }
}
