/*
 * Runs one stage scene. Start loads saved progress and sets up the mode buttons, stage arrows,
 * ammo counters, the stage quote and banner ads. Update then polls the Blocks groups every 0.25 s
 * to refresh the remaining count, show stage tutorials and fire the clear effect once the count
 * reaches zero. A second timer, once per second, pulses the next-stage arrow and tops up bowling
 * and lightning ammo from the time passed since the last refill. Button handlers save PlayData
 * before changing scene. LoadSceneCore leaves a ShowAdsOnStart flag that the next stage's Start
 * consumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using EaseTools;
using System.Linq;

public class GameController : MonoBehaviour
{
    public Image rainbowImg;
    public TextMeshPro meigenObjJp;
    public TextMeshPro meigenObjEn;
    public TutorialController tutorialController;
    public ParticleSystem bubbleParticle;
    public RewardController rewardController;
    public GameObject coinPrefab;
    public ShareController shareController;

    private GameObject btnHandObj;
    private GameObject btnBallObj;
    private GameObject btnBowlingObj;
    private GameObject btnLightningObj;
    private Text stageCountText;
    private Text remainCountText;
    private GameObject blocksGrp;
    private GameObject blocks2Grp;
    private GameObject rightBtnImgObj;
    private Text bowlingCountText;
    private Text lightningCountText;
    private GameObject bowlingPlusObj;
    private GameObject lightningPlusObj;

    /// <summary>
    /// delta and span drive the 0.25 s poll of block counts, tutorials and the clear check. delta2
    /// and span2 drive the 1 s pulse-and-refill tick.
    /// </summary>
    private float delta;
    private float delta2;
    private float span = 0.25f;
    private float span2 = 1f;
    /// <summary>
    /// Seconds since Start. Update compares it against 3 before showing tutorials and against 1
    /// before the clear effect.
    /// </summary>
    private float stageTime;
    /// <summary>
    /// Set once the clear effect has run, so particles, voice and rainbow start only once per stage
    /// load even though n stays 0 on later polls.
    /// </summary>
    private bool clearEffectDone;
    /// <summary>
    /// Highest stage number. Next wraps past it to 1, Prev wraps below 1 to it, and at this stage
    /// Start hides the right arrow.
    /// </summary>
    private int maxSceneNo = 55;
    /// <summary>
    /// Minimum gap before a bowling (20) or lightning (60) refill in Update. The gap divided by
    /// these gives the raw refill count.
    /// </summary>
    private const int Bowling_RespawnSpan = 20;
    private const int Lightning_RespawnSpan = 60;
    /// <summary>
    /// Times of the last bowling and lightning refill. Both are seeded from TimeUtil.LoadLastTime
    /// in Start and advanced separately in Update.
    /// </summary>
    private long lastRespawnTime_b;
    private long lastRespawnTime_l;

    /// <summary>
    /// Upper clamp applied to both ammo counts after each timed refill.
    /// </summary>
    private const int Max_BallCount = 99999;

    /// <summary>
    /// Consecutive taps on the already selected mode button. It resets to 0 on a mode change or
    /// after the seventh tap fires its action.
    /// </summary>
    private int _renzokuTap;
    /// <summary>
    /// Last block count written to remainCountText. Because it starts at 0, the first poll with
    /// blocks present always updates and punches the label.
    /// </summary>
    private int _prevRemainCount;
    private GameObject shareObj;

    /// <summary>
    /// Maps a mode to its button found in Start. Any value not listed falls back to the hand
    /// button.
    /// </summary>
    private GameObject ReturnModeButton(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Hand:
                return btnHandObj;

            case GameMode.Ball:
                return btnBallObj;

            case GameMode.Bowling:
                return btnBowlingObj;

            case GameMode.Lightning:
                return btnLightningObj;
        }

        return btnHandObj;
    }

    void Start()
    {
        BgmManager.Instance.Play(PlayData.NowSceneNo);

        btnHandObj = GameObject.Find("ButtonHand");
        btnBallObj = GameObject.Find("ButtonBall");
        btnBowlingObj = GameObject.Find("ButtonBowling");
        btnLightningObj = GameObject.Find("ButtonLightning");

        // All buttons are moved out first, so only the saved mode's button ends up moved in.
        AllMoveGameModeButtonOff();
        MoveGameModeButton(PlayData.NowGameMode, true);
        var stageCountObj = GameObject.Find("Canvas/StageTitle/StageCount");
        stageCountText = stageCountObj.GetComponent<Text>();
        stageCountText.text = PlayData.NowSceneNo.ToString();
        var remainCountObj = GameObject.Find("Canvas/WakuImage2/RemainCount");
        remainCountText = remainCountObj.GetComponent<Text>();
        blocksGrp = GameObject.Find("Blocks");
        blocks2Grp = GameObject.Find("Blocks2");
        rightBtnImgObj = GameObject.Find("Canvas/ButtonRight");

        var bowlingCountObj = GameObject.Find("Canvas/ButtonBowling/CountText");
        bowlingCountText = bowlingCountObj.GetComponent<Text>();
        var lightningCountObj = GameObject.Find("Canvas/ButtonLightning/CountText");
        lightningCountText = lightningCountObj.GetComponent<Text>();

        // Load runs after the UI lookups but before Infinity and UnlockSceneNo are read below, so
        // the ammo counts and the right-arrow check see saved purchases and progress.
        PlayData.Load();

        // The ad offer that the stage left decided on is made here, after Load, so that what a
        // watched ad gives is kept.
        if (PlayData.ShowAdsOnStart)
        {
            PlayData.ShowAdsOnStart = false;
            rewardController.ShowAdsMessage(false);
        }

        if (PlayData.Infinity)
        {
            bowlingCountText.fontSize = 48;
            bowlingCountText.fontStyle = FontStyle.Normal;
            bowlingCountText.text = "∞";
            lightningCountText.fontSize = 48;
            lightningCountText.fontStyle = FontStyle.Normal;
            lightningCountText.text = "∞";
        }

        bowlingPlusObj = GameObject.Find("Canvas/ButtonBowling/PlusText");
        lightningPlusObj = GameObject.Find("Canvas/ButtonLightning/PlusText");

        shareObj = GameObject.Find("Canvas/ShareImage");

        // The right arrow stays hidden until a stage past this one is unlocked. Update shows it
        // again on clear.
        if (PlayData.UnlockSceneNo <= PlayData.NowSceneNo)
        {
            rightBtnImgObj.SetActive(false);
        }

        // The first stage has no previous-stage arrow, and the last stage has no next arrow even
        // when unlocked.
        if (PlayData.NowSceneNo == 1)
        {
            var leftBtnImgObj = GameObject.Find("Canvas/ButtonLeft");
            leftBtnImgObj.SetActive(false);
        }
        else if (PlayData.NowSceneNo == maxSceneNo)
        {
            rightBtnImgObj.SetActive(false);
        }

        // The share image starts shown or hidden according to PlayData.ShowShareFunc. Seven taps
        // in a row on the hand button flip it later.
        var cg = shareObj.GetComponent<CanvasGroup>();
        CanvasGroupToggleONOFF(cg, PlayData.ShowShareFunc);

        // Both refill timers start from the same value, so the first Update tick measures the
        // whole gap since that time.
        var lastTime = TimeUtil.LoadLastTime();

        lastRespawnTime_b = lastTime;
        lastRespawnTime_l = lastTime;

        // The clear-effect pieces start off, with particles paused and the rainbow hidden.
        // Update's clear check turns them on.
        bubbleParticle.Pause();
        rainbowImg.enabled = false;
        stageTime = 0;

        TextMeshPro target;
        if (PlayData.LangMode == LanguageMode.Jp)
        {
            target = meigenObjJp;

            //不要な方のコンポーネントは殺す
            meigenObjEn.enabled = false;
        }
        else
        {
            target = meigenObjEn;

            //不要な方のコンポーネントは殺す
            meigenObjJp.enabled = false;
        }

        var rt = target.rectTransform;

        // The quote sets its own layout: text over 22 characters uses font size 14 (otherwise 18),
        // and text containing a line break sits at y=3 instead of 1.5.
        var data = MeigenData.GetData(PlayData.NowSceneNo);

        if (data.Length >22)
        {
            target.fontSize = 14;
        }
        else
        {
            target.fontSize = 18;
        }

        if (data.Contains(System.Environment.NewLine))
        {
            rt.position = new Vector3(-5, 3, -5);
        }
        else
        {
            rt.position = new Vector3(-5, 1.5f, -5);
        }
        
        target.text = data;

        // Stages 1 to 6 open with their first tutorial page. Update shows later pages as blocks
        // are removed.
        if (PlayData.NowSceneNo == 1) tutorialController.ShowTutorial( 0, true);
        if (PlayData.NowSceneNo == 2) tutorialController.ShowTutorial( 5, true);
        if (PlayData.NowSceneNo == 3) tutorialController.ShowTutorial( 6, true);
        if (PlayData.NowSceneNo == 4) tutorialController.ShowTutorial( 8, true);
        if (PlayData.NowSceneNo == 5) tutorialController.ShowTutorial( 9, true);
        if (PlayData.NowSceneNo == 6) tutorialController.ShowTutorial(11, true);

        // Banner ads run only when ads are not removed and the AdMob manager exists. Stages 1 to 6
        // hide the banner and later stages show it.
        if (PlayData.NoAds == false)
        {
            var admob = AdmobManager.instance;
            if (admob != null)
            {
                if (PlayData.NowSceneNo <= 6)
                {
                    admob.HideBannerAds();
                }
                else
                {
                    admob.ShowBannerAds();
                }
            }
        }
    }

    void Update()
    {
        stageTime += Time.deltaTime;
        delta += Time.deltaTime;
        if (delta > span)
        {
            delta = 0;
            // n is the total of remaining blocks across Blocks and, where present, Blocks2. It
            // drives the counter, the tutorials and the clear check.
            var n = blocksGrp.transform.childCount;

            //考慮ステージだけ2個ある
            if(blocks2Grp != null) n+= blocks2Grp.transform.childCount;

            //numの更新はupdateで監視しちゃう。destroyしだい一斉に処理した方が軽いけど。。
            if (n != _prevRemainCount)
            {
                iTween.PunchScale(remainCountText.gameObject, iTween.Hash("x", 0.25f, "y", 0.25f, "time", 1.0f));
                remainCountText.text = n.ToString();
                _prevRemainCount = n;
            }

            //stageTime：チュートリアル表示しちゃったあとに発射可能になったら困るから初動では出さない
            if (stageTime>3)
            {
                // Stage 1 steps through tutorial pages as blocks fall. For example, n = 20 is not
                // ≤12 but is ≤24, so page 2 is shown, and n = 0 shows page 4.
                if (PlayData.NowSceneNo == 1)
                {
                    if (n <= 0)
                    {
                        tutorialController.ShowTutorial(4, true);
                    }
                    else if (n <= 12)
                    {
                        tutorialController.ShowTutorial(3, true);
                    }
                    else if (n <= 24)
                    {
                        tutorialController.ShowTutorial(2, true);
                    }
                    else if (n <= 36)
                    {
                        tutorialController.ShowTutorial(1, true);
                    }
                }

                // Stage 3 shows page 7 with true for 9 to 36 blocks and with false for 8 or fewer.
                if (PlayData.NowSceneNo == 3)
                {
                    if (n <= 8) tutorialController.ShowTutorial(7, false);
                    else if (n <= 36) tutorialController.ShowTutorial(7, true);
                }

                if (PlayData.NowSceneNo == 2)
                {
                    if (n <= 24) tutorialController.ShowTutorial(5, false);
                }
                else if (PlayData.NowSceneNo == 4)
                {
                    if (n <= 24) tutorialController.ShowTutorial(8, false);
                }
                else if (PlayData.NowSceneNo == 5)
                {
                    if (n <= 8) tutorialController.ShowTutorial(10, true);
                }
                else if (PlayData.NowSceneNo == 6)
                {
                    if (n <= 24) tutorialController.ShowTutorial(11, false);
                }
            }


            // The clear effect runs once, only after the first second, when no blocks remain.
            // Particles and voice start now, and the rainbow starts filling 1 s later.
            if (stageTime > 1f && clearEffectDone == false && n == 0)
            {
                clearEffectDone = true;
                bubbleParticle.Play();
                RunClearVoice();
                StartCoroutine(ShowRainbowAfterDelay(1.0f));

                // Unlock progress only moves forward, so replaying an earlier stage leaves a
                // higher UnlockSceneNo alone. The new value is written to PlayerPrefs as well as
                // PlayData.
                if (PlayData.UnlockSceneNo < PlayData.NowSceneNo + 1)
                {
                    PlayerPrefs.SetInt("UnlockSceneNo", PlayData.NowSceneNo + 1);
                    PlayData.UnlockSceneNo = PlayData.NowSceneNo + 1;
                }

                rightBtnImgObj.SetActive(true);
            }

            // With Infinity the labels keep the ∞ set in Start. Otherwise they mirror the counts
            // on every poll, which also shows the timed refills.
            if (PlayData.Infinity == false)
            {
                bowlingCountText.text = PlayData.BowlingCount.ToString();
                lightningCountText.text = PlayData.LightningCount.ToString();
            }

        }


        delta2 += Time.deltaTime;
        if (delta2 > span2)
        {
            delta2 = 0;
            // The right arrow gets a 0.5 s punch every second.
            iTween.PunchScale(rightBtnImgObj, iTween.Hash("x", 0.25f, "y", 0.25f, "time", 0.5f));

            //時間による無料補充

            var nowtime = TimeUtil.GetNowTime();
            // Refills use the time passed since the last refill, and bowling and lightning keep
            // separate timers.
            var passed_b = nowtime - lastRespawnTime_b;  

            if (PlayData.Infinity == false)
            {
                // After a gap over 2*60*60, the refill is handed to rewardController with 30 and
                // 15. Both timers are reset and PlayData is saved instead of running the per-tick
                // refill below.
                if (passed_b  > 2 * 60 * 60)
                {
                    rewardController.BallsIncreaseResult(true, 30, 15);
                    lastRespawnTime_b = nowtime;
                    lastRespawnTime_l = nowtime;
                    PlayData.Save();

                }
                else
                {
                    if (passed_b > Bowling_RespawnSpan)
                    {
                        // The raw refill is the gap divided by 20 (integer division). Any value
                        // above 1 then becomes ceil(value / 10), capped at 30. For example, a gap
                        // of 65 gives 3 and then 1, and a gap of 1000 gives 50 and then 5.
                        int plus = Mathf.FloorToInt(passed_b / Bowling_RespawnSpan);

                        //ガッツリ離脱してなければ簡単におかえり。放置する人だけ得するといけない

                        if (plus > 1) plus = Mathf.CeilToInt(plus / 10f); 

                        if (plus > 30) plus = 30;

                        // The '+n' popup shows only when bowling is the current mode, but the
                        // count rises either way.
                        if (PlayData.NowGameMode == GameMode.Bowling)
                        {
                            StartCoroutine(ShowPlusText(bowlingPlusObj, plus));
                        }
                        PlayData.BowlingCount += plus;
                        if (PlayData.BowlingCount > Max_BallCount)
                        {
                            PlayData.BowlingCount = Max_BallCount;
                        }
                        lastRespawnTime_b = nowtime;
                    }

                    // Lightning follows the same steps with a gap of 60 and a cap of 15. For
                    // example, a gap of 1800 gives 30 and then 3.
                    var passed_l = nowtime - lastRespawnTime_l;

                    if (passed_l > Lightning_RespawnSpan)
                    {
                        int plus = Mathf.FloorToInt(passed_l / Lightning_RespawnSpan);
                        //ガッツリ離脱してなければ簡単におかえり。放置する人だけ得するといけない
                        if (plus > 1) plus = Mathf.CeilToInt(plus / 10f);
                        if (plus > 15) plus = 15;

                        if (PlayData.NowGameMode == GameMode.Lightning)
                        {
                            StartCoroutine(ShowPlusText(lightningPlusObj, plus));
                        }

                        PlayData.LightningCount += plus;
                        if (PlayData.LightningCount > Max_BallCount)
                        {
                            PlayData.LightningCount = Max_BallCount;
                        }
                        lastRespawnTime_l = nowtime;
                    }
                }

            }

        }
    }



    /// <summary>
    /// Picks one of three consecutive clear-voice clips. Random.Range with int bounds 0 and 3
    /// yields 0, 1 or 2, which is added to clip value 11.
    /// </summary>
    private void RunClearVoice()
    {
        int n = Random.Range(0, 3);

        SoundManager.Play((SoundManager.SEClip)(11 + n));

    }

    /// <summary>
    /// Waits, then fills the rainbow from 0 by 0.1 every 0.1 s until fillAmount reaches 1, about
    /// one second. LoadSceneCore reads rainbowImg.enabled, so the rainbow counts only after this
    /// delay.
    /// </summary>
    private IEnumerator ShowRainbowAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        rainbowImg.enabled = true;
        rainbowImg.fillAmount = 0;
        while (true)
        {
            rainbowImg.fillAmount += 0.1f;
            yield return new WaitForSeconds(0.1f);
            if (rainbowImg.fillAmount >= 1f) break;
        }
    }

    /// <summary>
    /// Shows a green '+n' that eases in and stays for 0.5 s. It then fades by 0.2 alpha every 0.1 s
    /// and finally empties the text.
    /// </summary>
    private IEnumerator ShowPlusText(GameObject textObj, int plus)
    {
        var textCom = textObj.GetComponent<Text>();
        textCom.color = new Color(0, 1, 0, 1);
        textCom.text = "+" + plus;
        textObj.GetComponent<EaseUI>().MoveIn();
        yield return new WaitForSeconds(0.5f);

        float alpha = 1;
        while (true)
        {
            alpha -= 0.2f;
            textCom.color = new Color(0, 1, 0, alpha);
            if (alpha <= 0f) break;
            yield return new WaitForSeconds(0.1f);
        }
        textObj.GetComponent<Text>().text = string.Empty;

    }

    /// <summary>
    /// Every navigation handler saves PlayData before the scene change begins.
    /// </summary>
    public void OnButtonRetry()
    {
        PlayData.Save();
        LoadSceneCore(PlayData.NowSceneNo);
    }

    public void OnButtonStageSelect()
    {
        PlayData.Save();
        FadeManager.Instance.LoadScene("_StageSelect", null, 0.2f);
    }

    /// <summary>
    /// From stage 55 this wraps to stage 1.
    /// </summary>
    public void OnButtonNext()
    {
        PlayData.Save();

        int nextSceneNo = PlayData.NowSceneNo + 1;
        if (nextSceneNo > maxSceneNo)
        {
            nextSceneNo = 1;
        }
        LoadSceneCore(nextSceneNo);
    }

    /// <summary>
    /// From stage 1 this wraps to stage 55.
    /// </summary>
    public void OnButtonPrev()
    {
        PlayData.Save();

        var prevSceneNo = PlayData.NowSceneNo - 1;
        if (prevSceneNo < 1)
        {
            prevSceneNo = maxSceneNo;
        }
        LoadSceneCore(prevSceneNo);
    }

    /// <summary>
    /// Starts the faded load with the fixed name DestScene0 and the target DestScene plus the
    /// number, for example DestScene12. It then sets NowSceneNo for the next scene's Start.
    /// </summary>
    private void LoadSceneCore(int sceneNo)
    {
        FadeManager.Instance.LoadScene("DestScene0", "DestScene" + sceneNo, 0.2f);
        PlayData.NowSceneNo = sceneNo;

        //レンボーなのは前の面クリアしてる時。あとは広告出して良い頻度かどうか。
        if (sceneNo > 6 && rainbowImg.enabled == true && UnityAds.PlayCountCheck() && PlayData.NoAds == false)
        {
            PlayData.ShowAdsOnStart = true;
        }

    }

    public void OnButtonHand()
    {
        ChangeGameModeButton(GameMode.Hand);
    }

    public void OnButtonBall()
    {
        ChangeGameModeButton(GameMode.Ball);
    }

    public void OnButtonBowling()
    {
        ChangeGameModeButton(GameMode.Bowling);
    }

    public void OnButtonLightning()
    {
        ChangeGameModeButton(GameMode.Lightning);
    }

    /// <summary>
    /// Tapping the current mode counts up, and the seventh consecutive tap runs a mode-specific
    /// action and resets the count. Tapping another mode resets the count, moves the old button out
    /// and moves the new one in.
    /// </summary>
    private void ChangeGameModeButton(GameMode gameMode)
    {
        if (PlayData.NowGameMode == gameMode)
        {
            _renzokuTap++;
            if (_renzokuTap >= 7)
            {
                switch (gameMode)
                {
                    case GameMode.Hand:
                        // Toggles the share image and stores its state under the ShowShareFunc
                        // key.
                        CanvasGroupToggle(shareObj, "ShowShareFunc");
                        break;

                    case GameMode.Ball:
                        shareController.OpenRateDialog();
                        break;

                    case GameMode.Bowling:
                        rewardController.ShowAdsMessage(false);
                        break;

                    case GameMode.Lightning:
                        // Drops a coin at random integer x and z from -4 to 4 (the int max of 5 is
                        // exclusive) at height 6. The coin is parented under Blocks, so it adds to
                        // the remaining count.
                        int randX = Random.Range(-4, 5);
                        int randZ = Random.Range(-4, 5);
                        var pos = new Vector3(randX, 6, randZ);
                        Instantiate(coinPrefab, pos, Quaternion.identity, blocksGrp.transform);
                        break;

                }

                _renzokuTap = 0;
            }
        }
        else
        {
            _renzokuTap = 0;
            MoveGameModeButton(PlayData.NowGameMode, false);

            PlayData.NowGameMode = gameMode;
            MoveGameModeButton(PlayData.NowGameMode, true);
        }
    }

    /// <summary>
    /// Uses interactable as the current state to flip the group, then stores 1 or 0 in PlayerPrefs
    /// under prefsKey.
    /// </summary>
    private void CanvasGroupToggle(GameObject obj, string prefsKey)
    {
        var cg = obj.GetComponent<CanvasGroup>();
        var isOn = !cg.interactable;
        CanvasGroupToggleONOFF(cg, isOn);

        if (isOn) PlayerPrefs.SetInt(prefsKey, 1);
        else PlayerPrefs.SetInt(prefsKey, 0);
    }


    /// <summary>
    /// On sets alpha to 1 and enables interaction and raycast blocking. Off clears all three, so a
    /// hidden group also stops catching taps.
    /// </summary>
    private void CanvasGroupToggleONOFF(CanvasGroup canvasGroup, bool isOn)
    {
        canvasGroup.alpha = (isOn) ? 1 : 0;
        canvasGroup.interactable = isOn;
        canvasGroup.blocksRaycasts = isOn;
    }

    private void MoveGameModeButton(GameMode gameMode, bool isOn)
    {
        var go = ReturnModeButton(gameMode);
        if (isOn)
        {
            go.GetComponent<EaseUI>().MoveIn();
        }
        else
        {
            go.GetComponent<EaseUI>().MoveOut();
        }
    }

    /// <summary>
    /// Iterates every GameMode value. A value without its own button maps to the hand button
    /// through ReturnModeButton.
    /// </summary>
    private void AllMoveGameModeButtonOff()
    {
        foreach(var gameMode in System.Enum.GetValues(typeof(GameMode)))
        {
            MoveGameModeButton((GameMode)gameMode, false);
        }
    }
}
