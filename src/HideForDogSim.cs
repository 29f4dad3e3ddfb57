/*
 * Hides its game object as soon as Unity starts this component.
 */
using UnityEngine;

public class HideForDogSim : MonoBehaviour
{
    void Start()
    {
        // Inactive objects stop receiving further Unity update calls.
        gameObject.SetActive(false);
    }

}
