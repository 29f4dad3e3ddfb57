/*
 * A component with no fields or methods.
 */
using UnityEngine;

public class MeshDump : MonoBehaviour
{

}
