/*
 * Flattens a corn stalk when something collides with it: it is laid on its side at a random yaw
 * from -90 to 89 degrees and its box collider is removed.
 */
using UnityEngine;

public class CornCollider : MonoBehaviour
{

    void OnCollisionEnter(Collision col)
    {
        CornFlatten();
    }

    void CornFlatten()
    {
        transform.localEulerAngles = new Vector3(0, Random.Range(-90, 90), -90);
        Destroy(GetComponent<BoxCollider>());
    }

    /// <summary>
    /// Lifts the stalk 30 to 39 units and moves it -10 to 9 units on x and z, over 1 to 1.5
    /// seconds, then destroys it when that time ends.
    /// </summary>
    void CornFlyAway()
    {
        var minDist = 1f;
        var randomHeight = 30 + Random.Range(0, 10);
        var randomX = Random.Range(-10, 10);
        var randomZ = Random.Range(-10, 10);

        var newPosition = new Vector3(transform.position.x + randomX, transform.position.y + randomHeight, transform.position.z + randomZ);
        var randomTime = (Random.Range(0f, .5f) * minDist) + minDist;
        LeanTween.move(gameObject, newPosition, randomTime);
        Invoke("DestroyCorn", randomTime);
    }

    void DestroyCorn()
    {
        Destroy(gameObject);
    }
}
