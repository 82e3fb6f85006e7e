/*
 * Opens the app's store page by passing a market-scheme URI built from Application.identifier to
 * Application.OpenURL.
 */
using UnityEngine;

// Googleplay 評価のURLを開く
public class ReviewCore
{
	public static void Execute()
	{
		var url = "market://details?id=" + Application.identifier;
		LinkOpen(url);
	}
	private static void LinkOpen(string url)
	{
		Application.OpenURL(url);
	}
}
