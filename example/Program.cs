using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// The start: does the host's part for one level of each part of the game and prints what happens.
public static class Program
{
	public static void Main()
	{
		Host.Reset(Path.Combine(Path.GetTempPath(), "pet-game-example"));
		Host.RegisterScene("Game", Scenes.GameLevel);
		Host.RegisterScene("level_1", Scenes.BombLevel);

		Console.WriteLine("== Part 001: scene Game ==");
		Host.LoadScene("Game");
		Host.Frames(5);
		var player = GameObject.Find("CharController");
		Console.WriteLine("Player: " + Game.Instance.PetPlayer.name);
		// Walk the pet forward into the ball's interaction trigger.
		for (int i = 0; i < 60 && Game.TotalScore == 0; i++)
		{
			player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 4);
			Host.Frame();
		}
		Host.Run(1);
		Console.WriteLine("Ball scale after its interaction: " + GameObject.Find("Ball").transform.localScale);
		// Walk to the bowl and press the action button.
		player.transform.position = new Vector3(4, 1, 3.5f);
		Host.Frames(3);
		Console.WriteLine("Action button shown: " + Game.Instance.ActionButton.activeSelf);
		player.GetComponent<HandleObjectAction>().HandleAction();
		Host.Frames(2);
		Console.WriteLine("Speech: " + GameObject.Find("GameTalkText").GetComponent<Text>().text);
		Console.WriteLine("Score: " + Game.TotalScore + ", progress: " + Game.Instance.LevelCompleteBar.fillAmount);

		Console.WriteLine("== Part 002: scene level_1 ==");
		Host.LoadScene("level_1");
		Host.Frames(3);
		var camera = Camera.main;
		Host.Click(camera.WorldToScreenPoint(GameObject.Find("_bomb").transform.position));
		Host.Frame();
		var monster = GameObject.Find("Monster").transform.position;
		Host.Press(camera.WorldToScreenPoint(GameObject.Find("sceneBomb").transform.position));
		Host.Frame();
		Host.Drag(camera.WorldToScreenPoint(monster + new Vector3(-1, 0, 0)));
		Host.Frame();
		Host.Release();
		Host.Frame();
		Console.WriteLine("Bomb placed at " + GameObject.Find("sceneBomb").transform.position + ", bombs left: " + GameObject.Find("BombCount").GetComponent<TextMesh>().text);
		Host.Click(camera.WorldToScreenPoint(GameObject.Find("_tnt").transform.position));
		Host.Run(1);
		Console.WriteLine("Monsters destroyed: " + gameManager.destroyedEnemy + ", won: " + WinLevelPlane.canAnimateWinScreen + ", medal: " + WinLevelPlane.wonMedal);
		Console.WriteLine("Saved MedalForLevel_1 = " + PlayerPrefs.GetInt("MedalForLevel_1", -1));
	}
}
