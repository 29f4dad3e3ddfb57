// Stand-in for the Exploder plug-in's ExploderObject: hides the exploded object, cuts no meshes.
using UnityEngine;

namespace Exploder
{
    public class ExploderObject : MonoBehaviour
    {
        public void ExplodeObject(GameObject obj)
        {
            Debug.Log("Exploder: " + obj.name);
            obj.SetActive(false);
        }
    }
}
