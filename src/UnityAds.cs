/*
 * Static helpers for Unity Ads: a readiness check for the rewardedVideo placement, a counter that
 * signals every third call, and prompt strings in Japanese and English.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;


public static class UnityAds
{
    public static bool AdsRewardedIsReady{
        get{
            return Advertisement.IsReady("rewardedVideo");
        }
    }
    public static int PlayCounts = 0;
    /// <summary>
    /// Returns true on every third call: calls 1 and 2 return false, and call 3 resets PlayCounts
    /// to 0 and returns true.
    /// </summary>
    public static bool PlayCountCheck(){
        PlayCounts ++;
        if( (PlayCounts % 3) == 0 ) {
            PlayCounts = 0;
            return true;
        }
        return false;
    }

    public static string jpAdsMessage1 = "きゅうけいして" + Environment.NewLine + "どうが を みる？";
    public static string enAdsMessage1 = "Have a break with" + Environment.NewLine + "watching videos?";
    public static string jpAdsMessage2 = "どうが を みると" + Environment.NewLine + "たまが ふえるよ！";
    public static string enAdsMessage2 = "When you see the videos," + Environment.NewLine + "the balls will increase!";

}
