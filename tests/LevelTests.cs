/*
 * Builds the "Game" level through Host with a chosen pet, accessory, tutorial state and sound
 * setting, then checks level start-up, scoring, saved progress, unlocking the next place, the time
 * trial and achievement reports. Level resets the static Game scores and pet choices, and
 * registers a scene builder that runs Scenes.GameLevel and then the optional add callback. It
 * loads that scene and steps one frame. MoveTo scores by placing the player on an item, and Score
 * by calling HandleInteractionScore directly. The tests use "Ball" and "Bowl" without adding them,
 * so both come with the scene that Scenes.GameLevel builds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		/// <summary>
		/// Resets the static scores and pet choices before loading, because they outlive each
		/// scene; objects added by add exist before the first frame runs.
		/// </summary>
		internal static Game Level(Action add = null, string pet = "Shadow", Game.PetType type = Game.PetType.NotCat, string acc = null, bool tutorialSeen = true)
		{
			Game.TotalScore = Game.TimeTrialScore = 0;
			Game.PetName = pet;
			Game.CurrentPetType = type;
			Game.CurrentAccessory = acc;
			StartUI.RateURL = "market://rate";
			// The "Tutorial" pref decides whether the tutorial panel shows on load; passing
			// tutorialSeen false makes it show.
			PlayerPrefsX.SetBool("Tutorial", tutorialSeen);
			Scenes.Make<IAPStoreManager>("Store");
			Host.RegisterScene("Game", () => { Scenes.GameLevel(); add?.Invoke(); });
			Host.LoadScene("Game");
			Host.Frame();
			return Game.Instance;
		}

		internal static GameObject Find(string name) => GameObject.Find(name);
		internal static GameObject Player => Find("CharController");
		internal static Animator Anim => Game.Instance.PetPlayer.GetComponent<Animator>();

		internal static void MoveTo(string name, float dz = 0)
		{
			// Places the player half a unit above the named object, shifted by dz on z, then steps
			// two frames so the triggers can react.
			Player.transform.position = Find(name).transform.position + new Vector3(0, 0.5f, dz);
			Host.Frames(2);
		}

		static GameObject Item(string name, Vector3 pos, string group = null, params Type[] types)
		{
			// ItemInteract is put before the other types, so the item is set up with it however
			// many extra types are passed; each such item is a one-unit trigger worth 10 points.
			var go = Scenes.Make(name, null, types.Prepend(typeof(ItemInteract)).ToArray());
			go.transform.position = pos;
			Scenes.Box(go, Vector3.one, true);
			var item = go.GetComponent<ItemInteract>();
			item.ItemName = name;
			item.CollisionScore = 10;
			item.InteractionGroup = group;
			return go;
		}

		/// <summary>
		/// The last Text under ScoreTextParent, which holds the newest score popup such as "+10
		/// Ball".
		/// </summary>
		static string Label => Game.Instance.ScoreTextParent.GetComponentsInChildren<Text>().Last().text;

		[Fact]
		public void LevelStartsWithChosenPetAccessoryTutorialAndMusic()
		{
			Host.Reset();
			Host.RegisterAsset("Accessories/TopHat", new GameObject("TopHat"));
			var g = Level(() =>
			{
				Scenes.Make("Post").tag = "ScratchObject";
				var music = Find("GameMusic").GetComponent<AudioSource>();
				music.clip = new AudioClip { name = "Music" };
				music.playOnAwake = false;
			}, "kitty", Game.PetType.NotCat, "TopHat", false);
			// The pet name "kitty" gives an object named "Kitty", and no "Shadow" object exists.
			// The hat is instantiated under HatPoint, and Post loses its ScratchObject tag because
			// the pet is not a cat.
			Assert.Equal("Kitty", g.PetPlayer.name);
			Assert.Null(Find("Shadow"));
			Assert.NotNull(g.PetPlayer.transform.FindChildByName("HatPoint").FindChildByName("TopHat(Clone)"));
			Assert.Equal("Untagged", Find("Post").tag);
			Assert.Contains("Play Music", Host.Sounds);
			Assert.True(g.TutorialPanel.activeSelf);
			Assert.False(g.Joystick.activeSelf);
			g.StartGameFromTutorial();
			Assert.False(g.TutorialPanel.activeSelf);
			Assert.True(g.Joystick.activeSelf && g.JumpButton.activeSelf && g.HitButton.activeSelf);
			// Three seconds after the tutorial is left, the camera rig is within 0.1 of the
			// player.
			Host.Run(3);
			Assert.True(Vector3.Distance(Find("Multipurpose Camera Rig").transform.position, Player.transform.position) < 0.1f);
		}

		[Fact]
		public void LevelStart_TutorialOnceSoundOffAndCatKeepsScratchTag()
		{
			Host.Reset();
			PlayerPrefsX.SetBool(SoundToggle.SoundOnPref, false);
			Level(() => Scenes.Make("Post").tag = "ScratchObject", "Shadow", Game.PetType.Cat, "none", false);
			Assert.True(Game.Instance.TutorialPanel.activeSelf);
			Assert.Equal("ScratchObject", Find("Post").tag);
			// With the sound pref off, the player's AudioSource volume is 0.
			Assert.Equal(0, Player.GetComponent<AudioSource>().volume);
			// Reloading doesn't show the tutorial again, and a null PetName falls back to Shadow
			// with type NotCat.
			Host.LoadScene("Game");
			Host.Frame();
			Assert.False(Game.Instance.TutorialPanel.activeSelf);
			Game.PetName = null;
			Host.LoadScene("Game");
			Host.Frame();
			Assert.Equal("Shadow", Game.Instance.PetPlayer.name);
			Assert.Equal(Game.PetType.NotCat, Game.CurrentPetType);
		}

		[Fact]
		public void ScoringFillsProgressUnlocksNextPlaceAndLoadsIt()
		{
			Host.Reset();
			var g = Level(() =>
			{
				Item("Cup", new Vector3(-4, 0.5f, 4), null, typeof(AchievementHandler), typeof(ColliderInteractionTrigger)).GetComponent<AchievementHandler>().AchivementName = "achievementCup";
				var vase = Scenes.Make("Vase", null, typeof(ItemCollision), typeof(Rigidbody));
				vase.transform.position = new Vector3(0, 0.5f, -3);
				Scenes.Box(vase, Vector3.one);
				vase.GetComponent<ItemCollision>().ItemName = "Vase";
				vase.GetComponent<ItemCollision>().CollisionScore = 5;
			});
			MoveTo("Ball");
			Assert.Equal("+10 Ball", Label);
			Assert.Equal(10, Game.TotalScore);
			Assert.Equal("10", g.TotalScoreText.text);
			// Ball, Bowl, Cup and Vase are the four scoring items here, so each adds 0.25: 0.25
			// after Ball and 0.75 after Vase and Cup.
			Assert.Equal(0.25f, g.LevelCompleteBar.fillAmount, 3);
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("level_progress_Game"), 3);
			// The vase is a solid box rather than a trigger, so the player lands 0.9 along z to
			// reach it; the hit plays "Thud" and scores 5.
			MoveTo("Vase", 0.9f);
			Assert.Equal("+5 Vase", Label);
			Assert.Equal(15, Game.TotalScore);
			Assert.Contains("OneShot Thud", Host.Sounds);
			MoveTo("Cup");
			Assert.Contains("progress achievementCup 100", Host.SocialReports);
			Assert.Equal(0.75f, g.LevelCompleteBar.fillAmount, 3);
			Assert.True(g.LevelUnlockedPanel.activeSelf);
			Assert.True(IAPStoreManager.CheckUnlocked("place_garden"));
			// After 2.2 seconds the rate panel shows and time stops (timeScale 0) until
			// ResumeNormalTime.
			Host.Run(2.2f);
			Assert.True(g.RatePanel.activeSelf);
			Assert.Equal(0, Time.timeScale);
			g.ResumeNormalTime();
			Assert.Equal(1, Time.timeScale);
			Assert.Contains("ShowInterstitalAd(True)", AdMediation.Requests);
			g.LoadNextLevel();
			Host.Frames(10);
			Assert.Equal("Garden1", SceneManager.GetActiveScene().name);
		}

		static void Score(string name) => Find(name).GetComponent<ItemInteract>().HandleInteractionScore();

		[Fact]
		public void Progress_GroupsCountOnceAndOnlyBetterProgressIsSaved()
		{
			Host.Reset();
			PlayerPrefs.SetFloat("level_progress_Game", 0.4f);
			var g = Level(() =>
			{
				Item("A1", new Vector3(-4, 0.5f, 0), "A");
				Item("A2", new Vector3(-8, 0.5f, 0), "A", typeof(AchievementHandler)).GetComponent<AchievementHandler>().AchievementGroup = "A";
			});
			Score("A1");
			Score("A2");
			// A1 and A2 share group A and count as one of three units (Ball, Bowl, group A),
			// giving 1/3. That is below the saved 0.4, so the pref keeps 0.4; after Ball, 2/3 is
			// saved.
			Assert.Equal(1 / 3f, g.LevelCompleteBar.fillAmount, 3);
			Assert.Equal(0.4f, PlayerPrefs.GetFloat("level_progress_Game"));
			Score("Ball");
			Assert.Equal(2 / 3f, PlayerPrefs.GetFloat("level_progress_Game"), 3);
		}

		[Fact]
		public void Unlock_NeedsMoreThanMinimumAndALockedNextPlace()
		{
			Host.Reset();
			var g = Level();
			// Ball alone, one of two items, doesn't unlock the next place; adding Bowl does.
			Score("Ball");
			Assert.False(g.LevelUnlockedPanel.activeSelf);
			Score("Bowl");
			Assert.True(g.LevelUnlockedPanel.activeSelf);
			// place_garden is already unlocked on the second load, so no panel shows and time
			// keeps running.
			g = Level();
			Score("Ball");
			Score("Bowl");
			Assert.False(g.LevelUnlockedPanel.activeSelf);
			Host.Run(3);
			Assert.Equal(1, Time.timeScale);
		}

		[Fact]
		public void TimeTrialCountsDownAndShowsItsOwnScore()
		{
			Host.Reset();
			var g = Level(() =>
			{
				var t = Scenes.Make("Trial");
				t.tag = HandleObjectAction.TimeTrialObject;
				t.transform.position = new Vector3(-4, 0.5f, 4);
				Scenes.Box(t, Vector3.one, true);
				Find("TimerLabel").GetComponent<Timer>().TrialSeconds = 62;
			});
			IAPStoreManager.SaveUnlocked("place_garden");
			// Ball is scored before the trial and Bowl during it. The trial score is therefore 10,
			// while TotalScore reaches 20.
			Score("Ball");
			MoveTo("Trial");
			Player.GetComponent<HandleObjectAction>().HandleAction();
			Host.Frame();
			Assert.True(g.TimeTrialPanel.activeSelf);
			Assert.Null(Find("Trial"));
			g.StartTimeTrial();
			Assert.False(g.TimeTrialPanel.activeSelf);
			// TrialSeconds 62 shows as "1:02" and as "1:01" after 1.5 seconds. The complete panel
			// is checked after another 60.6 seconds, 62.1 seconds in total.
			Assert.Equal("1:02", g.TimerLabel.GetComponent<Text>().text);
			Host.Run(1.5f);
			Assert.Equal("1:01", g.TimerLabel.GetComponent<Text>().text);
			Score("Bowl");
			Host.Run(60.6f);
			Assert.True(g.TimeTrialCompletePanel.activeSelf);
			Assert.False(g.TimerLabel.activeSelf);
			Assert.Equal("10", g.TimeTrialScoreText.text);
			Assert.Equal(20, Game.TotalScore);
			g.HideTimeCompleteTrial();
			Assert.False(g.TimeTrialCompletePanel.activeSelf);
			g.TweetTimeTrialScore();
			Assert.StartsWith("I just scored 10 ", Prime31.EtceteraAndroid.Shares[0].body);
			g.ShowTimeTrialLeaderboard();
			Assert.Contains("leaderboard UI", Host.SocialReports);
		}

		[Fact]
		public void AchievementsPuppyAndAnimalHeadReport()
		{
			Host.Reset();
			Level(() =>
			{
				var dog = Scenes.Make("Puppy", null, typeof(Animator), typeof(AudioSource), typeof(PuppyFriend));
				dog.transform.position = new Vector3(-4, 0.5f, 4);
				Scenes.Box(dog, Vector3.one * 2, true);
				var cow = Scenes.Make("Cow", null, typeof(MeshRenderer), typeof(ColliderInteractionTrigger), typeof(AnimalFriendUnlockInteraction));
				cow.transform.position = new Vector3(-4, 0.5f, -4);
				Scenes.Box(cow, Vector3.one, true);
			});
			LeaderboardServices.Instance.HandleAchievement("achievementBark");
			Assert.Equal(new[] { "progress achievementBark 100" }, Host.SocialReports);
			var dogAnim = Find("Puppy").GetComponent<Animator>();
			// The puppy starts asleep, and the player reaching it wakes it. When the player moves
			// to the cow, the puppy is asleep again, the cow is unlocked in prefs, and the cow is
			// hidden with its collider removed.
			Assert.True(dogAnim.GetBool("IsSleeping"));
			MoveTo("Puppy");
			Assert.False(dogAnim.GetBool("IsSleeping"));
			Assert.Contains("progress achievementAnnoyTheDog 100", Host.SocialReports);
			MoveTo("Cow");
			Assert.True(dogAnim.GetBool("IsSleeping"));
			Assert.Equal(1, PlayerPrefs.GetInt(LeaderboardServices.AnimalUnlockPrefPrefix + "cow"));
			Assert.Equal("progress achievementAnimal2 100", Host.SocialReports.Last());
			Assert.False(Find("Cow").GetComponent<Renderer>().enabled);
			Assert.Null(Find("Cow").GetComponent<BoxCollider>());
		}

		[Fact]
		public void KnockOver10_ReportsOnTheTenthCallOnly()
		{
			Host.Reset();
			Level();
			// Eleven calls: no report for the first nine, one report on the tenth, and none added
			// on the eleventh.
			for (int i = 1; i <= 11; i++)
			{
				LeaderboardServices.Instance.HandleAchievement("achievementKnockOver10Cups");
				Assert.Equal(i >= 10 ? 1 : 0, Host.SocialReports.Count);
			}
		}
	}
}
