/*
 * Shatters this object through the ExplodeHandler exploder the first time it hits an object whose
 * tag matches CollisionTag, ignoring case, and fires its EmotionTrigger if it has one.
 */
using UnityEngine;

public class ExplodeCollide : MonoBehaviour
{

    Exploder.ExploderObject Exploder;
    bool Collided;
    public string CollisionTag = "Floor";

    float timeUntilStarted = 2f;

    bool Started;
	// Use this for initialization
	void Start()
	{
        Exploder = GameObject.Find("ExplodeHandler").GetComponent<Exploder.ExploderObject>();
        // Contacts during the first timeUntilStarted seconds, 2 by default, are ignored.
        Invoke("MakeBreakable", timeUntilStarted);
	}
    void MakeBreakable()
    {
        Started = true;
    }

	void OnCollisionEnter(Collision collision)
	{
        if (Started && !Collided && collision.gameObject.tag.ToLower() == CollisionTag.ToLower())
        {
            
            Exploder.ExplodeObject(gameObject);
            if (GetComponent<EmotionTrigger>()!=null)
            {
                GetComponent<EmotionTrigger>().Emote();
            }
            // Setting the flag keeps later hits from exploding the object again.
            Collided = true;
        }
    }

}
