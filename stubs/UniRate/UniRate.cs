// Stand-in for the UniRate rating-prompt plug-in: prompts once a run until this version is rated or declined.
using System;
using UnityEngine;

public class UniRate : MonoBehaviour
{
    static UniRate instance;
    public int appStoreID;
    public bool useCustomizedPromptView;
    public event Action OnPromptedForRating;
    bool checkedPrompt;

    public static UniRate Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("UniRate");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UniRate>();
            }
            return instance;
        }
    }

    public string RatingAndroidURL
    {
        get { return "market://details?id=" + Application.identifier; }
    }

    public bool ratedThisVersion
    {
        get { return PlayerPrefs.GetInt("UniRate.rated." + Application.version) == 1; }
        set { PlayerPrefs.SetInt("UniRate.rated." + Application.version, value ? 1 : 0); }
    }

    public bool declinedThisVersion
    {
        get { return PlayerPrefs.GetInt("UniRate.declined." + Application.version) == 1; }
        set { PlayerPrefs.SetInt("UniRate.declined." + Application.version, value ? 1 : 0); }
    }

    void Update()
    {
        if (checkedPrompt)
            return;
        checkedPrompt = true;
        // No use or day counts are checked, while UniRate waits for its set number of uses and
        // days before prompting.
        if (ratedThisVersion || declinedThisVersion)
            return;
        if (useCustomizedPromptView)
        {
            if (OnPromptedForRating != null)
                OnPromptedForRating();
        }
        else
            Debug.Log("UniRate: would show the store's rating prompt");
    }

    public void RateIfNetworkAvailable()
    {
        // The network is not checked, and the store page opens at once.
        Application.OpenURL(RatingAndroidURL);
    }
}
