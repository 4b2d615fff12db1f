/*
 * Tests the goats and the token that follow a MainChar. The constructor gives each test a
 * character holding a goat and a three-clip library whose clips each show one frame named after
 * the clip. It also registers pooled prefabs for the followers and for coins. follow puts a goat
 * 200 units to the right, ties it to the character and starts it following. The asserts then track
 * clip changes, squash and stretch, end offsets, events and pooling over the frames that follow.
 */
using UnityEngine;
using Xunit;

public class GoatTests : Scene
{
    MainChar chr;
    tk2dSpriteAnimation anim = new tk2dSpriteAnimation();

    public GoatTests()
    {
        chr = make("chr", null, "MainChar").GetComponent<MainChar>();
        chr.hasGoat = true;
        anim.clips = new tk2dSpriteAnimationClip[3];
        string[] names = { "idle", "fall", "land" };
        for (int i = 0; i < 3; i++)
        {
            // Only land is played once, at 10 fps, so its end and what the goat does after it can
            // be seen; idle and fall loop.
            anim.clips[i] = new tk2dSpriteAnimationClip { name = names[i], frames = new[] { names[i] }, fps = 10, once = i == 2 };
        }
        foreach (string name in new[] { "FollowingGoat", "FollowingGoatTeam", "FollowingToken" })
        {
            // The team goat's prefab is named GoatFollowerTeam while its component is
            // FollowingGoatTeam; every prefab also gets a child named top.
            GameObject p = prefab(name == "FollowingGoatTeam" ? "GoatFollowerTeam" : name, "tk2dSprite", "tk2dSpriteAnimator", "Puppet", "Pooled", name);
            p.GetComponent<tk2dSpriteAnimator>().Library = anim;
            make("top", p.transform);
        }
        // Coins are taken from the pool by this name, as shootCoinTo in CoinsDistributor does.
        prefab("coin", "Pooled");
    }

    FollowingGoat follow(GameObject go, bool fake = false)
    {
        FollowingGoat goat = go.GetComponent<FollowingGoat>();
        goat.transform.position = new Vector3(200, 0, 0);
        goat.myMaster = chr;
        goat.fake = fake;
        goat.beginFollow(chr.transform);
        return goat;
    }

    [Fact]
    public void GoatJumpsToItsCarrierLandsAboveItAndFollows()
    {
        int changed = 0;
        GameMaster.caller.Listen("GoatCarrierChanged", delegate { changed++; });
        FollowingGoat goat = follow(Pooled.instantiate("FollowingGoat"));
        Assert.True(goat.specialFarUpdate);
        string anims = "idle";
        float stretch = 0, squash = 0;
        for (int i = 0; i < 120; i++)
        {
            Engine.frame();
            // A sprite name is appended only when the string does not already end with it, so
            // anims lists clip changes in order.
            anims += anims.EndsWith(sprite(goat)) ? "" : " " + sprite(goat);
            // Peaks of scale over the whole jump, checked below as stretch above 1.1 in y and
            // squash above 1.2 in x.
            stretch = System.Math.Max(stretch, goat.spr.scale.y);
            squash = System.Math.Max(squash, goat.spr.scale.x);
        }
        Assert.Equal("idle fall land idle", anims);
        Assert.True(stretch > 1.1f && squash > 1.2f);
        // GoatCarrierChanged fires once for the whole jump.
        Assert.Equal(1, changed);
        // Starting 200 to the right, the goat ends on the character at an offset of (0, 30, 120).
        // One frame after the character moves to (50, 10, 0), it keeps that offset.
        Assert.Equal(new Vector3(0, 30, 120), goat.transform.position);
        chr.transform.position = new Vector3(50, 10, 0);
        Engine.frame();
        Assert.Equal(new Vector3(50, 40, 120), goat.transform.position);
    }

    [Fact]
    public void FakeGoatMakesItsMasterLoseTheGoatAndDisappears()
    {
        FollowingGoat goat = follow(Pooled.instantiate("FollowingGoat"), true);
        // This goat is made without a Pooled component, unlike the pooled one above.
        GameObject loose = make("loose", null, "tk2dSprite", "tk2dSpriteAnimator", "Puppet");
        loose.GetComponent<tk2dSpriteAnimator>().Library = anim;
        loose.AddComponent<FollowingGoat>();
        follow(loose, true);
        Engine.frame(120);
        Assert.False(chr.hasGoat);
        Assert.True(pooled(goat));
        // Assert.False on a GameObject uses the Object bool conversion, which is false once the
        // object is destroyed. So the loose goat is expected to be destroyed, while the pooled one
        // is pooled.
        Assert.False(loose);
    }

    [Fact]
    public void ExplodeInPointsPaysTheMasterInCoinsThenDisappears()
    {
        FollowingGoat goat = follow(Pooled.instantiate("FollowingGoat"));
        Engine.frame(120);
        // The master loses the goat at once; a coin is out 10 frames later, 500 points are paid
        // within 60, and after 40 more no coin is left.
        goat.explodeInPoints();
        Assert.False(chr.hasGoat);
        Engine.frame(10);
        Assert.NotNull(GameObject.Find("coin"));
        Engine.frame(50);
        Assert.Equal(500, chr.points);
        Assert.True(pooled(goat));
        Engine.frame(40);
        Assert.Null(GameObject.Find("coin"));
    }

    [Fact]
    public void TeamGoatTakesTheTeamSpriteAndIsKeptSwitchedAndDeleted()
    {
        FollowingGoat goat = Pooled.instantiate("FollowingGoat").GetComponent<FollowingGoat>();
        goat.spr.SetSprite("eggs3");
        FollowingGoat team = FollowingGoatTeam.getGoat();
        // getGoat hands back the same goat on a second call.
        Assert.Same(team, FollowingGoatTeam.getGoat());
        FPI.sessionStats.currentMode = "Explosive Goat";
        FollowingGoat.instance = goat;
        team.team = true;
        follow(team.gameObject);
        // In Explosive Goat mode the team goat takes goatBombTeam five frames after following
        // starts.
        Engine.frame(5);
        Assert.Equal("goatBombTeam", sprite(team));
        FPI.sessionStats.currentMode = "Team Goat";
        team.setSpriteTeamOf(goat);
        Assert.Equal("goatTeam_lv1", sprite(team));
        FPI.currentCameo.carried = "Egg";
        // With an Egg cameo carried, the team sprite follows the given goat's: eggs3 there gives
        // eggs4 here.
        team.setSpriteTeamOf(goat);
        Assert.Equal("eggs4", sprite(team));
        // switchGoat and deleteGoat each take the goat from the character; deleteGoat also pools
        // the team goat and clears inst.
        FollowingGoatTeam.switchGoat();
        Assert.False(chr.hasGoat);
        chr.hasGoat = true;
        FollowingGoatTeam.deleteGoat();
        Assert.False(chr.hasGoat);
        Assert.True(pooled(team));
        Assert.Null(FollowingGoatTeam.inst);
    }

    [Fact]
    public void TokenShowsItsMedalStandsInFrontOfItsCharacterAndLeavesAtTransitEnd()
    {
        FollowingToken token = Pooled.instantiate("FollowingToken").GetComponent<FollowingToken>();
        chr.transform.position = new Vector3(20, 0, 10);
        // Following the character in slot 2 shows the gold medal sprite and registers the token in
        // chr.follows[2].
        token.beginFollow2(chr.transform, "gold", 2, chr);
        Assert.Equal("tokenFol_gold", sprite(token));
        Assert.Same(token, chr.follows[2]);
        Engine.frame();
        // From the character at (20, 0, 10), the token sits at an offset of (0, 13.3, -39.8) after
        // one frame.
        Assert.Equal(new Vector3(20, 13.3f, -29.8f), token.transform.position);
        // A transitEndExit call on Master.caller sends the token back to the pool.
        Master.caller.Call("transitEndExit");
        Assert.True(pooled(token));
    }
}
