/*
 * Plays a bomb-puzzle level through the Host harness and checks its rules by their visible
 * effects. Each test builds its level with Level, which lets a callback adjust the gameManager
 * before the first frame. Helpers turn world positions into screen points for taps and for the
 * press, drag, release and detonate turn of a bomb. Results are read from the static win and lose
 * flags, PlayerPrefs, HUD positions, Time.timeScale and the list of loaded scenes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BombPuzzleTests
	{
		static readonly Vector3 far = new Vector3(-4, 1, 6);

		/// <summary>
		/// Resets the host for a fresh run and zeroes lastSaveTime so the save check counts only
		/// this run; the callback runs after BombLevel inside the scene builder, so its changes are
		/// in place before the first frame.
		/// </summary>
		static void Level(string name, Action<gameManager> extra = null, int w = 1280, int h = 720)
		{
			Host.Reset();
			Host.SetScreen(w, h);
			GlobalGameStateManager.lastSaveTime = 0;
			Host.RegisterScene(name, () =>
			{
				Scenes.BombLevel();
				extra?.Invoke(UnityEngine.Object.FindObjectOfType<gameManager>());
			});
			Host.LoadScene(name);
			Host.Frame();
		}

		static GameObject Go(string n) => GameObject.Find(n);
		static Vector2 At(Vector3 p) => Camera.main.WorldToScreenPoint(p);

		static void Tap(string n, int frames = 1)
		{
			Host.Click(At(Go(n).transform.position));
			Host.Frames(frames);
		}

		/// <summary>
		/// One bomb turn: spawn from the button, press on the bomb, drag to 1.2 above the target,
		/// release, then tap the detonator and allow three frames for the blast.
		/// </summary>
		static void Bomb(Vector3 at)
		{
			Tap("_bomb");
			Host.Press(At(Go("sceneBomb").transform.position));
			Host.Frame();
			Host.Drag(At(at + Vector3.up * 1.2f));
			Host.Frame();
			Host.Release();
			Host.Frame();
			Tap("_tnt", 3);
		}

		static GameObject Thing(string name, string tag, Vector3 at)
		{
			var g = Scenes.Make(name, null, typeof(Rigidbody));
			g.tag = tag;
			g.transform.position = at;
			Scenes.Box(g, Vector3.one);
			return g;
		}

		/// <summary>
		/// A default of -1 tells a key never written apart from a medal of 0.
		/// </summary>
		static int Medal => PlayerPrefs.GetInt("MedalForLevel_3", -1);

		[Fact]
		public void PlayLevelTakeDragDetonateWin()
		{
			Host.Reset();
			Level("level_3", m => { m.bombCount = 1; PlayerPrefs.SetFloat("totalGameTimePassed", 100); });
			var button = Go("_bomb").GetComponent<Renderer>().material;
			Assert.Equal(1f, button.color.a);
			Tap("_bomb");
			// The second tap must not add a bomb: one BombScript exists, the counter reads 0 and
			// the button is dimmed to half alpha.
			Tap("_bomb");
			var bomb = Go("sceneBomb");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<BombScript>());
			Assert.Equal("0", Go("BombCount").GetComponent<TextMesh>().text);
			Assert.Equal(0.5f, button.color.a);
			Host.Press(At(bomb.transform.position));
			Host.Frame();
			Host.Drag(At(new Vector3(1, 1.2f, 2)));
			Host.Frame();
			Host.Release();
			Host.Frame();
			Assert.Equal(1, bomb.transform.position.x, 3);
			Assert.False(WinLevelPlane.canAnimateWinScreen);
			Tap("_tnt", 3);
			Assert.Null(Go("Monster"));
			Assert.True(bomb == null);
			Assert.True(WinLevelPlane.canAnimateWinScreen && WinLevelPlane.wonMedal);
			Assert.Equal(1, Medal);
			Assert.Contains("ShowAd", AdMediation.Requests);
			Assert.False(GameOverText.canAnimateLoseScreen);
			// After four seconds the play time is saved: the stored total is the preset 100 plus
			// lastSaveTime, which is above 3.
			Host.Run(4);
			Assert.Equal(100 + GlobalGameStateManager.lastSaveTime, PlayerPrefs.GetFloat("totalGameTimePassed"), 3);
			Assert.True(GlobalGameStateManager.lastSaveTime > 3);
		}

		[Fact]
		public void MedalOnlyWithinBombLimitAndOverwritten()
		{
			Host.Reset();
			// With bombUseForMedal 2, one miss plus the hit uses two bombs and earns 1, two misses
			// plus the hit use three and earn 0; presetting the opposite value proves the key is
			// overwritten.
			foreach (var (misses, medal) in new[] { (1, 1), (2, 0) })
			{
				Level("level_3", m => { m.bombCount = 3; m.bombUseForMedal = 2; });
				PlayerPrefs.SetInt("MedalForLevel_3", 1 - medal);
				for (int i = 0; i < misses; i++) Bomb(far);
				Assert.False(WinLevelPlane.canAnimateWinScreen);
				Bomb(new Vector3(1, 0, 2));
				Assert.True(WinLevelPlane.canAnimateWinScreen);
				Assert.Equal(medal == 1, WinLevelPlane.wonMedal);
				Assert.Equal(medal, Medal);
			}
		}

		[Fact]
		public void GoodguyDeadLosesAliveDelaysWin()
		{
			Host.Reset();
			Level("level_3", m => Thing("Friend", "goodguy", new Vector3(2, 0.5f, 0)));
			Bomb(new Vector3(2, 0, 1));
			Assert.True(GameOverText.canAnimateLoseScreen);
			Host.Run(4);
			Assert.False(WinLevelPlane.canAnimateWinScreen);

			// With the friend far away the win still waits: not shown 2.9 seconds after the blast,
			// but shown by 3.1.
			Level("level_3", m => Thing("Friend", "goodguy", far));
			Bomb(new Vector3(1, 0, 2));
			Host.Run(2.9f);
			Assert.False(WinLevelPlane.canAnimateWinScreen);
			Host.Run(0.2f);
			Assert.True(WinLevelPlane.canAnimateWinScreen);
			Assert.False(GameOverText.canAnimateLoseScreen);
		}

		[Fact]
		public void LossByMissedBombsOrRunningOut()
		{
			Host.Reset();
			Level("level_3");
			Bomb(far);
			Host.Run(1);
			Assert.False(GameOverText.canAnimateLoseScreen);
			Bomb(far);
			Assert.True(GameOverText.canAnimateLoseScreen);

			// The first bomb kills the monster and the second misses a second monster at (-6, 0.5,
			// 6); with no bombs left the loss comes between 11 and 12.5 seconds later.
			Level("level_3", m => Thing("Monster2", "monster", new Vector3(-6, 0.5f, 6)));
			Bomb(new Vector3(1, 0, 2));
			Bomb(new Vector3(6, 0, 6));
			Host.Run(11);
			Assert.False(GameOverText.canAnimateLoseScreen);
			Host.Run(1.5f);
			Assert.True(GameOverText.canAnimateLoseScreen);
			Assert.False(WinLevelPlane.canAnimateWinScreen);
		}

		/// <summary>
		/// Each npc prefab gets a box and a child p0 to p3, so a spawned creature shows which
		/// prefab it came from.
		/// </summary>
		static void Npcs(gameManager m)
		{
			m.canCreateNPC = true;
			m.npc = Enumerable.Range(0, 4).Select(i => { var p = Host.NewPrefab("npc"); Scenes.Box(p, Vector3.one); Scenes.Make("p" + i, p); return p; }).ToArray();
			m.explosionFx = Enumerable.Range(0, 4).Select(i => Host.NewPrefab("fx" + i)).ToArray();
		}

		static GameObject Spawned()
		{
			// Polls in 0.25-second frames, at most 600 (150 seconds of game time); gives null if
			// no NPC- object appears.
			for (int i = 0; i < 600 && !GameObject.FindObjectsOfType<Transform>().Any(t => t.name.StartsWith("NPC-")); i++) Host.Frame(0.25f);
			return GameObject.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name.StartsWith("NPC-"))?.gameObject;
		}

		[Fact]
		public void BonusCreatureSpawnsAndBurstsWhenTapped()
		{
			Host.Reset();
			Level("level_3", m => Npcs(m));
			Host.Run(4.9f);
			Assert.Null(Go("NPC-Crow"));
			var crow = Spawned();
			Assert.Equal("NPC-Crow", crow.name);
			Tap("NPC-Crow");
			Assert.True(crow == null);
			Assert.NotNull(Go("fx0(Clone)"));
		}

		[Fact]
		public void BonusCreatureBandsByLevel()
		{
			Host.Reset();
			for (int n = 1; n <= 31; n++)
			{
				// Levels come in bands of five: b is 0 for levels 1 to 5, up to 5 for 26 to 30.
				// Level 12 gives b = 2, so NPC-Fly from prefab p1 ('011032'[2]); level 31 expects
				// no creature, so neither string is indexed there.
				int b = (n - 1) / 5;
				Level("level_" + n, m => Npcs(m));
				var npc = Spawned();
				Assert.Equal(n > 30 ? null : "NPC-" + "Crow Fly Fly Crow Candy Alien".Split()[b], npc?.name);
				if (npc != null) Assert.NotNull(npc.transform.Find("p" + "011032"[b]));
			}
		}

		[Fact]
		public void SceneNameWithoutDigitsSpawnsNothing()
		{
			Host.Reset();
			// A scene name without digits is expected to log a FormatException and spawn no
			// creature, while the bomb button still works.
			Level("bonus", m => Npcs(m));
			Assert.Null(Spawned());
			Assert.Contains(Host.Log, l => l.Contains("FormatException"));
			Tap("_bomb");
			Assert.NotNull(Go("sceneBomb"));
		}

		static float HudX => Go("HUD").transform.position.x;

		[Fact]
		public void HudPausesTogglesSoundAndGoesToMenu()
		{
			Host.Reset();
			Level("level_3");
			float hidden = HudX;
			Tap("_pauseHUD", 40);
			Assert.Equal(0, Time.timeScale);
			Assert.True(Go("PausePlane").activeSelf);
			Assert.Equal(-4.7f, HudX, 2);
			Tap("_pauseHUD", 40);
			Assert.Equal(1, Time.timeScale);
			Assert.Null(Go("PausePlane"));
			Assert.Equal(hidden, HudX, 2);
			var icon = Go("_sound").GetComponent<Renderer>().material;
			Assert.Same(Go("HUD").GetComponent<HudManagaer>().soundBtnTextures[1], icon.mainTexture);
			Tap("_sound", 2);
			Assert.True(gameManager.soundEnable);
			Assert.Equal(1, PlayerPrefs.GetInt("soundEnabled"));
			Assert.Equal(1, AudioListener.volume);
			Assert.Same(Go("HUD").GetComponent<HudManagaer>().soundBtnTextures[0], icon.mainTexture);
			Tap("_sound");
			Assert.Equal(0, AudioListener.volume);
			Tap("_menu");
			Assert.Equal("WorldSelection", Host.LoadedScenes.Last());
		}

		[Fact]
		public void HudPauseByKeyAndBackgroundAndReplay()
		{
			Host.Reset();
			Level("level_3");
			Host.PressKey(KeyCode.P);
			Host.Frame();
			Assert.Equal(0, Time.timeScale);
			Host.PressKey(KeyCode.P);
			Host.Frame();
			Assert.Equal(1, Time.timeScale);
			float hidden = HudX;
			// Leaving to the background pauses and shows the HUD; coming back and leaving again
			// keeps the game paused instead of toggling it.
			Host.PauseApp(true);
			Host.Frames(40);
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(-4.7f, HudX, 2);
			Host.PauseApp(false);
			Host.PauseApp(true);
			Host.Frames(40);
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(-4.7f, HudX, 2);
			// Only the pause button resumes; replay then reloads, so after the reset in Level the
			// list holds the first load and the reload.
			Tap("_pauseHUD", 40);
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(hidden, HudX, 2);
			Tap("_replay");
			Assert.Equal(new[] { "level_3", "level_3" }, Host.LoadedScenes);
		}

		[Fact]
		public void HudHiddenPositionFollowsAspect()
		{
			Host.Reset();
			foreach (var (w, h, x) in new[] { (1280, 720, -8.7164f), (1024, 768, -5.9023f), (1200, 800, -7.35f), (1320, 800, -8.35f) })
			{
				Level("level_3", null, w, h);
				Assert.Equal(x, HudX, 3);
			}
		}

		[Fact]
		public void LevelObjectivesShowLevelOrMedalLimit()
		{
			Host.Reset();
			foreach (var (n, text) in new[] { ("level_3", "3"), ("level_12", "12") })
			{
				Level(n, m =>
				{
					m.bombUseForMedal = 4;
					Scenes.Make<HUDlevelObjectives>("Level", null).gameObject.AddComponent<TextMesh>();
					Scenes.Make("Limit", null, typeof(TextMesh), typeof(HUDlevelObjectives)).GetComponent<HUDlevelObjectives>().iconIndex = 2;
				});
				Assert.Equal(text, Go("Level").GetComponent<TextMesh>().text);
				Assert.Equal("4", Go("Limit").GetComponent<TextMesh>().text);
			}
		}

		/// <summary>
		/// Adds a NextLevelButton and three one-unit buttons at x 0, 2 and 4 (x starts at -2, plus
		/// 2 each), taps one, expects it grown to 1.25, and returns the last scene loaded 0.2
		/// seconds later.
		/// </summary>
		static string Button(int level, string button)
		{
			Level("level_" + level, m =>
			{
				Scenes.Make<NextLevelButton>("Buttons");
				int x = -2;
				foreach (var b in new[] { "nextLevelBtn", "chooseLevelBtn", "reloadBtn" }) Scenes.Box(Scenes.Make(b), Vector3.one).transform.position = new Vector3(x += 2, 0, -8);
			});
			Tap(button, 5);
			Assert.Equal(1.25f, Go(button).transform.localScale.x);
			Host.Run(0.2f);
			return Host.LoadedScenes.Last();
		}

		[Fact]
		public void NextLevelButtonLoadsNextLevel()
		{
			Host.Reset();
			Assert.Equal("level_4", Button(3, "nextLevelBtn"));
		}

		[Fact]
		public void NextLevelWorldSelectionEpisodesAndReload()
		{
			Host.Reset();
			for (int n = 1; n <= 31; n++)
			{
				// Levels 5, 10, ... 30 lead to WorldSelection and the others to the next level, 31
				// included; choose-level goes to episode (n + 4) / 5, so level 7 goes to ep2 and
				// level 5 to ep1, while 31 reloads itself.
				Assert.Equal(n % 5 == 0 && n < 31 ? "WorldSelection" : "level_" + (n + 1), Button(n, "nextLevelBtn"));
				Assert.Equal(n > 30 ? "level_31" : "level_Selection_ep" + (n + 4) / 5, Button(n, "chooseLevelBtn"));
			}
			Assert.Equal("level_7", Button(7, "reloadBtn"));
			Assert.Equal(2, Host.LoadedScenes.Count);
		}
	}
}
