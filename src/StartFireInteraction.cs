/*
 * Drops the chemical glass by turning on gravity for the first rigidbody among it and its
 * children, and hides its smoke. One second later it lights the two fire children and plays audio;
 * after 2 s it triggers an emotion if an EmotionTrigger is attached.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class StartFireInteraction : Interaction
{

    public GameObject ChemicalGlass;

    // Use this for initialization
    void Start()
    {

    }
    override public void HandleInteraction()
    {
        ChemicalGlass.GetComponentInChildren<Rigidbody>().useGravity = true;
        ChemicalGlass.transform.FindChildByName("SmokeParticle").gameObject.SetActive(false);
        Invoke("StartFire", 1);
        Invoke("Emote", 2);
    }

    void StartFire()
    {
        transform.FindChildByName("Fire1").gameObject.SetActive(true);
        transform.FindChildByName("Fire2").gameObject.SetActive(true);
        StartAudio();
    }

    void Emote()
    {
        if (GetComponent<EmotionTrigger>() != null)
        {
            GetComponent<EmotionTrigger>().Emote();
        }
    }
}
