/*
 * Drives the start menu scene through StartUI: browsing pets, accessories and places; purchase and
 * reward panels; starting a level; quality; photos; links; the rate prompt; notifications; and
 * sound. Open registers and loads CatDogStart and steps one frame so that StartUI.Instance is set.
 * Pets and Places then walk the panels in the order a player meets them: pet, then accessory, then
 * place in single player. Unlocks are read back through IAPStoreManager and PlayerPrefsX. Tests
 * that pass the saved persistentDataPath to Host.Reset check what survives a restart, while a bare
 * Host.Reset starts with none of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	public class StartMenuTests
	{
		static StartUI Open()
		{
			Host.RegisterScene("CatDogStart", Scenes.StartMenu);
			Host.LoadScene("CatDogStart");
			Host.Frame();
			return StartUI.Instance;
		}

		static StartUI Pets()
		{
			var ui = Open();
			ui.ShowPetPanel();
			return ui;
		}

		/// <summary>
		/// IsSinglePlayer must be set before SelectedAccessory. Otherwise that call opens the
		/// multiplayer panel instead of the place panel.
		/// </summary>
		static StartUI Places(StartUI ui)
		{
			ui.SelectedPet();
			ui.IsSinglePlayer = true;
			ui.SelectedAccessory();
			return ui;
		}

		/// <summary>
		/// Ids saved as purchased under ItemsPurchasedPrefs.
		/// </summary>
		static string[] Bought() => PlayerPrefsX.GetStringArray(IAPStoreManager.ItemsPurchasedPrefs);

		[Fact]
		public void PetBrowserWrapsAroundWithTitleAndCount()
		{
			Host.Reset();
			var ui = Pets();
			// There are four pets, counted from 1. Stepping back from the first wraps to the
			// fourth, Kitty, which shows the unlock panel. Two steps forward from there reach
			// Sammy at (2/4).
			Assert.Equal("(1/4)", ui.PetCountTitle.text);
			ui.PetSelectPrev();
			Assert.Equal(("Choose Kitty", "(4/4)"), (ui.PetNameText.text, ui.PetCountTitle.text));
			Assert.True(ui.IAPPUnlockPanel.activeSelf);
			ui.PetSelectNext();
			ui.PetSelectNext();
			Host.Run(1);
			Assert.Equal(("Choose Sammy", "(2/4)"), (ui.PetNameText.text, ui.PetCountTitle.text));
			Assert.False(ui.IAPPUnlockPanel.activeSelf);
			// After 1 s of motion, the chosen pet has slid in to a local x of 0.
			Assert.Equal(0, ui.Dogs[1].transform.localPosition.x, 3);
		}

		[Fact]
		public void SelectedPetReadiesWearPointsOrOpensPurchasePanel()
		{
			Host.Reset();
			var ui = Pets();
			// The first pet is free, so choosing it opens the accessory panel and binds its wear
			// points to the pet's own child objects.
			ui.SelectedPet();
			Assert.True(ui.AccChoosePanel.activeSelf);
			Assert.Same(ui.Dogs[0].transform.Find("GlassesPoint").gameObject, ui.Dogs[0].GetComponentInChildren<WearItems>().WearGlassesPoint);
			ui.ShowPetPanel();
			ui.PetSelectPrev();
			// Kitty is locked, so choosing it opens the buy panel and hides every other panel and
			// model.
			ui.SelectedPet();
			Assert.True(ui.IAPBuyPanel.activeSelf);
			Assert.False(ui.AccChoosePanel.activeSelf || ui.Dogs[3].activeSelf || ui.Places[0].activeSelf || ui.Accessories[0].activeSelf);
			Assert.Equal("Unlock Kitty for free", ui.UnlockItemNameText.text);
		}

		[Fact]
		public void AccessoriesAreWornThenLeadToPlaceOrMultiplayerPanel()
		{
			Host.Reset();
			var ui = Pets();
			ui.SelectedPet();
			ui.AccSelectNext();
			// Accessory 1 is worn under HatPoint and accessory 2 under GlassesPoint. Moving on
			// from an accessory hides it again.
			GameObject hat = ui.Accessories[1], glasses = ui.Accessories[2];
			Assert.Equal(("Cap", "HatPoint"), (ui.AccNameText.text, hat.transform.parent.name));
			ui.AccSelectNext();
			Assert.Equal("GlassesPoint", glasses.transform.parent.name);
			Assert.False(hat.activeSelf);
			ui.AccSelectPrev();
			ui.AccSelectPrev();
			Assert.False(hat.activeSelf);
			ui.SelectedAccessory();
			Assert.True(ui.MultiplayerLevelPanel.activeSelf);
			Assert.StartsWith("Player_", ui.MultiplayerNameInput.text);
			ui.ShowAccessoriesPanel();
			ui.IsSinglePlayer = true;
			ui.SelectedAccessory();
			Assert.True(ui.PlaceChoosePanel.activeSelf);
		}

		[Fact]
		public void PlaceBrowserShowsProgressPropsAndComingSoon()
		{
			Host.Reset();
			// Progress of 0.5 is saved under LevelProgressSavePrefix for the level "Game", which
			// the House place shows on its bar.
			PlayerPrefs.SetFloat(Game.LevelProgressSavePrefix + "Game", 0.5f);
			var ui = Places(Pets());
			var props = ui.Places[0].GetComponent<EnableProps>().Props;
			Assert.Equal("Choose Beach", ui.PlaceNameLabel.text);
			Assert.False(ui.LevelProgressPanel.activeSelf);
			Assert.True(props[0].activeSelf);
			ui.PlaceSelectNext();
			Host.Run(0.5f);
			Assert.Equal("Choose House", ui.PlaceNameLabel.text);
			Assert.True(ui.LevelProgressPanel.activeSelf);
			Assert.Equal(0.5f, ui.ProgressBar.fillAmount);
			// Choosing a place moves the pet to that place's PetSitPoint.
			Assert.Equal(ui.Places[1].transform.Find("PetSitPoint").position, ui.Dogs[0].transform.position);
			ui.PlaceSelectPrev();
			ui.PlaceSelectPrev();
			// Two steps back from House wrap past Beach to the last place, which has no choose
			// button and no progress bar.
			Assert.False(ui.PlacesChooseButton.activeSelf || ui.LevelProgressPanel.activeSelf);
			ui.PlaceSelectNext();
			Assert.True(ui.PlacesChooseButton.activeSelf);
		}

		/// <summary>
		/// Records the label text once per frame until a second scene is loaded, for at most 100
		/// frames, so that progress texts can be searched afterwards.
		/// </summary>
		static List<string> RunUntilLoaded(Text label)
		{
			var seen = new List<string>();
			for (int i = 0; i < 100 && Host.LoadedScenes.Count < 2; i++)
			{
				seen.Add(label.text);
				Host.Frame();
			}
			return seen;
		}

		[Fact]
		public void StartGameKeepsChoiceAndLoadsThePlace()
		{
			Host.Reset();
			// Cleared so that values left by an earlier test cannot leak into this one.
			Game.PetName = Game.CurrentAccessory = null;
			// Kitty and the sunglasses are saved as unlocked first, so choosing them goes through
			// without a purchase.
			IAPStoreManager.SaveUnlocked("pet_kitty");
			IAPStoreManager.SaveUnlocked("accs_sunglasses");
			var ui = Pets();
			ui.PetSelectPrev();
			ui.SelectedPet();
			ui.AccSelectPrev();
			// AccSelectPrev from the first accessory wraps to Sunglasses. The next place, House,
			// loads the scene "Game".
			Places(ui).PlaceSelectNext();
			ui.StartGame();
			Assert.Equal(("Kitty", Game.PetType.Cat, "Sunglasses"), (Game.PetName, Game.CurrentPetType, Game.CurrentAccessory));
			Assert.Equal(("Kitty", "Sunglasses"), (PlayerPrefs.GetString("PetName"), PlayerPrefs.GetString("CurrentAccessory")));
			// Starting a level asks for an interstitial ad with the argument False.
			Assert.Contains("ShowInterstitalAd(False)", AdMediation.Requests);
			Assert.True(ui.LoadLevelText.gameObject.activeSelf);
			Assert.Contains("Loading 60%", RunUntilLoaded(ui.LoadLevelText));
			Assert.Equal("Game", Host.LoadedScenes.Last());
		}

		[Fact]
		public void StartGameWithDogAndNoAccessoryTakesOffTheLastAccessory()
		{
			Host.Reset();
			// A leftover Cap must be replaced by "None" when the dog starts with no accessory
			// chosen.
			Game.CurrentAccessory = "Cap";
			var ui = Places(Pets());
			ui.StartGame();
			Host.Run(2);
			Assert.Equal(("Shadow", Game.PetType.NotCat, "None"), (Game.PetName, Game.CurrentPetType, Game.CurrentAccessory));
			Assert.Equal("None", PlayerPrefs.GetString("CurrentAccessory"));
			Assert.Equal("Beach", Host.LoadedScenes.Last());
		}

		[Fact]
		public void LockedAccessoryAndPlaceGoToPurchasePanel()
		{
			Host.Reset();
			var ui = Pets();
			ui.SelectedPet();
			ui.AccSelectNext();
			ui.SelectedAccessory();
			Assert.True(ui.IAPBuyPanel.activeSelf);
			Assert.False(ui.RateRewardedPanel.activeSelf);
			ui.HideIAPPanel();
			ui.AccSelectPrev();
			Places(ui).PlaceSelectNext();
			ui.PlaceSelectNext();
			AdMediation.Instance.RateRewarded = true;
			ui.StartGame();
			Host.Run(2);
			// A locked place with RateRewarded set shows both the buy and rate panels and loads
			// nothing. Only after the rewarded video does Garden1 load.
			Assert.True(ui.IAPBuyPanel.activeSelf && ui.RateRewardedPanel.activeSelf);
			Assert.Single(Host.LoadedScenes);
			ui.ShowRewardedVideo();
			Host.Run(2);
			Assert.Equal("Garden1", Host.LoadedScenes.Last());
		}

		[Fact]
		public void ApprovedPurchasesSaveTheUnlockAndGiveTheItem()
		{
			Host.Reset();
			var ui = Pets();
			ui.PetSelectPrev();
			ui.SelectedPet();
			// The purchase is approved before UnlockAll so that it succeeds. The pets pack unlocks
			// Kitty and moves on to accessories.
			GoogleIAB.ApprovePurchase(IAPStoreManager.PetsUnlockId);
			ui.UnlockAll();
			Assert.Contains(IAPStoreManager.PetsUnlockId, Bought());
			Assert.True(ui.AccChoosePanel.activeSelf && ui.Dogs[3].activeSelf);
			Assert.False(ui.IAPBuyPanel.activeSelf);
			GoogleIAB.ApprovePurchase(IAPStoreManager.RemoveAdsKey);
			ui.BuyRemoveAds();
			Assert.Contains(IAPStoreManager.RemoveAdsKey, Bought());
			// Buying ad removal ends with the Loading scene loaded.
			Assert.Equal("Loading", Host.LoadedScenes.Last());
		}

		[Fact]
		public void UnpaidPurchasesFailAndClosePanelThenAnApprovedOneRewardsOnce()
		{
			Host.Reset();
			var ui = Pets();
			ui.PetSelectPrev();
			ui.SelectedPet();
			ui.UnlockAll();
			Assert.False(ui.IAPBuyPanel.activeSelf || ui.AccChoosePanel.activeSelf);
			ui.BuyRemoveAds();
			// Without approval, both purchases fail: no id is saved, the buy panel closes, and no
			// scene loads.
			Assert.Empty(Bought().Intersect(new[] { IAPStoreManager.PetsUnlockId, IAPStoreManager.RemoveAdsKey, "pet_kitty" }));
			Assert.Single(Host.LoadedScenes);
			GoogleIAB.ApprovePurchase(IAPStoreManager.PetsUnlockId);
			ui.UnlockAll();
			Assert.True(ui.AccChoosePanel.activeSelf && !ui.MultiplayerLevelPanel.activeSelf);
			// The pets pack unlocks no accessory apart from the free accs_none.
			Assert.DoesNotContain(Bought(), id => id.StartsWith(IAPStoreManager.AccsPrefix) && id != "accs_none");
		}

		[Fact]
		public void UnlockRulesByPrefixAndUnlockAllIds()
		{
			Host.Reset();
			var dir = Application.persistentDataPath;
			Open();
			// These ids are free from the first run. After PlacesUnlockId is saved and the game
			// restarts on the same data, place_garden is open while Kitty and the cap stay locked.
			Assert.All(new[] { "pet_shadow", "pet_sammy", "place_beach", "place_house", "accs_none" }, id => Assert.True(IAPStoreManager.CheckUnlocked(id)));
			IAPStoreManager.SaveUnlocked(IAPStoreManager.PlacesUnlockId);
			Host.Reset(dir);
			Open();
			Assert.True(IAPStoreManager.CheckUnlocked("place_garden"));
			Assert.False(IAPStoreManager.CheckUnlocked("pet_kitty") || IAPStoreManager.CheckUnlocked("accs_cap"));
		}

		[Fact]
		public void RewardsUnlockTheItemAndCarryOn()
		{
			Host.Reset();
			var ui = Pets();
			ui.PetSelectPrev();
			ui.SelectedPet();
			// Watching the rewarded video saves Kitty's unlock and moves on to accessories.
			ui.ShowRewardedVideo();
			Assert.Contains("ShowRewardedAd", AdMediation.Requests);
			Assert.Contains("pet_kitty", Bought());
			Assert.True(ui.AccChoosePanel.activeSelf);
			AdMediation.Instance.RateRewarded = true;
			ui.AccSelectNext();
			ui.IsSinglePlayer = true;
			ui.SelectedAccessory();
			Assert.True(ui.RateRewardedPanel.activeSelf);
			// With RateRewarded set, the locked cap offers the rate panel. Rating opens the rating
			// URL once, saves accs_cap and marks the version as rated.
			ui.ShowRateRewarded();
			Assert.Equal(UniRate.Instance.RatingAndroidURL, Host.OpenedUrls.Single());
			Assert.Contains("accs_cap", Bought());
			Assert.True(ui.PlaceChoosePanel.activeSelf && UniRate.Instance.ratedThisVersion);
			ui.ShowIAPPanel();
			Assert.False(ui.RateRewardedPanel.activeSelf);
		}

		[Fact]
		public void QualityChoiceIsSavedAndSetsLevelCameraRange()
		{
			Host.Reset();
			Game.PetName = Game.CurrentAccessory = null;
			var ui = Open();
			ui.SetSDQuality();
			// SD greys out the HD text and makes the next level's far clip 150. HD brings it to
			// 5000. The choice is kept across Open.
			Assert.Equal((Color.gray, Color.white), (ui.HDQualityText.color, ui.SDQualityText.color));
			Host.RegisterScene("Game", Scenes.GameLevel);
			Host.LoadScene("Game");
			Host.Frame();
			Assert.Equal(150, Camera.main.farClipPlane);
			ui = Open();
			Assert.Equal(Color.gray, ui.HDQualityText.color);
			ui.SetHDQuality();
			Assert.Equal((Color.white, Color.gray), (ui.HDQualityText.color, ui.SDQualityText.color));
			Host.LoadScene("Game");
			Host.Frame();
			Assert.Equal(5000, Camera.main.farClipPlane);
		}

		[Fact]
		public void PhotoIsSavedReplacedAndShared()
		{
			Host.Reset();
			var ui = Pets();
			ui.SelectedPet();
			ui.ShowPhotoPanel();
			Assert.True(ui.PhotoPanel.activeSelf && !ui.AccChoosePanel.activeSelf && !ui.FacebookPhotoButton.activeSelf);
			Assert.Equal("Shadow", ui.PetNameTitleText.text);
			// Three photos leave exactly one png, so each new photo replaces the last. Both shares
			// then use that file's path.
			for (int i = 0; i < 3; i++)
			{
				ui.TakePhoto();
				Host.Frame();
			}
			var png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
			// Bytes 1 to 3 of a PNG signature spell PNG.
			Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(png), 1, 3));
			Assert.True(ui.FacebookPhotoButton.activeSelf);
			ui.SharePhotoFacebook();
			ui.SharePhotoTwitter();
			Assert.Equal(new[] { png, png }, EtceteraAndroid.Shares.Select(s => s.imagePath));
			ui.ClosePhoto();
			Assert.True(ui.AccChoosePanel.activeSelf && !ui.PhotoPanel.activeSelf);
		}

		[Fact]
		public void LinksAndOtherScenes()
		{
			Host.Reset();
			var loads = new (Action<StartUI> go, string scene)[] { (u => u.LoadJumpyDog(), "DogJumpGame"), (u => u.LoadSwingyCat(), "CatSwingMenu"),
				(u => u.LoadChatScene(), "Chat"), (u => u.StartHalloweenLevel(), "Menu"), (u => u.StartEasterLevel(), "mainGame") };
			foreach (var (go, scene) in loads)
			{
				go(Open());
				Host.Frames(5);
				Assert.Equal(scene, Host.LoadedScenes.Last());
			}
			// The five scene loads together make three ad requests.
			Assert.Equal(3, AdMediation.Requests.Count);
			var ui = Open();
			var loader = Scenes.Make<SceneLoadTest>("SceneLoad");
			ui.LoadTalkingDogApp();
			ui.ShowMultiplayerLink();
			Scenes.Make<RedirectButton>("Redirect").SendMessage("OnClick");
			Scenes.Make<AdvertLink>("Advert").SendMessage("OnClick");
			// Compares only the last dot-separated part of each opened URL.
			Assert.Equal(new[] { "pettalk", "petsimulatormultiplayer", "petsimulator", "advertapp" }, Host.OpenedUrls.Select(u => u.Split('.').Last()));
			ui.ShowShare();
			Assert.Single(EtceteraAndroid.Shares);
			ui.MultiplayerLevelName("garden");
			// The private field is read by reflection: "garden" must become "MultiplayerGarden".
			Assert.Equal("MultiplayerGarden", typeof(StartUI).GetField("multiplayerLevelName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui));
			loader.SceneName = "Farm";
			loader.LoadScene();
			Assert.Equal("Farm", Host.LoadedScenes.Last());
		}

		[Fact]
		public void EscapeQuitsFromStartPanelOnly()
		{
			Host.Reset();
			var ui = Pets();
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			// Escape does nothing on the pet panel and requests quitting only from the start
			// panel.
			Assert.False(Host.QuitRequested);
			ui.ShowStartPanel();
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			Assert.True(Host.QuitRequested);
		}

		[Fact]
		public void LoadingSceneLoadsStartMenuWithProgress()
		{
			Host.Reset();
			Host.RegisterScene("Loading", Scenes.Loading);
			Host.RegisterScene("CatDogStart", Scenes.StartMenu);
			Host.LoadScene("Loading");
			Assert.Contains("LOADING... 60%", RunUntilLoaded(Object.FindObjectOfType<Loading>().LoadLevelLabel));
			Assert.Equal("CatDogStart", Host.LoadedScenes.Last());
			Assert.True(StartUI.Instance);
		}

		[Fact]
		public void RatePanelFollowsUniRatePrompt()
		{
			Host.Reset();
			var dir = Application.persistentDataPath;
			Open();
			var rate = Object.FindObjectOfType<Rate>();
			// The rate panel shows on the first open. A low rating opens the bad-rate panel, and
			// sending the email closes both panels. A high rating opens the rating URL.
			Assert.True(rate.RatePanel.activeSelf);
			rate.RateLow();
			Assert.True(rate.BadRatePanel.activeSelf && !rate.RatePanel.activeSelf);
			rate.SendBadRateEmail();
			Assert.Equal("petsim-support@studio.example", EtceteraAndroid.Emails.Single().to);
			Assert.False(rate.BadRatePanel.activeSelf || rate.RatePanel.activeSelf);
			rate.RateHigh();
			Assert.Equal(UniRate.Instance.RatingAndroidURL, Host.OpenedUrls.Single());
			Host.Reset(dir);
			Open();
			// After a restart on the same data, the panel stays hidden. On fresh data, closing it
			// marks the version as declined and not as rated.
			Assert.False(Object.FindObjectOfType<Rate>().RatePanel.activeSelf);
			Host.Reset();
			Open();
			Object.FindObjectOfType<Rate>().CloseRatePanel();
			Assert.True(UniRate.Instance.declinedThisVersion && !UniRate.Instance.ratedThisVersion);
		}

		[Fact]
		public void NotificationsCancelSavedOrAllThenScheduleOne()
		{
			Host.Reset();
			var other = new AndroidNotificationConfiguration(1, "", "", "");
			EtceteraAndroid.scheduleNotification(other);
			Open();
			Assert.Equal(86400, EtceteraAndroid.Notifications.Single().Value.secondsFromNow);
			Assert.Equal(2, PlayerPrefs.GetInt("NotificationIdKey"));
			EtceteraAndroid.scheduleNotification(other);
			Open();
			// The menu cancels the notification id saved under NotificationIdKey, or all of them
			// when none is saved. It then schedules one 86400 s ahead and saves its id. The
			// asserted keys show that the second round keeps the outside notification, 3, and adds
			// 4.
			Assert.Equal(new[] { 3, 4 }, EtceteraAndroid.Notifications.Keys.OrderBy(k => k));
			Assert.Equal(4, PlayerPrefs.GetInt("NotificationIdKey"));
		}

		[Fact]
		public void SoundToggleAppliesAndSavesChoice()
		{
			Host.Reset();
			var dir = Application.persistentDataPath;
			Open();
			var toggle = Object.FindObjectOfType<SoundToggle>();
			// Music plays at first with the "off" icon shown. The toggle stops it and shows "on",
			// and this choice is restored after a restart on the same data.
			Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
			Assert.Equal("off", toggle.SoundIcon.sprite.name);
			toggle.ChangeSound();
			Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
			Assert.Equal("on", toggle.SoundIcon.sprite.name);
			Host.Reset(dir);
			Open();
			Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
			Assert.Equal("on", Object.FindObjectOfType<SoundToggle>().SoundIcon.sprite.name);
		}
	}
}
