/*
 * Tests small scene behaviours: items knocked and scored, objects exploding or flattening on
 * contact, a wall that pushes the player back, a chase area, props shown in turn, shaking and
 * turning objects, camera follow, a pointing arrow, animation queues and a few transform helpers.
 * Scene registers a named scene whose builder returns the object under test, loads it and steps
 * one frame. Level does the same through LevelTests.Level after giving the Game object named
 * glass, clink and tin clips, so that played sounds appear in Host.Sounds by name. Box and Item
 * place unit boxes, with an optional rigidbody, where a frame of physics can make contact.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class WorldObjectTests
	{
		static T Scene<T>(Func<T> build, string name = "Game")
		{
			// made is assigned only when the builder runs during LoadScene, so it stays default
			// until then.
			T made = default;
			Host.RegisterScene(name, () => made = build());
			Host.LoadScene(name);
			Host.Frame();
			return made;
		}

		static T Level<T>(Func<T> build)
		{
			T made = default;
			LevelTests.Level(() =>
			{
				var g = GameObject.Find("Game").GetComponent<Game>();
				g.GlassBreakAudioClip = new AudioClip { name = "GlassBreak" };
				g.CeramicGlassClinkAudioClip = new AudioClip { name = "Clink" };
				g.TinAudioClip = new AudioClip { name = "Tin" };
				made = build();
			});
			return made;
		}

		/// <summary>
		/// The player is looked up by its object name on each access.
		/// </summary>
		static GameObject Player => GameObject.Find("CharController");

		// A box at `at`; with a rigidbody unless `body` is null (kinematic when true, no gravity when dynamic).
		static GameObject Box(string name, Vector3 at, bool? body, params Type[] types)
		{
			var go = Scenes.Make(name, null, types);
			go.transform.position = at;
			Scenes.Box(go, Vector3.one);
			if (body != null)
			{
				var rb = go.AddComponent<Rigidbody>();
				rb.isKinematic = body.Value;
			}
			return go;
		}

		static ItemCollision Item(string name, Vector3 at, bool? body)
		{
			var item = Box(name, at, body, typeof(ItemCollision)).GetComponent<ItemCollision>();
			item.ItemName = name;
			// Every item scores 10 and uses its object name as its item name.
			item.CollisionScore = 10;
			return item;
		}

		[Fact]
		public void ItemCollision_KnockedItemScoresOnceWithItsSoundAndGlassBreaksOnFloor()
		{
			Host.Reset();
			var vase = Level(() =>
			{
				var v = Item("Vase", new Vector3(0, 0.5f, 2), true);
				v.IsGlassCeramic = true;
				return v.gameObject;
			});
			// Moves the player up against the vase, so that one frame of contact knocks it.
			Player.transform.position = new Vector3(0, 1, 1.05f);
			Host.Frame();
			Assert.Equal(10, Game.TotalScore);
			Assert.Equal("+10 Vase", GameObject.Find("ScoreTextParent").GetComponentInChildren<Text>().text);
			// A glass or ceramic item plays the clink clip and is thrown upward faster than 4.
			Assert.Equal(new[] { "OneShot Clink" }, Host.Sounds);
			Assert.True(vase.GetComponent<Rigidbody>().velocity.y > 4);
			// Within 1.5 s the vase lands on the floor and the glass-break clip plays.
			Host.Run(1.5f);
			Assert.Equal(new[] { "OneShot Clink", "OneShot GlassBreak" }, Host.Sounds);
			Player.transform.position = new Vector3(0, 1, -3);
			Host.Frame();
			Player.transform.position = new Vector3(0, 1, 1.05f);
			Host.Frame();
			// Stepping away and back gives no more score or sound: an item scores only once.
			Assert.Equal(10, Game.TotalScore);
			Assert.Equal(2, Host.Sounds.Count);
		}

		[Fact]
		public void ItemCollision_OnlyPlayerDrivenOrCollideObjectsKnock_TinAndOtherItemsSoundTheirOwn()
		{
			Host.Reset();
			Level(() =>
			{
				Item("Can", new Vector3(10, 5, 0), null).IsTin = true;
				Box("Brick", new Vector3(10, 5, 0.9f), false).tag = "CollideObject";
				Item("Book", new Vector3(20, 5, 0), null);
				Box("Car", new Vector3(20, 5, 0.9f), false).tag = "DriveToObject";
				Item("Cup", new Vector3(30, 5, 0), null);
				Box("Stone", new Vector3(30, 5, 0.9f), false);
				// Gravity is turned off for everything but the player so that each pair stays
				// touching where it was placed.
				foreach (var rb in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
					if (rb.name != "CharController") rb.useGravity = false;
				return 0;
			});
			// Only the CollideObject and DriveToObject neighbours knock their items, giving 2 ×
			// 10. The untagged Stone does not. The can plays the tin clip and the book plays
			// "Thud".
			Assert.Equal(20, Game.TotalScore);
			Assert.Equal(2, Host.Sounds.Count);
			Assert.Contains("OneShot Tin", Host.Sounds);
			Assert.Contains("OneShot Thud", Host.Sounds);
		}

		[Fact]
		public void ExplodeCollide_ExplodesOnFloorTagOnlyAfterItsFirstTwoSeconds()
		{
			Host.Reset();
			var (vase, rock) = Level(() =>
			{
				Box("Table", new Vector3(6, 0.5f, 6), null);
				return (Box("Vase", new Vector3(0, 0.5f, 6), false, typeof(ExplodeCollide)),
					Box("Rock", new Vector3(6, 3, 6), false, typeof(ExplodeCollide)));
			});
			Host.Run(3);
			// Both objects touch down within their first two seconds, and those contacts do not
			// count.
			Assert.True(vase.activeSelf);
			Assert.True(rock.activeSelf);
			vase.transform.position += Vector3.up * 2;
			rock.transform.position += Vector3.up * 2;
			Host.Run(1.5f);
			// Dropped again from 2 units higher, the vase lands on the level's floor and
			// disappears. The rock lands on the untagged table and stays.
			Assert.False(vase.activeSelf);
			Assert.True(rock.activeSelf);
		}

		[Fact]
		public void CornCollider_FlattensOnceWhenHit()
		{
			Host.Reset();
			var corn = Level(() =>
			{
				var c = Scenes.Make("Corn", null, typeof(CornCollider));
				c.transform.position = new Vector3(0, 1, 0.6f);
				Scenes.Box(c, new Vector3(0.5f, 2, 0.5f));
				return c;
			});
			var e = corn.transform.localEulerAngles;
			// The corn is hit at the start: it ends at 270 on z with y in the front half-turn, and
			// its box collider is removed so it cannot be hit again.
			Assert.Equal(270, e.z, 2);
			Assert.True(e.y < 90 || e.y >= 270);
			Assert.Null(corn.GetComponent<BoxCollider>());
		}

		[Fact]
		public void WallColliderRepel_PushesOnlyThePlayerBack()
		{
			Host.Reset();
			var crate = Level(() =>
			{
				Box("Wall", new Vector3(0, 1, 0.9f), null, typeof(WallColliderRepel));
				Box("Wall2", new Vector3(10, 1, 0.9f), null, typeof(WallColliderRepel));
				var c = Box("Crate", new Vector3(10, 1, 0.5f), false);
				c.GetComponent<Rigidbody>().useGravity = false;
				return c;
			});
			// Touching the wall sets the player's z velocity to about -400. The crate touching
			// Wall2 gets no push.
			Assert.Equal(-400, Player.GetComponent<Rigidbody>().velocity.z, 1);
			Assert.Equal(Vector3.zero, crate.GetComponent<Rigidbody>().velocity);
		}

		[Fact]
		public void AnimalChaseArea_ChasesAndShowsExclamationWhileSomethingIsInside()
		{
			Host.Reset();
			var cow = Level(() =>
			{
				var area = Box("ChaseArea", new Vector3(10, 1, 0), null, typeof(AnimalChaseArea));
				area.GetComponent<BoxCollider>().isTrigger = true;
				var label = Scenes.Make("Exclamation");
				label.SetActive(false);
				GameObject.Find("Game").GetComponent<Game>().ExclamationLabel = label;
				return area.GetComponent<AnimalChaseArea>().FollowingObject = Scenes.Make<AIFollow>("Cow");
			});
			var label = Game.Instance.ExclamationLabel;
			Assert.False(cow.FollowEnabled);
			// One frame inside the trigger area enables following and shows the label. One frame
			// outside turns both off.
			Player.transform.position = new Vector3(10, 1, 0);
			Host.Frame();
			Assert.True(cow.FollowEnabled && label.activeSelf);
			Player.transform.position = new Vector3(-10, 1, 0);
			Host.Frame();
			Assert.False(cow.FollowEnabled || label.activeSelf);
		}

		[Fact]
		public void EnableProps_HidesPropsThenShowsThemOneByOneForFourSeconds()
		{
			Host.Reset();
			var props = Scene(() =>
			{
				var place = Scenes.Make<EnableProps>("Garden");
				place.Props = new[] { Scenes.Make("Swing"), Scenes.Make("Ball", null, typeof(Rigidbody)), Scenes.Make("Tree") };
				place.Props[1].GetComponent<Rigidbody>().useGravity = false;
				place.Props[2].tag = "NoHideTag";
				return place;
			});
			GameObject swing = props.Props[0], ball = props.Props[1];
			Assert.False(swing.activeSelf || ball.activeSelf);
			// The NoHideTag prop stays visible while the others are hidden at load.
			Assert.True(props.Props[2].activeSelf);
			props.ActivateProps();
			Assert.True(swing.activeSelf);
			Host.Run(0.9f);
			// ActivateProps shows the first prop at once. The next one appears between 0.9 s and
			// 3.1 s, with gravity switched on.
			Assert.False(ball.activeSelf);
			Host.Run(2.2f);
			Assert.True(ball.activeSelf && ball.GetComponent<Rigidbody>().useGravity);
			Host.Run(1);
			// About 4 s after it was shown, the first prop is hidden again. A second ActivateProps
			// does not bring it back within a frame.
			Assert.False(swing.activeSelf);
			props.ActivateProps();
			Host.Frame();
			Assert.False(swing.activeSelf);
		}

		[Fact]
		public void EnableProps_LeavingThePlaceStopsShowingTheRest()
		{
			Host.Reset();
			var props = Scene(() =>
			{
				var place = Scenes.Make<EnableProps>("Garden");
				place.Props = new[] { Scenes.Make("Swing"), Scenes.Make("Slide") };
				return place;
			});
			props.ActivateProps();
			Host.Frame();
			// Clearing DoEnable stops the sequence, and after 5 s both props are hidden.
			props.DoEnable = false;
			Host.Run(5);
			Assert.False(props.Props[0].activeSelf || props.Props[1].activeSelf);
		}

		[Fact]
		public void RandomShake_ShakesAboutItsXAxisThenComesToRest()
		{
			Host.Reset();
			var lamp = Scene(() => Scenes.Make<RandomShake>("Lamp")).transform;
			Host.Run(0.1f);
			Assert.True(Quaternion.Angle(lamp.rotation, Quaternion.identity) > 1);
			// The right axis stays on world x while the rotation moves more than 1°, and after 60
			// s it settles within 0.1° of rest.
			Assert.True(Vector3.Distance(lamp.right, Vector3.right) < 1e-4f);
			Host.Run(60);
			Assert.True(Quaternion.Angle(lamp.rotation, Quaternion.identity) < 0.1f);
		}

		[Fact]
		public void RotateAroundY_TurnsItsSpeedInDegreesPerSecond()
		{
			Host.Reset();
			var fan = Scene(() => Scenes.Make<RotateAroundY>("Fan"));
			fan.rotateSpeed = 90;
			// The starting y is read first, so 90°/s must add 90 after 1 s, to two decimal places.
			float y = fan.transform.eulerAngles.y;
			Host.Run(1);
			Assert.Equal(y + 90, fan.transform.eulerAngles.y, 2);
		}

		[Fact]
		public void Lookup_StaysUprightUnderATurnedParent()
		{
			Host.Reset();
			var label = Scene(() => Scenes.Make<Lookup>("Label", Scenes.Make("Sign"))).transform;
			// The parent is turned on all three axes. The label's world rotation must stay at
			// identity.
			label.parent.eulerAngles = new Vector3(20, 45, 10);
			Host.Frame();
			Assert.Equal(0, Quaternion.Angle(label.rotation, Quaternion.identity), 2);
		}

		[Fact]
		public void LockX_ClearsTheRollOnly()
		{
			Host.Reset();
			var t = Scene(() => Scenes.Make<LockX>("Head")).transform;
			t.localEulerAngles = new Vector3(10, 20, 30);
			Host.Frame();
			// (10, 20, 30) becomes (10, 20, 0): only z is cleared.
			Assert.True(Vector3.Distance(new Vector3(10, 20, 0), t.localEulerAngles) < 1e-3f);
		}

		[Fact]
		public void SmoothFollowCSharp_SettlesBehindAndAboveItsTargetLookingAtIt()
		{
			Host.Reset();
			var cam = Scene(() =>
			{
				var c = Scenes.Make<SmoothFollowCSharp>("Cam");
				c.target = Scenes.Make("Dog").transform;
				c.target.eulerAngles = new Vector3(0, 90, 0);
				return c.transform;
			});
			Host.Run(5);
			// The target sits at the origin facing +x. After 5 s the camera rests 10 units behind
			// it and 5 up, at (-10, 5, 0), facing the origin.
			Assert.True(Vector3.Distance(cam.position, new Vector3(-10, 5, 0)) < 0.01f);
			Assert.True(Vector3.Angle(cam.forward, -cam.position) < 0.1f);
		}

		[Fact]
		public void WaypointArrow_PointsAtItsWaypoint()
		{
			Host.Reset();
			var arrow = Scene(() =>
			{
				var a = Scenes.Make<WaypointArrow>("Arrow");
				a.Waypoint = Scenes.Make("Goal").transform;
				a.Waypoint.position = new Vector3(5, 0, 0);
				return a.transform;
			});
			// After one frame, the arrow faces +x, toward the goal at (5, 0, 0).
			Assert.True(Vector3.Distance(arrow.forward, Vector3.right) < 1e-4f);
		}

		[Fact]
		public void HideForDogSim_HidesItselfAtStartOnly()
		{
			Host.Reset();
			var go = Scene(() => Scenes.Make<HideForDogSim>("CatBed")).gameObject;
			// Hidden on start, but once switched back on it stays on.
			Assert.False(go.activeSelf);
			go.SetActive(true);
			Host.Frame();
			Assert.True(go.activeSelf);
		}

		[Fact]
		public void SetAmbient_SetsTheSceneAmbientToItsColor()
		{
			Host.Reset();
			// A different ambient colour is set first so that the change can be seen.
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
			Scene(() => Scenes.Make("Light", null, typeof(SetAmbient)).GetComponent<SetAmbient>().ambient = new Color(0.3f, 0.4f, 0.5f, 1));
			Assert.Equal(new Color(0.3f, 0.4f, 0.5f, 1), RenderSettings.ambientLight);
		}

		[Fact]
		public void DogAnimsCatAnimsAnimSpeed_QueueTheirClipsAndVaryTheIdleSpeed()
		{
			Host.Reset();
			var (dog, cat) = Scene(() => (Scenes.Make("Dog", null, typeof(Animation), typeof(DogAnims), typeof(AnimSpeed)).GetComponent<Animation>(),
				Scenes.Make("Cat", null, typeof(Animation), typeof(CatAnims), typeof(AnimSpeed)).GetComponent<Animation>()), "CatDogStart");
			Assert.True(dog.IsPlaying("A_idle_no_loop") && cat.IsPlaying("A_idle"));
			Assert.Equal(28, dog.Queued.Count);
			Assert.Equal("B_idle", dog.Queued[27]);
			Assert.Equal(22, cat.Queued.Count);
			Assert.Equal("B_idle_loop", cat.Queued[21]);
			// In CatDogStart, AnimSpeed varies B_idle between 0.5 and 1.2 and leaves B_idle_loop
			// at 1. In CatStart, the second scene, the test expects the reverse.
			Assert.InRange(dog["B_idle"].speed, 0.5f, 1.2f);
			Assert.NotEqual(1, dog["B_idle"].speed);
			Assert.Equal(1, dog["B_idle_loop"].speed);
			var other = Scene(() => Scenes.Make("Cat", null, typeof(Animation), typeof(AnimSpeed)).GetComponent<Animation>(), "CatStart");
			Assert.NotEqual(1, other["B_idle_loop"].speed);
			Assert.Equal(1, other["B_idle"].speed);
		}

		[Fact]
		public void GameExtensions_SpaceBeforeCapitalsFindChildByNameAndResetTransformation()
		{
			Host.Reset();
			// A space goes before each new capitalised word, and that word's first letter is
			// lowered. Runs of capitals and digits stay joined, as in "UFOHat3D".
			Assert.Equal("Top hat", "TopHat".SpaceBeforeCapitals());
			Assert.Equal("UFO hat 3D", "UFOHat3D".SpaceBeforeCapitals());
			Assert.Equal("Level2", "Level2".SpaceBeforeCapitals());
			var root = Scenes.Make("Pet");
			var deep = Scenes.Make("HatPoint", Scenes.Make("Head", root));
			Scenes.Make("HatPoint", root);
			// Returns the HatPoint under Head, the one made first, rather than the later direct
			// child. It also matches the root itself by name and returns null when nothing
			// matches.
			Assert.Same(deep.transform, root.transform.FindChildByName("HatPoint"));
			Assert.Same(root.transform, root.transform.FindChildByName("Pet"));
			Assert.Null(root.transform.FindChildByName("Tail"));
			root.transform.position = new Vector3(1, 2, 3);
			var t = deep.transform;
			t.localPosition = Vector3.one;
			t.localEulerAngles = new Vector3(0, 30, 0);
			t.localScale = Vector3.one * 2;
			// The root is moved first so that the reset is checked in local terms: zero position,
			// identity rotation and unit scale.
			t.ResetTransformation();
			Assert.Equal(Vector3.zero, t.localPosition);
			Assert.Equal(Quaternion.identity, t.localRotation);
			Assert.Equal(Vector3.one, t.localScale);
		}
	}
}
