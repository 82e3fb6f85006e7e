using System.Security.Cryptography;
using UnityEngine;

public class PlayData
{
	public static int NowSceneNo;
	public static bool ShowShareFunc;
	public static bool NoAds;
	public static bool Infinity;
	// Set when a move earns an ad offer; the stage that opens makes it.
	public static bool ShowAdsOnStart;

	// セーブデータ
	public static int UnlockSceneNo = 1;// とりあえず出すもののNomをセーブしておく
	public static GameMode NowGameMode = GameMode.Ball; // 現在のモード

	// コンティニュー回数
	public static int BowlingCount = 77;
	public static int LightningCount = 30;
	// BGM の再生フラグ（初回はON）
	public static bool PlayBGM = true;
	// SE の再生フラグ（初回はON）
	public static bool PlaySE = true;

	// 言語モード（初回は日本語）
	public static LanguageMode LangMode = LanguageMode.Jp;
	// セーブ
	public static void Save()
	{
		// Only the continue counts and the time are written here. UnlockSceneNo and ShowShareFunc
		// are read in Load but not saved by this method.
		PlayerPrefs.SetInt("BowlingCount", BowlingCount);
		PlayerPrefs.SetInt("LightningCount", LightningCount);
		TimeUtil.SaveNowTime();
	}

	// ロード
	public static void Load()
	{
		BowlingCount = PlayerPrefs.GetInt("BowlingCount", 30);
		LightningCount = PlayerPrefs.GetInt("LightningCount", 15);
		// The share feature counts as unlocked only when the stored value is exactly 1.
		ShowShareFunc = PlayerPrefs.GetInt("ShowShareFunc", 0) == 1;
		UnlockSceneNo = PlayerPrefs.GetInt("UnlockSceneNo", 1);
		// PurchaseManager stores the purchases as 7 (NoAds) and 77 (Infinity).
		NoAds = PlayerPrefs.GetInt("NoAds", 0) == 7;
		Infinity = PlayerPrefs.GetInt("Infinity", 0) == 77;
	}
}
