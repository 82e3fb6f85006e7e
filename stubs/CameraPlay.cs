// Stand-in for the CameraPlay camera post-effects, a renderer: prints the effect instead of drawing it.
using System.Globalization;
using Stubs;
using UnityEngine;

public static class CameraPlay
{
    static void Effect(string text) => Host.Output("[camera] " + text);

    public static void MangaFlash(float x, float y, float speed, int size, Color color) =>
        Effect(string.Format(CultureInfo.InvariantCulture, "MangaFlash at {0:F2}, {1:F2}", x, y));

    public static void Shockwave(float x, float y, float speed, float size) =>
        Effect(string.Format(CultureInfo.InvariantCulture, "Shockwave at {0:F2}, {1:F2}", x, y));

    public static void FadeInOut(Color color, float time) => Effect("FadeInOut");

    public static void EarthQuakeShake(float time) => Effect("EarthQuakeShake");
}
