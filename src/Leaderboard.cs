/*
 * A component holding a user name, a score panel field and an empty SaveScore.
 */
using UnityEngine;

using UnityEngine.UI;

public class Leaderboard : MonoBehaviour
{
    string userName;

    GameObject ScorePanel;
    // Use this for initialization
    void Start()
    {

    }

    public void SaveScore( )
    {

    }



}
