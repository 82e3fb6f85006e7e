/*
 * Checks how the game deals with outside services, through the tagged lines the host prints ([ad],
 * [share], [url], [screenshot], [bgm], [sound]) and through saved PlayerPrefs. It covers ads from
 * the bear and from a hidden action, the banner, purchases and their price labels, sharing, the
 * rate and info panels, the super code field, the effect and music switches, and saving and
 * loading across a restart. Commands such as "net off", "ads skipped" and "buy Infinity" set how
 * the stubbed services answer before the game asks them. Restart tests pass one data folder to two
 * Play objects in turn and delete it themselves.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Panels show and hide through CanvasGroup alpha, so 1 means open and 0 means closed.
    /// </summary>
    static float Alpha(string path) => Play.Get<CanvasGroup>(path).alpha;

    static Play BearHit(Play p)
    {
        // BearGenerate is called directly, so the bear is there without waiting for it. The tap at
        // (360,1000) throws the ball, and the hit command then sends it into the bear.
        p.Title().Tap(360, 1200).Frames(250).Do("click RewardController BearGenerate", "click GameController OnButtonBowling").Tap(360, 1000);
        return p.Do("hit Bear(Clone) BowlingBall(Clone) 3");
    }

    [Fact]
    public void A_ball_hitting_the_bear_offers_an_ad_and_a_watched_ad_gives_fifty_and_twenty_five()
    {
        using var p = BearHit(new Play());
        Assert.Equal(1, Alpha("Canvas/AdsPanel"));
        Assert.Equal(UnityAds.jpAdsMessage2, p.Text("Canvas/AdsPanel/Panel/AdsText"));
        // The hit opens the ad panel with the second message and gives off one heart particle.
        Assert.Equal(1, Play.Get<ParticleSystem>("HeartBubbles").particleCount);
        p.Frames(61);
        Assert.Null(GameObject.Find("Bear(Clone)"));
        p.Do("click RewardController OnButtonShowAds");
        Assert.True(p.Printed("[ad] video rewardedVideo: finished"));
        Assert.Equal(1, Alpha("Canvas/ResultPanel/ResultBalls"));
        Assert.Equal("+50", p.Text("Canvas/ResultPanel/ResultBalls/BowlingText"));
        // The finished rewarded ad adds 50 to the 29 balls left after the throw and 25 to the 15
        // lightning, giving 79 and 40.
        Assert.Equal((79, 40), (PlayData.BowlingCount, PlayData.LightningCount));
        Assert.True(Play.Get<Image>("Canvas/ResultPanel/ImageOK").enabled);
        p.Frames(61);
        Assert.Equal(0, Alpha("Canvas/AdsPanel"));
        p.Do("click RewardController OnButtonResultOK").Frames(30);
        Assert.Equal(1, Alpha("Canvas/ResultPanel"));
        p.Frames(31);
        // The ad panel is shut 61 frames after the reward. After OK, the result panel still shows
        // at 30 frames and is gone by 61.
        Assert.Equal(0, Alpha("Canvas/ResultPanel"));
    }

    [Theory]
    [InlineData("ads skipped", "さいごまで みると、", true)]
    [InlineData("ads soldout", "ざんねん。", false)]
    [InlineData("ads failed", "ざんねん。", false)]
    [InlineData("net off", "ネットワーク が", false)]
    public void An_ad_that_is_not_watched_through_says_why_and_gives_nothing(string service, string message, bool okImage)
    {
        // The service answer is set before the ad is asked for. Each failure writes its own
        // message and shows no rewards, and the counts stay at 29 and 15. Only the skipped ad
        // enables the OK image.
        using var p = BearHit(new Play()).Do(service, "click RewardController OnButtonShowAds");
        Assert.StartsWith(message, p.Text("Canvas/ResultPanel/ResultText"));
        Assert.Equal(1, Alpha("Canvas/ResultPanel"));
        Assert.Equal(0, Alpha("Canvas/ResultPanel/ResultBalls"));
        Assert.Equal(okImage, Play.Get<Image>("Canvas/ResultPanel/ImageOK").enabled);
        Assert.Equal((29, 15), (PlayData.BowlingCount, PlayData.LightningCount));
    }

    [Fact]
    public void With_no_ads_the_bear_gives_at_once_and_an_offered_ad_gives_thirty_and_fifteen()
    {
        using (var p = new Play())
        {
            // NoAds at 7 reads as on, while the Load test shows 77 does not. So the bear rewards
            // at once with the same 79 and 40, and no ad line appears.
            PlayerPrefs.SetInt("NoAds", 7);
            BearHit(p);
            Assert.Equal(0, Alpha("Canvas/AdsPanel"));
            Assert.Equal((79, 40), (PlayData.BowlingCount, PlayData.LightningCount));
            Assert.DoesNotContain(p.Out, l => l.StartsWith("[ad]"));
        }
        using (var p = new Play().Title().Tap(360, 1200).Frames(250).Do("click GameController OnButtonBowling"))
        {
            for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonBowling");
            p.Do("click RewardController OnButtonShowAds");
            Assert.True(p.Printed("[ad] video video: finished"));
            // The hidden bowling action offers a plain video worth 30 and 15. From the first-play
            // 30 and 15 with no throw made, the counts become 60 and 30.
            Assert.Equal((60, 30), (PlayData.BowlingCount, PlayData.LightningCount));
        }
    }

    [Fact]
    public void The_banner_is_asked_again_after_a_failed_load_and_destroyed_after_the_no_ads_purchase()
    {
        using var p = new Play().Do("net off").Title();
        Assert.True(p.Printed("[ad] banner failed to load"));
        p.Do("net on", "scene _StageSelect");
        // After "net on", entering stage select asks for the banner again, and it loads exactly
        // once.
        Assert.Single(p.Out, "[ad] banner loaded");
        UnityEngine.Object.FindObjectOfType<PurchaseManager>().OnNoAdsComplete();
        Assert.Equal("[ad] banner hidden", p.Out.Last());
        p.Frames(61);
        // Completing the no-ads purchase hides the banner at once, destroys it 61 frames later and
        // sets NoAds.
        Assert.Equal("[ad] banner destroyed", p.Out.Last());
        Assert.True(PlayData.NoAds);
    }

    [Fact]
    public void Price_labels_follow_the_system_language_and_an_unpaid_press_gives_the_button_back()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            // The UI culture is restored in finally, because every other test expects the
            // invariant culture that Play's module initializer sets.
            CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
            using (var p = new Play().Title().Do("scene _StageSelect"))
                Assert.Equal(("¥120", "¥360"), (p.Text("Canvas/ButtonNoAds/Text"), p.Text("Canvas/ButtonInfinity/Text")));
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            using (var p = new Play().Title().Do("scene _StageSelect"))
            {
                // Under the invariant culture the labels show dollar prices.
                Assert.Equal(("US $0.99", "US $2.99"), (p.Text("Canvas/ButtonNoAds/Text"), p.Text("Canvas/ButtonInfinity/Text")));
                Assert.Null(GameObject.Find("Canvas/NoAdsPurchased"));
                p.Do("click PurchaseManager OnInfinityClick");
                Assert.False(Play.Get<Button>("Canvas/ButtonInfinity").interactable);
                p.Do("buy Infinity");
                Assert.True(Play.Get<Button>("Canvas/ButtonInfinity").interactable);
                // Pressing Infinity disables its button until the store answers. The answer here
                // gives the button back and leaves the Infinity pref at 0.
                Assert.Equal(0, PlayerPrefs.GetInt("Infinity"));
            }
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void A_purchase_is_saved_shown_and_still_there_after_a_restart()
    {
        // One folder shared by two Play objects stands for the same device before and after a
        // restart. Play keeps folders it is given, so this test deletes it.
        var data = Directory.CreateTempSubdirectory("blocks").FullName;
        try
        {
            using (var p = new Play(data: data).Title().Do("scene _StageSelect"))
            {
                var store = UnityEngine.Object.FindObjectOfType<PurchaseManager>();
                store.OnNoAdsComplete();
                store.OnInfinityComplete();
                p.Frames(31);
                Assert.Equal("Purchased", p.Text("Canvas/NoAdsPurchased"));
                // The completions are called directly on the PurchaseManager. After 31 frames
                // NoAds shows its label and the Infinity button is gone.
                Assert.Null(GameObject.Find("Canvas/ButtonInfinity"));
            }
            using (var p = new Play(data: data).Title().Do("scene _StageSelect"))
            {
                Assert.Equal("Purchased", p.Text("Canvas/InfinityPurchased"));
                Assert.Null(GameObject.Find("Canvas/ButtonNoAds"));
                p.Do("click StageSelectController OnButtonStage 1").Frames(40);
                Assert.Equal("∞", p.Text("Canvas/ButtonLightning/CountText"));
                Assert.True(PlayData.NoAds && PlayData.Infinity);
                // After the restart both purchases are read back: the Infinity label shows,
                // lightning shows as infinite in a stage, and no ad line appears.
                Assert.DoesNotContain(p.Out, l => l.StartsWith("[ad]"));
            }
        }
        finally { Directory.Delete(data, true); }
    }

    [Fact]
    public void Share_hides_the_ui_and_banner_for_the_screenshot_then_shares_text_address_and_image()
    {
        using var p = new Play().Stage(7, 10);
        p.Do("click ShareController Share");
        // Sharing first swaps the main canvas for the screenshot canvas and hides the banner, then
        // writes a screenshot whose name carries a timestamp.
        Assert.Equal((0f, 1f), (Alpha("Canvas"), Alpha("CanvasOnScreenShot")));
        Assert.Equal("[ad] banner hidden", p.Out[^2]);
        var image = p.Out.Last().Substring("[screenshot] ".Length);
        Assert.Matches(@"/ScreenShot \d{4}-\d\d-\d\d \d\d\.\d\d\.\d\d\.png$", image);
        p.Frames(1);
        // One frame later the UI and the banner are back.
        Assert.Equal((1f, 0f), (Alpha("Canvas"), Alpha("CanvasOnScreenShot")));
        Assert.Equal("[ad] banner shown", p.Out.Last());
        p.Frames(60);
        // After 60 frames the share line joins the text, the hashtag, the site and that same image
        // path with " | ".
        Assert.Equal("[share] This application is simple. My child also enjoys this!\\n#PoiPoiBlocksBreak | http://blocks-game.example/ | " + image, p.Out.Last());
    }

    [Fact]
    public void The_rate_dialog_opens_on_seven_taps_ok_opens_the_store_page_and_later_closes_it()
    {
        using var p = new Play().Title().Tap(360, 1200).Frames(150);
        // Ball is already the current mode here, so seven plain clicks open the rate panel.
        for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonBall");
        Assert.Equal(1, Alpha("Canvas/RatePanel"));
        Assert.Equal("このゲームは楽しいですか？" + Environment.NewLine + "ぜひ評価してくださいね！", p.Text("Canvas/RatePanel/Panel/ReviewText"));
        p.Do("click ShareController OnButtonRateOK");
        // OK opens the store page and closes the panel at once.
        Assert.Equal("[url] market://details?id=com.example.blocks", p.Out.Last());
        Assert.Equal(0, Alpha("Canvas/RatePanel"));
        for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonBall");
        p.Do("click ShareController OnButtonRateLater").Frames(29);
        Assert.Equal(1, Alpha("Canvas/RatePanel"));
        p.Frames(2);
        // Later leaves the panel open through 29 frames and closed by 31.
        Assert.Equal(0, Alpha("Canvas/RatePanel"));
    }

    [Fact]
    public void The_info_panel_opens_closes_and_opens_its_links_and_the_support_mail()
    {
        using var p = new Play().Title().Do("click InfoManager OnButtonOpen");
        Assert.Equal(1, Alpha("Canvas/InfoPanel"));
        p.Do("click InfoManager OnButtonClose").Frames(29);
        Assert.Equal(1, Alpha("Canvas/InfoPanel"));
        p.Frames(2);
        // Close takes more than 29 frames but no more than 31.
        Assert.Equal(0, Alpha("Canvas/InfoPanel"));
        p.Out.Clear();
        p.Do("click InfoManager OnButtonReview", "click InfoManager OnButtonTwitter", "click InfoManager OnButtonTEMOsite",
             "click InfoManager OnPrivacyLinkButton", "click InfoManager OnButtonMail");
        Assert.Equal(new[] { "[url] market://details?id=com.example.blocks", "[url] https://twitter.com/example_studio",
                             "[url] http://studio.example/index.html", "[url] http://studio.example/privacy-policy.html" }, p.Out.Take(4));
        var mail = p.Out[4];
        Assert.StartsWith("[url] mailto:support@studio.example?subject=", mail);
        Assert.Contains(Uri.EscapeDataString("Device   : " + SystemInfo.deviceModel), mail);
        // The mail body carries the device model and OS, escaped for the url.
        Assert.Contains(Uri.EscapeDataString("OS       : " + SystemInfo.operatingSystem), mail);
    }

    [Fact]
    public void Eleven_taps_open_the_super_code_field_whose_codes_change_the_saved_progress()
    {
        using var p = new Play().Title();
        for (int i = 0; i < 10; i++) p.Do("click SuperModeController OnSuperModeON");
        Assert.Equal(0, Alpha("Canvas/SuperMode"));
        p.Do("click SuperModeController OnSuperModeON");
        // Ten taps leave the code field hidden, and the eleventh shows it.
        Assert.Equal(1, Alpha("Canvas/SuperMode"));
        p.Do("type Canvas/SuperMode/InputField spalcl", "click SuperModeController OnSuperModeOK");
        // Code spalcl saves UnlockSceneNo 54, and the field closes by 31 frames.
        Assert.Equal(54, PlayerPrefs.GetInt("UnlockSceneNo"));
        p.Frames(31);
        Assert.Equal(0, Alpha("Canvas/SuperMode"));
        PlayerPrefs.SetInt("BowlingCount", 3);
        p.Do("type Canvas/SuperMode/InputField hello", "click SuperModeController OnSuperModeOK");
        // An unknown code changes no prefs.
        Assert.Equal(new[] { "BowlingCount=int:3", "UnlockSceneNo=int:54" }, Host.Prefs());
        p.Do("type Canvas/SuperMode/InputField spnocl", "click SuperModeController OnSuperModeOK");
        // Code spnocl removes only UnlockSceneNo, and code spdlal removes every pref.
        Assert.Equal(new[] { "BowlingCount=int:3" }, Host.Prefs());
        p.Do("type Canvas/SuperMode/InputField spdlal", "click SuperModeController OnSuperModeOK");
        Assert.Empty(Host.Prefs());
        p.Do("click SuperModeController OnEraseButton");
        var field = Play.Get<InputField>("Canvas/SuperMode/InputField");
        Assert.Equal("", field.text);
        // Erase empties the field and focuses it again for the next code.
        Assert.True(field.isFocused);
    }

    [Fact]
    public void Effects_play_by_name_unless_turned_off_and_the_stage_music_keeps_playing_on_a_retry()
    {
        using var p = new Play().Title().Tap(360, 1200).Frames(150);
        p.Do("click GameController OnButtonRetry").Frames(30);
        // Retry reloads the stage, yet Bgm1 is printed only once, so the music goes on. Next moves
        // on to Bgm2.
        Assert.Single(p.Out, "[bgm] Bgm1");
        p.Do("click GameController OnButtonNext").Frames(30);
        Assert.Equal("[bgm] Bgm2", p.Out.Last(l => l.StartsWith("[bgm]")));
        PlayData.PlayBGM = PlayData.PlaySE = false;
        p.Out.Clear();
        p.Do("click GameController OnButtonNext").Frames(30).Do("click GameController OnButtonBowling").Tap(360, 1200);
        Assert.True(p.Printed("[camera] Shockwave at 0.50, 0.94"));
        // With both switches off a throw still makes its shockwave, but no sound or music line is
        // printed.
        Assert.DoesNotContain(p.Out, l => l.StartsWith("[sound]") || l.StartsWith("[bgm]"));
    }

    [Fact]
    public void Counts_unlock_and_share_flag_are_saved_and_loaded_after_a_restart()
    {
        var data = Directory.CreateTempSubdirectory("blocks").FullName;
        try
        {
            using (var p = new Play(data: data).Title().Tap(360, 1200).Frames(250))
            {
                p.Do("click GameController OnButtonHand");
                for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonHand");
                PlayData.BowlingCount = 12;
                PlayData.LightningCount = 5;
                // The hidden hand action turns sharing on and the counts are set by hand. Knock
                // destroys every block, and Retry then quit saves the prefs to PlayerPrefs.txt in
                // the data folder.
                p.Knock().Frames(20).Do("click GameController OnButtonRetry", "quit");
            }
            Assert.Contains("BowlingCount=int:12", File.ReadAllLines(Path.Combine(data, "PlayerPrefs.txt")));
            using (var p = new Play(data: data).Title().Tap(360, 1200).Frames(120))
            {
                Assert.True(p.Printed("[scene] _StageSelect"));
                p.Do("click StageSelectController OnButtonStage 2").Frames(40);
                // The second run reads back 12 and 5 and UnlockSceneNo 2, so clearing stage 1
                // unlocked the next. The tap now goes to stage select instead of straight into a
                // stage.
                Assert.Equal((12, 5, 2), (PlayData.BowlingCount, PlayData.LightningCount, PlayData.UnlockSceneNo));
                Assert.Equal(1, Alpha("Canvas/ShareImage"));
            }
        }
        finally { Directory.Delete(data, true); }
    }

    [Fact]
    public void Load_gives_first_play_defaults_and_a_flag_only_at_its_saved_value_and_save_keeps_the_counts()
    {
        using var p = new Play();
        PlayData.Load();
        // With no saved prefs, Load gives the first-play 30 balls, 15 lightning and stage 1.
        Assert.Equal((30, 15, 1), (PlayData.BowlingCount, PlayData.LightningCount, PlayData.UnlockSceneNo));
        PlayerPrefs.SetInt("ShowShareFunc", 2);
        PlayerPrefs.SetInt("NoAds", 77);
        PlayerPrefs.SetInt("Infinity", 7);
        PlayData.Load();
        // Each flag reads as on only at its own saved value: 2, 77 and 7 all read as off.
        Assert.False(PlayData.ShowShareFunc || PlayData.NoAds || PlayData.Infinity);
        PlayData.BowlingCount = 4;
        PlayData.UnlockSceneNo = 9;
        PlayData.Save();
        Assert.Equal(4, PlayerPrefs.GetInt("BowlingCount"));
        // Save writes the counts and the current time, which must read back within 2 of now.
        Assert.Equal(TimeUtil.GetNowTime(), TimeUtil.LoadLastTime(), 2f);
    }
}
