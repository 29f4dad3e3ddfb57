/*
 * Builds each scene's objects in code for Host, which calls the builder registered under the
 * scene's name. Make and Box are the building blocks: an object with its components under an
 * optional parent, and a box collider of a given size. Each builder sets the fields, tags, names
 * and positions that the scripts look up, and hides the panels that start hidden. Objects the
 * scripts find by name must keep these names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// The host's part: builds the scenes the scripts expect, as Unity would load them from the editor's
/// scene files (objects, tags, components and their inspector values; blank placeholders for art).
public static class Scenes
{
	public static GameObject Make(string name, GameObject parent = null, params Type[] components)
	{
		var go = new GameObject(name, components);
		// worldPositionStays false keeps the new child's local transform at its defaults instead
		// of compensating for the parent's.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static Camera MainCamera(Vector3 position, Vector3 euler)
	{
		// Tagged MainCamera so that Camera.main finds it; the AudioSource is what StartMenu plays
		// its music on.
		var camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = position;
		camera.transform.eulerAngles = euler;
		camera.gameObject.AddComponent<AudioSource>();
		return camera;
	}

	/// A pet with the wear points that StartUI and Game.LoadPet look up by name.
	public static GameObject Pet(string name, GameObject parent)
	{
		// The Animator is what EmotionTrigger.Emote looks for in a character's children.
		var pet = Make(name, parent, typeof(Animator));
		Make("WearItems", pet, typeof(WearItems));
		foreach (var point in new[] { "HatPoint", "GlassesPoint", "MoustachePoint" }) Make(point, pet);
		return pet;
	}

	/// The pet game's first scene "Loading": it loads the start menu, showing the progress on its label.
	public static void Loading()
	{
		Make<Loading>("Loading").LoadLevelLabel = Make<Text>("LoadLevelLabel");
	}

	/// The pet game's start-menu scene "CatDogStart", as StartUI expects it: its panels and texts, dogs
	/// and a cat, accessories, places, the rating, notification and sound objects.
	public static void StartMenu()
	{
		var music = MainCamera(new Vector3(0, 1, -10), Vector3.zero).GetComponent<AudioSource>();
		music.clip = new AudioClip { name = "Music" };
		music.loop = true;
		Make("Services", null, typeof(AdMediation));
		var canvas = Make("Canvas");
		var ui = Make("StartUI", null, typeof(StartUI), typeof(IAPStoreManager)).GetComponent<StartUI>();
		// Every public instance field of StartUI whose type is GameObject or a Component gets a
		// new object named after the field, under Canvas. Fields of other types, such as the
		// arrays, are left for the lines below.
		foreach (var f in typeof(StartUI).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.FieldType == typeof(GameObject)) f.SetValue(ui, Make(f.Name, canvas));
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(ui, Make(f.Name, canvas, f.FieldType).GetComponent(f.FieldType));
		// IAPBuyPanel only exists after the reflection loop, so this label must come after it.
		Make<Text>("UnlockAllLabel", ui.IAPBuyPanel);
		foreach (var p in new[] { ui.PhotoPanel, ui.MultiplayerLevelPanel, ui.LoadLevelText.gameObject, ui.LevelProgressPanel }) p.SetActive(false);
		GameObject dogs = Make("Dogs"), cats = Make("Cats");
		// Pets and Dogs share one array of four pets, the cat Kitty included, though Kitty sits
		// under Cats.
		ui.Pets = ui.Dogs = new[] { Pet("Shadow", dogs), Pet("Sammy", dogs), Pet("Buddy", dogs), Pet("Kitty", cats) };
		var accs = Make("Accessories");
		// WearItems.StartMenuWearItem takes "None" as removing the worn item, puts "Sunglasses"
		// (its name contains "glasses") on the glasses point, and puts "Cap" on the hat point.
		ui.Accessories = new[] { Make("None", accs), Make("Cap", accs), Make("Sunglasses", accs) };
		var places = Make("Places");
		// The menu's PlaceSelectNext steps from index 0, Beach, to House at index 1.
		ui.Places = Array.ConvertAll(new[] { "Beach", "House", "Garden", "ComingSoon" }, n => Make(n, places));
		// Each place gets a sit point 2 units ahead of it in its own space.
		foreach (var p in ui.Places) Make("PetSitPoint", p).transform.localPosition = new Vector3(0, 0, 2);
		// Only Beach gets props for EnableProps to switch: a ball and a kite.
		ui.Places[0].AddComponent<EnableProps>().Props = new[] { Make("Ball", ui.Places[0]), Make("Kite", ui.Places[0]) };
		var rate = Make<Rate>("Rate");
		rate.RatePanel = Make("RatePanel", canvas);
		rate.BadRatePanel = Make("BadRatePanel", canvas);
		rate.RatePanel.SetActive(false);
		rate.BadRatePanel.SetActive(false);
		var notes = Make<NotificationService>("Notifications");
		notes.SetOnStart = true;
		notes.DefaultNumSec = 86400;
		var sound = Make<SoundToggle>("SoundToggle");
		sound.SoundIcon = Make<Image>("SoundIcon", canvas);
		sound.SoundOnSprite = new Sprite { name = "on" };
		sound.SoundOffSprite = new Sprite { name = "off" };
	}

	/// The pet game's level scene "Game": the objects that Game, HandleObjectAction and the interactions
	/// find by name, one scorable item with a trigger interaction and one tagged action object.
	public static void GameLevel()
	{
		// Above and behind the origin, tilted 30 degrees down.
		MainCamera(new Vector3(0, 8, -10), new Vector3(30, 0, 0));
		Make("GameMusic", null, typeof(AudioSource));
		Make("Multipurpose Camera Rig", null, typeof(AutoCam));
		Make("LoadingLabel", null, typeof(Text));
		Make("GameTalkText", null, typeof(Text));
		Make("ExplodeHandler", null, typeof(Exploder.ExploderObject));
		var services = Make("Services", null, typeof(LeaderboardServices), typeof(AdMediation));
		// A 100 by 1 by 100 box centred at y -0.5, so its top surface is at y 0.
		var floor = Box(Make("Floor"), new Vector3(100, 1, 100));
		floor.tag = "Floor";
		floor.transform.position = new Vector3(0, -0.5f, 0);

		var player = Make("CharController", null, typeof(AudioSource), typeof(RigidbodyFPSController),
			typeof(JoystickEventMecanim), typeof(HandleObjectAction), typeof(CatSoundEffects));
		player.tag = "Player";
		player.transform.position = new Vector3(0, 1, 0);
		// All four pets are children of the player; Game receives them as Pets below.
		var pets = Array.ConvertAll(new[] { "Shadow", "Sammy", "Buddy", "Kitty" }, n => Pet(n, player));

		// In the stub joystick, the X axis turns the player by axis.x times 90 degrees a second
		// and the Y axis moves it forward by axis.y times 5 units a second; a full forward stick
		// covers 5 units a second.
		var joystick = Make<EasyJoystick>("Move_Turn_Joystick");
		joystick.speed = new Vector2(90, 5);
		joystick.XAxisTransform = joystick.YAxisTransform = player.transform;
		var jump = Make("JumpButton");
		var punch = Make("PunchButton");
		// The same jump object is also Game.JumpButton below.
		player.GetComponent<HandleObjectAction>().JumpButton = jump;

		var game = Make<Game>("Game");
		game.gameObject.AddComponent<AudioSource>();
		game.Pets = pets;
		// Shadow, the first pet, is the player's pet until Game chooses another.
		game.PetPlayer = pets[0];
		game.ThudSounds = new[] { new AudioClip { name = "Thud" } };
		game.Joystick = joystick.gameObject;
		game.JumpButton = jump;
		game.HitButton = punch;
		game.ActionButton = Make("ActionButton");
		game.TutorialPanel = Make("TutorialPanel");
		game.LevelUnlockedPanel = Make("LevelUnlockedPanel");
		game.RatePanel = Make("RatePanel");
		game.TimeTrialPanel = Make("TimeTrialPanel");
		game.TimeTrialCompletePanel = Make("TimeTrialCompletePanel");
		game.TimeTrialScoreText = Make<Text>("TimeTrialScore");
		// Timer finds its label with GetComponentInChildren, which also searches its own object,
		// so this Text serves as TimerText.
		game.TimerLabel = Make("TimerLabel", null, typeof(Text), typeof(Timer));
		game.LevelCompleteBar = Make<Image>("LevelCompleteBar");
		game.ScoreStarImage = Make<Image>("ScoreStar");
		game.ScoreStarImage.gameObject.AddComponent<Bounce>();
		game.TotalScoreText = Make<Text>("TotalScore");
		game.ScoreTextParent = Make("ScoreTextParent");
		// The score-text prefab carries a Text on a child named Label.
		game.ScoreTextPrefab = Host.NewPrefab("ScoreText");
		Make("Label", game.ScoreTextPrefab, typeof(Text));
		foreach (var panel in new[] { game.ActionButton, game.LevelUnlockedPanel, game.RatePanel, game.TimeTrialPanel, game.TimeTrialCompletePanel, game.TutorialPanel })
			panel.SetActive(false);

		// The trigger box is 1 unit around (0, 0.5, 4); entering it scores 10 and scales the ball
		// to 2 within 0.5 s.
		var ball = Make("Ball", null, typeof(ItemInteract), typeof(ColliderInteractionTrigger), typeof(ScaleInteraction));
		ball.transform.position = new Vector3(0, 0.5f, 4);
		Box(ball, Vector3.one, true);
		ball.GetComponent<ItemInteract>().ItemName = "Ball";
		ball.GetComponent<ItemInteract>().CollisionScore = 10;
		var scale = ball.GetComponent<ScaleInteraction>();
		scale.ScaleTo = new Vector3(2, 2, 2);
		scale.Time = 0.5f;
		// An empty list is given rather than leaving the field unset.
		scale.EnabledObjects = new List<GameObject>();

		var bowl = Make("Bowl", null, typeof(ItemInteract), typeof(SpeechInteraction));
		// Its tag makes HandleObjectAction treat it as an eat-and-drink object; Program moves the
		// player to (4, 1, 3.5), next to it.
		bowl.tag = HandleObjectAction.EatDrinkTag;
		bowl.transform.position = new Vector3(4, 0.5f, 4);
		Box(bowl, Vector3.one, true);
		bowl.GetComponent<ItemInteract>().ItemName = "Bowl";
		bowl.GetComponent<ItemInteract>().CollisionScore = 10;
		bowl.GetComponent<SpeechInteraction>().MessageText = "Yum!";
	}

	/// The bomb puzzle's level scene "level_N": the detonator, the bomb button, one monster, the HUD.
	public static void BombLevel()
	{
		// At y 20, looking straight down, so screen x and y follow world x and z.
		MainCamera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
		Box(Make("Ground"), new Vector3(40, 1, 40)).transform.position = new Vector3(0, -0.5f, 0);

		// The bomb button and the _tnt detonator at (6, 0.5, -4) need colliders to be clicked.
		var bombButton = Make("_bomb", null, typeof(MeshRenderer));
		bombButton.transform.position = new Vector3(-6, 0.5f, -4);
		Box(bombButton, Vector3.one);
		Box(Make("_tnt"), Vector3.one).transform.position = new Vector3(6, 0.5f, -4);
		// The bomb counter is found by its tag, not its name.
		Make("BombCount", null, typeof(TextMesh)).tag = "bombCounterText";

		// The Rigidbody lets Explode push the monster; the "monster" tag makes it count toward
		// gameManager.destroyedEnemy.
		var monster = Make("Monster", null, typeof(Rigidbody));
		monster.tag = "monster";
		monster.transform.position = new Vector3(2, 0.5f, 2);
		Box(monster, Vector3.one);

		var bomb = Host.NewPrefab("Bomb");
		bomb.AddComponent<BombScript>();
		Box(bomb, Vector3.one * 0.5f);

		var manager = Make<gameManager>("GameManager");
		manager.gameObject.AddComponent<AdMediation>();
		manager.bombObject = bomb;
		// Two bombs in all; with bombUseForMedal at 1, Program uses one.
		manager.bombCount = 2;
		manager.bombUseForMedal = 1;
		manager.bombBtnObject = bombButton;
		manager.checkerBoard = Make("CheckerBoard");
		manager.pauseManager = Make("PauseManager");
		// Empty arrays with canCreateNPC false give the level no NPCs and no explosion effects.
		manager.npc = new GameObject[0];
		manager.explosionFx = new GameObject[0];
		manager.canCreateNPC = false;

		var hud = Make<HudManagaer>("HUD");
		hud.soundButton = Make("_sound", hud.gameObject, typeof(MeshRenderer));
		hud.soundBtnTextures = new[] { new Texture2D(1, 1), new Texture2D(1, 1) };
		hud.pausePlane = Make("PausePlane");
		float z = 2;
		foreach (var button in new[] { hud.soundButton, Make("_pauseHUD", hud.gameObject), Make("_replay", hud.gameObject), Make("_menu", hud.gameObject) })
		{
			Box(button, Vector3.one);
			// z is raised before it is used, so the four buttons sit at local z 4, 6, 8 and 10.
			button.transform.localPosition = new Vector3(0, 0, z += 2);
		}

		// The Start methods of these two reset the win and lose statics for the level.
		Make("WinLevelPlane", null, typeof(WinLevelPlane));
		Make("GameOverText", null, typeof(GameOverText));
	}
}
