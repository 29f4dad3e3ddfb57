/*
 * Scores a prop the first time the player, or an object tagged for driving or colliding, hits it.
 * That first hit shows the score, releases and pops the rigidbody, triggers an emotion, and plays
 * a sound chosen by material. Achievement handling repeats on every such hit. Glass or ceramic
 * items also play a break sound whenever they hit anything whose name contains "Floor".
 */
#pragma warning disable 0168
#pragma warning disable 0219
using System;
using UnityEngine;


public class ItemCollision : MonoBehaviour
{

    public string ItemName;
    public int CollisionScore;
    public bool IsGlassCeramic;
    public bool IsTin;
    public float UpForce = 5;
    /// <summary>
    /// Set after the first qualifying hit, so the score, pop and sound happen once.
    /// </summary>
    private bool Collided;
    private Rigidbody rigidbody;

    // Use this for initialization
    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "CharController" || collision.gameObject.tag == "DriveObject" || collision.gameObject.tag == "DriveToObject" || collision.gameObject.tag == "CollideObject")
        {
            if (!Collided)
            {

                Game.Instance.ShowScore(ItemName, CollisionScore);

                if (rigidbody != null)
                {
                    rigidbody.isKinematic = false;
                    // Impulse mode changes velocity at once by UpForce divided by mass: with
                    // UpForce 5 and mass 1, the item leaves at 5 m/s upward.
                    rigidbody.AddForce(Vector3.up * UpForce, ForceMode.Impulse);
                }
                if (GetComponent<EmotionTrigger>() != null)
                {
                    GetComponent<EmotionTrigger>().Emote();
                }
                Collided = true;
                if (IsGlassCeramic)
                {

                    Game.Instance.GetComponent<AudioSource>().PlayOneShot(Game.Instance.CeramicGlassClinkAudioClip);
                }
                else if (IsTin)
                {
                    Game.Instance.GetComponent<AudioSource>().PlayOneShot(Game.Instance.TinAudioClip);

                }
                else
                {
                    Game.Instance.PlayThudSound();
                }
            }
            //Achivemnet handler
            if (GetComponent<AchievementHandler>() != null)
            {
                GetComponent<AchievementHandler>().HandleAchivement();
            }
        }

        // Checked for any collider, not just the ones above, and never latched, so each floor
        // contact plays the break clip again.
        if (IsGlassCeramic) {
			if (collision.gameObject.name.Contains ("Floor")) {
				Game.Instance.GetComponent<AudioSource>().PlayOneShot(Game.Instance.GlassBreakAudioClip);
			}
		}
    }
}
