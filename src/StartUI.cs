/*
 * Runs the start menu. The flow goes from the start panel to pet choice and then accessory choice.
 * From there it goes to place choice in single player, or to the multiplayer level panel
 * otherwise, and ends by loading the chosen scene asynchronously. Selection state lives in three
 * indices into Pets, Accessories and Places, plus currentItemId and currentItemName; the panel and
 * carousel methods rewrite these so that the lock check, buy panel and reward code act on the item
 * on screen. A locked choice opens the buy panel, and a rating, rewarded video or purchase ends in
 * GiveReward, which saves the unlock and re-enters the step that matches the id's prefix. Quality
 * prefs, screenshots, sharing and mini-game or other scene loads are handled here too.
 */
using I2.Loc;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;
using Random = UnityEngine.Random;

public class StartUI : MonoBehaviour {

    public GameObject PetChoosePanel;
    public GameObject StartPanel;
    public GameObject PlaceChoosePanel;
    public GameObject MultiplayerLevelPanel;
    public GameObject AccChoosePanel;
    public GameObject IAPPUnlockPanel;
    public GameObject LevelProgressPanel;
    public Image ProgressBar;
    public GameObject IAPBuyPanel;
    public GameObject PlacesChooseButton;
    public GameObject NoAdsButton;
    public GameObject RateRewardedPanel;
    public Text UnlockItemNameText;
    public Text LoadLevelText;
    public GameObject JumpyDogPanel;
    public GameObject SwingyCatPanel;
    [Header("Pets")]
    public GameObject[] Pets;
    public GameObject[] Dogs;
    /// <summary>
    /// Format with {0} as the localized "ChooseTitle" text and {1} as the item name.
    /// </summary>
    public string PetNameTitle = "{0} {1}";
    public Text PetNameText;
    public Text PetCountTitle;

    [Header("Places")]
    public GameObject[] Places;
    public Text PlaceNameLabel;
    public string PlaceNameTitle = "{0} {1}";
    /// <summary>
    /// Defaults to the farm scene; MultiplayerLevelName only swaps it for the two names it
    /// recognises.
    /// </summary>
    string multiplayerLevelName = "MultiplayerFarm";
    [Header("Accessories")]
    public GameObject[] Accessories;
    public Text AccNameText;
    /// <summary>
    /// Set in SelectedPet from the chosen pet's hierarchy; ShowAccessory relies on it, so a pet
    /// must be selected before accessories are shown or cycled.
    /// </summary>
    private WearItems wearItems;
    [Header("PhotoFrame")]
    public GameObject PhotoPanel;
    public GameObject FacebookPhotoButton;
    public GameObject PhotoSavedLabel;
    public Text PetNameTitleText;
    [Header("Multiplayer")]
    public InputField MultiplayerNameInput;
    string MultiplayerName;
    public string[] MultiplayerScenes;


    /// <summary>
    /// Chooses the branch in SelectedAccessory: true goes to place choice, false to the multiplayer
    /// level panel.
    /// </summary>
    public bool IsSinglePlayer { get; set; }

    [Space(10)]
    public Text HDQualityText;
    public Text SDQualityText;
    /// <summary>
    /// PlayerPrefsX key for the HD/SD choice; a missing value counts as HD.
    /// </summary>
    public static string HDQualityPref = "HDQualityPref";


    private void Awake() {
        // Exposes the single menu instance through the static Instance field.
        Instance = this;

        UniRate.Instance.appStoreID = 0;
        Debug.Log("Markeplace URL : " + UniRate.Instance.RatingAndroidURL);
    }

    /// <summary>
    /// Indices into Accessories, Pets and Places; the Select helpers wrap them around at both ends.
    /// </summary>
    int currentAccIndex;
    int currentPetIndex;
    int currentPlaceIndex;

    /// <summary>
    /// Local position at which the chosen pet is shown on the pet and accessory panels.
    /// </summary>
    float petX = 0f;
    float petY = 0.7f;
    float petZ = -8.806f;

    void Start() {
        // Makes sure a multiplayer name exists and is stored before any panel can show it.
        LoadMultiplayerInfo();

        IAPBuyPanel.SetActive(false);
        ShowStartPanel();
        IAPStoreManagerInstance = GetComponent<IAPStoreManager>();
        Analytics.CustomEvent("level", new System.Collections.Generic.Dictionary<string, object> {
            { "name", Application.loadedLevelName }
        });

        SetupQualityButtons();

        // When IsAmazonUnderground is true, the no-ads button is hidden.
        if (IsAmazonUnderground) {
            NoAdsButton.SetActive(false);
        }

        // Runs after ShowStartPanel, so the pet positioned there comes from the array assigned in
        // the editor, while everything after this line indexes Dogs.
        Pets = Dogs;

        // Reads the rating URL one second later instead of in Start.
        Invoke("SetMarketUrls", 1f);
    }

    void Update() {
        // Back (Escape) quits only while CanQuit is true, which ShowStartPanel sets and
        // ShowPetPanel clears.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (CanQuit) {
                Application.Quit();
            }
        }
    }

    void SetMarketUrls() {
        RateURL = UniRate.Instance.RatingAndroidURL;
    }

    /// <summary>
    /// Restores the pet and accessory indices by matching names saved in PlayerPrefs against object
    /// names; an empty saved name leaves that index as it is.
    /// </summary>
    void FindLastSelectedContent() {
        string lastPetName = PlayerPrefs.GetString("PetName");
        string lastAccessoryName = PlayerPrefs.GetString("CurrentAccessory");
        if (!string.IsNullOrEmpty(lastPetName)) {
            currentPetIndex = Pets.ToList().FindIndex(p => p.name == lastPetName);
        }
        if (!string.IsNullOrEmpty(lastAccessoryName)) {
            currentAccIndex = Accessories.ToList().FindIndex(a => a.name == lastAccessoryName);
        }
    }

    /// <summary>
    /// Loads the stored multiplayer name, or creates one and saves it so it stays the same across
    /// launches. Random.Range on ints excludes the upper bound, so the suffix runs from 1111 to
    /// 9998, as in "Player_4821".
    /// </summary>
    void LoadMultiplayerInfo() {
        MultiplayerName = PlayerPrefs.GetString("MultiplayerName");
        if (string.IsNullOrEmpty(MultiplayerName)) {
            MultiplayerName = string.Format("Player_{0}", Random.Range(1111, 9999));
            PlayerPrefs.SetString("MultiplayerName", MultiplayerName);
        }
    }

    /// <summary>
    /// Store id of the item now on screen (prefix plus lowercase name). The lock checks, the buy
    /// panel and GiveReward all act on this value.
    /// </summary>
    string currentItemId = string.Empty;
    string currentItemName;
    bool CanQuit = true;

    public static StartUI Instance;

    /// <summary>
    /// Static flag read outside this menu: the main level load sets it true and mini-game loads set
    /// it false.
    /// </summary>
    public static bool GameStarted;

    public void ShowStartPanel() {
        CanQuit = true;

        IAPPUnlockPanel.gameObject.SetActive(false);

        JumpyDogPanel.SetActive(false);
        SwingyCatPanel.SetActive(false);
        // Moves the current pet to local x = 5, away from the x = 0 spot where the carousels show
        // items.
        Pets[currentPetIndex].transform.localPosition = new Vector3(5, petY, petZ);
        UpdatePetCountLabel();
        StartPanel.SetActive(true);
        PetChoosePanel.SetActive(false);
        AccChoosePanel.SetActive(false);
        PlaceChoosePanel.SetActive(false);

        // Until something else is chosen, the item id defaults to the first pet's id so the IAP
        // code always has an id to act on.
        if (string.IsNullOrEmpty(currentItemId)) {
            currentItemId = GetPetIAPItemId(Pets[0].name);
            currentItemName = Pets[0].name;
        }
    }

    public void ShowPetPanel() {
        // Back can't quit from here; it only works again once the start panel is shown.
        CanQuit = false;
        
        Debug.Log("ShowPetPanel");

        JumpyDogPanel.SetActive(true);
        // The second mini-game panel is shown only when IsAmazonUnderground is true.
        SwingyCatPanel.SetActive(IsAmazonUnderground);

        Pets[currentPetIndex].transform.localPosition = new Vector3(petX, petY, petZ);
        // With PetNameTitle "{0} {1}" and pet "Beagle", this gives the localized choose word
        // followed by "Beagle".
        PetNameText.text = string.Format(PetNameTitle, ScriptLocalization.Get("ChooseTitle"), Pets[currentPetIndex].name);
        currentItemId = GetPetIAPItemId(Pets[currentPetIndex].name);
        currentItemName = Pets[currentPetIndex].name;

        StartPanel.SetActive(false);
        PetChoosePanel.SetActive(true);
        AccChoosePanel.SetActive(false);
        PlaceChoosePanel.SetActive(false);

        // The shared buy panel's "unlock all" caption is relabelled for each category, and
        // UnlockAll chooses its product from the current id prefix to match.
        IAPBuyPanel.transform.FindChildByName("UnlockAllLabel").GetComponent<Text>().text = ScriptLocalization.Get("UnlockAllPetsTitle");
        
        CheckShowIAP();
        UpdatePetCountLabel();
    }

    /// <summary>
    /// Shows the accessory step: the pet stays centred, the current place is pushed to x = 10, and
    /// the current accessory is worn through wearItems.
    /// </summary>
    public void ShowAccessoriesPanel() {
        JumpyDogPanel.SetActive(false);

        Pets[currentPetIndex].transform.localPosition = new Vector3(petX, petY, petZ);
        // Only x is reset to 0, so the accessory keeps the y and z set on it in the scene.
        Accessories[currentAccIndex].transform.localPosition = new Vector3(0, Accessories[currentAccIndex].transform.localPosition.y, Accessories[currentAccIndex].transform.localPosition.z);

        Places[currentPlaceIndex].transform.localPosition = new Vector3(10, Places[currentPlaceIndex].transform.localPosition.y, Places[currentPlaceIndex].transform.localPosition.z);
        Pets[currentPetIndex].transform.localPosition = new Vector3(petX, Pets[currentPetIndex].transform.localPosition.y, Pets[currentPetIndex].transform.localPosition.z);

        AccNameText.text = Accessories[currentAccIndex].name.SpaceBeforeCapitals();
        currentItemId = GetAccsIAPItemId(Accessories[currentAccIndex].name);
        currentItemName = Accessories[currentAccIndex].name;

        Pets[currentPetIndex].SetActive(true);

        StartPanel.SetActive(false);
        PetChoosePanel.SetActive(false);
        AccChoosePanel.SetActive(true);
        PlaceChoosePanel.SetActive(false);
        MultiplayerLevelPanel.SetActive(false);

        IAPBuyPanel.transform.FindChildByName("UnlockAllLabel").GetComponent<Text>().text = ScriptLocalization.Get("UnlockAllAccs");

        CheckShowIAP();
        ShowAccessory();
    }

    /// <summary>
    /// Shows the place step: the place moves to x = 0, the pet is parked at x = 10 and then placed
    /// in world space on the place's PetSitPoint, with the "trigger_place" animation.
    /// </summary>
    void ShowPlacePanel() {
        JumpyDogPanel.SetActive(false);
        SwingyCatPanel.SetActive(false);

        Places[currentPlaceIndex].transform.localPosition = new Vector3(0, Places[currentPlaceIndex].transform.localPosition.y, Places[currentPlaceIndex].transform.localPosition.z);
        Pets[currentPetIndex].transform.localPosition = new Vector3(10, Pets[currentPetIndex].transform.localPosition.y, Pets[currentPetIndex].transform.localPosition.z);

        PlaceNameLabel.text = string.Format(PlaceNameTitle, ScriptLocalization.Get("ChooseTitle"), Places[currentPlaceIndex].name);
        currentItemId = GetPlaceIAPItemId(Places[currentPlaceIndex].name);
        currentItemName = Places[currentPlaceIndex].name;

        StartPanel.SetActive(false);
        PetChoosePanel.SetActive(false);
        AccChoosePanel.SetActive(false);
        PlaceChoosePanel.SetActive(true);

        IAPBuyPanel.transform.FindChildByName("UnlockAllLabel").GetComponent<Text>().text = ScriptLocalization.Get("UnlockAllPlacesTitle");

        // The trigger fires before the move, so the pet starts its place pose as it arrives at the
        // sit point.
        Pets[currentPetIndex].GetComponentInChildren<Animator>().SetTrigger("trigger_place");
        Pets[currentPetIndex].transform.position = Places[currentPlaceIndex].transform.FindChildByName("PetSitPoint").position;
        

        CheckShowIAP();
        CheckShowLevelProgress();
        
        // Places that have EnableProps turn their props on when shown; the place carousel turns
        // them off again before it moves away.
        if (Places[currentPlaceIndex].GetComponent<EnableProps>() != null) {
            Places[currentPlaceIndex].GetComponent<EnableProps>().ActivateProps();
        }
    }

    /// <summary>
    /// Multiplayer branch: the pet model is hidden and the stored player name is filled into the
    /// input.
    /// </summary>
    void ShowMultiplayerLevelPanel() {
        JumpyDogPanel.SetActive(false);

        Pets[currentPetIndex].SetActive(false);

        StartPanel.SetActive(false);
        PetChoosePanel.SetActive(false);
        AccChoosePanel.SetActive(false);
        PlaceChoosePanel.SetActive(false);
        MultiplayerLevelPanel.SetActive(true);

        MultiplayerNameInput.text = MultiplayerName;
    }

    private void CheckShowLevelProgress() {
        // "ComingSoon" in any letter case is a placeholder place with no saved progress, so it
        // returns before the name is looked up in Game.LevelDict.
        if (Places[currentPlaceIndex].name.ToLower() == "comingsoon") {
            LevelProgressPanel.SetActive(false);
            return;
        }

        // Progress is stored under the level-progress prefix plus the scene name mapped from the
        // place name; a missing key reads as 0 and hides the panel, while a value such as 0.4
        // fills the bar to 40%.
        float progress = PlayerPrefs.GetFloat(Game.LevelProgressSavePrefix + Game.LevelDict[Places[currentPlaceIndex].name], 0);
        if (progress > 0) {
            LevelProgressPanel.SetActive(true);
            ProgressBar.fillAmount = progress;
        }
        else {
            LevelProgressPanel.SetActive(false);
        }
    }

    /// <summary>
    /// If the pet is unlocked (or IsAmazonUnderground is true), its WearItems and attach points are
    /// bound so accessories can be worn; otherwise the buy panel opens.
    /// </summary>
    public void SelectedPet() {
        if (IAPStoreManager.CheckUnlocked(currentItemId) || IsAmazonUnderground) {
            // These child lookups by name expect each pet prefab to hold WearItems, HatPoint,
            // GlassesPoint and MoustachePoint.
            wearItems = Pets[currentPetIndex].transform.FindChildByName("WearItems").GetComponent<WearItems>();
            wearItems.WearHatPoint = Pets[currentPetIndex].transform.FindChildByName("HatPoint").gameObject;
            wearItems.WearGlassesPoint = Pets[currentPetIndex].transform.FindChildByName("GlassesPoint").gameObject;
            wearItems.WearMoustachePoint = Pets[currentPetIndex].transform.FindChildByName("MoustachePoint").gameObject;

            ShowAccessoriesPanel();
        }
        else {
            ShowIAPPanel();
        }
    }

    /// <summary>
    /// An unlocked accessory continues to place choice or the multiplayer panel depending on
    /// IsSinglePlayer; a locked one opens the buy panel.
    /// </summary>
    public void SelectedAccessory() {
        if (IAPStoreManager.CheckUnlocked(currentItemId) || IsAmazonUnderground) {
            if (IsSinglePlayer) {
                ShowPlacePanel();
            }
            else {
                ShowMultiplayerLevelPanel();
            }
        }
        else {
            ShowIAPPanel();
        }
    }

    /// <summary>
    /// Each carousel step slides the item, then rewrites the current id and name, rechecks the lock
    /// panel and updates the count label.
    /// </summary>
    public void PetSelectNext() {
        SelectNextItem(Pets, ref currentPetIndex, PetNameText, PetNameTitle);
        currentItemId = GetPetIAPItemId(Pets[currentPetIndex].name);
        currentItemName = Pets[currentPetIndex].name;
        CheckShowIAP();
        UpdatePetCountLabel();
    }

    public void PetSelectPrev() {
        SelectPrevItem(Pets, ref currentPetIndex, PetNameText, PetNameTitle);
        currentItemId = GetPetIAPItemId(Pets[currentPetIndex].name);
        currentItemName = Pets[currentPetIndex].name;
        CheckShowIAP();
        UpdatePetCountLabel();
    }

    public void AccSelectNext() {
        // Passes "{1}" as the format so the label shows only the spaced accessory name, without
        // the choose word. A move time of 0.01 s makes the swap almost instant.
        SelectNextItem(Accessories, ref currentAccIndex, AccNameText, "{1}", moveTime: 0.01f);
        currentItemId = GetAccsIAPItemId(Accessories[currentAccIndex].name);
        currentItemName = Accessories[currentAccIndex].name;
        CheckShowIAP();
        ShowAccessory();
    }

    public void AccSelectPrev() {
        SelectPrevItem(Accessories, ref currentAccIndex, AccNameText, "{1}", moveTime: 0.01f);
        currentItemId = GetAccsIAPItemId(Accessories[currentAccIndex].name);
        currentItemName = Accessories[currentAccIndex].name;
        CheckShowIAP();
        ShowAccessory();
    }

    /// <summary>
    /// Slide time for places; the pet is moved to the new sit point 0.1 s after this, at 0.11 s.
    /// </summary>
    float placeMoveTime = 0.01f;
    public void PlaceSelectNext() {
        
        // The outgoing place's props are turned off before the carousel moves it away.
        if (Places[currentPlaceIndex].GetComponent<EnableProps>() != null) {
            Places[currentPlaceIndex].GetComponent<EnableProps>().DoEnable = false;
        }
        
        SelectNextItem(Places, ref currentPlaceIndex, PlaceNameLabel, PlaceNameTitle, moveTime: placeMoveTime);
        currentItemId = GetPlaceIAPItemId(Places[currentPlaceIndex].name);
        currentItemName = Places[currentPlaceIndex].name;
        CheckShowIAP();
        CheckShowLevelProgress();

        // Delayed so it runs after the new place has reached x = 0, because the sit point is read
        // in world space.
        Invoke("MovePetToSitPosition", placeMoveTime + 0.1f);

        if (Places[currentPlaceIndex].GetComponent<EnableProps>() != null) {
            Places[currentPlaceIndex].GetComponent<EnableProps>().ActivateProps();
        }
        
        // The choose button is hidden only on the "ComingSoon" placeholder, so it can't be
        // started.
        PlacesChooseButton.SetActive(true);
        if (Places[currentPlaceIndex].name.ToLower() == "comingsoon") {
            PlacesChooseButton.SetActive(false);
        }
    }

    /// <summary>
    /// Called through Invoke after a place change; a place without a PetSitPoint leaves the pet
    /// where it is.
    /// </summary>
    void MovePetToSitPosition() {
        

        if (Places[currentPlaceIndex].transform.FindChildByName("PetSitPoint") != null) {
            Pets[currentPetIndex].transform.position = Places[currentPlaceIndex].transform.FindChildByName("PetSitPoint").position;
        }
    }

    public void PlaceSelectPrev() {
        if (Places[currentPlaceIndex].GetComponent<EnableProps>() != null) {
            Places[currentPlaceIndex].GetComponent<EnableProps>().DoEnable = false;
        }

        SelectPrevItem(Places, ref currentPlaceIndex, PlaceNameLabel, PlaceNameTitle, moveTime: placeMoveTime);
        currentItemId = GetPlaceIAPItemId(Places[currentPlaceIndex].name);
        currentItemName = Places[currentPlaceIndex].name;
        CheckShowIAP();
        CheckShowLevelProgress();

        Invoke("MovePetToSitPosition", placeMoveTime + 0.1f);

        if (Places[currentPlaceIndex].GetComponent<EnableProps>() != null) {
            Places[currentPlaceIndex].GetComponent<EnableProps>().ActivateProps();
        }
        

        PlacesChooseButton.SetActive(true);
        if (Places[currentPlaceIndex].name.ToLower() == "comingsoon") {
            PlacesChooseButton.SetActive(false);
        }
    }

    /// <summary>
    /// Needs wearItems, so SelectedPet must have run for the current pet.
    /// </summary>
    void ShowAccessory() {
        wearItems.StartMenuWearItem(Accessories[currentAccIndex]);
    }

    /// <summary>
    /// Builds the store id as prefix plus lowercase name, so "TopHat" becomes AccsPrefix +
    /// "tophat"; the pet and place versions below work the same way.
    /// </summary>
    string GetAccsIAPItemId(string itemId) {
        return IAPStoreManager.AccsPrefix + itemId.ToLower();
    }

    /// <summary>
    /// Shows a 1-based position: index 0 of 5 pets gives "(1/5)".
    /// </summary>
    void UpdatePetCountLabel() {
        PetCountTitle.text = string.Format("({0}/{1})", currentPetIndex + 1, Pets.Length);
    }

    /// <summary>
    /// Slides the current item to moveToX over moveTime, advances the index with wrap-around, snaps
    /// the new item to the opposite side and then slides it to x = 0. With 3 items and index 2, the
    /// index becomes 0; with the default moveToX of -10, the old item goes to x = -10 and the new
    /// one jumps to x = 10, then glides to 0.
    /// </summary>
    void SelectNextItem(GameObject[] itemsToMove, ref int currentIndex, Text titleText, string titleFormat, float moveTime = 0.5f, float moveToX = -10f) {
        LeanTween.moveLocal(itemsToMove[currentIndex], new Vector3(moveToX, itemsToMove[currentIndex].transform.localPosition.y, itemsToMove[currentIndex].transform.localPosition.z), moveTime);

        // Wraps to 0 after the last item instead of going past the end of the array.
        currentIndex = itemsToMove.Length > currentIndex + 1 ? currentIndex + 1 : 0;
        itemsToMove[currentIndex].SetActive(true);

        // A ref parameter can't be captured in a lambda, so the new index is copied for the
        // completion callback.
        var tempCurrentIndex = currentIndex;
        // The 0.01 s jump places the incoming item on the far side before its slide-in starts in
        // the completion callback.
        LTDescr moveMethod = LeanTween.moveLocal(itemsToMove[currentIndex], new Vector3(-moveToX, itemsToMove[currentIndex].transform.localPosition.y, itemsToMove[currentIndex].transform.localPosition.z), 0.01f);
        moveMethod.setOnComplete(() => {
            LeanTween.moveLocal(itemsToMove[tempCurrentIndex], new Vector3(0, itemsToMove[tempCurrentIndex].transform.localPosition.y, itemsToMove[tempCurrentIndex].transform.localPosition.z), moveTime);
        });

        titleText.text = string.Format(titleFormat, ScriptLocalization.Get("ChooseTitle"), itemsToMove[currentIndex].name.SpaceBeforeCapitals());
    }

    /// <summary>
    /// Mirror of SelectNextItem: the current item leaves to the right (-moveToX), and the previous
    /// one, wrapping from 0 to the last index, enters from the left.
    /// </summary>
    void SelectPrevItem(GameObject[] itemsToMove, ref int currentIndex, Text titleText, string titleFormat, float moveTime = 0.5f, float moveToX = -10f) {
        LeanTween.moveLocal(itemsToMove[currentIndex], new Vector3(-moveToX, itemsToMove[currentIndex].transform.localPosition.y, itemsToMove[currentIndex].transform.localPosition.z), moveTime);

        currentIndex = currentIndex == 0 ? itemsToMove.Length - 1 : currentIndex - 1;
        itemsToMove[currentIndex].SetActive(true);

        var tempCurrentIndex = currentIndex;
        LTDescr moveMethod = LeanTween.moveLocal(itemsToMove[currentIndex], new Vector3(moveToX, itemsToMove[currentIndex].transform.localPosition.y, itemsToMove[currentIndex].transform.localPosition.z), 0.01f);
        moveMethod.setOnComplete(() => {
            LeanTween.moveLocal(itemsToMove[tempCurrentIndex], new Vector3(0, itemsToMove[tempCurrentIndex].transform.localPosition.y, itemsToMove[tempCurrentIndex].transform.localPosition.z), moveTime);
        });

        titleText.text = string.Format(titleFormat, ScriptLocalization.Get("ChooseTitle"), itemsToMove[currentIndex].name.SpaceBeforeCapitals());
    }

    void SetupQualityButtons() {
        // The chosen option is drawn white and the other gray; with no saved value, HD is
        // highlighted.
        if (PlayerPrefsX.GetBool(HDQualityPref, true)) {
            HDQualityText.color = Color.white;
            SDQualityText.color = Color.gray;
        }
        else {
            HDQualityText.color = Color.gray;
            SDQualityText.color = Color.white;
        }
    }

    public void SetHDQuality() {
        PlayerPrefsX.SetBool(HDQualityPref, true);
        SetupQualityButtons();
    }

    public void SetSDQuality() {
        PlayerPrefsX.SetBool(HDQualityPref, false);
        SetupQualityButtons();
    }

    #region IAP Logic
    string GetPetIAPItemId(string itemId) {
        return IAPStoreManager.PetPrefix + itemId.ToLower();
    }

    string GetPlaceIAPItemId(string itemId) {
        return IAPStoreManager.PlacePrefix + itemId.ToLower();
    }

    /// <summary>
    /// Shows the unlock panel only for a locked current item, and never when IsAmazonUnderground is
    /// true. Turning it off first means that when it ends up active, Unity runs its OnEnable
    /// handlers again.
    /// </summary>
    void CheckShowIAP() {
        Debug.Log(string.Format("CheckShowIAP {0} {1}", currentItemId, IAPStoreManager.CheckUnlocked(currentItemId)));
        IAPPUnlockPanel.gameObject.SetActive(false);
        IAPPUnlockPanel.gameObject.SetActive(!IAPStoreManager.CheckUnlocked(currentItemId));
        if (IsAmazonUnderground) {
            IAPPUnlockPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The pet, place and accessory objects are hidden while the buy panel covers the screen;
    /// HideIAPPanel turns them back on.
    /// </summary>
    public void ShowIAPPanel() {
        IAPBuyPanel.gameObject.SetActive(true);

        Pets[currentPetIndex].SetActive(false);
        Places[currentPlaceIndex].SetActive(false);
        Accessories[currentAccIndex].SetActive(false);

        // The rate-for-reward offer appears only when the ad mediation enables it and the player
        // hasn't taken it yet.
        if (AdMediation.Instance.RateRewarded && !PlayerPrefsX.GetBool("RateRewarded", false)) {
            RateRewardedPanel.SetActive(true);
        }
        else {
            RateRewardedPanel.SetActive(false);
        }

        UnlockItemNameText.text = string.Format("{0} {1} {2}", ScriptLocalization.Get("UnlockTitle"), currentItemName, ScriptLocalization.Get("FreeTitle"));
    }

    /// <summary>
    /// The "RateRewarded" flag is saved at once, so ShowIAPPanel never offers the rate reward
    /// again. The player is sent to rate, and the current item is then unlocked.
    /// </summary>
    public void ShowRateRewarded() {
        PlayerPrefsX.SetBool("RateRewarded", true);
        PlayerPrefs.Save();

        UniRate.Instance.RateIfNetworkAvailable();
        UniRate.Instance.ratedThisVersion = true;

        GiveReward();
        HideIAPPanel();
    }

    public void HideIAPPanel() {
        IAPBuyPanel.gameObject.SetActive(false);

        Pets[currentPetIndex].SetActive(true);
        Places[currentPlaceIndex].SetActive(true);
        Accessories[currentAccIndex].SetActive(true);
    }

    /// <summary>
    /// Saves the current item as unlocked and re-enters the step for its category by prefix.
    /// SelectedPet, SelectedAccessory and StartGame then pass their own unlock checks and move on
    /// to the next screen.
    /// </summary>
    public void GiveReward() {
        Debug.Log("GiveReward");
        IAPStoreManager.SaveUnlocked(currentItemId, true);
        HideIAPPanel();
        CheckShowIAP();

        if (currentItemId.StartsWith(IAPStoreManager.PetPrefix)) {
            SelectedPet();
        }
        else if (currentItemId.StartsWith(IAPStoreManager.AccsPrefix)) {
            SelectedAccessory();
        }
        else if (currentItemId.StartsWith(IAPStoreManager.PlacePrefix)) {
            StartGame();
        }
    }

    IAPStoreManager IAPStoreManagerInstance;
    bool IsAmazonUnderground;

    public void UnlockAll() {
        // Unsubscribing before subscribing keeps GiveReward attached once, so repeated calls don't
        // grant the reward several times for one purchase.
        IAPStoreManagerInstance.OnPurchaseSuccessful -= GiveReward;
        IAPStoreManagerInstance.OnPurchaseSuccessful += GiveReward;

        // The category bundle to buy comes from the prefix of the current item id.
        if (currentItemId.StartsWith(IAPStoreManager.PetPrefix)) {
            IAPStoreManager.HandlePurchase(IAPStoreManager.PetsUnlockId);
        }
        else if (currentItemId.StartsWith(IAPStoreManager.PlacePrefix)) {
            IAPStoreManager.HandlePurchase(IAPStoreManager.PlacesUnlockId);
        }
        else if (currentItemId.StartsWith(IAPStoreManager.AccsPrefix)) {
            IAPStoreManager.HandlePurchase(IAPStoreManager.AccUnlockId);
        }
    }

    public void ShowRewardedVideo() {
        AdMediation.Instance.ShowRewardedAd();
        GiveReward();
    }

    public void HandlePurchaseComplete() {

        HideIAPPanel();
        CheckShowIAP();
    }
    #endregion


    #region Share
    public void ShowShare() {
        ShareUtil.ShowShare();
    }
    #endregion

    #region Leaderboards & Achievements
    public void ShowLeaderboards() {
    }

    public void ShowAchievements() {
    }
    #endregion

    public void BuyRemoveAds() {
        IAPStoreManager.HandlePurchase(IAPStoreManager.RemoveAdsKey);
    }

    public void StartGame() {
        // The accessory is stored in Game and PlayerPrefs before the unlock check, so it is saved
        // even when the buy panel opens instead of the game.
        Game.CurrentAccessory = Accessories[currentAccIndex].name;
        PlayerPrefs.SetString("CurrentAccessory", Game.CurrentAccessory);
        if (Accessories[currentAccIndex].name.ToLower() != "none") {
            Analytics.CustomEvent("level", new System.Collections.Generic.Dictionary<string, object> {
                { "CurrentAccessory", Game.CurrentAccessory }
            });
        }

        if (IAPStoreManager.CheckUnlocked(currentItemId) || IsAmazonUnderground) {
            Game.PetName = Pets[currentPetIndex].name;
            PlayerPrefs.SetString("PetName", Game.PetName);
            
            Analytics.CustomEvent("level", new System.Collections.Generic.Dictionary<string, object> {
                { "PetName", Game.PetName }
            });

            // Pet type comes from the name of the pet's parent object: children of "Cats" are cats
            // and every other parent counts as NotCat.
            switch (Pets[currentPetIndex].transform.parent.name) {
                case "Cats":
                    Game.CurrentPetType = Game.PetType.Cat;
                    break;

                default:
                    Game.CurrentPetType = Game.PetType.NotCat;
                    break;
            }
            Debug.Log("Game.CurrentPetType " +Game.CurrentPetType);

            AdMediation.Instance.ShowInterstitalAd();
            Debug.Log("Show LoadLevelText");
            LoadLevelText.gameObject.SetActive(true);
            // The loading label is shown now, and the scene load starts one second later through
            // LoadGameLevel.
            Invoke("LoadGameLevel", 1.0f);
        }
        else {
            ShowIAPPanel();
        }
    }

    void LoadGameLevel() {
        StartCoroutine(LoadGameLevelAsync());
        // Sets the time scale to 0 once the load coroutine has started.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Loads the scene mapped from the current place name. The label shows truncated progress, so
    /// 0.456 is shown as "Loading 45%".
    /// </summary>
    IEnumerator LoadGameLevelAsync() {
        GameStarted = true;
        AsyncOperation async = Application.LoadLevelAsync(Game.LevelDict[Places[currentPlaceIndex].name]);
        while (!async.isDone) {
            LoadLevelText.text = string.Format("Loading {0}%", (int)(async.progress * 100));
            yield return null;
        }
    }

    public static string RateURL;

    #region Photo
    public void TakePhoto() {
        StartCoroutine(SaveScreenshotToSDCard());
        FacebookPhotoButton.SetActive(true);
    }

    string photoFilename;

    IEnumerator SaveScreenshotToSDCard() {
        // Reading pixels is done after rendering ends so that the whole current frame is captured.
        yield return new WaitForEndOfFrame();
        
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

        byte[] bytes = tex.EncodeToPNG();
        // The texture is only needed for encoding, so it is destroyed right after the PNG bytes
        // are made.
        Destroy(tex);

        // Only the last photo's name is kept, and that file is deleted before a new one is
        // written, so the folder holds at most one photo saved this way at a time.
        if (!string.IsNullOrEmpty(photoFilename) && File.Exists(Path.Combine(Application.persistentDataPath, photoFilename))) {
            Debug.Log("Delete file " + Path.Combine(Application.persistentDataPath, photoFilename));
            File.Delete(Path.Combine(Application.persistentDataPath, photoFilename));
        }

        // Random.Range on ints excludes the upper bound, so names run from "1_photo.png" to
        // "99_photo.png".
        photoFilename = Random.Range(1, 100) + "_photo.png";

        var imagePath = Path.Combine(Application.persistentDataPath, photoFilename);

        Debug.Log("saveScreenshotToSDCard : " + imagePath);

        File.WriteAllBytes(imagePath, bytes); // Write the data
    }

    public void SharePhotoFacebook() {
        string message = "Come play Cat & Dog Simulator. #petsimulator android: http://links.example/android iPhone/iPad http://links.example/ios Amazon: http://links.example/amazon";

        if (IsAmazonUnderground) {
            message = "It's super fun! You should play too! #petsimulator Amazon: http://links.example/amazon";
        }

        // The same text is passed as all three text arguments, along with the path of the last
        // saved photo.
        EtceteraAndroid.shareWithNativeShareIntent(message, message, message, Path.Combine(Application.persistentDataPath, photoFilename));
    }

    public void SharePhotoTwitter() {
        string message = "Come play Cat & Dog Simulator. #petsimulator android: http://links.example/android iPhone/iPad http://links.example/ios";

        if (IsAmazonUnderground) {
            message = "It's super fun! You should play too! #petsimulator Amazon: http://links.example/amazon";
        }

        EtceteraAndroid.shareWithNativeShareIntent(message, message, message, Path.Combine(Application.persistentDataPath, photoFilename));
    }

    /// <summary>
    /// Returns null when the file doesn't exist; the 2x2 size is only a starting size that
    /// LoadImage replaces.
    /// </summary>
    public static Texture2D LoadPNG(string filePath) { // texture png/jpg
        Texture2D tex = null;

        if (File.Exists(filePath)) {
            byte[] fileData = File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData); // This will auto-resize the texture dimensions.
        }
        
        return tex;
    }

    void HidePhotoSavedLabel() {
        PhotoSavedLabel.SetActive(false);
    }

    /// <summary>
    /// The photo panel replaces the accessory panel and shows the pet's name; the share button
    /// stays hidden until TakePhoto runs.
    /// </summary>
    public void ShowPhotoPanel() {
        FacebookPhotoButton.SetActive(false);
        PhotoSavedLabel.SetActive(false);
        PetNameTitleText.text = Pets[currentPetIndex].name;
        AccChoosePanel.SetActive(false);
        PhotoPanel.SetActive(true);
    }

    public void ClosePhoto() {
        AccChoosePanel.SetActive(true);
        PhotoPanel.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Overload used for direct scene loads. For a mini-game, GameStarted is set false; otherwise
    /// it is set true.
    /// </summary>
    IEnumerator LoadGameLevelAsync(string sceneName, bool miniGame = false) {
        GameStarted = !miniGame;

        AsyncOperation async = Application.LoadLevelAsync(sceneName);
        while (!async.isDone) {
            LoadLevelText.text = string.Format("Loading {0}%", (int)(async.progress * 100));
            yield return null;
        }
    }

    /// <summary>
    /// Shows an interstitial ad and then loads the jump mini-game scene asynchronously; the swing
    /// mini-game below loads without an ad.
    /// </summary>
    public void LoadJumpyDog() {
        AdMediation.Instance.ShowInterstitalAd();

        LoadLevelText.gameObject.SetActive(true);
        StartCoroutine(LoadGameLevelAsync("DogJumpGame", true));
    }

    public void LoadSwingyCat() {
        LoadLevelText.gameObject.SetActive(true);
        StartCoroutine(LoadGameLevelAsync("CatSwingMenu", true));
    }

    public void LoadTalkingDogApp() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.torrador.pettalk");
    }

    public void RestorePurchases() {
    }

    #region Multiplayer
    /// <summary>
    /// Only "farm" and "garden" change the scene name; any other value keeps the previous choice.
    /// </summary>
    public void MultiplayerLevelName(string name) {
        if (name == "farm") {
            multiplayerLevelName = "MultiplayerFarm";
        }
        else if (name == "garden") {
            multiplayerLevelName = "MultiplayerGarden";
        }
    }

    public void ShowMultiplayerLink() {
        Debug.Log("ShowMultiplayerLink");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.torrador.petsimulatormultiplayer");
    }
    #endregion

    public void LoadChatScene() {
        Application.LoadLevel("Chat");
    }

    /// <summary>
    /// Shows an interstitial ad and then loads the "Menu" scene synchronously; StartEasterLevel
    /// does the same with "mainGame".
    /// </summary>
    public void StartHalloweenLevel() {
        AdMediation.Instance.ShowInterstitalAd();
        Application.LoadLevel("Menu");
    }

    public void StartEasterLevel() {
        print("StartEasterLevel");
        AdMediation.Instance.ShowInterstitalAd();
        Application.LoadLevel("mainGame");
    }
}
