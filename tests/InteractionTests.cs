/*
 * Exercises each interaction component by loading the "Game" level through LevelTests.Level with
 * one object named "It" at (-6,1,-6) that carries the component under test. Each test then moves
 * the "CharController" player into or out of It's two-unit trigger box, or presses the action
 * button through HandleObjectAction, and steps Host to check timed effects. The static fields it,
 * fx and shadow are reassigned by Load and Chain, so each test calls Host.Reset and Load before
 * reading them. Chain hangs a ParticleInteraction on FollowOnInteraction, so fx.activeSelf shows
 * whether the follow-on ran. Ride and Back hold the mount and dismount checks that the riding
 * tests share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class InteractionTests
	{
		/// <summary>
		/// Load sets it and shadow, and Chain sets fx; they only ever refer to the objects of the
		/// most recent load.
		/// </summary>
		static GameObject it, fx, shadow;
		/// <summary>
		/// GameObject.Find runs on each read, so this resolves against whichever scene Host loaded
		/// last; the properties below throw if their object is missing, because they call
		/// GetComponent on the result.
		/// </summary>
		static GameObject P => GameObject.Find("CharController");
		static Text Talk => GameObject.Find("GameTalkText").GetComponent<Text>();
		static EasyJoystick Joy => GameObject.Find("Move_Turn_Joystick").GetComponent<EasyJoystick>();
		static Vector3 Cam => GameObject.Find("Multipurpose Camera Rig").transform.position;
		static GameObject Mk(string n, GameObject p = null, params Type[] t) => Scenes.Make(n, p, t);
		static bool Trig(string n, string t) => GameObject.Find(n).GetComponent<Animator>().GetBool(t);
		/// <summary>
		/// Uses a 0.3 unit tolerance, because camera and player positions are only expected to
		/// settle close to their target.
		/// </summary>
		static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.3f;

		/// <summary>
		/// Sets the world position, so with a parent p the object's local offset is whatever puts
		/// it at (x,y,z).
		/// </summary>
		static GameObject Pt(float x, float y, float z, GameObject p = null, string n = "Pt")
		{
			var g = Mk(n, p);
			g.transform.position = new Vector3(x, y, z);
			return g;
		}

		/// <summary>
		/// Deactivates the object at once, so a test can check that the code under test is what
		/// activates it.
		/// </summary>
		static GameObject Off(string n, GameObject p = null, params Type[] t)
		{
			var g = Mk(n, p, t);
			g.SetActive(false);
			return g;
		}

		/// <summary>
		/// Gravity is off so the body stays where it was placed; it is kinematic by default, so a
		/// test can tell when the code under test releases it by clearing isKinematic (see
		/// Dropped).
		/// </summary>
		static Rigidbody Body(GameObject g, bool kinematic = true)
		{
			var r = g.AddComponent<Rigidbody>();
			r.isKinematic = kinematic;
			r.useGravity = false;
			return r;
		}

		// Loads "Game" with "It" at (-6,1,-6): a trigger with T, started by ColliderInteractionTrigger, or with an action tag by the action button.
		static T Load<T>(Action<GameObject, T> setup, string tag = null) where T : Component
		{
			// Assigned inside the scene callback, so c is only non-null after LevelTests.Level has
			// built the scene and run the callback.
			T c = null;
			LevelTests.Level(() =>
			{
				shadow = Mk("ShadowFollow");
				it = Pt(-6, 1, -6, null, "It");
				Scenes.Box(it, Vector3.one * 2, true);
				// Trigger and tag are alternatives. Without a tag, entering the box starts the
				// interaction. With a tag, the test starts it through Act.
				if (tag == null) it.AddComponent<ColliderInteractionTrigger>();
				else it.tag = tag;
				// setup runs after T is added, so it can fill T's fields and add more components
				// or objects before the first frame.
				c = it.AddComponent<T>();
				setup(it, c);
			});
			return c;
		}

		// The follow-on: an interaction that shows fx.
		static void Chain(Interaction i)
		{
			// fx starts inactive, so fx.activeSelf is true only once the follow-on interaction has
			// run.
			fx = Off("Fx");
			var n = Mk("Next").AddComponent<ParticleInteraction>();
			n.Particles = fx;
			i.FollowOnInteraction = n;
		}

		/// <summary>
		/// Puts the player at `at`, or on It itself, then steps two frames so the trigger can
		/// react. Enter(Vector3.up) puts the player at (0,1,0), outside the box that spans -7..-5
		/// on x and z; tests use it to leave the trigger and then re-enter it.
		/// </summary>
		static void Enter(Vector3? at = null)
		{
			P.transform.position = at ?? it.transform.position;
			Host.Frames(2);
		}

		/// <summary>
		/// Steps up to 200 frames until done holds, then releases the joystick so a held direction
		/// doesn't carry into later steps. A timeout doesn't fail here; the asserts that follow do.
		/// </summary>
		static void Until(Func<bool> done)
		{
			for (int k = 0; k < 200 && !done(); k++) Host.Frame();
			Host.ReleaseJoystick(Joy);
		}

		static void Act() => P.GetComponent<HandleObjectAction>().HandleAction();

		[Fact]
		public void Animation_TriggersTargetAndScoresOnce()
		{
			Host.Reset();
			Load<AnimationInteraction>((go, i) =>
			{
				var item = go.AddComponent<ItemInteract>();
				item.ItemName = "Door";
				item.CollisionScore = 10;
				i.AnimationTarget = Mk("Target", null, typeof(Animator));
				i.TriggerName = "open";
			});
			// Entering, leaving and entering again must leave TotalScore at 10, so the
			// ItemInteract score is added only once.
			Enter();
			Enter(Vector3.up);
			Enter();
			Assert.True(Trig("Target", "open"));
			Assert.Equal(10, Game.TotalScore);
		}

		[Fact]
		public void Trigger_StartsOnlyAnEnabledInteractionForPlayerOrCollideObject()
		{
			Host.Reset();
			var p = Load<ParticleInteraction>((go, i) =>
			{
				i.Particles = Off("Smoke");
				// The crate is created inside It's box while it is still untagged, so its presence
				// alone must not start anything.
				Scenes.Box(Body(Pt(-6, 1, -6, null, "Crate")).gameObject, Vector3.one);
			});
			var crate = GameObject.Find("Crate");
			// With the component disabled, the player's entry must leave the particles off.
			p.enabled = false;
			Enter();
			Assert.False(p.Particles.activeSelf);
			p.enabled = true;
			// The tagged crate is first moved out to (20,20,20) and the player to (0,1,0). Moving
			// the crate back in is then the only thing inside the box, so only the crate can have
			// started the particles.
			crate.tag = "CollideObject";
			crate.transform.position = Vector3.one * 20;
			Enter(Vector3.up);
			crate.transform.position = it.transform.position;
			Host.Frames(2);
			Assert.True(p.Particles.activeSelf);
		}

		[Fact]
		public void Particle_ShowsClearsTwinkleAndChains()
		{
			Host.Reset();
			var p = Load<ParticleInteraction>((go, i) =>
			{
				i.Particles = Off("Smoke");
				// This child is named InteractionStarTwinkle; the last assert expects the
				// interaction to remove it.
				Mk("InteractionStarTwinkle", go);
				Chain(i);
			});
			Enter();
			Assert.True(p.Particles.activeSelf && fx.activeSelf);
			Assert.Null(it.transform.FindChildByName("InteractionStarTwinkle"));
		}

		[Fact]
		public void Simple_PlaysItsClipAgainOnlyAfterItEnded()
		{
			Host.Reset();
			// The clip length is 1. Re-entering straight away must not replay it; after
			// Host.Run(1) a new entry plays it a second time.
			Load<SimpleInteraction>((go, i) => i.InteractionAudio = new AudioClip { name = "Meow", length = 1 });
			Enter();
			Enter(Vector3.up);
			Enter();
			Assert.Single(Host.Sounds, "Play Meow");
			Enter(Vector3.up);
			Host.Run(1);
			Enter();
			Assert.Equal(2, Host.Sounds.FindAll(s => s == "Play Meow").Count);
		}

		[Fact]
		public void Speech_ShowsTextHidesItAndChains()
		{
			Host.Reset();
			Load<SpeechInteraction>((go, i) =>
			{
				i.MessageText = "Hi";
				i.DestroyAfter = true;
				Chain(i);
			});
			Enter();
			Assert.Equal("Hi", Talk.text);
			// fx is still off while the text shows, so the follow-on waits until the speech is
			// over.
			Assert.False(fx.activeSelf);
			// After 5 seconds the text is hidden, the follow-on has run, and DestroyAfter has
			// removed the SpeechInteraction component.
			Host.Run(5);
			Assert.False(Talk.enabled);
			Assert.True(fx.activeSelf);
			Assert.Null(it.GetComponent<SpeechInteraction>());
		}

		[Fact]
		public void GiveItem_ShowsItemAndTextThenUntags()
		{
			Host.Reset();
			var g = Load<GiveItemInteraction>((go, i) =>
			{
				i.Item = Mk("Gift");
				i.MessageText = "For you";
				i.RemoveAfterShow = true;
			}, "GiveItemObject");
			var gift = g.Item;
			// Mk left Gift active, so seeing it inactive right after load shows that the
			// interaction hides its item at start.
			Assert.False(gift.activeSelf);
			Enter();
			Act();
			Assert.True(gift.activeSelf);
			Assert.Equal("For you", Talk.text);
			Host.Run(5);
			Assert.False(Talk.enabled);
			Assert.Equal("Untagged", it.tag);
		}

		[Fact]
		public void RecieveItem_ShowsTextAnimatesAndDropsItem()
		{
			Host.Reset();
			var r = Load<RecieveItemInteraction>((go, i) =>
			{
				go.AddComponent<Animator>();
				// Cup is a kinematic child of It. With DropItemDelay 1 it is still parented right
				// after entry, then unparented with physics on after one second.
				Body(i.Item = Mk("Cup", go));
				i.SpeedBubbleLabel = Talk;
				i.MessageText = "Thanks";
				i.GiverStartAnimTrigger = "take";
				i.DropItem = true;
				i.DropItemDelay = 1;
			});
			Enter();
			Assert.Equal("Thanks", Talk.text);
			Assert.True(Trig("It", "take"));
			Assert.NotNull(r.Item.transform.parent);
			Host.Run(1);
			Assert.Null(r.Item.transform.parent);
			Assert.False(r.Item.GetComponent<Rigidbody>().isKinematic);
			Host.Run(4);
			Assert.False(Talk.enabled);
		}

		/// <summary>
		/// An item counts as dropped when it is active, unparented and no longer kinematic; toys
		/// start as inactive kinematic children of It, so all three must change.
		/// </summary>
		static bool Dropped(GameObject g) => g.activeSelf && g.transform.parent == null && !g.GetComponent<Rigidbody>().isKinematic;

		[Fact]
		public void DropItem_OneAtATimeOrAll()
		{
			Host.Reset();
			// Runs once with DropAll false and once with true; the inner Host.Reset rebuilds
			// everything, so the two runs share no objects or score.
			foreach (bool all in new[] { false, true })
			{
				Host.Reset();
				var d = Load<DropItemInteraction>((go, i) =>
				{
					i.DropAll = all;
					i.Items = new List<GameObject>();
					for (int k = 0; k < 2; k++)
					{
						var g = Off("Toy", go);
						Body(g);
						i.Items.Add(g);
					}
				});
				// Copied into an array before entering, so the test keeps its own references
				// whatever the component later does with Items.
				var toys = d.Items.ToArray();
				Enter();
				Assert.True(Dropped(toys[0]));
				// With DropAll false the first entry drops only toys[0]; with true it drops both.
				// In both runs a second entry leaves toys[1] dropped.
				Assert.Equal(all, Dropped(toys[1]));
				Enter(Vector3.up);
				Enter();
				Assert.True(Dropped(toys[1]));
			}
		}

		[Fact]
		public void Push_PushesEnablesAndFreezes()
		{
			Host.Reset();
			var p = Load<PushInteraction>((go, i) =>
			{
				Body(go);
				i.PushDirection = new Vector3(0, 0, 100);
				i.EnableObjectAfterPush = new[] { Off("Shown") };
				i.EnableDelay = 1;
				i.FreezeAfterSeconds = 2;
			});
			Enter();
			Host.Run(1);
			// It starts at z -6 as a kinematic body, so passing -5 within one second shows the
			// push moved it.
			Assert.True(it.transform.position.z > -5);
			Assert.True(p.EnableObjectAfterPush[0].activeSelf);
			// Two seconds have now passed, matching FreezeAfterSeconds 2, so the position must not
			// change over five more frames.
			Host.Run(1);
			var z = it.transform.position;
			Host.Frames(5);
			Assert.Equal(z, it.transform.position);
		}

		[Fact]
		public void Popup_LaunchesItemsAndUntags()
		{
			Host.Reset();
			var p = Load<PopupItemInteraction>((go, i) => i.ObjectsToPopup = new[] { Body(Mk("Toy")).gameObject }, "PopupObject");
			Enter();
			Act();
			Host.Frame();
			var toy = p.ObjectsToPopup[0];
			// One frame after Act, the toy must already be moving upward.
			Assert.True(toy.GetComponent<Rigidbody>().velocity.y > 0);
			Assert.Equal("Untagged", it.tag);
			Host.Run(5);
			// Unity's overloaded == makes a destroyed object equal to null, so this checks that
			// the toy was destroyed within 5 seconds.
			Assert.True(toy == null);
		}

		[Fact]
		public void Scale_ScalesOnceEnablingObjectsWhileInside()
		{
			Host.Reset();
			var s = Load<ScaleInteraction>((go, i) =>
			{
				i.ScaleTo = Vector3.one * 3;
				i.Time = 0.5f;
				i.EnabledObjects = new List<GameObject> { Mk("Lamp", null, typeof(Bounce)) };
			});
			var lamp = s.EnabledObjects[0].GetComponent<Bounce>();
			// Mk added Bounce enabled, so it being disabled after load means the interaction turns
			// its EnabledObjects off at start.
			Assert.False(lamp.enabled);
			Enter();
			Assert.True(lamp.enabled);
			// After Time 0.5 the scale is exactly 3 and ScaleInteraction has been removed, so the
			// scaling happens only once.
			Host.Run(0.5f);
			Assert.Equal(Vector3.one * 3, it.transform.localScale);
			Assert.Null(it.GetComponent<ScaleInteraction>());
		}

		[Fact]
		public void TurnObject_SwingsDoorThenChains()
		{
			Host.Reset();
			var t = Load<TurnObjectInteraction>((go, i) =>
			{
				// Starts tagged MoveAwayObject; with RemoveInteraction set, entry must reset the
				// tag to Untagged.
				go.tag = "MoveAwayObject";
				i.OpenItem = Mk("Door");
				i.OpenDoorFromPoint = Vector3.up;
				i.OpenDoorAngle = 90;
				i.OpenDoorSpeed = 1;
				i.FollowOnWaitTime = 1;
				i.RemoveInteraction = true;
				Chain(i);
			});
			Enter();
			Assert.Equal("Untagged", it.tag);
			// Speed 1 and angle 90: after one second the door's y angle is 90 within two decimal
			// places, and the follow-on has run after its 1 second wait.
			Host.Run(1);
			Assert.Equal(90, t.OpenItem.transform.eulerAngles.y, 2);
			Assert.True(fx.activeSelf);
		}

		[Fact]
		public void MoveToPoint_MovesAtOwnHeightThenArrives()
		{
			Host.Reset();
			Load<MoveToPointInteraction>((go, i) =>
			{
				Mk("Body", go, typeof(Animator));
				// The target is at height 5 but It is at height 1; the expected arrival point
				// (-6,1,-12) shows It keeps its own height.
				i.MoveToPoints = new[] { Pt(-6, 5, -12) };
				i.Speed = 1;
				i.AnimTrigger = "walk";
				i.DestroyOnArrival = false;
				i.DeactivateOnArrival = true;
				Chain(i);
			});
			Enter();
			// The "walk" trigger goes to the Animator on the Body child, not on It.
			Assert.True(Trig("Body", "walk"));
			Host.Run(1.5f);
			Assert.Equal(new Vector3(-6, 1, -12), it.transform.position);
			Assert.True(fx.activeSelf);
			Assert.Null(it.GetComponent<MoveToPointInteraction>());
		}

		[Fact]
		public void MoveToMultiPoint_WalksPointsInOrderThenChains()
		{
			Host.Reset();
			Load<MoveToMultiPointInteraction>((go, i) =>
			{
				Mk("Body", go, typeof(Animator));
				i.MoveToPoints = new[] { Pt(-12, 1, -6), Pt(-12, 1, -12) };
				i.Speed = 1;
				i.AnimOnArrival = "idle";
				Chain(i);
			});
			Enter();
			Host.Run(1.5f);
			// Midway only x is checked, at the first point; fx still off shows that the chain
			// waits for the last point.
			Assert.Equal(-12, it.transform.position.x);
			Assert.False(fx.activeSelf);
			Host.Run(1.5f);
			Assert.Equal(new Vector3(-12, 1, -12), it.transform.position);
			Assert.True(Trig("Body", "idle") && fx.activeSelf);
		}

		[Fact]
		public void Climb_MovesPlayerLocksControlsAndStandsUpright()
		{
			Host.Reset();
			Load<ClimbObjectInteraction>((go, i) =>
			{
				i.MoveToPoints = new[] { Pt(-6, 3, -10) };
				i.Speed = 1;
			}, "ClimbObject");
			Enter();
			Act();
			Host.Run(0.5f);
			// The joystick stays disabled during the climb. Afterwards the player is at z -10, its
			// rotation is reset to zero, and the joystick is enabled again.
			Assert.False(Joy.enable);
			Host.Run(1);
			Assert.Equal(-10, P.transform.position.z, 1);
			Assert.Equal(Vector3.zero, P.transform.eulerAngles);
			Assert.True(Joy.enable);
		}

		/// <summary>
		/// Mount step shared by the riding tests. It loads with the given tag, enters, records the
		/// player's position, presses action and steps a frame. It then asserts that the player's
		/// body is kinematic and the ShadowFollow object hidden, and returns the recorded position
		/// for Back.
		/// </summary>
		static Vector3 Ride<T>(Action<GameObject, T> setup, string tag = "RideObject") where T : Interaction
		{
			Load<T>(setup, tag);
			Enter();
			var start = P.transform.position;
			Act();
			Host.Frame();
			Assert.True(P.GetComponent<Rigidbody>().isKinematic);
			Assert.False(shadow.activeSelf);
			return start;
		}

		/// <summary>
		/// Dismount checks: the player is unparented, within 0.3 of the ride's start, no longer
		/// kinematic, and ShadowFollow is shown again.
		/// </summary>
		static void Back(Vector3 start)
		{
			Assert.Null(P.transform.parent);
			Assert.True(Near(start, P.transform.position));
			Assert.False(P.GetComponent<Rigidbody>().isKinematic);
			Assert.True(shadow.activeSelf);
		}

		[Fact]
		public void Ride_CarriesPlayerThenPutsHimBack()
		{
			Host.Reset();
			GameObject seat = null;
			var start = Ride<RideObjectInteraction>((go, i) =>
			{
				go.AddComponent<SplineAnimator>();
				i.AnimateSpline = true;
				// The seat is a child of Horse, which is a child of It, and serves as both ride
				// point and camera point. The next assert expects the player to share the seat's
				// parent, not to be parented to the seat.
				i.RideOnPoint = i.AutoCamPoint = seat = Pt(-6, 3, -6, Mk("Horse", go));
				i.InteractTime = 2;
				Chain(i);
			});
			Assert.Same(seat.transform.parent, P.transform.parent);
			Assert.True(it.GetComponent<SplineAnimator>().enabled);
			// InteractTime is 2. At 1.5 seconds the camera is at the seat and the joystick is off;
			// at 2 seconds the player is back at the start.
			Host.Run(1.5f);
			Assert.True(Near(Cam, seat.transform.position));
			Assert.False(Joy.enable);
			Host.Run(0.5f);
			Back(start);
			Assert.False(it.GetComponent<SplineAnimator>().enabled);
			Assert.True(Joy.enable && fx.activeSelf);
		}

		[Fact]
		public void SWSSpline_RidesOnThePointWithLoopedAudio()
		{
			Host.Reset();
			GameObject seat = null;
			var start = Ride<SWSSplineInteraction>((go, i) =>
			{
				go.AddComponent<SWS.splineMove>();
				i.AnimateSpline = true;
				i.RideOnPoint = seat = Pt(-6, 3, -6, go);
				i.InteractTime = 2;
				i.InteractionAudio = new AudioClip { name = "Whee" };
				i.LoopAudio = true;
			});
			// Unlike RideObjectInteraction, here the player is parented to the ride point itself.
			Assert.Same(seat.transform, P.transform.parent);
			Assert.True(it.GetComponent<SWS.splineMove>().enabled);
			Assert.True(it.GetComponent<AudioSource>().isPlaying);
			Host.Run(2);
			Back(start);
			Assert.False(it.GetComponent<SWS.splineMove>().enabled);
			// The looping AudioSource that was playing during the ride is removed once the ride
			// ends.
			Assert.Null(it.GetComponent<AudioSource>());
		}

		[Fact]
		public void Drive_JoystickDrivesUntilDisembarkColliderOrStopButton()
		{
			Host.Reset();
			EasyButton stop = null;
			Vector3 start = Ride<DriveObjectInteraction>((go, i) =>
			{
				i.RideOnPoint = Pt(-6, 3, -6, go);
				i.DriveController = go.transform;
				i.ActionStopButton = stop = Off("Stop", null, typeof(EasyButton)).GetComponent<EasyButton>();
				i.EnabledObjects = new GameObject[0];
				i.LimitSpeed = 10;
				i.ReturnDriveObjectToPosition = true;
				// The gate is a trigger with a DisembarkCollider at z 2, eight units ahead of It
				// on +z.
				var gate = Pt(-6, 1, 2, null, "Gate");
				gate.AddComponent<DisembarkCollider>();
				Scenes.Box(Body(gate).gameObject, Vector3.one, true);
			}, "DriveObject");
			// While driving, the joystick turns It; after dismount it turns the player again.
			Assert.Same(it.transform, Joy.YAxisTransform);
			Assert.True(stop.gameObject.activeSelf);
			Host.HoldJoystick(Joy, Vector2.up);
			Host.Run(0.5f);
			// Holding the joystick up for half a second must carry the player more than 2 units
			// along +z.
			Assert.True(P.transform.position.z > start.z + 2);
			// Drives on into the gate; the ride counts as over once the player has no parent.
			Until(() => !P.transform.parent);
			Back(start);
			Assert.Same(P.transform, Joy.YAxisTransform);
			// After dismount the joystick's y speed is 5, not the LimitSpeed of 10 set on the
			// interaction.
			Assert.Equal(5, Joy.speed.y);
			// ReturnDriveObjectToPosition puts It back at its loaded position.
			Assert.Equal(new Vector3(-6, 1, -6), it.transform.position);
			Host.Frame();
			Act();
			Assert.True(P.GetComponent<Rigidbody>().isKinematic);
			// The second ride ends through the stop button, which is hidden again afterwards.
			Host.PressButton(stop);
			Back(start);
			Assert.False(stop.gameObject.activeSelf);
			// With no stop button, a third ride must still end at the gate.
			it.GetComponent<DriveObjectInteraction>().ActionStopButton = null;
			Act();
			Host.HoldJoystick(Joy, Vector2.up);
			Until(() => !P.transform.parent);
			Back(start);
		}

		[Fact]
		public void DriveTo_ReachingPointScoresItAndLeavesPlayerThere()
		{
			Host.Reset();
			GameObject goal = null;
			Ride<DriveToObjectInteraction>((go, i) =>
			{
				go.AddComponent<Animation>();
				Body(go);
				i.WheelAnimation = "wheels";
				i.RideOnPoint = Pt(-6, 3, -6, go);
				i.DriveController = go.transform;
				i.JumpButton = GameObject.Find("JumpButton");
				i.DirectionalArrow = Mk("Arrow");
				i.MessageText = "Drive to the shed";
				// Shed is a trigger worth 10 points through its ItemInteract. Reaching it hides it
				// and adds 10 to TotalScore. The player is then unparented near It, and It is
				// untagged.
				goal = Pt(-6, 1, 2, null, "Shed");
				Scenes.Box(goal, Vector3.one, true);
				var item = goal.AddComponent<ItemInteract>();
				item.ItemName = "Shed";
				item.CollisionScore = 10;
				i.DriveToPoint = goal;
			}, "DriveToObject");
			Assert.Equal("Drive to the shed", Talk.text);
			Host.HoldJoystick(Joy, Vector2.up);
			Host.Frame();
			// Once the joystick moves the vehicle, the "wheels" clip plays at speed 1.
			Assert.Equal(1, it.GetComponent<Animation>()["wheels"].speed);
			Until(() => !P.transform.parent);
			Assert.False(goal.activeSelf);
			Assert.Equal(10, Game.TotalScore);
			Assert.Null(P.transform.parent);
			Assert.True(Near(it.transform.position, P.transform.position));
			Assert.Equal("Untagged", it.tag);
		}

		/// <summary>
		/// Shared setup for the follow tests. FollowCam is a child of It. After entry and 1.5
		/// seconds, "Coming" shows and the camera is within 0.3 of FollowCam.
		/// </summary>
		static FollowYouInteraction Follower()
		{
			var f = Load<FollowYouInteraction>((go, i) =>
			{
				go.AddComponent<Animator>();
				Body(go);
				i.AnimSpeedName = "speed";
				i.MessageText = "Coming";
				i.DisengageMessage = "Bye";
				i.OutOfBoundsMessage = "Out";
				i.PenColliderName = "Pen";
				i.FollowDistance = 2;
				i.MoveSpeed = 10;
				i.FollowCam = Pt(-6, 5, -10, go, "FollowCam");
				Chain(i);
			});
			Enter();
			Host.Run(1.5f);
			Assert.Equal("Coming", Talk.text);
			Assert.True(Near(Cam, GameObject.Find("FollowCam").transform.position));
			return f;
		}

		[Fact]
		public void FollowYou_FollowsPlayerIntoPenThenChains()
		{
			Host.Reset();
			Follower();
			var pen = Pt(-6, 1, 10, null, "PenArea");
			// The "Pen" tag matches PenColliderName. The player goes to z 14, past the pen at z
			// 10, so It is drawn through the pen.
			pen.tag = "Pen";
			Scenes.Box(pen, Vector3.one * 2, true);
			Enter(new Vector3(-6, 1, 14));
			Host.Run(0.5f);
			Assert.True(Trig("It", "speed"));
			Host.Run(2);
			Assert.True(fx.activeSelf);
			Assert.Null(it.GetComponent<FollowYouInteraction>());
		}

		[Fact]
		public void FollowYou_DisengagesFarAwayAndStopsOutOfBounds()
		{
			Host.Reset();
			Follower();
			// At z 40 the player is far beyond FollowDistance; "Bye" shows and It then stays where
			// it is for a second.
			Enter(new Vector3(-6, 1, 40));
			Assert.Equal("Bye", Talk.text);
			var at = it.transform.position;
			Host.Run(1);
			Assert.Equal(at, it.transform.position);
			Enter(new Vector3(-6, 1, -6));
			// The fence carries a StopFollowingCollider at z 0. Once the player reaches it, "Out"
			// shows and It again stops moving.
			Scenes.Box(Pt(-6, 1, 0, null, "Fence").AddComponent<StopFollowingCollider>().gameObject, Vector3.one * 2, true);
			Enter(new Vector3(-6, 1, 0));
			Assert.Equal("Out", Talk.text);
			at = it.transform.position;
			Host.Run(1);
			Assert.Equal(at, it.transform.position);
		}

		[Fact]
		public void StartFire_DropsGlassLightsFireAndEmotes()
		{
			Host.Reset();
			var s = Load<StartFireInteraction>((go, i) =>
			{
				Body(i.ChemicalGlass = Mk("Glass"));
				Mk("SmokeParticle", i.ChemicalGlass);
				Off("Fire1", go);
				Off("Fire2", go);
				go.AddComponent<EmotionTrigger>().CharactersToEmote[0] = Mk("Kid", null, typeof(Animator));
			});
			Enter();
			// The glass gets gravity, and its SmokeParticle child is destroyed. Fire2 shows after
			// one second and Kid's excited trigger after two.
			Assert.True(s.ChemicalGlass.GetComponent<Rigidbody>().useGravity);
			Assert.Null(GameObject.Find("SmokeParticle"));
			Host.Run(1);
			Assert.True(it.transform.FindChildByName("Fire2").gameObject.activeSelf);
			Host.Run(1);
			Assert.True(Trig("Kid", "trigger_excited"));
		}

		[Fact]
		public void FireExtinguisher_SmokesAndJumpsForTenSeconds()
		{
			Host.Reset();
			Load<FireExtinguisherInteraction>((go, i) =>
			{
				// The body is non-kinematic, so the upward velocity given on entry can be read
				// back.
				Body(go, false);
				Mk("SmokeParticles", go);
			});
			var smoke = it.transform.FindChildByName("SmokeParticles").gameObject;
			Assert.False(smoke.activeSelf);
			Enter();
			Assert.True(smoke.activeSelf);
			Assert.True(it.GetComponent<Rigidbody>().velocity.y > 0);
			Host.Run(10);
			Assert.False(smoke.activeSelf);
		}

		[Fact]
		public void Domino_KnocksOverInTurnHidingControls()
		{
			Host.Reset();
			var d = Load<DominoObjectInteraction>((go, i) =>
			{
				i.DominoObjects = new[] { Mk("D1"), Mk("D2") };
				i.JoyStick = GameObject.Find("Move_Turn_Joystick");
				i.JumpButton = GameObject.Find("JumpButton");
				Chain(i);
			});
			var dominos = d.DominoObjects;
			Enter();
			Assert.False(d.JoyStick.activeSelf);
			Host.Run(0.5f);
			// Each domino tilts about 25 degrees from upright, one every half second in array
			// order, while the joystick is hidden. Afterwards the joystick is shown again and the
			// follow-on has run.
			Assert.Equal(25, Quaternion.Angle(Quaternion.identity, dominos[0].transform.rotation), 1);
			Host.Run(0.5f);
			Assert.Equal(25, Quaternion.Angle(Quaternion.identity, dominos[1].transform.rotation), 1);
			Assert.True(Joy.gameObject.activeSelf && fx.activeSelf);
			Assert.Null(it.GetComponent<DominoObjectInteraction>());
		}

		[Fact]
		public void BuildSandCastle_PunchesPiecesUpThenCheers()
		{
			Host.Reset();
			var b = Load<BuildSandCastleInteraction>((go, i) =>
			{
				i.SandCastlePieces = new[] { Off("Tower") };
				i.SandParticles = Off("Sand");
				i.PartnerAnimator = Mk("Friend", null, typeof(Animator)).GetComponent<Animator>();
				i.BuildPieceWaitTime = 0.6f;
				Chain(i);
			}, "BuildObject");
			var tower = b.SandCastlePieces[0];
			Enter();
			Act();
			Assert.True(b.SandParticles.activeSelf);
			// "Shadow" here is the pet object the level creates for the default pet name, not the
			// ShadowFollow object held in shadow.
			Assert.True(Trig("Shadow", "trigger_punch"));
			Host.Run(1);
			Assert.True(tower.activeSelf);
			Assert.True(Trig("Friend", "trigger_excited") && fx.activeSelf);
			Assert.Equal("Untagged", it.tag);
		}

		[Fact]
		public void Drunk_FiltersCameraAfterDelayForAWhile()
		{
			Host.Reset();
			var d = Load<DrunkInteraction>((go, i) =>
			{
				i.CameraFilter = Camera.main.gameObject.AddComponent<CameraFilterPack_FX_Drunk2>();
				i.CameraFilter.enabled = false;
				// The filter stays off at entry, turns on after one second, and is off again after
				// EndDelay 2 more.
				i.EndDelay = 2;
			});
			Enter();
			Assert.False(d.CameraFilter.enabled);
			Host.Run(1);
			Assert.True(d.CameraFilter.enabled);
			Host.Run(2);
			Assert.False(d.CameraFilter.enabled);
		}

		[Fact]
		public void Emote_EmotesAfterDelayThenChains()
		{
			Host.Reset();
			Load<EmoteInteraction>((go, i) =>
			{
				go.tag = "MoveAwayObject";
				go.AddComponent<EmotionTrigger>().CharactersToEmote[0] = Mk("Kid", null, typeof(Animator));
				i.Delay = 1;
				i.RemoveAfterShow = true;
				Chain(i);
			});
			Enter();
			// Delay 1: Kid's trigger is still unset at entry, set after a second together with the
			// follow-on, and the tag is cleared.
			Assert.False(Trig("Kid", "trigger_excited"));
			Host.Run(1);
			Assert.True(Trig("Kid", "trigger_excited") && fx.activeSelf);
			Assert.Equal("Untagged", it.tag);
		}

		[Fact]
		public void EnableObject_ShowsHiddenObjectAfterTimer()
		{
			Host.Reset();
			var e = Load<EnableObjectInteraction>((go, i) =>
			{
				i.Object = Mk("Lamp");
				// With DisableOnStart set, the lamp is already inactive after load. It turns on
				// after the 1 second timer, and the component removes itself.
				i.DisableOnStart = true;
				i.Timer = 1;
				i.RemoveOnComplete = true;
				Chain(i);
			});
			var lamp = e.Object;
			Assert.False(lamp.activeSelf);
			Enter();
			Host.Run(1);
			Assert.True(lamp.activeSelf && fx.activeSelf);
			Assert.Null(it.GetComponent<EnableObjectInteraction>());
		}

		[Fact]
		public void Jump_JumpsThePlayer()
		{
			Host.Reset();
			Load<JumpInteraction>((go, i) => { });
			Enter();
			Assert.True(P.GetComponent<Rigidbody>().velocity.y > 1);
		}

		[Fact]
		public void MoveCamera_MovesCameraThenGivesItBack()
		{
			Host.Reset();
			var m = Load<MoveCameraInteraction>((go, i) =>
			{
				i.AutoCamPoint = Pt(20, 5, 20);
				i.ResetTime = 2;
				Chain(i);
			});
			Enter();
			// At 1.9 seconds, just before ResetTime 2, the camera is at AutoCamPoint; 2 seconds
			// later it is back on the player.
			Host.Run(1.9f);
			Assert.True(Near(Cam, m.AutoCamPoint.transform.position));
			Host.Run(2);
			Assert.True(Near(Cam, P.transform.position) && fx.activeSelf);
		}

		[Fact]
		public void Boy_PutsAwayWhatHeIsDoing()
		{
			Host.Reset();
			// Seeds 0 and 1 are set inside setup, so the behaviour's random pick of activity can
			// be repeated for each seed.
			for (int seed = 0; seed < 2; seed++)
			{
				Host.Reset();
				var b = Load<BoyBehavior>((go, i) =>
				{
					UnityEngine.Random.InitState(seed);
					go.AddComponent<Animator>();
					i.RemoteControl = Mk("Remote");
					i.Book = Mk("Book");
					i.Tank = Mk("Tank", null, typeof(SplineAnimator));
					i.Chair = Mk("Chair").transform;
				});
				// Right after load either the tank and remote are shown, or the book is; rc
				// records which. Entering must put all of them away.
				bool rc = b.Tank.activeSelf;
				Assert.NotEqual(rc, b.Book.activeSelf);
				Assert.Equal(rc, b.RemoteControl.activeSelf);
				Enter();
				Assert.False(b.RemoteControl.activeSelf || b.Book.activeSelf);
				Assert.False(b.Tank.activeSelf && b.Tank.GetComponent<SplineAnimator>().enabled);
			}
		}

		[Fact]
		public void BoyClassroom_SitsDown()
		{
			Host.Reset();
			Load<BoyClassroomBehavior>((go, i) => { });
			Enter();
			// Sitting down drops It from height 1 to 0.
			Assert.Equal(new Vector3(-6, 0, -6), it.transform.position);
		}

		[Fact]
		public void Dad_PuttsUntilInterruptedAndCheersAHoledBall()
		{
			Host.Reset();
			var d = Load<DadBehavior>((go, i) =>
			{
				go.AddComponent<Animator>();
				i.GolfClub = Mk("Club");
				i.RoomObject = Mk("Room");
				i.BallStartPoint = Pt(10, 0.5f, 0);
				// The hole is 3 units from the ball's start on x. The Dad putts and cheers on his
				// own within 2.5 seconds. Entry then hides the club and removes DadBehavior, and
				// after 12 more seconds exactly one GolfBall remains.
				var ball = Host.NewPrefab("GolfBall");
				ball.AddComponent<GolfBall>();
				ball.AddComponent<EmotionTrigger>();
				Body(ball, false);
				Scenes.Box(ball, Vector3.one * 0.2f);
				i.GolfBallPrefab = ball;
				Scenes.Box(Pt(7, 0.5f, 0, null, "GolfHole"), Vector3.one, true);
			});
			var club = d.GolfClub;
			Host.Run(2.5f);
			Assert.True(Trig("It", "putter_trigger") && Trig("It", "cheer_trigger"));
			Enter();
			Assert.False(club.activeSelf);
			Assert.Null(it.GetComponent<DadBehavior>());
			Host.Run(12);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<GolfBall>());
		}
	}
}
