/*
 * Awake stores this object in the static Instance. HandleAchievement counts names containing
 * KnockOver10 and reports all other names at once. UnlockAnimalHeadAchievement records an animal
 * unlock in PlayerPrefs and reports its numbered achievement. ReportAchievement sends 100 percent
 * progress through Social. The counts are kept only in memory.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderboardServices : MonoBehaviour
{
    public Dictionary<string, int> AchivementCount = new Dictionary<string, int>();
    public GameObject SaveScoreAchievementsPanel;
    private string jumpyDogLeaderboardId = "YOUR_LEADERBOARD_ID";
    public Dictionary<string, string> AchievementsMap = new Dictionary<string, string>();
    public Dictionary<string, string> LeaderboardMap = new Dictionary<string, string>();
    /// <summary>
    /// Maps a lowercase animal name to the number appended to achievementAnimal; for example, fox
    /// gives achievementAnimal7.
    /// </summary>
    private Dictionary<string, int> AnimalAchivementNumber = new Dictionary<string, int>()
    {
		{ "cat", 1 },
		{ "cow", 2 },
		{ "dog", 3 },
		{ "duck", 4 },
		{ "eagle" , 5 },
		{ "elephant", 6 },
		{ "fox", 7 },
		{ "giraffe", 8 },
		{ "hippo", 9 },
		{ "horse", 10 },
		{ "leopard", 11 },
		{ "monkey", 12 },
		{ "mouse", 13 },
		{ "panda", 14 },
		{ "tiger", 15 },
		{ "whale", 16 },
		{ "shark", 17 },
		{ "wolf", 18 }
    };

	public static bool AttemptedSignOn = false;
	public static LeaderboardServices Instance;
	public static string AnimalUnlockPrefPrefix = "animal_unlocked_";
	private void SetupAchievementList()
	{

	}
    private string UseLeaderboardsPrefsKey = "UseLeaderboardsPrefsKey";

	public void HandleAchievement(string achievementName)
	{
        Debug.Log("HandleAchievement " + achievementName);
        // Such a name is reported only when its count reaches exactly 10. The first call stores 1,
        // the tenth call reaches 10 and reports, and later calls pass 10 without reporting again.
        if (achievementName.Contains("KnockOver10"))
        {
            if (AchivementCount.ContainsKey(achievementName))
            {
                AchivementCount[achievementName] += 1;
                if (AchivementCount[achievementName] == 10)
                {
                    ReportAchievement(achievementName);
                }
                Debug.Log(string.Format("HandleAchievement {0}", achievementName));

            }
            else
            {
                AchivementCount.Add(achievementName, 1);
            }
        }
        else
        {
            ReportAchievement(achievementName);
        }
	}

    public void CheckSaveScores()
    {

    }
    public void CheckShowLeaderboards()
    {


    }

    void Awake()
    {
        Instance = this;
    }

    public void SaveJumpyDogScore(int score)
    {
	}
    public void SaveSwingyCatScore(int score)
    {
	}
    void submitScoreSucceeded(string leaderboardId)
    {

    }

    void submitScoreFailed(string leaderboardId, string error)
    {
    }

    public void UnlockAnimalHeadAchievement(string animalname)
    {
        // Lowercasing lets Fox and fox find the same entry and the same key, animal_unlocked_fox.
        // An unknown name is logged and nothing is saved.
        var animal = animalname.ToLower();
        int number;
        if (!AnimalAchivementNumber.TryGetValue(animal, out number))
        {
            Debug.Log("UnlockAnimalHeadAchievement: no achievement for " + animalname);
            return;
        }
        PlayerPrefs.SetInt(AnimalUnlockPrefPrefix + animal, 1);
        // The unlock is written to disk before the report is attempted.
        PlayerPrefs.Save();
        ReportAchievement("achievementAnimal" + number);
	}
	void ReportAchievement(string achivementName)
	{
        // AchievementsMap gives a name its service id; a name without an entry is its own id.
        string id;
        if (!AchievementsMap.TryGetValue(achivementName, out id))
        {
            id = achivementName;
        }
        Social.ReportProgress(id, 100.0, success => Debug.Log(string.Format("ReportAchievement {0} ({1}): {2}", achivementName, id, success)));
    }
    public void ShowJumpDogLeaderboard()
    {
	}
    public void ShowSwingyCatLeaderboard()
    {
	}
    public void SaveScore(string sceneName, bool isTimeTrial = false)
    {
	}
}
