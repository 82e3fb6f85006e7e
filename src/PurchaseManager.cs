/*
 * Drives two purchase panels, one for removing ads and one for Infinity, each a buy button paired
 * with a purchased label. Start sets the labels from the device language and shows or hides each
 * button from the saved PlayerPrefs values. Each purchase goes click, then complete or failed: the
 * click disables the button, failure re-enables it, and completion saves the flag, sets PlayData
 * and half a second later swaps the button for the label.
 */
using matnesis.TeaTime;
using UnityEngine;
using UnityEngine.UI;

// 課金（広告削除）の管理クラス
public class PurchaseManager : MonoBehaviour
{
	public GameObject buttonNoAds;
	public GameObject noAdsPurchasedText;
	public GameObject buttonInfinity;
	public GameObject infinityPurchasedText;

	void Start()
	{
		// Prices are fixed display strings; only Japanese devices get yen, every other language
		// keeps the dollar prices.
		var adsText = "US $0.99";
		var infinityText = "US $2.99";
		var purchasedText = "Purchased";
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			adsText = "¥120";
			infinityText = "¥360";
			purchasedText = "購入済";
		}
		else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
		{
			purchasedText = "购买完成";
		}
		else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			purchasedText = "購買完成";
		}
		else if (Application.systemLanguage == SystemLanguage.Korean)
		{
			purchasedText = "구입 한";
		}
		else if (Application.systemLanguage == SystemLanguage.Russian)
		{
			purchasedText = "купленный";
		}
		else if (Application.systemLanguage == SystemLanguage.Spanish)
		{
			purchasedText = "comprado";
		}
		else
		{
			purchasedText = "Purchased";
		}
		// Each button needs a child named "Text" holding a Text component.
		buttonNoAds.transform.Find("Text").GetComponent<Text>().text = adsText;
		buttonInfinity.transform.Find("Text").GetComponent<Text>().text = infinityText;
		noAdsPurchasedText.GetComponent<Text>().text = purchasedText;
		infinityPurchasedText.GetComponent<Text>().text = purchasedText;
		// The saved purchases are read from PlayerPrefs, as AdmobManager reads NoAds: stage select may
		// open before any stage has loaded PlayData.
		ShowNoAdsPurchased(PlayerPrefs.GetInt("NoAds", 0) == 7);
		ShowInfinityPurchased(PlayerPrefs.GetInt("Infinity", 0) == 77);
	}

	void Update()
	{
	}

	// 広告削除ボタンのクリック
	public void OnNoAdsClick()
	{
		// Stays disabled until completion hides it or failure re-enables it, blocking repeat taps
		// meanwhile.
		buttonNoAds.GetComponent<Button>().interactable = false;
	}

	// 広告削除 購入完了
	public void OnNoAdsComplete()
	{
		// 7 is the value PlayData.Load and Start compare against; Save writes it out now.
		PlayerPrefs.SetInt("NoAds", 7);
		PlayerPrefs.Save();
		PlayData.NoAds = true;
		// バナーを隠す
		var instance = AdmobManager.instance;
		if (instance != null)
		{
			instance.HideBannerAds();
			// The banner is hidden at once and destroyed one second later on this object's TeaTime
			// queue.
			this.tt().Add(1f, () =>
			{
				AdmobManager.instance.DestroyBannerAds();
			});
		}
		this.tt().Add(0.5f, () =>
		{
			ShowNoAdsPurchased(true);
		});
	}

	// 広告削除 購入失敗
	public void OnNoAdsFailed()
	{
		buttonNoAds.GetComponent<Button>().interactable = true;
	}

	// isPurchasedがtrueの場合、購入済テキストを表示、ボタンは非表示
	// isPurchasedがfalseの場合、ボタン表示、購入済テキスト非表示
	public void ShowNoAdsPurchased(bool isPurchased)
	{
		buttonNoAds.SetActive(!isPurchased);
		noAdsPurchasedText.SetActive(isPurchased);
	}

	public void OnInfinityClick()
	{
		buttonInfinity.GetComponent<Button>().interactable = false;
	}

	public void OnInfinityComplete()
	{
		PlayerPrefs.SetInt("Infinity", 77);
		PlayerPrefs.Save();
		PlayData.Infinity = true;
		this.tt().Add(0.5f, () =>
		{
			ShowInfinityPurchased(true);
		});
	}

	public void OnInfinityFailed()
	{
		buttonInfinity.GetComponent<Button>().interactable = true;
	}

	// isPurchasedがtrueの場合、購入済テキストを表示、ボタンは非表示
	// falseの場合、ボタン表示、購入済テキスト非表示
	public void ShowInfinityPurchased(bool isPurchased)
	{
		buttonInfinity.SetActive(!isPurchased);
		infinityPurchasedText.SetActive(isPurchased);
	}
}
