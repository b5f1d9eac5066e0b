// Stand-in for the ad service's script: it shows no ad, it only prints a line where an interstitial would show.
using UnityEngine;

public class GoogleMobileAdsDemoScript
{
    public static GoogleMobileAdsDemoScript Instanse = new GoogleMobileAdsDemoScript();

    public void ShowInterstitial()
    {
        Debug.Log("interstitial ad (stand-in: none shown)");
    }
}
