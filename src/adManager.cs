/*
 * Shows AdColony rewarded videos. init registers the SDK callbacks, sets the user id and
 * configures with the Android ids and zone. playVideo shows an ad when the zone has one ready;
 * otherwise, or before init, it calls showAdFeedback(false) at once on the given ingameDummy. When
 * a video ends, OnVideoFinished passes whether it was shown to the stored ingameDummy.
 */
using UnityEngine;

public class adManager
{
    private const string appIdIOS = "YOUR_ADCOLONY_IOS_APP_ID";
    private const string zoneIdIOS = "YOUR_ADCOLONY_IOS_ZONE_ID";
    private const string appIdAndroid = "YOUR_ADCOLONY_ANDROID_APP_ID";
    private const string zoneIdAndroid = "YOUR_ADCOLONY_ANDROID_ZONE_ID";
    private static bool inited = false;
    public static ingameDummy ingameScript;

    public static void init(string _userId)
    {
        inited = true;
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.OnV4VCResult = OnV4VCResult;
        AdColony.SetCustomID(_userId);
        AdColony.Configure("version:0.8,store:google", appIdAndroid, zoneIdAndroid);
        activeZoneId = zoneIdAndroid;
    }

    public static void playVideo(ingameDummy _ingameScript)
    {
        if (inited)
        {
            if (AdColony.IsV4VCAvailable(activeZoneId))
            {
                AdColony.ShowV4VC(false, activeZoneId);
                // Stored here because the result comes back later through OnVideoFinished.
                ingameScript = _ingameScript;
            }
            else
            {
                ingameScript = _ingameScript;
                ingameScript.showAdFeedback(false);
            }
        }
        else
        {
            ingameScript = _ingameScript;
            ingameScript.showAdFeedback(false);
        }
    }

    public static bool isAvailable()
    {
        return ((AdColony.IsV4VCAvailable(activeZoneId)));
    }

    private static void OnVideoFinished(bool _adWasShown)
    {
        ingameScript.showAdFeedback(_adWasShown);
    }

    private static void OnV4VCResult(bool _success, string _name, int _amount)
    {

    }

    /// <summary>
    /// Read by playVideo and isAvailable; set only in init.
    /// </summary>
    static string activeZoneId = string.Empty;
}
