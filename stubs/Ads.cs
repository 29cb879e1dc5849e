// Stand-ins for the ads, analytics and cross-promotion managers, whose SDKs are not on these
// machines: they show nothing and print one line a call.
using System;
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
    public void showInterstitialAd() => Console.WriteLine("ad: interstitial");
    public void showMoreApps() => Console.WriteLine("ad: more games");
    public void logEvent(string eventName) => Console.WriteLine("event: " + eventName);
}

public class CrossPromotion : MonoBehaviour
{
    public void showCPIcon() => Console.WriteLine("ad: cross-promotion icon");
}
