/*
 * Checks the start of the game: the loading screen, the title tap, the stage select and the fade
 * between scenes. Each test advances Play by frames and reads its Out log, where loading a stage
 * logs the base DestScene0 first and then the stage scene added on top.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Loading_goes_to_the_title_after_three_quarters_of_a_second()
    {
        // The title must not have loaded after 45 frames but must have after 46, which pins the
        // switch to a single frame.
        using var p = new Play().Frames(45);
        Assert.DoesNotContain("[scene] _TitleScene", p.Out);
        p.Frames(1);
        Assert.True(p.Printed("[scene] _TitleScene"));
    }

    [Fact]
    public void A_title_tap_throws_a_bowling_ball_and_opens_stage_one_on_a_first_play()
    {
        using var p = new Play().Title();
        // Even with the bowling count at 0, the tap plays BOWLING and throws a ball.
        PlayData.BowlingCount = 0;
        p.Tap(360, 1200);
        Assert.True(p.Printed("[sound] BOWLING"));
        Assert.NotNull(Play.Find("BowlingBall(Clone)"));
        // The stage is not loaded within 85 frames of the tap but is within 105: the base scene
        // first, then stage 1 added.
        p.Frames(85);
        Assert.DoesNotContain("[scene] DestScene0", p.Out);
        p.Frames(20);
        Assert.Equal(new[] { "[scene] DestScene0", "[scene] DestScene1 added" }, p.Out.Where(l => l.StartsWith("[scene] Dest")));
        Assert.Equal(GameMode.Ball, PlayData.NowGameMode);
    }

    [Fact]
    public void A_title_tap_after_a_clear_opens_stage_select()
    {
        using var p = new Play().Title();
        // Once stage two is unlocked, the title tap goes to stage select instead of stage one.
        PlayerPrefs.SetInt("UnlockSceneNo", 2);
        p.Tap(360, 1200).Frames(120);
        Assert.True(p.Printed("[scene] _StageSelect"));
        Assert.DoesNotContain("[scene] DestScene0", p.Out);
    }

    [Fact]
    public void The_title_caption_hides_once_the_model_is_hit_by_a_ball_or_moves()
    {
        using (var p = new Play().Title())
        {
            // A hit from the floor leaves the caption in place; a hit from the bowling ball
            // removes it.
            p.Do("hit HukidashiModel Floor 3");
            Assert.NotNull(Play.Find("PoiTitles"));
            p.Tap(360, 1200).Do("hit HukidashiModel BowlingBall(Clone) 3");
            Assert.Null(GameObject.Find("PoiTitles"));
        }
        using (var p = new Play().Title())
        {
            // Giving the model a velocity is enough to hide the caption within one frame.
            Play.Get<Rigidbody>("HukidashiModel").velocity = new Vector3(0.08f, 0.08f, 0);
            p.Frames(1);
            Assert.Null(GameObject.Find("PoiTitles"));
        }
    }

    [Fact]
    public void Stage_select_opens_an_unlocked_stage_and_refuses_a_locked_one()
    {
        using var p = new Play().Title();
        PlayerPrefs.SetInt("UnlockSceneNo", 3);
        // With UnlockSceneNo 3, a request for stage 4 plays NG and loads nothing; stage 3 then
        // opens.
        p.Do("scene _StageSelect", "click StageSelectController OnButtonStage 4").Frames(40);
        Assert.True(p.Printed("[sound] NG"));
        Assert.DoesNotContain("[scene] DestScene0", p.Out);
        p.Do("click StageSelectController OnButtonStage 3").Frames(40);
        Assert.True(p.Printed("[scene] DestScene3 added"));
        Assert.Equal("3", p.Text("Canvas/StageTitle/StageCount"));
    }

    [Fact]
    public void A_scene_change_fades_out_loads_the_last_requested_stage_on_its_base_and_fades_in()
    {
        using var p = new Play().Title();
        PlayerPrefs.SetInt("UnlockSceneNo", 5);
        // Two stage requests arrive three frames apart, and only the later one, stage 5, is
        // loaded.
        p.Do("scene _StageSelect", "click StageSelectController OnButtonStage 4").Frames(3).Do("click StageSelectController OnButtonStage 5");
        var fade = Play.Get<UnityEngine.UI.Image>("FadeManager/FadeCanvas/FadeImage");
        // Three frames on, the fade image is half dark and nothing has loaded; eight frames later
        // both scenes are in with the image near opaque, and after 14 more the image is disabled.
        p.Frames(3);
        Assert.True(fade.enabled);
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Assert.DoesNotContain("[scene] DestScene0", p.Out);
        p.Frames(8);
        Assert.Equal(new[] { "[scene] DestScene0", "[scene] DestScene5 added" }, p.Out.Where(l => l.StartsWith("[scene] Dest")));
        Assert.True(fade.color.a > 0.8f);
        p.Frames(14);
        Assert.False(fade.enabled);
        Assert.Equal("5", p.Text("Canvas/StageTitle/StageCount"));
    }
}
