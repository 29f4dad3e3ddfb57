/*
 * Opens the Android native share sheet with a fixed title and promotional message through
 * EtceteraAndroid.
 */
using UnityEngine;

public class ShareUtil : MonoBehaviour
{
    public static void ShowShare()
    { 
        string title = "I'm playing Dog Simulator";
        string message = "It's super fun! You should play too! Google Play: http://links.example/dogsim-android iPhone/iPad : http://links.example/dogsim-ios";
        Prime31.EtceteraAndroid.shareWithNativeShareIntent(message, title, title, null);
    }

    /// <summary>
    /// Shares the same way as ShowShare with different text. Being private, it can be reached only
    /// from inside this class.
    /// </summary>
    private static void CatSimShare()
    {
        string title = "I'm playing Cat Simulator";
        string message = "It's super fun! You should play too! #petsimulator Google Play: http://links.example/catsim-android . iPhone/iPad : http://links.example/catsim-ios Amazon: http://links.example/catsim-amazon";
        Prime31.EtceteraAndroid.shareWithNativeShareIntent(message, title, title, null);
    }
}
