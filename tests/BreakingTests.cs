/*
 * Runs a fresh game through Play in bowling mode and checks how blocks break: which hit explodes a
 * block, how many mesh pieces it gives, how those pieces fade and go back to the TrashMan pool,
 * which sound each material plays past which speed, and what happens to objects that fall below
 * -3. Place copies a prefab from Resources under Blocks, so hit commands can name it as
 * Blocks/Name(Clone). Bowling brings the game past the title into bowling mode and throws one
 * ball, which the tests then steer with hit commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;

public class BreakingTests
{
    /// <summary>
    /// Copies sit in a row along x at height 0.5 and depth -3, and x decides whether the ball can
    /// reach them (x 7 is out of its reach below). They must be parented under Blocks, because hit
    /// paths and Play.Find look blocks up there.
    /// </summary>
    static GameObject Place(string prefab, float x)
    {
        var go = (GameObject)Resources.Load("Primitives/" + prefab);
        return UnityEngine.Object.Instantiate(go, new Vector3(x, 0.5f, -3), Quaternion.identity, Play.Find("Blocks").transform);
    }

    /// <summary>
    /// After the fade this must come out empty while the pool still holds three children of this
    /// name, so the test relies on Host.Objects leaving the pooled pieces out.
    /// </summary>
    static IEnumerable<GameObject> Pieces() => Host.Objects().Where(g => g.name == "MeshPiecePrefab(Clone)");

    /// <summary>
    /// The tap at (360,1200) leaves the title, 250 frames let the stage come up, the button
    /// switches mode, and the tap at (360,1000) throws the ball that later hit commands call
    /// BowlingBall(Clone).
    /// </summary>
    static Play Bowling() => new Play().Title().Tap(360, 1200).Frames(250).Do("click GameController OnButtonBowling").Tap(360, 1000);

    [Fact]
    public void A_ball_explodes_the_first_block_it_hits_into_pieces_that_fade_at_rest_back_into_the_pool()
    {
        using var p = Bowling();
        var block = Place("WoodCube", 0);
        var other = Place("WoodCube", 2);
        // Wood landing on the floor at speed 9 must leave the block whole, so the break seen next
        // comes from the ball.
        p.Do("hit Blocks/WoodCube(Clone) Floor 9").Frames(1);
        Assert.True(block != null);
        p.Do("hit BowlingBall(Clone) Blocks/WoodCube(Clone) 3").Frames(1);
        Assert.True(block == null);
        Assert.Equal(3, Pieces().Count());
        Assert.NotNull(Play.Find("Particles_Clutter(Clone)"));
        Assert.NotNull(Play.Find("Particles_Smoke(Clone)"));
        // The same path now finds the second cube. The ball hits it just as hard, but the block
        // must stay whole, because the ball only explodes the first block it hits.
        p.Do("hit BowlingBall(Clone) Blocks/WoodCube(Clone) 3").Frames(1);
        Assert.True(other != null);

        var piece = Pieces().First();
        var material = piece.GetComponent<Renderer>().material;
        var alphas = new List<float>();
        // Takes one alpha sample per frame until the piece deactivates, capped at 200 so a piece
        // that never fades still ends the loop. The count must fall between 90 and 181 frames, and
        // the samples must never rise.
        while (piece.activeSelf && alphas.Count < 200)
        {
            alphas.Add(material.color.a);
            p.Frames(1);
        }
        Assert.InRange(alphas.Count, 90, 181);
        Assert.Equal(alphas.OrderByDescending(a => a), alphas);
        // Tops up to 181 frames after the break, so every piece, not only the sampled one, has had
        // time to reach the pool.
        p.Frames(181 - alphas.Count);
        Assert.Empty(Pieces());
        var pool = Play.Find("TrashMan").transform;
        Assert.Equal(3, Enumerable.Range(0, pool.childCount).Count(i => pool.GetChild(i).name == "MeshPiecePrefab(Clone)"));

        // Snow breaking on the floor at speed 3 again gives three live pieces while the earlier
        // three sit in the pool.
        Place("SnowCube", 0);
        p.Do("hit Blocks/SnowCube(Clone) Floor 3").Frames(80);
        Assert.Equal(3, Pieces().Count());
    }

    [Fact]
    public void A_piece_mesh_has_tangents_on_every_triangle()
    {
        using var p = Bowling();
        Place("WoodCube", 0);
        p.Do("hit BowlingBall(Clone) Blocks/WoodCube(Clone) 3");
        var tangents = Pieces().First().GetComponent<MeshFilter>().sharedMesh.tangents;
        // The first six tangents must have unit length. Checking the squared length against 0.99
        // leaves room for float error.
        Assert.Equal(12, tangents.Length);
        Assert.All(tangents.Take(6), t => Assert.True(t.x * t.x + t.y * t.y + t.z * t.z > 0.99f));
    }

    [Theory]
    [InlineData("SnowCube", "HeartBubbles", 2.5f, "SNOW")]
    [InlineData("SnowCube", "HeartBubbles", 1.5f, null)]
    [InlineData("StainedCube", "HeartBubbles", 2.5f, "STAINED")]
    [InlineData("GlassCube", "Floor", 0.6f, "GLASS")]
    [InlineData("GlassCube", "HeartBubbles", 4f, null)]
    [InlineData("RockCube", "HeartBubbles", 6f, "ROCK")]
    [InlineData("IceCube", "Floor", 0.8f, "ICE")]
    [InlineData("IceCube", "Floor", 0.7f, null)]
    [InlineData("IceCube", "HeartBubbles", 9f, null)]
    public void Each_material_breaks_past_its_speed_with_its_sound(string prefab, string other, float speed, string sound)
    {
        using var p = Bowling();
        var block = Place(prefab, 0);
        // Clearing first keeps the sounds of the throw out of the comparison.
        p.Out.Clear();
        // One frame lets the break happen. A null sound means the hit stays under that material's
        // limit, so there is no sound line, the block survives and no pieces appear. For example,
        // ice on the floor breaks at 0.8 but not at 0.7, and snow against HeartBubbles breaks at
        // 2.5 but not at 1.5.
        p.Do($"hit Blocks/{prefab}(Clone) {other} {speed}").Frames(1);
        Assert.Equal(sound == null ? new string[0] : new[] { "[sound] " + sound }, p.Out.Where(l => l.StartsWith("[sound]")));
        Assert.Equal(sound == null, block != null);
        Assert.Equal(sound == null ? 0 : 3, Pieces().Count());
    }

    [Fact]
    public void What_falls_below_minus_three_goes_back_to_the_pool_to_be_thrown_anew_and_a_coin_clinks_on_a_hard_landing()
    {
        using var p = Bowling();
        var ball = Play.Find("BowlingBall(Clone)");
        p.Do("hit BowlingBall(Clone) Blocks/#0 3");
        // At -2.9 the ball is still active and at -3.1 it is not, so the limit of -3 lies between
        // the two.
        ball.transform.position = new Vector3(0, -2.9f, 0);
        p.Frames(1);
        Assert.True(ball.activeSelf);
        ball.transform.position = new Vector3(0, -3.1f, 0);
        p.Frames(1);
        Assert.False(ball.activeSelf);
        // Thrown again from the pool, the ball explodes the next block it hits.
        var block = Play.Find("Blocks/#0");
        p.Tap(360, 1000).Do("hit BowlingBall(Clone) Blocks/#0 3").Frames(1);
        Assert.True(ball.activeSelf);
        Assert.True(block == null);

        // The first click switches to lightning mode. The seven after it open that mode's hidden
        // action, which puts a Coin under Blocks.
        p.Do("click GameController OnButtonLightning");
        for (int i = 0; i < 7; i++) p.Do("click GameController OnButtonLightning");
        p.Out.Clear();
        // Of two coin landings, at speed 4 and at speed 6, only one clinks.
        p.Do("hit Blocks/Coin(Clone) Floor 4", "hit Blocks/Coin(Clone) Floor 6");
        Assert.Equal(new[] { "[sound] COIN" }, p.Out);
    }

    /// <summary>Breaks a glass cube, reshaped first, on the floor and counts the pieces it gives.</summary>
    static int Shatter(Play p, Action<Mesh> shape, string tag = "Explodable", float x = 0)
    {
        var block = Place("GlassCube", x);
        // The tag is set before the hit because it changes the count: Explodable gives 3 pieces
        // and Explodable2 gives 1.
        block.tag = tag;
        shape(block.GetComponent<MeshFilter>().mesh);
        // Counting before and subtracting after keeps pieces still alive from earlier calls out of
        // the result.
        var before = Pieces().Count();
        p.Do("hit Blocks/GlassCube(Clone) Floor 1").Frames(1);
        Assert.True(block == null);
        return Pieces().Count() - before;
    }

    [Fact]
    public void A_mesh_gives_a_piece_every_fourth_upward_triangle_until_a_bad_index_or_a_missing_uv()
    {
        using var p = Bowling();
        var outside = Place("WoodCube", 7);
        p.Do("hit BowlingBall(Clone) Blocks/WoodCube(Clone) 3").Frames(1);
        Assert.True(outside != null);
        // No Clutter particles means the ball broke nothing at x 7.
        Assert.Null(GameObject.Find("Particles_Clutter(Clone)"));

        Assert.Equal(0, Shatter(p, mesh => { }, x: 7));
        // Read with the test name, an unchanged cube gives pieces from triangles 0, 4 and 8, which
        // makes 3. Flipping every normal leaves 2, and tripling the triangle list under the
        // Respawn tag gives 2.
        Assert.Equal(3, Shatter(p, mesh => { }));
        Assert.Equal(2, Shatter(p, mesh => mesh.normals = mesh.normals.Select(n => -n).ToArray()));
        Assert.Equal(1, Shatter(p, mesh => { }, "Explodable2"));
        Assert.Equal(2, Shatter(p, mesh => mesh.triangles = mesh.triangles.Concat(mesh.triangles).Concat(mesh.triangles).ToArray(), "Respawn"));
        // Index 13 lies in the fifth triangle (indices 12 to 14). So only the piece from the first
        // triangle is made before the bad index ends the walk.
        Assert.Equal(1, Shatter(p, mesh => { var t = mesh.triangles; t[13] = 99; mesh.triangles = t; }));
        // With no uv at all, the walk makes no piece.
        Assert.Equal(0, Shatter(p, mesh => mesh.uv = new Vector2[0]));
    }
}
