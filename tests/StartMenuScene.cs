using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
	// Start-menu scene "CatDogStart" as StartUI expects it: its panels and texts, dogs and a cat, accessories, places.
	public static class StartMenuScene
	{
		public static StartUI Open(Action extra = null)
		{
			Host.RegisterScene("CatDogStart", () => { Build(); extra?.Invoke(); });
			Host.LoadScene("CatDogStart");
			Host.Frame();
			return StartUI.Instance;
		}

		public static void Build()
		{
			Scenes.MainCamera(new Vector3(0, 1, -10), Vector3.zero).GetComponent<AudioSource>().clip = new AudioClip { name = "Music" };
			Scenes.Make("Services", null, typeof(AdMediation));
			var canvas = Scenes.Make("Canvas");
			var ui = Scenes.Make("StartUI", null, typeof(StartUI), typeof(IAPStoreManager)).GetComponent<StartUI>();
			foreach (var f in typeof(StartUI).GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.FieldType == typeof(GameObject)) f.SetValue(ui, Scenes.Make(f.Name, canvas));
				else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(ui, Scenes.Make(f.Name, canvas, f.FieldType).GetComponent(f.FieldType));
			Scenes.Make<Text>("UnlockAllLabel", ui.IAPBuyPanel);
			foreach (var p in new[] { ui.PhotoPanel, ui.MultiplayerLevelPanel, ui.LoadLevelText.gameObject, ui.LevelProgressPanel }) p.SetActive(false);
			GameObject dogs = Scenes.Make("Dogs"), cats = Scenes.Make("Cats");
			ui.Pets = ui.Dogs = new[] { Scenes.Pet("Shadow", dogs), Scenes.Pet("Sammy", dogs), Scenes.Pet("Buddy", dogs), Scenes.Pet("Kitty", cats) };
			var accs = Scenes.Make("Accessories");
			ui.Accessories = new[] { Scenes.Make("None", accs), Scenes.Make("Cap", accs), Scenes.Make("Sunglasses", accs) };
			var places = Scenes.Make("Places");
			ui.Places = Array.ConvertAll(new[] { "Beach", "House", "Garden", "ComingSoon" }, n => Scenes.Make(n, places));
			foreach (var p in ui.Places) Scenes.Make("PetSitPoint", p).transform.localPosition = new Vector3(0, 0, 2);
			ui.Places[0].AddComponent<EnableProps>().Props = new[] { Scenes.Make("Ball", ui.Places[0]), Scenes.Make("Kite", ui.Places[0]) };
			var rate = Scenes.Make<Rate>("Rate");
			rate.RatePanel = Scenes.Make("RatePanel", canvas);
			rate.BadRatePanel = Scenes.Make("BadRatePanel", canvas);
			rate.RatePanel.SetActive(false);
			rate.BadRatePanel.SetActive(false);
			var notes = Scenes.Make<NotificationService>("Notifications");
			notes.SetOnStart = true;
			notes.DefaultNumSec = 86400;
			var sound = Scenes.Make<SoundToggle>("SoundToggle");
			sound.SoundIcon = Scenes.Make<Image>("SoundIcon", canvas);
			sound.SoundOnSprite = new Sprite { name = "on" };
			sound.SoundOffSprite = new Sprite { name = "off" };
		}
	}
}
