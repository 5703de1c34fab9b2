// Stand-in for the interstitial ad service, which is not rebuilt: it shows no ad, and counts and
// prints each call.
using System;

public static class AdmobVNTIS_Interstitial
{
    public static int calls;

    public static void _showInterstitialImmediately()
    {
        calls++;
        Console.WriteLine("interstitial ad asked for (" + calls + ")");
    }
}
