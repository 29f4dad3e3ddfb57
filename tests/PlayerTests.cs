/*
 * Exercises the player side of a level: object actions that score, play an animation and lock
 * controls for a time set by the object's tag, the scratch action that only a cat gets, the
 * rigidbody controller's fall, jump and punch, and the room renderer that switches rooms by the
 * floor under the player. Each test calls Host.Reset(), builds a level through LevelTests.Level,
 * and then moves simulated time with Host.Run or Host.Frame before it checks state. Find, MoveTo,
 * Player and Anim come from the static import of LevelTests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.LevelTests;

namespace Tests
{
	public class PlayerTests
	{
		/// <summary>
		/// Builds a level with one extra object named Spot at (-4, 0.5, 4). It carries the given
		/// tag and a unit box collider, so MoveTo("Spot") brings the player to it. "Shadow" and the
		/// pet type are passed on to Level.
		/// </summary>
		static Game Spot(string tag, Game.PetType type = Game.PetType.NotCat) => Level(() =>
		{
			var s = Scenes.Make("Spot");
			s.tag = tag;
			s.transform.position = new Vector3(-4, 0.5f, 4);
			Scenes.Box(s, Vector3.one, true);
		}, "Shadow", type);

		/// <summary>
		/// Controls count as locked only when all three are off: the joystick's enable flag is
		/// false and both the jump and hit buttons are inactive. If any one of them is still on,
		/// this returns false.
		/// </summary>
		static bool Locked(Game g) => !g.Joystick.GetComponent<EasyJoystick>().enable && !g.JumpButton.activeSelf && !g.HitButton.activeSelf;

		[Fact]
		public void ActionButtonScoresRunsInteractionAndLocksControls()
		{
			Host.Reset();
			var g = Level();
			MoveTo("Bowl");
			Assert.True(g.ActionButton.activeSelf);
			Player.GetComponent<HandleObjectAction>().HandleAction();
			// The score is added as soon as HandleAction runs, before any time passes. The talk
			// text and the eat trigger are checked only after 0.2 s.
			Assert.Equal(10, Game.TotalScore);
			Host.Run(0.2f);
			Assert.Equal("Yum!", Find("GameTalkText").GetComponent<Text>().text);
			Assert.True(Anim.GetBool("trigger_eat"));
			Assert.True(Locked(g));
			Assert.False(g.ActionButton.activeSelf);
			// The Bowl lock ends within 4.2 s in total. After that, both the controls and the
			// action button come back.
			Host.Run(4);
			Assert.False(Locked(g));
			Assert.True(g.ActionButton.activeSelf);
		}

		[Fact]
		public void Action_EachTagLocksForItsOwnTime()
		{
			Host.Reset();
			// Each tag's lock time is checked from both sides: still locked at secs - 0.1 and
			// released by secs + 0.1. For example, BuildObject is checked at 14.9 s and again at
			// 15.1 s.
			foreach (var (tag, secs) in new[] { ("SleepObject", 4f), ("WaitTimeObject", 10f), ("BuildObject", 15f), ("ClimbObject", 10f) })
			{
				// A fresh level for each tag, so one tag's lock cannot carry over into the next.
				var g = Spot(tag);
				MoveTo("Spot");
				Player.GetComponent<HandleObjectAction>().HandleAction();
				Host.Run(secs - 0.1f);
				Assert.True(Locked(g), tag);
				Host.Run(0.2f);
				Assert.False(Locked(g), tag);
			}
		}

		[Fact]
		public void Scratch_OnlyACatGetsTheButtonAndScratches()
		{
			Host.Reset();
			var g = Spot("ScratchObject");
			MoveTo("Spot");
			// With the default NotCat type, the scratch spot gives no action button.
			Assert.False(g.ActionButton.activeSelf);
			g = Spot("ScratchObject", Game.PetType.Cat);
			// A clip with a name is set so that the played sound can be matched in Host.Sounds as
			// "OneShot Meow".
			Player.GetComponent<CatSoundEffects>().CatNoises = new[] { new AudioClip { name = "Meow" } };
			MoveTo("Spot");
			Assert.True(g.ActionButton.activeSelf);
			Player.GetComponent<HandleObjectAction>().HandleAction();
			Host.Frames(10);
			Assert.True(Anim.GetBool("trigger_scratch"));
			Assert.Contains("OneShot Meow", Host.Sounds);
			Assert.True(Locked(g));
		}

		[Fact]
		public void ControllerFallsJumpsPunchesAndJoystickDrivesTheAnimator()
		{
			Host.Reset();
			var g = Level(() =>
			{
				Find("Move_Turn_Joystick").transform.SetParent(Find("Game").transform);
				Scenes.Make("Switch", null, typeof(JoystickSwitch));
				Scenes.Make<EasyJoystick>("Other", Find("Switch")).speed = new Vector2(1, -3);
			});
			var joy = g.Joystick.GetComponent<EasyJoystick>();
			// The test expects loading to set the game joystick's y speed to -5 and to turn the
			// switch child's y speed from -3 into 3.
			Assert.Equal(-5, joy.speed.y);
			Assert.Equal(3, Find("Other").GetComponent<EasyJoystick>().speed.y);
			var fps = Player.GetComponent<RigidbodyFPSController>();
			var body = Player.GetComponent<Rigidbody>();
			// Starting 3 units up, 1.5 s of falling must land the player at y ≈ 1 (to one decimal
			// place) with canJump set again.
			Player.transform.position = new Vector3(0, 3, 0);
			Host.Run(1.5f);
			Assert.Equal(1, Player.transform.position.y, 1);
			Assert.True(fps.canJump);
			Host.HoldJoystick(joy, new Vector2(0, 0.5f));
			Host.Frame();
			Assert.Equal(0.5f, Anim.GetFloat("move_speed"));
			Host.ReleaseJoystick(joy);
			Assert.Equal(0, Anim.GetFloat("move_speed"));
			Assert.True(Anim.GetBool("trigger_idle"));
			// Space pressed over two frames must give an upward speed above 5 and set jumping.
			// After 3 s, jumping is cleared.
			Host.PressKey(KeyCode.Space);
			Host.Frames(2);
			Assert.True(body.velocity.y > 5);
			Assert.True(Anim.GetBool("jumping"));
			Assert.False(fps.canJump);
			Host.Run(3);
			Assert.False(Anim.GetBool("jumping"));
			// JumpWithSpeed sets the vertical velocity to exactly its argument.
			fps.JumpWithSpeed(3);
			Assert.Equal(3, body.velocity.y);
			fps.Punch();
			// Punch raises the capsule height to 2.25. Within 0.3 s the height is back to 2.
			Assert.Equal(2.25f, Player.GetComponent<CapsuleCollider>().height);
			Assert.True(Anim.GetBool("trigger_punch"));
			Host.Run(0.3f);
			Assert.Equal(2, Player.GetComponent<CapsuleCollider>().height);
			Host.Run(1);
			// In mid-air at y = 50, HandleJump and then StopJump are called through the joystick
			// events. The joystick must still drive move_speed afterwards.
			Player.transform.position = new Vector3(0, 50, 0);
			var events = Player.GetComponent<JoystickEventMecanim>();
			events.HandleJump();
			events.StopJump();
			Host.Run(0.2f);
			Host.HoldJoystick(joy, new Vector2(0, 0.5f));
			Host.Frame();
			Assert.Equal(0.5f, Anim.GetFloat("move_speed"));
		}

		[Fact]
		public void RoomRendererShowsTheRoomOfTheFloorUnderThePlayer()
		{
			Host.Reset();
			Level(() =>
			{
				var rr = Player.AddComponent<RoomRenderer>();
				rr.Rooms = new[] { "Kitchen", "Hallway", "Bedroom" }.Select(n => Scenes.Make(n)).ToList();
				rr.InitialRoom = rr.Rooms[0];
				rr.TimeTrial = Scenes.Make("TimeTrial");
				Scenes.Make("DoorLabel").tag = "DoorText";
				float x = 10;
				foreach (var n in new[] { "HallwayFloor", "BedroomFloor" })
				{
					var f = Scenes.Make(n);
					f.tag = "Floor";
					// x starts at 10 and is raised before each use, so the hallway floor sits at x
					// = 20 and the bedroom floor at x = 30.
					f.transform.position = new Vector3(x += 10, 0, 0);
					Scenes.Box(f, new Vector3(4, 1, 4));
				}
			});
			Assert.Null(Find("DoorLabel"));
			Host.Run(1);
			Assert.Equal("Kitchen", Room());
			Stand("HallwayFloor");
			// On the hallway floor, the kitchen stays shown next to the hallway, and the door
			// label comes back. On the bedroom floor, only the bedroom and TimeTrial remain.
			Assert.Equal("Kitchen Hallway TimeTrial DoorLabel", Room());
			Stand("BedroomFloor");
			Assert.Equal("Bedroom TimeTrial", Room());
		}

		static void Stand(string floor)
		{
			// Puts the player two units above the floor's centre and gives 0.5 s for it to come to
			// rest there.
			Player.transform.position = Find(floor).transform.position + new Vector3(0, 2, 0);
			Host.Run(0.5f);
		}

		/// <summary>
		/// Lists, in a fixed order and separated by spaces, which of the five tracked names Find
		/// still returns.
		/// </summary>
		static string Room() => string.Join(" ", new[] { "Kitchen", "Hallway", "Bedroom", "TimeTrial", "DoorLabel" }.Where(n => Find(n) != null));
	}
}
