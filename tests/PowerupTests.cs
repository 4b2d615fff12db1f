/*
 * Tests the Powerup component in its many types against two characters 110 apart who both hold a
 * goat. The constructor registers pooled prefabs by name for the powerup and for each area,
 * effect, explosion and reward it is expected to spawn. It also marks the stealingExplosion
 * prefab's MegaBoom as cross. held takes a powerup from the pool, sets its type, master and place,
 * and starts it following; spawn also calls initForGood, after which the powerup acts. played
 * counts the entries of AudioController.played with one name, so sound checks count plays.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class PowerupTests : Scene
{
    MainChar chr, rival;

    public PowerupTests()
    {
        // The helper's position is where the bonus is expected in the explosive goat test.
        make("helper", null, "GameHelper").transform.position = new Vector3(7, 8, 0);
        make("camera", null, "CamShaker");
        chr = make("chr", null, "MainChar").GetComponent<MainChar>();
        // Aura, drill and clones each get a BlinkingFlashInvisible, which the timed test reads to
        // see blinking.
        chr.myAura = make("aura", chr.transform, "Puppet", "tk2dSprite", "BlinkingFlashInvisible");
        chr.myDrill = make("drill", chr.transform, "Puppet", "tk2dSprite", "BlinkingFlashInvisible");
        chr.myClones = new[] { make("clone", null, "Puppet", "tk2dSprite", "BlinkingFlashInvisible") };
        rival = make("rival", null, "MainChar").GetComponent<MainChar>();
        rival.transform.position = new Vector3(110, 0, 0);
        rival.hasGoat = chr.hasGoat = true;
        foreach (string kind in new[] { "powerup tk2dSprite Puppet BlinkingFlashInvisible Powerup", "explosionArea Area", "explosionAreaBomb Area",
            "stealingArea Area", "AttractArea Area", "RepulseArea Area", "curseSmoke FollowingEffect", "explosion MegaBoom",
            "stealingExplosion MegaBoom", "sparkle", "coin", "bonus", "GoatFollowerTeam tk2dSprite Puppet FollowingGoatTeam" })
        {
            // The first word names the prefab and the rest name its components; overwriting the
            // first word with Pooled makes every prefab poolable, so "explosionArea Area" becomes
            // prefab explosionArea with Pooled and Area.
            string[] words = kind.Split(' ');
            words[0] = "Pooled";
            // kind is split again because words[0] no longer holds the name.
            GameObject p = prefab(kind.Split(' ')[0], words);
            // Each prefab gets top and pssssh children.
            make("top", p.transform);
            make("pssssh", p.transform, "tk2dSprite");
        }
        ((GameObject)Resources.Load("stealingExplosion")).GetComponent<MegaBoom>().cross = true;
    }

    Powerup held(string type, string name = "powerup")
    {
        Powerup p = Pooled.instantiate(name).GetComponent<Powerup>();
        p.type = type;
        p.myMaster = chr;
        p.transform.position = new Vector3(0, 50, 0);
        p.init2();
        p.beginFollow(chr.transform);
        p.stopMeInitFlashAndStuff();
        return p;
    }

    Powerup spawn(string type, string name = "powerup")
    {
        Powerup p = held(type, name);
        p.initForGood();
        return p;
    }

    static int played(string sound)
    {
        // a.name is the audio ID, since each recorded object's GameObject is named after it.
        return AudioController.played.FindAll(a => a.name == sound).Count;
    }

    [Fact]
    public void SpawnFlashHoldsThePowerupUntilInitForGoodThenItJumps()
    {
        Powerup p = held("Aura");
        // While held, the powerup is white, a sparkle is out, and over 60 frames it neither moves
        // nor gives its effect.
        Assert.Equal(Color.white, p.spr.color);
        Assert.NotNull(GameObject.Find("sparkle"));
        Engine.frame(60);
        Assert.Equal(new Vector3(0, 50, 0), p.transform.position);
        Assert.Null(chr.effect);
        // Only after initForGood does the character get the Aura effect.
        p.initForGood();
        Engine.frame(60);
        Assert.Equal("Aura", chr.effect);
    }

    [Fact]
    public void BombTicksThenExplodesCatchingRivalsInItsRange()
    {
        rival.points = 100;
        int shakes = 0;
        GameMaster.caller.Listen("BigCamShake", delegate { shakes++; });
        Powerup bomb = spawn("Bomb");
        Transform cam = GameMaster.camShaker.transform;
        Engine.frame(100);
        // The tick tween taken at frame 100 is still the same one at frame 120, so it is not
        // remade each frame.
        Tweener tick = bomb.GetComponent<Puppet>().GetTween("tick");
        Engine.frame(20);
        Assert.Same(tick, bomb.GetComponent<Puppet>().GetTween("tick"));
        bool shook = false;
        for (int i = 0; i < 380; i++)
        {
            Engine.frame();
            shook |= cam.position.magnitude > 0;
        }
        // Pitches come from each recorded tick's AudioSource. TransformPitch gives 2 to the power
        // s/12 for s semitones, so the seventh tick is at about 0.80, the ninth at about 1.20, and
        // all others at 1.
        float[] pitches = AudioController.played.FindAll(a => a.name == "Frost Bomb Tick").ConvertAll(a => a.audio.pitch).ToArray();
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, AudioObject.TransformPitch(-3.8f), 1, AudioObject.TransformPitch(3.2f) }, pitches);
        Assert.Equal(1, played("Frost Bomb Explode"));
        // The rival at 110 is caught: it loses its goat, and the bomber's stats count one bomb and
        // one catch.
        Assert.False(rival.hasGoat);
        Assert.Equal(1, chr.myTeam.playerStats.caughtWithBombThisExpl);
        Assert.Equal(1, chr.myTeam.playerStats.bombs);
        // The explosion shows at scale 1.15 with one BigCamShake; the camera is shaken and then
        // back at 0, and the bomb and its area are gone.
        Assert.Equal(1.15f, GameObject.Find("explosion").transform.localScale.x, 3);
        Assert.Equal(1, shakes);
        Assert.True(shook);
        Assert.Equal(0, cam.position.magnitude);
        Assert.True(pooled(bomb));
        Assert.Null(GameObject.Find("explosionArea"));
    }

    [Fact]
    public void StealingCrossBecomesAThreatThenExplodesOnExplose()
    {
        int paths = 0;
        GameMaster.caller.Listen("reconfigurePath", delegate { paths++; });
        rival.transform.position = new Vector3(130, 0, 0);
        Powerup cross = spawn("StealingCross");
        Engine.frame(100);
        Assert.NotNull(GameObject.Find("stealingArea"));
        // The area is out by frame 100, but the path is reconfigured only by frame 300, when chr
        // has become the one knocking.
        Assert.Equal(0, paths);
        Engine.frame(200);
        Assert.Equal(1, paths);
        Assert.True(chr.isTheOneKnocking);
        // explose sets off the cross: the rival loses its goat, knocking ends, the stats count it
        // and the cross is pooled.
        GameMaster.caller.Call("explose");
        Assert.False(rival.hasGoat);
        Assert.False(chr.isTheOneKnocking);
        Assert.Equal(1, chr.myTeam.playerStats.crosses);
        Assert.Equal(1, chr.myTeam.playerStats.caughtWithCrossThisExpl);
        Assert.True(pooled(cross));
        // A second cross adds nothing to crosses when explose comes after 800 frames.
        spawn("StealingCross");
        Engine.frame(800);
        GameMaster.caller.Call("explose");
        Assert.Equal(1, chr.myTeam.playerStats.crosses);
    }

    [Theory]
    [InlineData("Aura", 640, "aura", null)]
    [InlineData("SuperToto", 640, null, null)]
    [InlineData("Bleeding", 540, null, "curseSmoke")]
    [InlineData("Magnet", 660, null, "AttractArea")]
    [InlineData("ReverseMagnet", 660, null, "RepulseArea")]
    [InlineData("Bundle", 720, "clone", null)]
    [InlineData("Tomb", 720, "drill", null)]
    [InlineData("Energy", 450, null, null)]
    public void TimedPowerupPutsItsCharacterUnderTheEffectBlinksThenShrinksAway(string type, int time, string blinker, string area)
    {
        Powerup p = spawn(type);
        // Waits at most 100 frames for the effect to start.
        for (int i = 0; chr.effect == null && i < 100; i++)
        {
            Engine.frame();
        }
        Assert.Equal(type, chr.effect);
        Engine.frame(21);
        // For area types the character moves to x 30, and one frame later the area is expected at
        // the powerup's x.
        if (area != null)
        {
            chr.transform.position = new Vector3(30, 0, 0);
            Engine.frame();
            Assert.Equal(p.transform.position.x, GameObject.Find(area).transform.position.x, 3);
        }
        // time sets when the checks fall. For Aura, the aura child is blinking 21 + 569 = 590
        // frames after the effect starts, and 100 frames later the effect is over and the powerup
        // pooled. Area types spend one frame more.
        Engine.frame(time - 71);
        // With no blinker named, the powerup itself is the one blinking.
        Assert.True((blinker == null ? p.gameObject : GameObject.Find(blinker)).GetComponent<BlinkingFlashInvisible>().blinking);
        Engine.frame(100);
        Assert.Null(chr.effect);
        Assert.True(pooled(p));
        Assert.True(area == null || GameObject.Find(area) == null);
    }

    [Fact]
    public void PiggyBankStaysPutShootsItsCoinsPaysAndShrinksAway()
    {
        // Unlike held, this piggy bank does not follow its master, and init2 alone starts it: the
        // spawn sound plays once.
        Powerup piggy = Pooled.instantiate("powerup").GetComponent<Powerup>();
        piggy.type = "PiggyBank";
        piggy.myMaster = chr;
        piggy.transform.position = new Vector3(100, 0, 0);
        piggy.init2();
        Assert.Equal(1, played("powerup_piggybank_spawn_000"));
        Engine.frame(25);
        Assert.NotNull(GameObject.Find("coin"));
        // By frame 25 a coin is out, and the piggy has sunk below y -5 while still visible.
        Assert.True(piggy.transform.position.y < -5 && piggy.spr.color.a > 0);
        Engine.frame(107);
        Assert.Equal(0, chr.points);
        // Payment comes whole on frame 133: 0 points after 132 frames, 500 one frame later, with
        // the piggy still at x 100.
        Engine.frame();
        Assert.Equal(500, chr.points);
        Assert.Equal(100, piggy.transform.position.x, 3);
        Engine.frame(30);
        // The piggy is pooled 30 frames after paying.
        Assert.True(pooled(piggy));
    }

    [Fact]
    public void MaskStaysOnTheSeekerUntilRemoved()
    {
        // The master is a seeker with red info, and the mask shows powerSeekerRed.
        chr.seeker = new MainChar.Seeker { numTime = 10 };
        chr.myInfo.color = "Red";
        Powerup mask = Pooled.instantiate("powerup").GetComponent<Powerup>();
        mask.myMaster = chr;
        mask.init2();
        mask.fromMask(300);
        mask.beginFollow(chr.transform);
        Assert.Equal("powerSeekerRed", sprite(mask));
        Engine.frame(100);
        // With numTime at 0 for 400 frames the mask stays on at y 19, until getRemoved pools it
        // and clears myMaster.
        chr.seeker.numTime = 0;
        Engine.frame(400);
        Assert.False(pooled(mask));
        Assert.Equal(19, mask.transform.position.y, 3);
        mask.getRemoved();
        Assert.True(pooled(mask));
        Assert.Null(mask.myMaster);
    }

    [Theory]
    [InlineData("Explosive Goat")]
    [InlineData("Team Explosive Goat")]
    public void ExplosiveGoatBombTakesTheCarriedLookGrowsAndEndsTheRound(string mode)
    {
        // Both modes are run; only Team Explosive Goat pools the team goat at the end.
        FPI.sessionStats.currentMode = mode;
        FPI.currentCameo.carries = new List<string> { "GoatBomb" };
        FPI.currentCameo.bombMechePos = new Vector3(3, 4, 0);
        tk2dSpriteAnimation look = new tk2dSpriteAnimation { name = "GoatBomb" };
        look.clips = new[] { new tk2dSpriteAnimationClip { name = "idle", frames = new[] { "goatBomb" } } };
        // The cameo's carried look is the GoatBomb library, whose idle clip shows goatBomb, which
        // becomes the bomb's sprite; bombMechePos places the meche child.
        make("cameos", null, "CameoList").GetComponent<CameoList>().animations = new[] { look };
        GameObject p = prefab("bombGoat", "tk2dSprite", "tk2dSpriteAnimator", "Puppet", "Pooled", "BlinkingFlashInvisible", "Powerup");
        set(p.GetComponent<Powerup>(), "isPowerupBombFromBombMode", true);
        make("top", p.transform);
        make("pssssh", make("meche", p.transform, "tk2dSprite").transform, "tk2dSprite");
        FollowingGoat team = FollowingGoatTeam.getGoat();
        team.myMaster = chr;
        chr.numEggs = 2;
        chr.stunned = true;
        string calls = "";
        foreach (string name in new[] { "nestTouched", "BombExploded", "GoatCarrierChanged0" })
        {
            GameMaster.caller.Listen(name, delegate { calls += name + " "; });
        }
        Powerup bomb = spawn("Bomb", "bombGoat");
        Assert.Equal("goatBomb", sprite(bomb));
        Assert.True(bomb.isGoat);
        Assert.Equal(new Vector3(3, 4, 0), bomb.transform.FindChild("meche").localPosition);
        Engine.frame(60);
        Transform area = GameObject.Find("explosionAreaBomb").transform;
        // Two eggs give an area scale of 1.2, and three give 1.3 after updateArea; both values fit
        // 1 + 0.1 per egg.
        Assert.Equal(1.2f, area.localScale.x, 3);
        chr.numEggs = 3;
        bomb.updateArea();
        Assert.Equal(1.3f, area.localScale.x, 3);
        Engine.frame(500);
        // After the blast nobody keeps a goat or stays stunned, the three events fire in this
        // order, and the bonus appears at the helper's (7, 8, 0).
        Assert.False(chr.hasGoat || chr.stunned || rival.hasGoat);
        Assert.Equal("nestTouched BombExploded GoatCarrierChanged0 ", calls);
        Assert.Equal(new Vector3(7, 8, 0), GameObject.Find("bonus").transform.position);
        Assert.Equal(mode == "Team Explosive Goat", pooled(team));
        Assert.True(played("wha") > 0);
    }

    [Fact]
    public void BombResetsFasterWaitsOutATeleportAndStopsAtFinishGame()
    {
        Powerup bomb = spawn("Bomb");
        Engine.frame(60);
        // resetAll, called 60 frames in, sets time to 210.
        bomb.resetAll();
        Assert.Equal(210, bomb.time);
        // goScale writes the sprite's scale.
        bomb.goScale(new Vector3(-1, 1, 1));
        Assert.Equal(-1, bomb.spr.scale.x);
        for (int i = 0; i < 400; i++)
        {
            // teleporting is set again before every frame, so the bomb counts as teleporting for
            // all 400 and holds its explosion until unteleport.
            bomb.teleporting = true;
            Engine.frame();
        }
        Assert.Equal(0, played("Frost Bomb Explode"));
        bomb.unteleport();
        Assert.Equal(1, played("Frost Bomb Explode"));
        bomb = spawn("Bomb");
        Engine.frame(60);
        // After finishGame the second bomb does not explode in 600 frames; the count stays at the
        // first bomb's one.
        GameMaster.caller.Call("finishGame");
        Engine.frame(600);
        Assert.Equal(1, played("Frost Bomb Explode"));
    }
}
