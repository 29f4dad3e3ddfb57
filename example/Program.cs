/*
 * Runs the pet game, then the bomb puzzle, through Host. It registers the scene builders from
 * Scenes and two accessory assets, loads each scene, advances frames, presses menu buttons and
 * simulated pointer input, and prints the resulting state. Each wait on loadedLevelName is a
 * capped frame loop, so a scene that never switches ends the wait instead of hanging.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The start: does the host's part from the start menu into a level of each part of the game and prints what happens.
public static class Program
{
	public static void Main()
	{
		Host.Reset(Path.Combine(Path.GetTempPath(), "pet-game-example"));
		Host.RegisterScene("Loading", Scenes.Loading);
		Host.RegisterScene("CatDogStart", Scenes.StartMenu);
		Host.RegisterScene("Game", Scenes.GameLevel);
		Host.RegisterScene("level_1", Scenes.BombLevel);
		// Registered under "Accessories/" plus the names of the start menu's accessory objects
		// built in Scenes.StartMenu.
		foreach (var accessory in new[] { "Cap", "Sunglasses" })
			Host.RegisterAsset("Accessories/" + accessory, new GameObject(accessory));

		Console.WriteLine("== Pet game: scene Loading, then CatDogStart ==");
		Host.LoadScene("Loading");
		for (int i = 0; i < 100 && Application.loadedLevelName != "CatDogStart"; i++) Host.Frame();
		// One more frame after the switch, before StartUI.Instance is used.
		Host.Frame();
		// The menu's buttons: a pet, a locked accessory unlocked by a rewarded video, then the place House.
		var menu = StartUI.Instance;
		menu.IsSinglePlayer = true;
		menu.ShowPetPanel();
		menu.PetSelectNext();
		menu.SelectedPet();
		menu.AccSelectNext();
		menu.SelectedAccessory();
		menu.ShowRewardedVideo();
		menu.PlaceSelectNext();
		menu.StartGame();
		Console.WriteLine("Chosen in the menu: " + Game.PetName + " wearing " + Game.CurrentAccessory + ", place " + menu.PlaceNameLabel.text);
		// StartGame loads the Game scene; up to 200 frames are allowed for the switch.
		for (int i = 0; i < 200 && Application.loadedLevelName != "Game"; i++) Host.Frame();

		Console.WriteLine("== Pet game: scene Game ==");
		Host.Frames(5);
		var player = GameObject.Find("CharController");
		var hat = Game.Instance.PetPlayer.transform.FindChildByName("HatPoint");
		Console.WriteLine("Player: " + Game.Instance.PetPlayer.name + ", on its hat point: " + (hat.childCount > 0 ? hat.GetChild(0).name : "nothing"));
		// Walk the pet forward into the ball's interaction trigger.
		for (int i = 0; i < 60 && Game.TotalScore == 0; i++)
		{
			// The player starts at z 0 and the ball's 1-unit trigger spans z 3.5 to 4.5, so moving
			// along +z reaches it; the loop stops once a score is counted or after 60 frames.
			player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 4);
			Host.Frame();
		}
		// The ball's ScaleInteraction takes 0.5 s (set in Scenes.GameLevel), so the scale is
		// printed after letting that time pass.
		Host.Run(1);
		Console.WriteLine("Ball scale after its interaction: " + GameObject.Find("Ball").transform.localScale);
		// Walk to the bowl and press the action button.
		player.transform.position = new Vector3(4, 1, 3.5f);
		Host.Frames(3);
		Console.WriteLine("Action button shown: " + Game.Instance.ActionButton.activeSelf);
		// Called directly on the player's HandleObjectAction instead of pressing the ActionButton
		// object.
		player.GetComponent<HandleObjectAction>().HandleAction();
		Host.Frames(2);
		Console.WriteLine("Speech: " + GameObject.Find("GameTalkText").GetComponent<Text>().text);
		Console.WriteLine("Score: " + Game.TotalScore + ", progress: " + Game.Instance.LevelCompleteBar.fillAmount);

		Console.WriteLine("== Bomb puzzle: scene level_1 ==");
		Host.LoadScene("level_1");
		Host.Frames(3);
		var camera = Camera.main;
		// The camera looks straight down from y 20, so a world point's screen position lies right
		// above it.
		Host.Click(camera.WorldToScreenPoint(GameObject.Find("_bomb").transform.position));
		Host.Frame();
		var monster = GameObject.Find("Monster").transform.position;
		Host.Press(camera.WorldToScreenPoint(GameObject.Find("sceneBomb").transform.position));
		Host.Frame();
		// Ends one unit left of the monster, at x 1, z 2; BombScript keeps the bomb at its own
		// height, and the monster lies inside the 3-unit blastRadius.
		Host.Drag(camera.WorldToScreenPoint(monster + new Vector3(-1, 0, 0)));
		Host.Frame();
		// On the next frame BombScript.Update sees no pointer held and marks the bomb's final
		// placement.
		Host.Release();
		Host.Frame();
		Console.WriteLine("Bomb placed at " + GameObject.Find("sceneBomb").transform.position + ", bombs left: " + GameObject.Find("BombCount").GetComponent<TextMesh>().text);
		Host.Click(camera.WorldToScreenPoint(GameObject.Find("_tnt").transform.position));
		// Bombs with a final placement explode in their LateUpdate once the push flag
		// BombScript.canExploade is set.
		Host.Run(1);
		Console.WriteLine("Monsters destroyed: " + gameManager.destroyedEnemy + ", won: " + WinLevelPlane.canAnimateWinScreen + ", medal: " + WinLevelPlane.wonMedal);
		// A default of -1 tells a key that was never saved apart from a saved 0.
		Console.WriteLine("Saved MedalForLevel_1 = " + PlayerPrefs.GetInt("MedalForLevel_1", -1));
	}
}
