/*
 * Runs the rewarded-video flow and its result panels. ShowAdsMessage stores the reward tier in
 * _isBear and shows the prompt. OnButtonShowAds closes the prompt after a delay, checks network
 * and ad readiness, and shows a Unity Ads video. HandleShowResult routes the outcome either to
 * BallsIncreaseResult, which adds balls to PlayData and shows both result groups, or to
 * WhenAdsNotPlay, which shows only a message with an OK or NG image. Any non-Japanese mode loads
 * the OpenSans-Regular font before writing text.
 */
using EaseTools;
using matnesis.TeaTime;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RewardController : MonoBehaviour
{
    // Bear Generate
    public GameObject bearPrefab;

    #region // Ads Message

    public CanvasGroup canvasGroupAds;
    public GameObject panelObj;
    public Text adsText;

    #endregion

    #region // Result Message

    public CanvasGroup canvasGroupResult;
    public CanvasGroup canvasGroupResult2;

    public Text resultText1;
    public Text resultTextBowling;
    public Text resultTextLightning;

    public UnityEngine.UI.Image imageOK;
    public UnityEngine.UI.Image imageNG;

    const string jpWelcomeMessage = "また あえたね！";
    const string enWelcomeMessage = "Welcome back!";

    const string jpResultMessage1 = "たまが ふえたよ！";
    const string enResultMessage1 = "the balls increased!";

    /// <summary>
    /// These multi-line messages are plain fields rather than const because Environment.NewLine is
    /// a property, not a compile-time constant.
    /// </summary>
    string jpResultMessage2 = "さいごまで みると、" + Environment.NewLine +
                              "たまが ふえるよ。"    + Environment.NewLine +
                              "つぎは みてね！";
    string enResultMessage2 = "If watch until the end,"                         + Environment.NewLine +
                              "the balls will increase."                        + Environment.NewLine +
                              "Try Next Time！";

    string jpResultMessage3 = "ざんねん。"          + Environment.NewLine +
                              "どうが うりきれだったよ。";
    string enResultMessage3 = "Sorry,"              + Environment.NewLine +
                              "Videos are sold out.";

    string jpResultMessage4 = "ネットワーク が" + Environment.NewLine +
                              "つながってないよ";
    string enResultMessage4 = "I can not connect" + Environment.NewLine +
                              "to the Internet.";

    #endregion

    /// <summary>
    /// This reward tier is shared by the prompt, the show call and the result handler. True uses
    /// the "rewardedVideo" placement and pays 50 bowling and 25 lightning, while false uses the
    /// default placement and pays 30 and 15.
    /// </summary>
    bool _isBear = true;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void BearGenerate()
    {
        // Integer Range excludes its upper bound, so each axis gets one of the nine whole values
        // from -4 to 4, and the bear drops from height 6.
        int randomX = UnityEngine.Random.Range(-4, 5);
        int randomZ = UnityEngine.Random.Range(-4, 5);

        Vector3 pos = new Vector3(randomX, 6, randomZ);

        // The forward axis points along the direction from the camera toward the world origin, so
        // a camera at (0, 10, -10) gives forward (0, -1, 1) normalized.
        Quaternion rotation = Quaternion.LookRotation(-Camera.main.transform.position);

        Instantiate(bearPrefab, pos, rotation);
    }

    public void ShowAdsMessage(bool isBear)
    {
        // 動画リワードフラグ
        _isBear = isBear;

        // 各言語でメッセージ
        if (PlayData.LangMode == LanguageMode.Jp)
        {
            adsText.text = isBear ? UnityAds.jpAdsMessage2 : UnityAds.jpAdsMessage1;
        }
        else
        {
            adsText.font = Resources.Load("OpenSans-Regular") as Font;
            adsText.text = isBear ? UnityAds.enAdsMessage2 : UnityAds.enAdsMessage1;
        }

        CanvasGroupONOFF(canvasGroupAds, true);
        panelObj.GetComponent<EaseUI>().ScaleIn();
    }

    public void OnButtonShowAds()
    {
        // The prompt is hidden one second from now whatever happens next, because
        // OnButtonAdsCancel only schedules the hide through TeaTime.
        OnButtonAdsCancel();

        // With no connection the ad is never requested, and the network message shows with the NG
        // image.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            WhenAdsNotPlay(false, jpResultMessage4, enResultMessage4);
            return;
        }

        ShowOptions options;

        if (_isBear)
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                // No reward is granted here; HandleShowResult receives the outcome through the
                // callback.
                options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                Debug.Log("Ads not ready");

                WhenAdsNotPlay(false, jpResultMessage3, enResultMessage3);
            }
        }
        else
        {
            if (Advertisement.IsReady())
            {
                options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(options);
            }
            else
            {
                WhenAdsNotPlay(false, jpResultMessage3, enResultMessage3);
            }
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a fully watched video pays out, with the amounts chosen by the tier stored in
            // _isBear.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");

                if (_isBear)
                {
                    BallsIncreaseResult(false, 50, 25);
                }
                else
                {
                    BallsIncreaseResult(false, 30, 15);
                }
                break;

            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");

                // A skip shows the watch-to-the-end hint with the OK image and grants nothing.
                WhenAdsNotPlay(true, jpResultMessage2, enResultMessage2);
                break;

            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");

                WhenAdsNotPlay(false, jpResultMessage3, enResultMessage3);
                break;
        }
    }

    /// <summary>
    /// This is public so other code can grant balls directly, and isWelcomeBack puts the welcome
    /// line above the increase message. For example, (false, 30, 15) shows "+30" and "+15" and adds
    /// those amounts to PlayData.
    /// </summary>
    public void BallsIncreaseResult(bool isWelcomeBack, int bowlingAdd, int lightningAdd)
    {
        Debug.Log("Result!!");

        // The text is cleared first because both branches append with +=, so without this the new
        // message would be added onto the previous one.
        resultText1.text = string.Empty;
        if (PlayData.LangMode == LanguageMode.Jp)
        {
            if (isWelcomeBack)
            {
                resultText1.text = jpWelcomeMessage;
                resultText1.text += System.Environment.NewLine;
            }

            resultText1.text += jpResultMessage1;
        }
        else
        {
            resultText1.font = Resources.Load("OpenSans-Regular") as Font;

            if (isWelcomeBack)
            {
                resultText1.text = enWelcomeMessage;
                resultText1.text += System.Environment.NewLine;
            }

            resultText1.text += enResultMessage1;
        }

        CanvasGroupONOFF(canvasGroupResult, true);
        // canvasGroupResult2 holds the count texts, so it is shown only on a payout.
        CanvasGroupONOFF(canvasGroupResult2, true);

        imageOK.enabled = true;
        imageNG.enabled = false;

        resultTextBowling.text = "+" + bowlingAdd;
        resultTextLightning.text = "+" + lightningAdd;

        // プレイデータに加算
        PlayData.BowlingCount += bowlingAdd;
        PlayData.LightningCount += lightningAdd;
    }

    // 再生しきれずに、なにももらえなかった時
    void WhenAdsNotPlay(bool isOKImage, string jpMessage, string enMessage)
    {
        // 各言語でメッセージ表示
        if (PlayData.LangMode == LanguageMode.Jp)
        {
            resultText1.text = jpMessage;
        }
        else
        {
            resultText1.font = Resources.Load("OpenSans-Regular") as Font;
            resultText1.text = enMessage;
        }

        CanvasGroupONOFF(canvasGroupResult, true);
        // This hides the count group so the amounts from an earlier payout stay out of sight.
        CanvasGroupONOFF(canvasGroupResult2, false);

        // Exactly one of the two images is shown: OK for a skip, NG for a failure or missing
        // network.
        imageOK.enabled = isOKImage;
        imageNG.enabled = !isOKImage;
    }

    public void OnButtonAdsCancel()
    {
        this.tt().Add(1.0f, () => {
            CanvasGroupONOFF(canvasGroupAds, false);
        });
    }

    public void OnButtonResultOK()
    {
        // The main result group closes one second after the tap, and each tap gets a fresh TeaTime
        // queue from tt().
        this.tt().Add(1.0f, () => {

            CanvasGroupONOFF(canvasGroupResult, false);
        });
    }

    /// <summary>
    /// Visibility, interactivity and raycast blocking are toggled together, so a hidden panel
    /// neither shows nor swallows taps.
    /// </summary>
    void CanvasGroupONOFF(CanvasGroup canvasGroup, bool isOn)
    {
        canvasGroup.alpha = isOn ? 1 : 0;
        canvasGroup.interactable = isOn;
        canvasGroup.blocksRaycasts = isOn;
    }
}
