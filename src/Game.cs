/*
 * Scene controller reached through the static Instance. Awake picks the pet to show, and Start
 * restores sound, camera range, the tutorial and saved progress, then totals the level's maximum
 * score from every ItemInteract and AchievementHandler in the scene. Interaction scripts report
 * back through CountItemInteraction, CountAchievementInteraction and ShowScore. These fill the
 * progress bar, save the best fraction per scene and, once progress passes MinLevelUnlock, show
 * the unlock panel, offer a rating prompt and freeze time. Static fields such as TotalScore,
 * PetName and CurrentAccessory carry state across scene loads, and GameExtensions adds transform
 * and string helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Analytics;
using System.Collections;
using Prime31;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to this scene's Game. AnimalChaseArea and HandleObjectAction read through it,
	/// so they rely on Awake having run first.
	/// </summary>
	public static Game Instance;
	/// <summary>
	/// Scene names in play order; LoadNextLevel loads the entry after the current scene, so
	/// "Classroom" leads to "Farm".
	/// </summary>
	public List<string> LevelOrder = new List<string>()
	{
		"Game", "Garden1", "Classroom", "Farm", "Playground"
	};
	/// <summary>
	/// Maps place keys to scene names. CheckLevelUnlock searches it in reverse to turn the loaded
	/// scene name back into a key of levelOrder.
	/// </summary>
	public static Dictionary<string, string> LevelDict = new Dictionary<string, string>()
	{
		{"Beach", "Beach"},
		{"House", "Game"},
		{"Garden", "Garden1"},
		{"School", "Classroom"},
		{"Farm", "Farm"},
		{"Playground", "Playground"}
	};
	public AudioClip GlassBreakAudioClip;
	public AudioClip CeramicGlassClinkAudioClip;
	public AudioClip[] ThudSounds;
	public AudioClip TinAudioClip;
	public GameObject TimerLabel;
	public GameObject ActionButton;
	public GameObject TutorialPanel;
	public GameObject Roof;

	/// <summary>
	/// Static, so the running total survives scene loads and is shown again in Start.
	/// </summary>
	[Header("Points")]
	public static int TotalScore;
	public static int TimeTrialScore;
	/// <summary>
	/// Joined with the scene name, e.g. "level_progress_Farm", to form the PlayerPrefs key for that
	/// scene's best completion fraction.
	/// </summary>
	public static string LevelProgressSavePrefix = "level_progress_";
	public enum PetType { Cat, NotCat};
	public static PetType CurrentPetType;
	public static string PetName;
	public GameObject[] Pets;
	public GameObject PetPlayer;
	public Image LevelCompleteBar;
	public Image ScoreStarImage;
	public GameObject LevelUnlockedPanel;
	/// <summary>
	/// The completion fraction must be strictly above this value before the next place unlocks.
	/// </summary>
	public float MinLevelUnlock = 0.5f;
	public static bool GooglePlayInited = false;
	public static bool GameStarted = false;

	public static string CurrentAccessory;

	[Header("Time Trial")]
	public GameObject TimeTrialPanel;
	public GameObject TimeTrialCompletePanel;
	public Text TimeTrialScoreText;

	[Header("Score")]
	public GameObject ScoreTextPrefab;
	public GameObject ScoreTextParent;
	public Text TotalScoreText;
	public GameObject ExclamationLabel;
	public GameObject Joystick;
	public GameObject JumpButton;
	public GameObject HitButton;
	public GameObject RatePanel;

	private bool LevelUnlockShown = false;
	/// <summary>
	/// Place keys in unlock order; these match the keys of LevelDict, not scene names.
	/// </summary>
	private string[] levelOrder = new string[]{"House", "Garden", "School", "Farm", "Playground"};
	private Text LoadLevelLabel;
	private GameObject HomeLabel;
	/// <summary>
	/// Filled once by CalculateLevelPoints and used as the divisor of every progress fraction.
	/// </summary>
	private int levelMaxScore;
	private int levelCurrentScore;
	private int itemInteractScoreAmt = 10;
	private int achievementScoreAmt = 10;
	private string NextLevelName;
	private float currentProgress;
	/// <summary>
	/// Static; UpdateTotalScore adds to TimeTrialScore only while this flag is set, between
	/// StartTimeTrial and StopTimeTrial.
	/// </summary>
	private static bool TimeTrialMode = false;
	/// <summary>
	/// Group names already scored in this scene. Item and achievement groups share this list, so a
	/// name counts at most once across both kinds.
	/// </summary>
	private List<string> usedItemInteractionGroups = new List<string>();

	void Awake()
	{
		Debug.Log("Pet Name : "+PetName);
		Instance = GetComponent<Game>();
		Debug.Log("Game Awake");
		// LoadPet runs before activation because it may replace PetPlayer with the pet that
		// matches PetName.
		LoadPet();

		PetPlayer.SetActive(true);
	}

	void Start()
	{
		var joystick = GetComponentInChildren<EasyJoystick>();
		// Forces the joystick's vertical speed to be negative; a value already zero or negative is
		// left unchanged.
		if (joystick && joystick.speed.y > 0)
		{
			joystick.speed = new Vector2(joystick.speed.x, -joystick.speed.y);
		}
		// Time.timeScale persists across scene loads, so a level reached after StopTime would stay
		// frozen without this reset. Scenes whose name contains "Redirect" keep their current
		// scale.
		if (!Application.loadedLevelName.Contains("Redirect"))
		{
			Time.timeScale = 1f;
		}
		if (Roof != null)
		{
			Roof.SetActive(true);
		}
		// Requires a scene object named "LoadingLabel" with a Text. The label stays hidden until a
		// level load or ShowLoading needs it.
		LoadLevelLabel = GameObject.Find("LoadingLabel").GetComponent<Text>();
		LoadLevelLabel.gameObject.SetActive(false);

		ToggleSound();
		TotalScoreText.text = string.Format("{0}", TotalScore);

		// Must run before any Count call so that progress fractions have their divisor.
		CalculateLevelPoints();
		// The best fraction saved earlier for this scene, default 0; UpdateLevelProgress only
		// overwrites it with higher values.
		currentProgress = PlayerPrefs.GetFloat(LevelProgressSavePrefix + Application.loadedLevelName, 0);

		UpdatePetSpecificTags();

		CheckShowTutorial();

		GameStarted = true;

		SetCameraQuality();

		// Points the camera rig's AutoCam at CharController when the rig exists.
		if (GameObject.Find("Multipurpose Camera Rig"))
		{
			GameObject.Find("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(GameObject.Find("CharController").transform);
		}

		Analytics.CustomEvent("level", new Dictionary <string, object>
		{
    		{ "name", Application.loadedLevelName }
		});
	}

	void SetCameraQuality()
	{
		// A camera already set to a far plane of 150 or less is left alone. Otherwise the HD
		// preference, on by default, picks 5000, and off picks 150.
		if (Camera.main.farClipPlane <= 150) return;
		if (PlayerPrefsX.GetBool(StartUI.HDQualityPref, true))
		{
			if (Camera.main)
			{
				Camera.main.farClipPlane = 5000;
			}
		}
		else 
		{
			if (Camera.main)
			{
				Camera.main.farClipPlane = 150;
			}
		}
	}

	void CheckShowTutorial()
	{
		// Shown only once across sessions, because the flag is saved before the panel opens.
		// Movement, jump and hit controls stay hidden until StartGameFromTutorial turns them back
		// on.
		if (!PlayerPrefsX.GetBool("Tutorial", false) && !Application.loadedLevelName.Contains("Redirect"))
		{
			PlayerPrefsX.SetBool("Tutorial", true);
			PlayerPrefs.Save();
			TutorialPanel.SetActive(true);
			Joystick.SetActive(false);
			JumpButton.SetActive(false);
			HitButton.SetActive(false);
		}
		
	}

	void UpdatePetSpecificTags()
	{
		// For non-cat pets every ScratchObject loses its tag, so HandleObjectAction never offers
		// the scratch action for them.
		if (CurrentPetType != PetType.Cat)
		{
			var objs = GameObject.FindGameObjectsWithTag("ScratchObject");
			foreach (var o in objs)
			{
				o.tag = "Untagged";
			}

		}
	}
	
	/// <summary>
	/// Adds 10 for each ungrouped ItemInteract and 10 once for each distinct InteractionGroup, then
	/// does the same for AchievementHandlers and their groups. Example: two ungrouped items plus
	/// three items in group "Bowl" give 30. All group names go into one list, so an achievement
	/// group that shares a name with an item group adds nothing.
	/// </summary>
	void CalculateLevelPoints()
	{
		var usedGroupNames = new List<string>();
		var itemInteractions = FindObjectsOfType<ItemInteract>();
		foreach (var itemInteract in itemInteractions)
		{
			if (string.IsNullOrEmpty(itemInteract.InteractionGroup))
			{
				levelMaxScore += itemInteractScoreAmt;
			}
			else 
			{
				if (!usedGroupNames.Contains(itemInteract.InteractionGroup))
				{
					levelMaxScore += itemInteractScoreAmt;
					usedGroupNames.Add(itemInteract.InteractionGroup);
				}
			}
		}

		var usedAchievementGroupNames = new List<string>();
		var achievementHandlers = FindObjectsOfType<AchievementHandler>();
		foreach (var achievement in achievementHandlers)
		{
			if (string.IsNullOrEmpty(achievement.AchievementGroup))
			{
				levelMaxScore += achievementScoreAmt;
			}
			else
			{
				if (!usedGroupNames.Contains(achievement.AchievementGroup))
				{
					levelMaxScore += achievementScoreAmt;
					usedGroupNames.Add(achievement.AchievementGroup);
				}
			}
		}
	}

	/// <summary>
	/// Undoes CheckShowTutorial by hiding the panel and restoring the three controls.
	/// </summary>
	public void StartGameFromTutorial()
	{
		Debug.Log("StartGameFromTutorial");
		TutorialPanel.SetActive(false);
		this.Joystick.SetActive(true);
		JumpButton.SetActive(true);
		HitButton.SetActive(true);
	}

	/// <summary>
	/// Mirrors CalculateLevelPoints. An ungrouped item adds 10 on every call, while a grouped item
	/// adds 10 only on the first call from its group in this scene.
	/// </summary>
	public void CountItemInteraction(ItemInteract itemInteract)
	{
		if (string.IsNullOrEmpty(itemInteract.InteractionGroup))
		{
			levelCurrentScore += itemInteractScoreAmt;
		}
		else 
		{
			if (!usedItemInteractionGroups.Contains(itemInteract.InteractionGroup))
			{
				levelCurrentScore += itemInteractScoreAmt;
				usedItemInteractionGroups.Add(itemInteract.InteractionGroup);
			}
		}
		UpdateLevelProgress();
	}

	/// <summary>
	/// Uses the same group list as items, so a name shared with an item group is counted only once
	/// between the two.
	/// </summary>
	public void CountAchievementInteraction(AchievementHandler achievement)
	{
		if (string.IsNullOrEmpty(achievement.AchievementGroup))
		{
			levelCurrentScore += achievementScoreAmt;
		}
		else
		{
			if (!usedItemInteractionGroups.Contains(achievement.AchievementGroup))
			{
				levelCurrentScore += achievementScoreAmt;
				usedItemInteractionGroups.Add(achievement.AchievementGroup);
			}
		}
		UpdateLevelProgress();
	}

	public void CountBehaviourInteraction(PeopleBehavior behavior)
	{
		
	}

	/// <summary>
	/// Progress is the current score over the maximum; for example, 30 of 120 gives a bar fill of
	/// 0.25. If levelMaxScore is 0, the float division yields Infinity or NaN rather than throwing.
	/// </summary>
	void UpdateLevelProgress()
	{
		Debug.Log("levelCurrentScore"+levelCurrentScore);
		Debug.Log("levelMaxScore"+levelMaxScore);
		Debug.Log("(float)levelCurrentScore / (float)levelMaxScore"+(float)levelCurrentScore / (float)levelMaxScore);

		var val = (float)levelCurrentScore / (float)levelMaxScore;
		LevelCompleteBar.fillAmount = val;
		Debug.Log(string.Format("LevelCompleteBar.value {0}", val));

		ScoreStarImage.GetComponent<Bounce>().DoBounce();
		// Only a better fraction is written, so replaying a level never lowers its saved progress.
		if (val > currentProgress)
		{
			Debug.Log(string.Format("Saving progress {0} : {1}", LevelProgressSavePrefix+Application.loadedLevelName, val));
			PlayerPrefs.SetFloat(LevelProgressSavePrefix+Application.loadedLevelName, val);
			currentProgress = val;
		}

		CheckLevelUnlock();
	}

	void CheckLevelUnlock()
	{
		// Reverse lookup from scene name to place key: "Classroom" gives "School", index 2 in
		// levelOrder, so the next place is "Farm". A scene missing from levelOrder, such as
		// "Beach", gives index -1 and so the next place "House". On "Playground", nextLevel stays
		// empty and nothing unlocks.
		var currentLevel = LevelDict.FirstOrDefault(x => x.Value == Application.loadedLevelName).Key;
		string nextLevel = string.Empty;
		int current = System.Array.IndexOf(levelOrder, currentLevel);
		if (current + 1 < levelOrder.Length)
		{
			nextLevel = levelOrder[current + 1];
		}

		float val = (float)levelCurrentScore / (float)levelMaxScore;
		// Happens at most once per Game instance. It needs progress above MinLevelUnlock, a next
		// place, and that place not already unlocked under the lowercased PlacePrefix key.
		if (val > MinLevelUnlock && !LevelUnlockShown && !string.IsNullOrEmpty(nextLevel) && !IAPStoreManager.CheckUnlocked(IAPStoreManager.PlacePrefix+nextLevel.ToLower()))
		{
			LevelUnlockedPanel.SetActive(true);
			LevelUnlockShown = true;
			// Invoke counts in scaled time, so the rating popup at 2 s fires before StopTime
			// freezes the game at 2.1 s; ResumeNormalTime later restores the scale.
			Invoke("ShowRatingPopup", 2);

			Invoke("StopTime", 2.1f);
			IAPStoreManager.SaveUnlocked(IAPStoreManager.PlacePrefix+nextLevel, false);
		}
	}

	void StopTime()
	{
		Time.timeScale = 0;
	}

	void ShowRatingPopup()
	{
		Debug.Log("UniRateRatedVersionChecked : "+PlayerPrefs.GetInt("UniRateRatedVersionChecked"));
		// Shown only if a panel is assigned, the player has not rated yet (flag 0, which is also
		// the default) and a rating URL exists.
		if (RatePanel && PlayerPrefs.GetInt("UniRateRatedVersionChecked") == 0 && !string.IsNullOrEmpty(StartUI.RateURL))
		{
			RatePanel.SetActive(true);
		}
	}

	public void DoInGameRating()
	{
		Debug.Log("Rating url : "+StartUI.RateURL);
		if (!string.IsNullOrEmpty(StartUI.RateURL))
		{
			Application.OpenURL(StartUI.RateURL);
			// Marks the game as rated so that ShowRatingPopup stays hidden afterwards.
			PlayerPrefs.SetInt("UniRateRatedVersionChecked", 1);
			PlayerPrefs.Save();
		}
	}

	public void LoadNextLevel()
	{
		// Only players with no purchases see the interstitial ad.
		if (!IAPStoreManager.HasBoughtAnyItems())
		{
			AdMediation.Instance.ShowInterstitalAd(true);
		}
		// Takes the scene after the current one in LevelOrder; "Farm" at index 3 loads
		// "Playground".
		var currentLevelName = LevelOrder[LevelOrder.IndexOf(Application.loadedLevelName)+1];
		LevelUnlockedPanel.SetActive(false);
		StartCoroutine(LoadGameLevelAsync(currentLevelName));
	}

	/// <summary>
	/// Polls the async load once per frame and shows its progress as a whole percent; progress 0.42
	/// shows "Loading 42%".
	/// </summary>
	IEnumerator LoadGameLevelAsync(string levelName)
	{
		var async = Application.LoadLevelAsync(levelName);
		while (!async.isDone)
		{
			LoadLevelLabel.gameObject.SetActive(true);
			LoadLevelLabel.text = string.Format("Loading {0}%", (int)(async.progress * 100));
			yield return null;
		}
	}

	public void PlayThudSound()
	{
		// Integer Random.Range excludes its maximum, so any clip index from 0 to Length-1 can
		// play.
		GetComponent<AudioSource>().PlayOneShot(ThudSounds[Random.Range(0, ThudSounds.Length)]);
	}

	void HideLevelUnlockPanel()
	{
		LevelUnlockedPanel.SetActive(false);
	}

	void LoadPet()
	{
		// With no chosen name, the pet defaults to "Shadow" as a non-cat. The pet whose name
		// matches PetName, ignoring case, is activated and becomes PetPlayer, and all others are
		// deactivated. If none matches, PetPlayer keeps its assigned object.
		if (PetName == null)
		{
			PetName = "Shadow";
			CurrentPetType = PetType.NotCat;
		}
		foreach (var pet in Pets)
		{
			if (PetName.ToLower() != pet.name.ToLower())
			{
				pet.SetActive(false);
			}
			else 
			{
				pet.SetActive(true);
				PetPlayer = pet;
			}
		}

		// Any accessory other than "none" is loaded from Resources/Accessories by name,
		// instantiated and handed to the pet's WearItems. The hat, glasses and moustache anchors
		// are first found by recursive name search.
		if (!string.IsNullOrEmpty(CurrentAccessory) && CurrentAccessory.ToLower() != "none")
		{
			Debug.Log("CurrentAccessory : "+CurrentAccessory);
			var wearItems = PetPlayer.transform.FindChildByName("WearItems").GetComponent<WearItems>();
			wearItems.WearHatPoint = PetPlayer.transform.FindChildByName("HatPoint").gameObject;
			wearItems.WearGlassesPoint = PetPlayer.transform.FindChildByName("GlassesPoint").gameObject;
			wearItems.WearMoustachePoint = PetPlayer.transform.FindChildByName("MoustachePoint").gameObject;

			var go = Resources.Load(string.Format("{0}/{1}", "Accessories", CurrentAccessory), typeof(GameObject)) as GameObject;
			GameObject itemToWear = Instantiate(go);
			wearItems.StartMenuWearItem(itemToWear);
		}
	}

	void ToggleSound()
	{
		// Sound defaults to on. When on, the scene's GameMusic plays; when off, only the
		// CharController's AudioSource is muted.
		var soundOn = PlayerPrefsX.GetBool(SoundToggle.SoundOnPref, true);
		if (soundOn)
		{
			if (GameObject.Find("GameMusic"))
			{
				GameObject.Find("GameMusic").GetComponent<AudioSource>().Play();
			}
		}
		else 
		{
			if (GameObject.Find("CharController").GetComponent<AudioSource>() != null)
			{
				GameObject.Find("CharController").GetComponent<AudioSource>().volume = 0;
			}
		}
	}

	/// <summary>
	/// Spawns a popup such as "+10 Cup" at ScoreTextParent's origin and moves it up 600 local units
	/// over 2 s, then destroys it. Its text alpha fades from 1 to 0 over 1 s, and the points are
	/// added to the totals.
	/// </summary>
	public void ShowScore(string itemName, int itemScore)
	{
		var textgo = Instantiate(ScoreTextPrefab);
		textgo.transform.parent = ScoreTextParent.transform;
		textgo.transform.localPosition = Vector3.zero;
		textgo.GetComponentInChildren<Text>().text = string.Format("+{0} {1}", itemScore, itemName);
		// move upwards
		LeanTween.moveLocalY(textgo, 600, 2).setOnComplete(()=>{Destroy(textgo);});
		// fade out
		LeanTween.value(textgo, 1, 0, 1).setOnUpdate((float val)=>
		                                             {textgo.GetComponentInChildren<Text>().color = new Color(1,1,1,val);});
		UpdateTotalScore(itemScore);
	}

	/// <summary>
	/// TotalScore always grows, while TimeTrialScore grows only during a running time trial.
	/// </summary>
	void UpdateTotalScore(int itemScore)
	{
		TotalScore += itemScore;
		TotalScoreText.text = string.Format("{0}", TotalScore);
		if (TimeTrialMode)
		{
			TimeTrialScore += itemScore;
		}
	}

	public void ShowLoading(string text)
	{
		LoadLevelLabel.gameObject.SetActive(true);
		LoadLevelLabel.text = text;
		// HideLoading clears the label two seconds later in scaled time.
		Instance.Invoke("HideLoading", 2);
	}

	void HideLoading()
	{
		LoadLevelLabel.gameObject.SetActive(false);
	}

	public void ShowHideActionButton(bool show)
	{
		ActionButton.SetActive(show);
	}

	public void ShowTimeTrialInfo()
	{
		TimeTrialPanel.SetActive(true);
	}

	public void HideTimeTrial()
	{
		TimeTrialPanel.SetActive(false);
	}

	public void HideTimeCompleteTrial()
	{
		TimeTrialCompletePanel.SetActive(false);
	}

	/// <summary>
	/// Resets TimeTrialScore before setting TimeTrialMode, so the trial counts only points scored
	/// after this call.
	/// </summary>
	public void StartTimeTrial()
	{
		TimeTrialPanel.SetActive(false);
		TimerLabel.SetActive(true);
		TimerLabel.GetComponentInChildren<Timer>().StartTimer();
		TimeTrialScore = 0;
		TimeTrialMode = true;
	}

	public void StopTimeTrial()
	{
		Debug.Log("StopTimeTrial");
		// Clears the mode first, so later points no longer add to the trial score shown.
		TimeTrialMode = false;
		TimeTrialCompletePanel.SetActive(true);
		TimeTrialScoreText.text = string.Format("{0}", TimeTrialScore);
		TimerLabel.SetActive(false);
	}

	public void TweetTimeTrialScore()
	{
		// Shares a message with the trial score through the Android native share intent.
		var message = string.Format("I just scored {0} on Pet Simulator. It's super fun! Amazon: http://amzn.to/1Ops3OT", TimeTrialScore);
		EtceteraAndroid.shareWithNativeShareIntent(message, message, message, null);
	}

	public void ShowTimeTrialLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}

	/// <summary>
	/// Undoes StopTime after the unlock panel and shows an interstitial ad.
	/// </summary>
	public void ResumeNormalTime()
	{
		Time.timeScale = 1;
		AdMediation.Instance.ShowInterstitalAd(true);
	}
}

public static class GameExtensions
{
	/// <summary>
	/// Lazy: the action runs on each item only as the returned sequence is enumerated. Calling
	/// ForEach without consuming the result does nothing.
	/// </summary>
	public static IEnumerable<T> ForEach<T>(this IEnumerable<T> enumeration,
	                                        System.Action<T> action) {
		foreach (T item in enumeration) {
			action(item);
			yield return item;
		}
	}
	
	/// <summary>
	/// Depth-first search that checks the transform itself first, then its children in order. It
	/// returns the first exact, case-sensitive name match, or null if none is found.
	/// </summary>
	public static Transform FindChildByName(this Transform t, string name)
	{
		if (t.name == name)
			return t;
		for (int i = 0, count = t.childCount; i < count; i++)
		{
			var child = FindChildByName(t.GetChild(i), name);
			if (child != null)
			{
				return child;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts the transform at its parent's origin with no rotation and unit scale.
	/// </summary>
	public static void ResetTransformation(this Transform trans)
	{
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Inserts a space and lowercases three kinds of character: a capital after a lowercase letter,
	/// a capital that starts a lowercase run after another character, and a digit after a non-digit
	/// that is not last. "HelloWorld" becomes "Hello world" and "ABCDef" becomes "ABC def".
	/// </summary>
	public static string SpaceBeforeCapitals(this string value)
	{
		var result = System.Text.RegularExpressions.Regex.Replace(value,
		                                                          @"(?<=[a-z])(?<x>[A-Z])|(?<=.)(?<x>[A-Z])(?=[a-z])|(?<=[^0-9])(?<x>[0-9])(?=.)",
		                                                          me => " " + me.Value.ToLower());
		return result;
	}
}
