/*
 * Reports an interaction to the leaderboard service when an achievement name is set, then counts
 * the interaction with the game.
 */
using UnityEngine;

public class AchievementHandler : MonoBehaviour
{

    public string AchivementName;
	public string AchievementGroup;
    // Use this for initialization
    void Start()
    {
    }
    public void HandleAchivement()
    {
        Debug.Log("HandleAchivement");
		// A null or empty name skips the report, but the interaction is still counted below.
		if (!string.IsNullOrEmpty(AchivementName))
		{
	        Debug.Log("AchievementHandler HandleAchivement " + AchivementName);
			Debug.Log("LeaderboardServices.Instance " + LeaderboardServices.Instance);
	        LeaderboardServices.Instance.HandleAchievement(AchivementName);
		}
        Game.Instance.CountAchievementInteraction(this);
    }



}
