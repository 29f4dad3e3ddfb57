/*
 * Awards an item's score once when the item is interacted with, then runs its achievement handler
 * and reports the item to the game's interaction count.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class ItemInteract : MonoBehaviour
{

    public string ItemName;
    public int CollisionScore;
    public string InteractionGroup;
    private bool Interacted;

	// Use this for initialization
	void Start () {
		
	}

    public void HandleInteractionScore()
    {
        if (!Interacted)
        {

            Game.Instance.ShowScore(ItemName, CollisionScore);
            // Set before the counting calls, so later calls return without effect.
            Interacted = true;

            //Achivemnet handler
            if (GetComponent<AchievementHandler>() != null)
            {
                GetComponent<AchievementHandler>().HandleAchivement();
            }

            Game.Instance.CountItemInteraction(this);
        }
    }
}
