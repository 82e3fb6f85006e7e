/*
 * Plays stages through the Play harness and checks what the player sees and what is saved: stage
 * labels, block counts, hint pages, ammo counts, quotes, ads and moves between stages. Each test
 * builds a Play and advances it by frames, taps or named commands. It then reads UI objects by
 * hierarchy path, log lines from Out, and values from PlayerPrefs and PlayData. Several tests set
 * PlayerPrefs or PlayData values before the tap or stage load whose result depends on them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    /// <summary>
    /// A path counts as shown only when GameObject.Find returns an object, and Find skips inactive
    /// objects, so a hidden panel or button reads false.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;

    [Fact]
    public void A_tutorial_stage_starts_with_its_page_count_and_music_and_no_banner()
    {
        // A title tap with nothing cleared opens stage one, the tutorial stage, and 250 frames
        // give the scene change time to finish.
        using var p = new Play().Title().Tap(360, 1200).Frames(250);
        Assert.Equal("1", p.Text("Canvas/StageTitle/StageCount"));
        Assert.Equal("48", p.Text("Canvas/WakuImage2/RemainCount"));
        Assert.True(Shown("Canvas/TutorialPanel/Page0"));
        Assert.False(Shown("Canvas/TutorialPanel/Page1"));
        // Neither stage arrow shows on stage one before it is cleared; ButtonRight appears after a
        // clear, as the clear test checks.
        Assert.False(Shown("Canvas/ButtonLeft"));
        Assert.False(Shown("Canvas/ButtonRight"));
        Assert.Equal(0, Play.Get<CanvasGroup>("Canvas/ShareImage").alpha);
        Assert.Equal("30", p.Text("Canvas/ButtonBowling/CountText"));
        Assert.Equal("15", p.Text("Canvas/ButtonLightning/CountText"));
        // Stage one plays Bgm1 and keeps the banner hidden, while stage seven shows it, as the
        // next test checks.
        Assert.True(p.Printed("[bgm] Bgm1"));
        Assert.True(p.Printed("[ad] banner hidden"));
        Assert.False(p.Printed("[ad] banner shown"));
        // The ball button sits on screen and the bowling button below it, matching the ball mode
        // that a first play starts in.
        Assert.Equal(90, Play.Find("Canvas/ButtonBall").transform.position.y, 1);
        Assert.True(Play.Find("Canvas/ButtonBowling").transform.position.y < 0);
    }

    [Fact]
    public void A_later_stage_shows_its_quote_in_the_players_language_and_the_banner()
    {
        using (var p = new Play().Stage(7))
        {
            // In the default language the Jp quote holds the text and the En quote is disabled.
            Assert.Equal("SFはいつか現実になる", Play.Get<TMPro.TextMeshPro>("MeigenJp").text);
            Assert.False(Play.Get<TMPro.TextMeshPro>("MeigenEn").enabled);
            Assert.True(Shown("Canvas/ButtonLeft"));
            Assert.True(p.Printed("[ad] banner shown"));
            Assert.True(p.Printed("[bgm] Bgm3"));
            Assert.DoesNotContain(Enumerable.Range(0, 12), i => Shown("Canvas/TutorialPanel/Page" + i));
        }
        using (var p = new Play())
        {
            // The language is set before Stage is called, so the stage opens with the English
            // quote.
            PlayData.LangMode = LanguageMode.En;
            p.Stage(38, 10);
            var quote = Play.Get<TMPro.TextMeshPro>("MeigenEn");
            // StartsWith leaves room for more text after these two lines; the quote's height is
            // checked as well.
            Assert.StartsWith("Indecision is" + Environment.NewLine + "often worse than wrong action.", quote.text);
            Assert.Equal(3, quote.rectTransform.position.y);
            Assert.False(Play.Get<TMPro.TextMeshPro>("MeigenJp").enabled);
        }
    }

    /// <summary>
    /// Each row pairs one of stages one to ten with the number of blocks it has under Blocks after
    /// 300 frames, for example 256 on stage 6 and 9 on stage 9.
    /// </summary>
    [Theory]
    [InlineData(1, 48)]
    [InlineData(2, 80)]
    [InlineData(3, 75)]
    [InlineData(4, 25)]
    [InlineData(5, 10)]
    [InlineData(6, 256)]
    [InlineData(7, 32)]
    [InlineData(8, 141)]
    [InlineData(9, 9)]
    [InlineData(10, 24)]
    public void Each_generator_builds_its_blocks_under_Blocks(int no, int count)
    {
        using var p = new Play().Stage(no, 300);
        Assert.Equal(count, Play.Find("Blocks").transform.childCount);
    }

    [Fact]
    public void Generate_drops_one_more_block_of_the_stages_material()
    {
        using var p = new Play().Stage(11, 300);
        // Stage 11 starts with 48 blocks, so two Generate clicks give 50; the newest is the last
        // child, index 49, whose name starts with Stained and which sits at height 6.
        p.Do("click RandomGenerator Generate", "click RandomGenerator Generate");
        var blocks = Play.Find("Blocks").transform;
        Assert.Equal(50, blocks.childCount);
        Assert.StartsWith("Stained", blocks.GetChild(49).name);
        Assert.Equal(6, blocks.GetChild(49).position.y);
    }

    [Fact]
    public void The_round_stages_cubes_start_moving_together_once_all_stand()
    {
        using var p = new Play().Stage(10, 100);
        var blocks = Play.Find("Blocks").transform;
        var first = blocks.GetChild(0).position;
        // No cube moves in the first ten frames; they start only after all 24 blocks are standing.
        p.Frames(10);
        Assert.Equal(first, blocks.GetChild(0).position);
        p.Frames(100);
        Assert.Equal(24, blocks.childCount);
        // The gap between the first two cubes is taken once they stand and must be unchanged after
        // 30 frames of motion, so the cubes move as one.
        var gap = blocks.GetChild(1).position - blocks.GetChild(0).position;
        var start = blocks.GetChild(0).position;
        // Child 20 belongs to the inner ring, used for the comparison below.
        var inner = blocks.GetChild(20).position;
        p.Frames(30);
        Assert.NotEqual(start, blocks.GetChild(0).position);
        Assert.Equal(gap, blocks.GetChild(1).position - blocks.GetChild(0).position);
        // The inner ring goes round a circle twice as wide.
        Assert.Equal(2 * (blocks.GetChild(0).position - start).magnitude, (blocks.GetChild(20).position - inner).magnitude, 3);
    }

    [Fact]
    public void The_count_and_hints_follow_the_blocks_and_a_clear_unlocks_the_next_stage()
    {
        using var p = new Play().Title().Tap(360, 1200).Frames(300);
        Assert.True(Shown("Canvas/TutorialPanel/Page0"));
        // After this knock the count reads 36 and the hint moves from Page0 to Page1, with no
        // clear sound and no next arrow yet.
        p.Knock(36).Frames(20);
        Assert.Equal("36", p.Text("Canvas/WakuImage2/RemainCount"));
        Assert.True(Shown("Canvas/TutorialPanel/Page1"));
        Assert.False(Shown("Canvas/TutorialPanel/Page0"));
        Assert.DoesNotContain(p.Out, l => l.StartsWith("[sound] Clear"));
        Assert.False(Shown("Canvas/ButtonRight"));
        // Knocking the rest brings the count to 0, Page4, one clear sound, playing bubbles,
        // UnlockSceneNo 2 and the right arrow.
        p.Knock().Frames(20);
        Assert.Equal("0", p.Text("Canvas/WakuImage2/RemainCount"));
        Assert.True(Shown("Canvas/TutorialPanel/Page4"));
        Assert.Single(p.Out, l => l.StartsWith("[sound] Clear"));
        Assert.True(Play.Get<ParticleSystem>("ClearBubbles").isPlaying);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockSceneNo"));
        Assert.True(Shown("Canvas/ButtonRight"));
        // In 120 more frames the rainbow fills completely, while the clear sound still plays only
        // once.
        p.Frames(120);
        var rainbow = Play.Get<Image>("Canvas/RainbowImage");
        Assert.True(rainbow.enabled);
        Assert.True(rainbow.fillAmount >= 1);
        Assert.Single(p.Out, l => l.StartsWith("[sound] Clear"));

        // With UnlockSceneNo raised to 9, a second clear of stage one keeps 9 in both PlayerPrefs
        // and PlayData, so a clear of an early stage does not lower it.
        PlayerPrefs.SetInt("UnlockSceneNo", 9);
        p.Do("click GameController OnButtonRetry").Frames(300).Knock().Frames(20);
        Assert.Equal(2, p.Out.Count(l => l.StartsWith("[sound] Clear")));
        Assert.Equal((9, 9), (PlayerPrefs.GetInt("UnlockSceneNo"), PlayData.UnlockSceneNo));
    }

    [Fact]
    public void Next_and_previous_wrap_round_and_each_move_saves_the_counts()
    {
        using var p = new Play().Stage(55, 10);
        // Next from stage 55 wraps to stage 1 and saves BowlingCount and LastTime on the way.
        p.Do("click GameController OnButtonNext").Frames(30);
        Assert.True(p.Printed("[scene] DestScene1 added"));
        Assert.Equal(30, PlayerPrefs.GetInt("BowlingCount"));
        Assert.NotEqual("", PlayerPrefs.GetString("LastTime"));
        // Prev from stage 1 wraps back to 55, its second load; Retry then loads it a third time.
        p.Do("click GameController OnButtonPrev").Frames(30);
        Assert.Equal(2, p.Out.Count(l => l == "[scene] DestScene55 added"));
        p.Do("click GameController OnButtonRetry").Frames(30);
        Assert.Equal(3, p.Out.Count(l => l == "[scene] DestScene55 added"));
        p.Do("click GameController OnButtonStageSelect").Frames(30);
        Assert.Equal("[scene] _StageSelect", p.Out.Last(l => l.StartsWith("[scene]")));
    }

    /// <summary>
    /// Alpha 1 means the ad offer panel is showing and 0 means it is hidden.
    /// </summary>
    static float AdsPanel() => Play.Get<CanvasGroup>("Canvas/AdsPanel").alpha;

    [Fact]
    public void After_a_clear_every_third_move_onto_stage_seven_or_later_offers_an_ad_on_the_stage_that_opens()
    {
        using (var p = new Play().Stage(7, 80))
        {
            // The three moves after this clear bring no ad panel, and neither do the two retries
            // that follow.
            p.Knock().Frames(100).Do("click GameController OnButtonPrev", "click GameController OnButtonNext", "click GameController OnButtonRetry").Frames(30);
            Assert.Equal(0, AdsPanel());
            p.Do("click GameController OnButtonRetry", "click GameController OnButtonRetry").Frames(120);
            Assert.Equal(0, AdsPanel());
            // After the second clear the panel is still hidden right after the retry and reaches
            // alpha 1 thirty frames later, on the stage that opens.
            p.Knock().Frames(100).Do("click GameController OnButtonRetry");
            Assert.Equal(0, AdsPanel());
            p.Frames(30);
            Assert.Equal(1, AdsPanel());
            Assert.Equal(UnityAds.jpAdsMessage1, p.Text("Canvas/AdsPanel/Panel/AdsText"));
            // Watching the ad doubles both counts, bowling 30 to 60 and lightning 15 to 30, and
            // the next move saves 60.
            p.Do("click RewardController OnButtonShowAds").Frames(20);
            Assert.Equal(("60", "30"), (p.Text("Canvas/ButtonBowling/CountText"), p.Text("Canvas/ButtonLightning/CountText")));
            p.Do("click GameController OnButtonNext");
            Assert.Equal(60, PlayerPrefs.GetInt("BowlingCount"));
        }
        using (var p = new Play())
        {
            // With the NoAds key set, the same three retries after a clear bring no ad panel.
            PlayerPrefs.SetInt("NoAds", 7);
            p.Stage(7, 80).Knock().Frames(100);
            p.Do("click GameController OnButtonRetry", "click GameController OnButtonRetry", "click GameController OnButtonRetry").Frames(30);
            Assert.Equal(0, AdsPanel());
        }
    }

    [Fact]
    public void Both_quote_lists_cover_the_fifty_five_stages_alike_and_nothing_outside_them()
    {
        // For each language this collects the stages from 1 to 55 whose quote is empty.
        var empty = new System.Collections.Generic.List<int[]>();
        foreach (var language in new[] { LanguageMode.Jp, LanguageMode.En })
        {
            PlayData.LangMode = language;
            // The numbers -1, 0 and 56, outside 1 to 55, give an empty quote.
            Assert.All(new[] { -1, 0, 56 }, no => Assert.Equal("", MeigenData.GetData(no)));
            empty.Add(Enumerable.Range(1, 55).Where(no => MeigenData.GetData(no) == "").ToArray());
        }
        // Jp is set back so that later tests do not run in English.
        PlayData.LangMode = LanguageMode.Jp;
        // Stages 1 to 6 and 54 have no quote, the same in both languages.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 54 }, empty[0]);
        Assert.Equal(empty[0], empty[1]);
    }

    /// <summary>
    /// Each row gives the time away, the bowling and lightning added to the starting 30 and 15, and
    /// whether the welcome panel shows: 700 away adds 4 and 2, 7000 adds 30 and 12, and 7300 adds
    /// 30 and 15 and also welcomes.
    /// </summary>
    [Theory]
    [InlineData(25, 1, 0, false)]
    [InlineData(700, 4, 2, false)]
    [InlineData(7000, 30, 12, false)]
    [InlineData(7300, 30, 15, true)]
    public void Ammo_refills_by_the_time_away_and_two_hours_away_is_welcomed_back(int away, int bowling, int lightning, bool welcome)
    {
        using var p = new Play().Title();
        // LastTime is set back by away before the tap, so the stage that opens sees that much time
        // passed.
        PlayerPrefs.SetString("LastTime", (TimeUtil.GetNowTime() - away).ToString());
        p.Tap(360, 1200).Frames(120).Do("click GameController OnButtonBowling").Frames(60);
        Assert.Equal(30 + bowling, PlayData.BowlingCount);
        Assert.Equal(15 + lightning, PlayData.LightningCount);
        Assert.Equal(welcome ? 1 : 0, Play.Get<CanvasGroup>("Canvas/ResultPanel").alpha);
        if (welcome)
            Assert.Equal("また あえたね！" + Environment.NewLine + "たまが ふえたよ！", p.Text("Canvas/ResultPanel/ResultText"));
        else
            Assert.Equal("+" + bowling, p.Text("Canvas/ButtonBowling/PlusText"));
    }

    [Fact]
    public void Refill_stops_at_the_count_limit_and_never_runs_with_infinity()
    {
        using (var p = new Play().Title())
        {
            // 99998 plus the refill for 700 away, 4 in the rows above, stops at the limit of
            // 99999.
            PlayerPrefs.SetInt("BowlingCount", 99998);
            PlayerPrefs.SetString("LastTime", (TimeUtil.GetNowTime() - 700).ToString());
            p.Tap(360, 1200).Frames(180);
            Assert.Equal(99999, PlayData.BowlingCount);
        }
        using (var p = new Play().Title())
        {
            // With Infinity set, even 7300 away leaves the counts at 30 and 15 and shows no
            // welcome.
            PlayerPrefs.SetInt("Infinity", 77);
            PlayerPrefs.SetString("LastTime", (TimeUtil.GetNowTime() - 7300).ToString());
            p.Tap(360, 1200).Frames(180);
            Assert.Equal((30, 15), (PlayData.BowlingCount, PlayData.LightningCount));
            Assert.Equal(0, Play.Get<CanvasGroup>("Canvas/ResultPanel").alpha);
        }
    }
}
