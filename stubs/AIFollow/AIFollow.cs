// Stand-in for the AIFollow chaser component: a plain component holding whether it follows.
using UnityEngine;

public class AIFollow : MonoBehaviour
{
    public bool FollowEnabled;
}
