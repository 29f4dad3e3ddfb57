// Stand-in for the ad-mediation service: logs and records each ad request, shows nothing, grants nothing.
using System.Collections.Generic;
using UnityEngine;

public class AdMediation : MonoBehaviour
{
    public static AdMediation Instance;
    public static readonly List<string> Requests = new List<string>();
    public bool RateRewarded;

    static AdMediation()
    {
        Host.OnReset += () => { Requests.Clear(); Instance = null; };
    }

    void Awake()
    {
        Instance = this;
    }

    void Request(string what)
    {
        Debug.Log("AdMediation: " + what);
        Requests.Add(what);
    }

    public void ShowInterstitalAd(bool x = false) { Request("ShowInterstitalAd(" + x + ")"); }
    public void ShowRewardedAd() { Request("ShowRewardedAd"); }
    public void ShowAd() { Request("ShowAd"); }
}
