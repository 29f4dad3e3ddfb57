using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		internal static Game Level(Action add = null, string pet = "Shadow", Game.PetType type = Game.PetType.NotCat, string acc = null, bool tutorialSeen = true)
		{
			Game.TotalScore = Game.TimeTrialScore = 0;
			Game.PetName = pet;
			Game.CurrentPetType = type;
			Game.CurrentAccessory = acc;
			StartUI.RateURL = "market://rate";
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
			Player.transform.position = Find(name).transform.position + new Vector3(0, 0.5f, dz);
			Host.Frames(2);
		}

		static GameObject Item(string name, Vector3 pos, string group = null, params Type[] types)
		{
			var go = Scenes.Make(name, null, types.Prepend(typeof(ItemInteract)).ToArray());
			go.transform.position = pos;
			Scenes.Box(go, Vector3.one, true);
			var item = go.GetComponent<ItemInteract>();
			item.ItemName = name;
			item.CollisionScore = 10;
			item.InteractionGroup = group;
			return go;
		}

		static string Label => Game.Instance.ScoreTextParent.GetComponentsInChildren<Text>().Last().text;

		[Fact]
		public void Job15_LevelStartsWithChosenPetAccessoryTutorialAndMusic()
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
			Assert.Equal("Kitty", g.PetPlayer.name);
			Assert.False(Find("Shadow") != null);
			Assert.NotNull(g.PetPlayer.transform.FindChildByName("HatPoint").FindChildByName("TopHat(Clone)"));
			Assert.Equal("Untagged", Find("Post").tag);
			Assert.Contains("Play Music", Host.Sounds);
			Assert.True(g.TutorialPanel.activeSelf);
			Assert.False(g.Joystick.activeSelf);
			g.StartGameFromTutorial();
			Assert.False(g.TutorialPanel.activeSelf);
			Assert.True(g.Joystick.activeSelf && g.JumpButton.activeSelf && g.HitButton.activeSelf);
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
			Assert.Equal(0, Player.GetComponent<AudioSource>().volume);
			Host.LoadScene("Game");
			Host.Frame();
			Assert.False(Game.Instance.TutorialPanel.activeSelf);
			Game.PetName = null;
			Host.LoadScene("Game");
			Host.Frame();
			Assert.Equal("Shadow", Game.Instance.PetPlayer.name);
			Assert.Equal(Game.PetType.NotCat, Game.CurrentPetType);
		}
	}
}
