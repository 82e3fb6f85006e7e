using System;
using UnityEngine;

/// <summary>
/// Times in whole seconds since the Unix epoch, and the time of the last save kept in PlayerPrefs.
/// </summary>
public static class TimeUtil
{
    private const string LastTimeKey = "LastTime";

    public static long GetNowTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static void SaveNowTime()
    {
        PlayerPrefs.SetString(LastTimeKey, GetNowTime().ToString());
    }

    // 保存がなければ現在時刻
    public static long LoadLastTime()
    {
        long lastTime;
        if (long.TryParse(PlayerPrefs.GetString(LastTimeKey, string.Empty), out lastTime))
        {
            return lastTime;
        }
        return GetNowTime();
    }
}
