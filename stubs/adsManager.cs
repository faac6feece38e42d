// Stand-in for the ad services (adsManager): it shows no ad and only prints what was asked of it.
using UnityEngine;

public class adsManager
{
    public static readonly adsManager Instance = new adsManager();

    public void intializeAllAds()
    {
        Debug.Log("ads: initialised");
    }

    public void visibleAdmob()
    {
        Debug.Log("ads: banner shown");
    }

    public void showAdmobIntertitial()
    {
        Debug.Log("ads: interstitial asked for");
    }

    public void showAppLovin()
    {
        Debug.Log("ads: AppLovin interstitial asked for");
    }
}
