/*
 * Handles screenshot sharing and the rate prompt. Share starts a coroutine that swaps the main
 * canvas for the screenshot canvas, hides the banner unless ads are off, captures the screen and
 * restores the layout at the end of the frame. It then picks a body text by device language and,
 * one second later, hands the text, link and image path to SocialConnector. The rate panel opens
 * with a scale-in; OK runs ReviewCore.Execute and closes at once, while Later closes after half a
 * second.
 */
using matnesis.TeaTime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareController : MonoBehaviour
{
    #region // Rate Message

    public CanvasGroup canvasGroupRatePanel;
    public GameObject ratePanelObj;
    public Text reviewText;

    #endregion

    CanvasGroup canvasGroupMain;
    CanvasGroup canvasGroupOnScreenShot;

    // Use this for initialization
    void Start ()
    {
        // キャンバス取得
        var canvasMain = GameObject.Find("Canvas");
        // Objects named "Canvas" and "CanvasOnScreenShot", each with a CanvasGroup, must both
        // exist, or Start throws and the swaps in the coroutine have nothing to act on.
        canvasGroupMain = canvasMain.GetComponent<CanvasGroup>();

        var canvasShot = GameObject.Find("CanvasOnScreenShot");
        canvasGroupOnScreenShot = canvasShot.GetComponent<CanvasGroup>();
    }

    public void Share()
    {
        StartCoroutine(ShareScreenShot());
    }

    IEnumerator ShareScreenShot()
    {
        CanvasGroupONOFF(canvasGroupMain, false);
        CanvasGroupONOFF(canvasGroupOnScreenShot, true);

        // The banner is touched only when ads are on and the ad manager instance exists, and the
        // same check guards showing it again.
        if (!PlayData.NoAds)
        {
            // バナー非表示
            var admob = AdmobManager.instance;
            if (admob != null)
            {
                admob.HideBannerAds();
            }
        }

        // 保存のパスを取得
        var fileName = DateTime.Now.ToString("'ScreenShot' yyyy-MM-dd HH.mm.ss") + ".png";
        // The capture call gets only the bare file name, while the path passed to the share call
        // joins that name to persistentDataPath, so both must name the same file.
        var imagePath = Application.persistentDataPath + "/" + fileName;

        // スクリーンショット
        ScreenCapture.CaptureScreenshot(fileName);

        // Waiting for the end of the frame lets that frame render with the screenshot layout
        // before the main canvas comes back.
        yield return new WaitForEndOfFrame();

        CanvasGroupONOFF(canvasGroupMain, true);
        CanvasGroupONOFF(canvasGroupOnScreenShot, false);

        if (!PlayData.NoAds)
        {
            // バナー再表示
            var admob = AdmobManager.instance;
            if (admob != null)
            {
                admob.ShowBannerAds();
            }
        }

        string bodyText;
        // The share text follows the device language rather than PlayData.LangMode, and any
        // language not listed gets English.
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            bodyText = "タップするだけのシンプルなアプリ。私の子供も楽しんでるよ！" + Environment.NewLine +
                       "#ポイッとこわす つみきくずし";
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            bodyText = "这个应用很简单。 我的孩子也喜欢这个！" + Environment.NewLine +
                       "#PoiPoiBlocksBreak";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            bodyText = "這個應用很簡單。 我的孩子也喜歡這個！" + Environment.NewLine +
                       "#PoiPoiBlocksBreak";
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            bodyText = "이 응용 프로그램은 간단합니다. 우리 아이도 이걸 즐긴다!" + Environment.NewLine +
                       "#PoiPoiBlocksBreak";
        }
        else if (Application.systemLanguage == SystemLanguage.Russian)
        {
            bodyText = "Это приложение простое. Моему ребенку тоже нравится это!" + Environment.NewLine +
                       "#PoiPoiBlocksBreak";
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            bodyText = "Esta aplicación es simple. ¡Mi hijo también disfruta esto!" + Environment.NewLine +
                       "#PoiPoiBlocksBreak";
        }
        else
        {
            bodyText = "This application is simple. My child also enjoys this!" + Environment.NewLine +
                       "#PoiPoiBlocksBreak";
        }

        var url = "http://blocks-game.example/";

        yield return new WaitForSeconds(1f);

        // Share - Twitter や LINE などにスクリーンショットを共有
        SocialConnector.SocialConnector.Share(bodyText, url, imagePath);
    }

    public void OpenRateDialog()
    {
        OpenMyDialogCore();
    }

    void OpenMyDialogCore()
    {
        // 各言語でメッセージ
        if (PlayData.LangMode == LanguageMode.Jp)
        {
            // Only Japanese mode writes this text; other modes keep whatever reviewText already
            // holds.
            reviewText.text = "このゲームは楽しいですか？" + Environment.NewLine +
                              "ぜひ評価してくださいね！";
        }

        CanvasGroupONOFF(canvasGroupRatePanel, true);
        ratePanelObj.GetComponent<EaseTools.EaseUI>().ScaleIn();
    }

    public void OnButtonRateOK()
    {
        ReviewCore.Execute();

        CanvasGroupONOFF(canvasGroupRatePanel, false);
    }

    public void OnButtonRateLater()
    {
        // The panel closes after half a second through a fresh TeaTime queue, whereas OK closes it
        // immediately.
        this.tt().Add(0.5f, () =>
        {
            CanvasGroupONOFF(canvasGroupRatePanel, false);
        });
    }

    void CanvasGroupONOFF(CanvasGroup canvasGroup, bool isOn)
    {
        canvasGroup.alpha = isOn ? 1 : 0;
        canvasGroup.interactable = isOn;
        canvasGroup.blocksRaycasts = isOn;
    }
}
