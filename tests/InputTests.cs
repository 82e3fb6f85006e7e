/*
 * Drives touch commands (down, move and up, with an optional finger number) and the mode buttons,
 * and checks how the game handles input. It covers holding and flinging blocks in ball mode,
 * turning the camera by dragging the floor, bowling and lightning with their counts, infinity,
 * running out of counts, hidden seven-tap actions, and tap effects for each finger. Blocks and
 * Held read the live Blocks container on every call, so they follow blocks that get destroyed.
 */
using System.Linq;
using cakeslice;
using UnityEngine;
using Xunit;

public class InputTests
{
    static Transform Blocks => Play.Find("Blocks").transform;

    /// <summary>
    /// A block counts as held while its Rigidbody is kinematic. Every child of Blocks is expected
    /// to carry a Rigidbody.
    /// </summary>
    static Rigidbody[] Held() => Enumerable.Range(0, Blocks.childCount)
        .Select(i => Blocks.GetChild(i).GetComponent<Rigidbody>()).Where(r => r.isKinematic).ToArray();

    [Fact]
    public void In_ball_mode_a_pressed_block_is_held_dragged_and_flung_by_the_last_drag_step()
    {
        using var p = new Play().Title().Tap(360, 1200).Frames(250);
        p.Out.Clear();
        // Play starts in Ball mode, so pressing the last block's screen point picks it up without
        // any button click.
        var at = Play.OnScreen(Blocks.GetChild(Blocks.childCount - 1).gameObject);
        p.Do($"down {at.x} {at.y}");
        var held = Assert.Single(Held());
        Assert.True(held.GetComponent<Outline>().enabled);
        var before = held.transform.position;
        // Two move steps make the drag. The release at x+110 then flings the block, giving
        // positive x and negative z world velocity.
        p.Do($"move {at.x + 20} {at.y}", $"move {at.x + 60} {at.y}");
        Assert.NotEqual(before, held.transform.position);
        p.Do($"up {at.x + 110} {at.y}");
        Assert.Empty(Held());
        Assert.False(held.GetComponent<Outline>().enabled);
        Assert.True(held.velocity.x > 0 && held.velocity.z < 0);
        Assert.True(p.Printed("[sound] Poi1"));
        // Handling blocks in ball mode spends nothing: no bowling sound and no camera effect.
        Assert.DoesNotContain(p.Out, l => l.StartsWith("[sound] BALL") || l.StartsWith("[camera]"));

        var sounds = p.Out.Count(l => l.StartsWith("[sound] Poi"));
        at = Play.OnScreen(held.gameObject);
        // This drag ends where its last move was, so the last step is zero. It gives zero velocity
        // and no new Poi sound, which shows the fling comes from the last drag step alone.
        p.Do($"down {at.x} {at.y}", $"move {at.x - 40} {at.y}", $"up {at.x - 40} {at.y}");
        Assert.Equal(Vector3.zero, held.velocity);
        Assert.Equal(sounds, p.Out.Count(l => l.StartsWith("[sound] Poi")));
        p.Frames(200);
        Assert.True(held == null);
        // In the lightning test one struck block also leaves 47, so the stage starts with 48
        // blocks.
        Assert.Equal("47", p.Text("Canvas/WakuImage2/RemainCount"));
    }

    [Fact]
    public void Dragging_the_floor_turns_the_camera_round_the_stage_and_it_coasts_after_release()
    {
        using var p = new Play(editor: true).Title().Tap(360, 1200).Frames(120).Do("click GameController OnButtonBowling");
        var axis = Play.Find("CameraAxis").transform;
        var start = axis.rotation;
        // Pressing at (200,150) hits the floor. The 15-frame pause before the last move still
        // leaves the drag live, and the floor stays outlined until release.
        p.Do("down 200 150", "move 260 150", "move 320 150").Frames(15).Do("move 380 150");
        Assert.NotEqual(start, axis.rotation);
        Assert.True(Play.Get<Outline>("Floor").enabled);
        p.Do("up 380 150");
        Assert.False(Play.Get<Outline>("Floor").enabled);
        var released = axis.rotation;
        p.Frames(5);
        var coasted = axis.rotation;
        // The camera keeps turning for five frames after release. It has stopped within 100 more,
        // since 10 further frames leave the rotation equal.
        Assert.NotEqual(released, coasted);
        p.Frames(100);
        var stopped = axis.rotation;
        p.Frames(10);
        Assert.Equal(stopped, axis.rotation);
        // From the moment DestScene1 is added, no sound line appears, so the drag and coast are
        // silent.
        Assert.DoesNotContain(p.Out.SkipWhile(l => l != "[scene] DestScene1 added"), l => l.StartsWith("[sound]"));
    }

    [Fact]
    public void Bowling_throws_a_ball_and_lightning_strikes_the_pressed_block_each_spending_one()
    {
        using var p = new Play().Title().Tap(360, 1200).Frames(250);
        p.Do("click GameController OnButtonLightning");
        var at = Play.OnScreen(Blocks.GetChild(Blocks.childCount - 1).gameObject);
        // The same ray the game casts from the tap point, up to 20 units long, finds the object
        // that must be destroyed one frame later.
        Physics.Raycast(Camera.main.ScreenPointToRay(at), out var pressed, 20);
        var target = pressed.collider.gameObject;
        p.Tap(at.x, at.y).Frames(1);
        Assert.True(target == null);
        Assert.Equal(47, Blocks.childCount);
        // Play sets 77 and 30, but the stage loads the saved counts with their first-play defaults
        // of 30 and 15 (see the Load test in ServiceTests). Spending one lightning leaves 14, and
        // one ball later leaves 29.
        Assert.Equal(14, PlayData.LightningCount);
        Assert.True(p.Printed("[sound] LIGHTNING") && p.Printed("[camera] EarthQuakeShake"));
        Assert.NotNull(Play.Find("MeshPiecePrefab(Clone)"));

        // Finger 0 stays down at (100,300) while finger 1 taps at (600,900), and the ball and
        // shockwave follow finger 1's point.
        p.Do("click GameController OnButtonBowling", "down 100 300 0", "down 600 900 1", "up 600 900 1");
        Assert.Equal(29, PlayData.BowlingCount);
        Assert.True(p.Printed("[sound] BOWLING") && p.Printed("[camera] Shockwave at 0.83, 0.70"));
        var ball = Stubs.Host.Objects().Last(g => g.name == "BowlingBall(Clone)").GetComponent<Rigidbody>();
        // The ball flies at speed 75 and first shows at the tap point, within one pixel.
        Assert.Equal(75, ball.velocity.magnitude, 2);
        Assert.Equal(600, Play.OnScreen(ball.gameObject).x, 1);
        Assert.Equal(900, Play.OnScreen(ball.gameObject).y, 1);
    }

    [Fact]
    public void With_infinity_nothing_is_spent_and_holding_fires_every_quarter_second()
    {
        using var p = new Play(editor: true).Title();
        // 77 is the value read as on here; the Load test shows that 7 reads as off.
        PlayerPrefs.SetInt("Infinity", 77);
        p.Tap(360, 1200).Frames(120).Do("click GameController OnButtonBowling", "down 360 1200").Frames(59);
        // The press throws once and holding for 59 frames adds two more throws. The release brings
        // the total to four, and BowlingCount stays at its first-play 30.
        Assert.Equal(2, p.Out.Count(l => l == "[sound] BOWLING") - 1);
        p.Do("up 360 1200");
        Assert.Equal(4, p.Out.Count(l => l == "[sound] BOWLING"));
        Assert.Equal(30, PlayData.BowlingCount);
        Assert.Equal("∞", p.Text("Canvas/ButtonBowling/CountText"));
    }

    [Fact]
    public void Out_of_ammo_a_tap_plays_NG_or_throws_a_weak_ball_and_a_bear_comes_at_most_once_in_two_minutes()
    {
        using var p = new Play().Title();
        // Saved before the tap that leaves the title, so the stage loads zero balls.
        PlayerPrefs.SetInt("BowlingCount", 0);
        p.Tap(360, 1200).Frames(120).Do("click GameController OnButtonBowling");
        for (int i = 0; i < 10; i++) p.Tap(360, 1200);
        var ng = p.Out.Count(l => l == "[sound] NG");
        var weak = p.Out.Count(l => l == "[sound] TEMOBALL");
        Assert.True(ng > 0 && weak > 0);
        // With no balls, each of the ten taps gives exactly one of the NG sound or a weak ball. At
        // least one of each must appear, and only one bear comes in all, tagged Reward.
        Assert.Equal(10, ng + weak);
        Assert.Equal(1, p.Out.Count(l => l == "[sound] BOWLING"));
        Assert.NotNull(Play.Find("TemoBall(Clone)"));
        Assert.Single(Stubs.Host.Objects(), g => g.name == "Bear(Clone)");
        Assert.Equal("Reward", Play.Find("Bear(Clone)").tag);
    }

    [Fact]
    public void Out_of_lightning_a_tap_on_a_block_strikes_nothing_and_gives_NG_or_a_weak_ball()
    {
        using var p = new Play().Title();
        // One lightning left: the first strike spends it, leaving 0 lightning and 47 blocks. The
        // second tap then strikes nothing.
        PlayerPrefs.SetInt("LightningCount", 1);
        p.Tap(360, 1200).Frames(250).Do("click GameController OnButtonLightning");
        var at = Play.OnScreen(Blocks.GetChild(Blocks.childCount - 1).gameObject);
        p.Tap(at.x, at.y).Frames(1);
        Assert.Equal((0, 47), (PlayData.LightningCount, Blocks.childCount));
        p.Out.Clear();
        at = Play.OnScreen(Blocks.GetChild(0).gameObject);
        p.Tap(at.x, at.y).Frames(1);
        Assert.Single(p.Out, l => l == "[sound] NG" || l == "[sound] TEMOBALL");
        Assert.DoesNotContain("[sound] LIGHTNING", p.Out);
        Assert.Equal(47, Blocks.childCount);
    }

    [Fact]
    public void Mode_buttons_switch_modes_and_seven_taps_on_the_current_one_open_its_hidden_action()
    {
        using var p = new Play().Title().Tap(360, 1200).Frames(250);
        p.Do("click GameController OnButtonBowling").Frames(20);
        Assert.Equal(GameMode.Bowling, PlayData.NowGameMode);
        // After 20 frames the active button sits at y 90 and the Ball button has moved below the
        // screen.
        Assert.Equal(90, Play.Find("Canvas/ButtonBowling").transform.position.y, 1);
        Assert.True(Play.Find("Canvas/ButtonBall").transform.position.y < 0);

        for (int i = 0; i < 6; i++) p.Do("click GameController OnButtonBowling");
        // A click that switches mode does not count. The first Bowling click switched and six more
        // follow. Ball, then Bowling, switch away and back, which resets the streak, so the next
        // Bowling click is the first on the current mode. Six more then make the seventh, which
        // shows the ads panel.
        p.Do("click GameController OnButtonBall", "click GameController OnButtonBowling", "click GameController OnButtonBowling");
        Assert.Equal(0, Play.Get<CanvasGroup>("Canvas/AdsPanel").alpha);
        for (int i = 0; i < 6; i++) p.Do("click GameController OnButtonBowling");
        Assert.Equal(1, Play.Get<CanvasGroup>("Canvas/AdsPanel").alpha);

        p.Do("click GameController OnButtonLightning");
        for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonLightning");
        var coin = Play.Find("Blocks/Coin(Clone)");
        // The coin from the hidden lightning action appears at height 6.
        Assert.Equal(6, coin.transform.position.y);

        p.Do("click GameController OnButtonHand");
        for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonHand");
        Assert.Equal(1, Play.Get<CanvasGroup>("Canvas/ShareImage").alpha);
        Assert.Equal(1, PlayerPrefs.GetInt("ShowShareFunc"));
        // The hidden hand action toggles: the first seven taps turn sharing on and save 1, and the
        // next seven turn it off and save 0.
        for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonHand");
        Assert.Equal(0, Play.Get<CanvasGroup>("Canvas/ShareImage").alpha);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowShareFunc"));
    }

    [Fact]
    public void Each_finger_gets_a_tap_effect_of_its_own_colour()
    {
        // Two fingers are pressed on the title, and each one starts its own burst.
        using var p = new Play().Title().Do("down 100 100 0", "down 600 900 1");
        var effects = Stubs.Host.Objects().Select(g => g.GetComponent<ParticleSystem>()).Where(s => s != null && s.particleCount > 0).ToList();
        Assert.Equal(2, effects.Count);
        Assert.NotEqual(effects[0].main.startColor.color, effects[1].main.startColor.color);
        var at = Play.OnScreen(effects[1].gameObject);
        Assert.Equal(600, at.x, 1);
        Assert.Equal(900, at.y, 1);
        p.Do("move 620 900 1");
        Assert.Equal(2, effects[1].particleCount);
        // Moving finger 1 adds one particle to its own effect only, so it has 2 against finger 0's
        // 1.
        Assert.Equal(1, effects[0].particleCount);
    }
}
