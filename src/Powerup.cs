/*
 * A temporary power-up that follows its owner (myMaster) and runs one effect chosen by the `type`
 * string: a ticking bomb, a stealing cross, auras, magnets, a piggy bank, curses and others. Awake
 * and init cache children and components, init2 resets the pooled object for a new use, and
 * startEffect sets the `time` and `nextTickIn` frame counters and spawns any area. After that,
 * update counts both counters down once per frame and turns them into the warning blink, the
 * periodic ticks and the end of the effect. Ending goes through stopEffect, which hands the object
 * back to its pool and marks the type "Finished". Several branches change in the "Explosive Goat"
 * modes, where the bomb is a carried prefab with a fuse (meche) child.
 */
using System.Linq;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class Powerup : FollowingGoat , IPoolable
{
    /// <summary>
    /// A single step of the bomb's final countdown: `time` is the delay in frames before the tick
    /// is scheduled, and `pitch` is passed through AudioObject.TransformPitch once, when the static
    /// table below is built.
    /// </summary>
    internal class TimingObj
    {
        public int time;

        public float pitch;

        public TimingObj(int p_time, float p_pitch)
        {
            time = p_time;
            pitch = AudioObject.TransformPitch(p_pitch);
        }
    }

    /// <summary>
    /// Set on the prefab. It decides whether the "pssssh" child sits under a "meche" child, whether
    /// an animator is used, and how the bomb range is computed in the bomb modes.
    /// </summary>
    [SerializeField]
    private bool isPowerupBombFromBombMode = false;
    public int time;
    private int nextTickIn;
    private GameObject meche;

    private GameObject psssh;

    /// <summary>
    /// The last-call schedule that updateTick replays once a bomb's remaining time falls to its
    /// threshold. Entry 1 also makes the bomb a threat. tickSound explodes the bomb, instead of
    /// ticking, when a pitch lands in its narrow band.
    /// </summary>
    private static TimingObj[] timings = new TimingObj[7]
	{
		new TimingObj(0, 0f),
		new TimingObj(8, 0f),
		new TimingObj(24, 0f),
		new TimingObj(40, -3.8f),
		new TimingObj(48, 0f),
		new TimingObj(64, 3.2f),
		new TimingObj(95, -10f)
	};
    public string type;

    private Vector3 piggyPos;
    private float advantage;
    /// <summary>
    /// Static, so it is shared by every Powerup. The latest startEffect or updateArea call sets the
    /// value that explode and explodeCross read.
    /// </summary>
    public static float range;
    private Area myArea;
    /// <summary>
    /// The height of topOfHead above the power-up, set per type in setSizeDiff.
    /// </summary>
    public float diffForGoat;
    /// <summary>
    /// Divides the bomb timings, so each resetAll (+0.4) makes the fuse shorter.
    /// </summary>
    private float speed = 1f;
    private Vector3 posOfPsssh;
    private Vector3 posOfMeche;
    private Transform centerer;
    /// <summary>
    /// Follower effect (curse cloud, attract or repulse area). It is kept separate from myArea so
    /// both can be finished on removal.
    /// </summary>
    private FollowingEffect myArea0;
    /// <summary>
    /// While true, explode and explodeCross only set supposedToExplode. unteleport then fires the
    /// explosion that was held back.
    /// </summary>
    public bool teleporting = false;
    /// <summary>
    /// Set when the shrink-away tween starts, so handleGoatAnim stops rescaling the sprite during
    /// it. similiInit clears it.
    /// </summary>
    private bool vasTenDonc = false;
    private bool supposedToExplode = false;

    public void Awake()
    {
        isPowerup = true;
        topOfHead = transform.FindChild("top");
        // Game end pushes both counters far out, so no tick, blink or expiry fires afterwards.
        GameMaster.caller.Listen("finishGame", onFinishGame);
        if (isPowerupBombFromBombMode)
        {
            meche = transform.FindChild("meche").gameObject;
            psssh = meche.transform.FindChild("pssssh").gameObject;
        }
        else
            psssh = transform.FindChild("pssssh").gameObject;
        // The resting local position of the spark. goScale scales it to mirror the spark when the
        // bomb flips.
        posOfPsssh = psssh.transform.localPosition;
    }

    /// <summary>
    /// 100000 frames is used here, and in init2, as a stand-by value that no tick or expiry reaches
    /// in normal play.
    /// </summary>
    void onFinishGame()
    {
        time = nextTickIn = 100000;
    }

    /// <summary>
    /// Must run before init2, which uses spr, pup and, for the bomb-mode prefab, anim.
    /// </summary>
    public void init()
    {
        spr = GetComponent<tk2dSprite>();
        if (isPowerupBombFromBombMode)
            anim = GetComponent<tk2dSpriteAnimator>();

        pool = GetComponent<Pooled>();
        pup = GetComponent<Puppet>();

    }

    /// <summary>
    /// Re-arms a reused power-up: resets its scale and speed, and marks it as teleporting until
    /// startEffect or unteleport clears the flag.
    /// </summary>
    public void similiInit()
    {
        speed = 1f;
        spr.scale = Vector3.one;
        transform.localScale = Vector3.one;
        vasTenDonc = false;
        teleporting = true;
    }

    /// <summary>
    /// Clears any leftover follower effect and any pending Puppet waits and updates from an earlier
    /// use. It counts one more bomb in MainChar.numBombs, then sets the sprite and the per-type
    /// layout. The counters are parked at 100000 until startEffect sets real values.
    /// </summary>
    public void init2()
    {
        if (myArea0 && myArea0.enabled)
        {
            myArea0.finishEffect();
            myArea0 = null;
        }
        supposedToExplode = false;

        pup.CancelWaitToDo(null);
        pup.CancelUpdate(null);
        speed = 1f;
        MainChar.numBombs++;

        GetComponent<BlinkingFlashInvisible>().stop();
        time = nextTickIn = 100000;
        if (FPI.sessionStats.currentMode != "Explosive Goat" && FPI.sessionStats.currentMode != "Team Explosive Goat")
            spr.SetSprite("power" + type);
        else if (isPowerupBombFromBombMode)
        {
            // Asks GetCarryDefinition for a random pick only until hasRandomed is set, so just the
            // first bomb after a reset is randomized.
            anim.Library = CameoList.inst.findAnimation(FPI.GetCarryDefinition(!GameMaster.helper.hasRandomed));
            isGoat = Orb.isitGoat(FPI.GetCarryDefinition(false));
            GameMaster.helper.hasRandomed = true;
            anim.Play("idle");
            Vector3 v3 =  FPI.currentCameo.bombMechePos;
            v3.z = 0.01f;
            meche.transform.localPosition = FPI.currentCameo.bombMechePos;
            posOfMeche = meche.transform.localPosition;
        }
        // Black is the resting tint; tickBomb and the spawn flash tween back to it.
        spr.color = new Color(0f, 0f, 0f, 1f);

        if (type == "Aura" || type == "Thieving")
        {
            diff = 0f;
            Vector3 p = transform.position;
            transform.position = p;
            overridedepth = true;
        }
        else if (type == "PiggyBank")
        {
            spr.scale = new Vector3(1f, 1f, 1f);
            // The piggy bank starts fully transparent. It waits 20 frames before it pops coins.
            spr.color = new Color(0f, 0f, 0f, 0f);
            upd = null;
            if (!myMaster.isAI)
                AudioController.PlayWithController("powerup_piggybank_spawn_000", myMaster.getMyUserId());
            else
                AudioController.Play("powerup_piggybank_spawn_000");
            pup.WaitToDo(popMyCoins, 20);
        }
        else
            overridedepth = false;

        renderer.enabled = true;

        setSizeDiff();
    }

    /// <summary>
    /// Remembers the spot where the coins start, so the shootCoin and piggyDisappear tweens return
    /// to it. It zeroes the owner's stolenPoints and, 113 frames later, starts the disappear
    /// sequence.
    /// </summary>
    void popMyCoins()
    {
        piggyPos = transform.position;
        ShootOverTime(500, 1, 100, myMaster);
        myMaster.stolenPoints = 0;
        pup.WaitToDo(piggyDisappear, 113);
    }

    /// <summary>
    /// Ends a teleport. An explosion that was asked for during it fires now, by type.
    /// </summary>
    public void unteleport()
    {
        teleporting = false;
        if (supposedToExplode)
        {
            if (type == "Bomb")
                explode();
            else if (type == "StealingCross")
                explodeCross();
        }
        supposedToExplode = false;
    }

    protected override void startEffect()
    {
        base.startEffect();
        // The owner's advantage widens the bomb and cross radius. For example, advantage 2 gives a
        // bomb range of 1 + 2×0.15 = 1.3.
        advantage = myMaster.calculateAdvantage();
        if (type == "Bomb")
        {
            range = 1f + advantage * 0.15f;

            if (FPI.sessionStats.currentMode == "Explosive Goat" || FPI.sessionStats.currentMode == "Team Explosive Goat")
            {
                if (isPowerupBombFromBombMode)
                    range = 0.9f + (MainChar.numBombs + myMaster.numEggs*1f) * 0.1f;
            }
            // At speed 1 the fuse is 295 frames, with a tick every 61 updates. Ticks come at about
            // 234, 173 and 112 frames remaining; at 51 the last call starts. After one resetAll
            // (speed 1.4) the values are 210 and 42, with threshold 67.
            time = (int)(295f / speed);
            nextTickIn = (int)(60f / speed);
            showAreaBomb();

            if (!myMaster.isAI && FPI.sessionStats.currentMode != "Explosive Goat" && FPI.sessionStats.currentMode != "Team Explosive Goat")
                AudioController.PlayWithController("Frost Bomb Spawn", myMaster.getMyUserId());
            else
                AudioController.Play("Frost Bomb Spawn");
        }
        else if (type == "StealingCross")
        {
            // The cross lasts 750 frames; showAreaCross makes it a threat after (int)(750×0.25) =
            // 187 frames. The global "explose" event can set it off at any time.
            range = 1.35f + advantage * 0.20f;
            time = 750;
            nextTickIn = -1;
            showAreaCross();
            GameMaster.caller.Listen("explose", explodeCross);
            if (!myMaster.isAI)
                AudioController.PlayWithController("Cross-Steal Spawn", myMaster.getMyUserId());
            else
                AudioController.Play("Cross-Steal Spawn");
        }
        else if (type == "Aura" || type == "SlashDash" || type == "Thieving" || type == "SuperToto")
        {
            time = 640;
            nextTickIn = -1;
            if (type == "Aura")
            {
                if (!myMaster.isAI)
                    AudioController.PlayWithController("powerup_frogshield_000", myMaster.getMyUserId());
                else
                    AudioController.Play("powerup_frogshield_000");
            }
            else if (type == "SuperToto")
            {
                if (!myMaster.isAI)
                    AudioController.PlayWithController("Toto Crown Spawn", myMaster.getMyUserId());
                else
                    AudioController.Play("Toto Crown Spawn");
            }
        }
        else if (type == "Bleeding")
        {
            time = 540;
            nextTickIn = -1;
            startCloud();
            if (!myMaster.isAI)
                AudioController.PlayWithController("Curse Slow Spawn", myMaster.getMyUserId());
            else
                AudioController.Play("Curse Slow Spawn");
        }
        else if (type == "Magnet" || type == "ReverseMagnet")
        {
            time = 660;
            nextTickIn = -1;
            if (type == "Magnet")
            {
                if (!myMaster.isAI)
                    AudioController.PlayWithController("Magnet Spawn", myMaster.getMyUserId());
                else
                    AudioController.Play("Magnet Spawn");
            }
            else
            {
                if (!myMaster.isAI)
                    AudioController.PlayWithController("Reverse Magnet Spawn", myMaster.getMyUserId());
                else
                    AudioController.Play("Reverse Magnet Spawn");
            }
        }
        else if (type == "PiggyBank")
        {
            time = 90;
            // The bank's 500 points go out over its 90-frame life, alongside the coin pop that
            // init2 scheduled.
            distributeOverTime(500, 20, 90, myMaster);
            spr.color = new Color();
            nextTickIn = -1;
        }
        else if (type == "Bundle")
        {
            // Bundle and Tomb leave nextTickIn where it was, so they get no tick.
            time = 720;
            if (!myMaster.isAI)
                AudioController.PlayWithController("power_bundle", myMaster.getMyUserId());
            else
                AudioController.Play("power_bundle");
        }
        else if (type == "Tomb")
        {
            if (!myMaster.isAI)
                AudioController.PlayWithController("powerup_drill", myMaster.getMyUserId());
            else
                AudioController.Play("powerup_drill");
            time = 720;
        }
        else
        {
            time = 450;
            nextTickIn = -1;
        }

        // Magnets show their attract or repulse area on the tick 20 frames in, not at once.
        if (type == "Magnet" || type == "ReverseMagnet")
            nextTickIn = 20;

        if (FPI.sessionStats.currentMode != "Explosive Goat" && FPI.sessionStats.currentMode != "Team Explosive Goat")
            myMaster.startEffect(type);

        // These types keep the follower hidden. The blink near the end of Aura, Thieving and Tomb
        // targets the owner's aura or drill object instead, and the spawn flash tween "col" is
        // stopped.
        if (type == "Aura" || type == "Thieving" || type == "Tomb")
        {
            spr.color = new Color();
            renderer.enabled = false;
            pup.GetTween("col").Kill();
        }


        teleporting = false;
    }

    /// <summary>
    /// Restarts the current effect faster. The old bomb area goes away, so showAreaBomb builds a
    /// new one. effectStarted stays false for 10 frames while startEffect runs again.
    /// </summary>
    public override void resetAll()
    {
        if (myArea != null)
            myArea.disappear();
        speed += 0.4f;
        myArea = null;
        effectStarted = false;
        pup.CancelWaitToDo();
        startEffect();
        pup.WaitToDo(delegate
        {
            effectStarted = true;
        }, 10);
    }

    /// <summary>
    /// The cloud is placed above and behind the power-up, then follows its transform until it is
    /// finished.
    /// </summary>
    private void startCloud()
    {
        GameObject myArea1 = Pooled.instantiate("curseSmoke");
        myArea1.transform.position = transform.position;
        myArea1.transform.Translate(new Vector3(0f, 11f, 60f));
        myArea0 = myArea1.GetComponent<FollowingEffect>();
        myArea0.init2(transform, -1f);
    }

    /// <summary>
    /// diffForGoat defaults to 30. Types that have no case, and Bundle, keep the inherited `diff`.
    /// </summary>
    private void setSizeDiff()
    {
        diffForGoat = 30f;
        switch (type)
        {
            case "Mask":
                diffForGoat = 23f;
                diff = 19f;
                break;
            case "Bomb":
                diffForGoat = 40f;
                diff = -5f;
                break;
            case "StealingCross":
                diffForGoat = 45f;
                diff = 0f;
                break;
            case "Aura":
                diffForGoat = 37f;
                diff = 0f;
                break;
            case "SuperToto":
                diffForGoat = 11f;
                diff = 0f;
                break;
            case "Bleeding":
                diffForGoat = 32f;
                diff = 0f;
                break;
            case "Magnet":
                diffForGoat = 39f;
                diff = -3f;
                break;
            case "Tomb":
                diffForGoat = 20f;
                diff = -3f;
                break;
            case "Bundle":
                diffForGoat = 34;
                break;
            case "ReverseMagnet":
                diffForGoat = 35f;
                diff = -5f;
                break;
        }

        psssh.SetActive(false);
        // Only the bomb shows its spark, 5 frames after setup.
        if (type == "Bomb")
        {
            pup.WaitToDo(delegate
            {
                psssh.SetActive(true);
            }, 5);
        }
        
        
        transform.localScale = new Vector3(1f, 1f, 1f);
        // For example, a Bomb puts topOfHead 40 units above the power-up.
        topOfHead.localPosition = new Vector3(0f, diffForGoat, 0f);
        
    }

    /// <summary>
    /// A Mask lasts as long as its seeker's numTime, not `time`. Other types use the post-decrement
    /// check: with time 640, the blink comes at time 60 (update 580) and the stop when 0 is read
    /// (update 641).
    /// </summary>
    protected override void update()
    {
        base.update();
        if (type == "Mask")
        {
            if (myMaster.seeker == null || myMaster.seeker.numTime <= 0)
                stopEffect();
            return;
        }

        // A bomb is not stopped when its time runs out. It ends only by exploding.
        if (time-- == 0)
        {
            if (type != "Bomb")
                stopEffect();
        }
        else if (time == 60)
            almostStopEffect();

        // The last-call countdown sets time to 95, so this final squash comes 87 frames after it
        // starts.
        if (type == "Bomb" && time == 8)
            tickBomb(5, 1f, true);

        // nextTickIn = -1 turns ticking off, because the counter then moves away from zero.
        if (nextTickIn-- == 0)
            updateTick();
    }
    /// <summary>
    /// A pitch in [0.56, 0.57] means the last countdown step, so the bomb explodes in place of
    /// ticking.
    /// </summary>
    private void tickSound(float p = 1)
    {
        if (p >= 0.56 && p <= 0.57)
        {
            explode();
            return;
        }

        AudioObject q;
        if (FPI.sessionStats.currentMode != "Explosive Goat" && FPI.sessionStats.currentMode != "Team Explosive Goat")
            q = AudioController.Play("Frost Bomb Tick");
        else
            q = AudioController.Play("wha");
        if (q)
            q.audio.pitch = p;
    }

    /// <summary>
    /// Warns that about 61 frames remain by blinking whichever object shows the effect. Bombs and
    /// crosses give no warning.
    /// </summary>
    private void almostStopEffect()
    {
        if (type != "Bomb" && type != "StealingCross")
        {
            if (type == "Aura" || type == "Thieving")
                myMaster.myAura.GetComponent<BlinkingFlashInvisible>().Blink();
            else if (type == "Tomb")
                myMaster.myDrill.GetComponent<BlinkingFlashInvisible>().Blink();
            else
                GetComponent<BlinkingFlashInvisible>().Blink();
            if (type == "Bundle")
                myMaster.blinkMyClones();
        }
    }

    /// <summary>
    /// Turns this power-up into a Mask that uses the owner's seeker sprite colour. update then ends
    /// it through the seeker, not the timer.
    /// </summary>
    public void fromMask(int tim)
    {
        spr.SetSprite("powerSeeker" + myMaster.myInfo.color);
        overridedepth = false;
        time = tim;
        type = "Mask";
        setSizeDiff();
        spr.color = new Color(0f, 0f, 0f, 1f);
        transform.localScale = Vector3.one;
    }

    private void updateTick()
    {
        if (type == "Bomb")
        {
            // Once the remaining time is within one last-call window, the bomb switches to the
            // fixed 95-frame timings table. It cancels any "resetBomb" wait and raises the threat
            // to 1000.
            if (time <= (int)(95f / speed))
            {
                time = 95;
                pup.CancelWaitToDo("resetBomb");
                int i = -1;
                myArea.myThreat = 1000f;
                myArea.beginLastCall();
                while (++i < timings.Length)
                {
                    TimingObj timing = timings[i];
                    if (i == 1)
                        pup.WaitToDo(becomeAThreat, timing.time);
                    // The delegate captures the loop-local `timing`, so each scheduled tick keeps
                    // its own pitch.
                    pup.WaitToDo(delegate
                    {
                        tickBomb(4, timing.pitch);
                    }, timing.time);
                }
                nextTickIn = -1;
            }
            else
            {
                nextTickIn = (int)(60f / speed);
                tickBomb(5);
            }
        }
        else if (type == "Magnet")
        {
            showAttract();
            nextTickIn = -1;
        }
        else if (type == "ReverseMagnet")
        {
            showRepulse();
            nextTickIn = -1;
        }
    }

    /// <summary>
    /// Each tick bumps the area and squash-stretches the sprite through chained tweens (1.8×0.75,
    /// then 0.68×1.5, then 1). The ending variant squashes to 1.5×0.68, then overshoots to 1.1×1.5,
    /// with no sound. The `time` parameter shadows the field.
    /// </summary>
    private void tickBomb(int time, float pitch = 1, bool ending = false)
    {
        bumpArea();
        spr.color = new Color(0f, 0f, 0f, 1f);
        if (ending)
        {
            pup.Tween(transform, 0.066f, new TweenParms().Prop("localScale", new Vector3(1.5f, 0.68f, 1f)).Ease(EaseType.EaseOutQuad).OnComplete(tickBombEnd2), "tick");
        }
        else
        {
            pup.Tween(transform, 0.066f, new TweenParms().Prop("localScale", new Vector3(1.8f, 0.75f, 1f)).Ease(EaseType.EaseOutQuad).OnComplete(tickBomb2), "tick");
            tickSound(pitch);
        }

        // The flash colour depends on the mode; tickBomb3 and tickBombEnd2 return it to black.
        if (FPI.sessionStats.currentMode != "Explosive Goat" && FPI.sessionStats.currentMode != "Team Explosive Goat")
            pup.Tween(spr, 0.066f, new TweenParms().Prop("color", new Color(0.5f, 0.5f, 0.5f, 1f)).Ease(EaseType.EaseOutQuad), "tick2");
        else
            pup.Tween(spr, 0.066f, new TweenParms().Prop("color", new Color(88f / 255, 16f / 255, 0, 1f)).Ease(EaseType.EaseOutQuad), "tick2");
    }

    void tickBombEnd2()
    {
        pup.Tween(transform, 0.133f, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.5f, 1f)).Ease(EaseType.EaseOutBack, 8f).OnComplete(delegate
        {
            spr.color = new Color(0f, 0f, 0f, 1f);
        }), "tick");
    }

    private void tickBomb2()
    {
        pup.Tween(transform, 0.066f, new TweenParms().Prop("localScale", new Vector3(0.68f, 1.5f, 1f)).Ease(EaseType.EaseOutQuad).OnComplete(tickBomb3), "tick");
    }

    private void tickBomb3(TweenEvent p_callbackData)
    {
        pup.Tween(transform, 0.066f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutQuad), "tick");
        pup.Tween(spr, 0.066f, new TweenParms().Prop("color", new Color(0f, 0f, 0f, 1f)).Ease(EaseType.EaseOutQuad), "tick2");
    }

    void bumpArea()
    {
        if (myArea)
            myArea.bump();
    }

    /// <summary>
    /// A falling sprite stretches with speed. At vY = -10, (vY+4.2) = -5.8 gives y = 1.083 and x =
    /// 0.959. From about vY = -18.2 the caps hold the scale at 1.2 × 0.9.
    /// </summary>
    public override void handleGoatAnim()
    {
        if (FPI.sessionStats.currentMode == "Collector" || pup.activeState == ActiveState.Interface || team || type == "Bomb" || type == "Tomb" || vasTenDonc)
            return;

        if (vY < -3.4f)
        {
            if (currentAnim != "fall")
                currentAnim = "fall";
            
            if (currentAnim == "fall" && !sprLanding)
            {
                Vector3 vector = spr.scale;
                vector.y = 1f + Mathf.Min(Mathf.Abs((vY + 4.2f) * 0.0143f), 0.2f);
                vector.x = 1f - Mathf.Min(Mathf.Abs((vY + 4.2f) * 0.0071f), 0.1f);
                spr.scale = vector;
            }
        }
        else if (vY >= -0.3f && currentAnim == "fall")
        {
            currentAnim = "land";
            if (!fullyAnimated)
            {
                sprLanding = true;
                pup.Tween(spr, 0.035f, new TweenParms().Prop("scale", new Vector3(1.35f, 0.7f, spr.scale.z)).Ease(EaseType.EaseOutQuad).OnComplete(goatLandingReturnToNormalStretch), "goatLanding" + instanceID);
            }
            else
                spr.scale = Vector3.one;
        }
    }

    private void showRepulse()
    {
        GameObject myArea1 = Pooled.instantiate("RepulseArea");
        myArea1.transform.position = transform.position;
        myArea1.transform.Translate(new Vector3(0f, 16f, 60f));
        myArea0 = myArea1.GetComponent<FollowingEffect>();
        myArea0.init2(transform, -1f);
    }

    private void showAttract()
    {
        GameObject myArea1 = Pooled.instantiate("AttractArea");
        myArea1.transform.position = transform.position;
        myArea1.transform.Translate(new Vector3(0f, 19f, 60f));
        myArea0 = myArea1.GetComponent<FollowingEffect>();
        myArea0.init2(transform, -1f);
    }

    /// <summary>
    /// The bomb area is reused across resetAll only if it still exists. Each call lowers its threat
    /// to 0 until the last call or becomeAThreat raises it.
    /// </summary>
    private void showAreaBomb()
    {
        if (myArea == null)
        {
            GameObject myArea1;
            if (FPI.sessionStats.currentMode == "Explosive Goat" || FPI.sessionStats.currentMode == "Team Explosive Goat")
            {
                myArea1 = Pooled.instantiate("explosionAreaBomb");
            }
            else
                myArea1 = Pooled.instantiate("explosionArea");
            myArea1.transform.position = transform.position;
            myArea1.transform.Translate(new Vector3(0f, 0f, -60f));
            myArea = myArea1.GetComponent<Area>();
        }
        myArea.myThreat = 0f;
        myArea.init2(transform, range);
    }

    private void showAreaCross()
    {
        GameObject myArea1 = Pooled.instantiate("stealingArea");
        myArea1.transform.position = transform.position;
        myArea1.transform.Translate(new Vector3(0f, 15f, 60f));
        myArea = myArea1.GetComponent<Area>();
        myArea.myThreat = 0f;
        myArea.init3(transform, 4f, range);
        pup.WaitToDo(becomeAThreat, (int)(time * 0.25f), "beginThreat");
    }

    /// <summary>
    /// Marks the owner as the one knocking and raises the area threat to 1000. "reconfigurePath"
    /// tells listeners to plan around it.
    /// </summary>
    private void becomeAThreat()
    {
        myMaster.isTheOneKnocking = true;
        myArea.myThreat = 1000f;
        GameMaster.caller.Call("reconfigurePath");
    }

    private void normalSprite()
    {
        spr.SetSprite("powerBomb");
    }

    /// <summary>
    /// Some types do their own cleanup first. "Mask" only resets time and stays, and "Finished"
    /// returns so a second call does nothing. Bomb, cross and piggy bank are pooled at once. Every
    /// other type shrinks to zero over 0.22 s before IMDoneICanDisappearForReal pools it.
    /// </summary>
    public void stopEffect(bool overrideForBomb = false)
    {
        switch (type)
        {
            case "Bomb":
                break;
            case "Base":
                break;
            case "Mask":
                time = 100;
                return;
            case "StealingCross":
                time = 100;
                GameMaster.caller.CancelListen("explose", explodeCross);
                break;
            case "Energy":
                break;
            case "Bleeding":
            case "x2":
                break;
            case "Aura":
                break;
            case "PiggyBank":
                pup.GetTween("popCenneScale").Kill();
                spr.scale = new Vector3(1f, 1f, 1f);
                break;
            case "Finished":
                return;
        }
        if (myArea != null)
        {
            myArea.disappear();
            myArea = null;
        }

        if (myArea0)
        {
            myArea0.finishEffect();
            myArea0 = null;
        }

        if (type != "PiggyBank" && type != "Bomb" && type != "StealingCross")
        {
            vasTenDonc = true;

            if (pup.GetTween("goatLanding" + instanceID) != null)
                pup.GetTween("goatLanding" + instanceID).Kill();
            spr.color = UnityEngine.Color.black;
            pup.Tween(spr, 0.22f, new TweenParms().Prop("scale", new Vector3(0, 0, spr.scale.z)).Ease(EaseType.EaseInBack, 2.33f).OnComplete(IMDoneICanDisappearForReal), "powerUpGoingAway" + instanceID);
        }
        else
        {
            myMaster.stopEffect(type);
            pool.pool();
            type = "Finished";
        }
    }

    /// <summary>
    /// Runs when the shrink tween completes. It ends the owner's effect, returns this object to its
    /// pool and marks it finished.
    /// </summary>
    void IMDoneICanDisappearForReal()
    {
        myMaster.stopEffect(type);
        pool.pool();
        type = "Finished";
    }

    /// <summary>
    /// Blows up the stealing cross. It stops listening for "explose", spawns the stealing explosion
    /// with the current static range at this position, updates the owner's stats and epicenter,
    /// then ends the effect.
    /// </summary>
    private void explodeCross()
    {
        if (teleporting)
        {
            supposedToExplode = true;
            teleporting = false;
            return;
        }
        MainChar.rumbleAll(150, 50, 20);
        GameMaster.caller.Call("BigCamShake");
        myMaster.isTheOneKnocking = false;
        myMaster.myTeam.playerStats.caughtWithCrossThisExpl = 0f;
        myMaster.interruptDashOnHit();
        AudioController.Play("Cross-Steal Blast");
        GameMaster.caller.CancelListen("explose", explodeCross);
        GameMaster.camShaker.shock(60, 25f, 25f, 10, 0.5f, 1);
        GameObject myArea1 = Pooled.instantiate("stealingExplosion");
        myArea1.GetComponent<MegaBoom>().init2(myMaster, range);
        myMaster.stopAndComeInFront();
        myArea1.transform.position = transform.position;
        myArea = null;
        myMaster.myTeam.playerStats.crosses++;
        myMaster.epicenter = myMaster.transform.position;
       
        stopEffect();
    }

    /// <summary>
    /// Like explodeCross, this waits if a teleport is in progress. The old area is told to follow
    /// the spawned explosion before the reference is dropped.
    /// </summary>
    private void explode()
    {

        if (teleporting)
        {
            supposedToExplode = true;
            teleporting = false;
            return;
        }
        GameMaster.caller.Call("BigCamShake");
        MainChar.rumbleAll(150, 50, 10);
        myMaster.isTheOneKnocking = false;
        myMaster.myTeam.playerStats.caughtWithBombThisExpl = 0f;
        myMaster.interruptDashOnHit();
        AudioController.Play("Frost Bomb Explode");
        myArea.disappear();
        GameMaster.caller.CancelListen("explose", explode);
        GameMaster.camShaker.shock(35, 25f, 25f, 10, 0.5f, 1);

        GameObject myArea1 = Pooled.instantiate("explosion");
        myArea1.GetComponent<MegaBoom>().init2(myMaster, range);
        myArea1.transform.position = transform.position;
        myArea.toFollow = myArea1.transform;
        myArea = null;
        pup.GetTween("tick2").Kill();
        myMaster.myTeam.playerStats.bombs++;

        if (FPI.sessionStats.currentMode == "Explosive Goat" || FPI.sessionStats.currentMode == "Team Explosive Goat")
        {
            if (FPI.sessionStats.currentMode == "Team Explosive Goat")
                FollowingGoatTeam.deleteGoat();

            // fake is true only around loseTheGoat and unstun. The dash interrupt and the new
            // bonus are scheduled for 3 and 15 frames later, in Play state.
            fake = true;
            myMaster.dashing = myMaster.dashing2 = false;
            myMaster.loseTheGoat();
            myMaster.unstun();

            PuppetMaster.WaitToDo(delegate
            {
                myMaster.interruptDashOnHit();
            }, 3, ActiveState.Play);

            PuppetMaster.WaitToDo(delegate
            {
                GameMaster.helper.spawnBonus(false);
            }, 15, ActiveState.Play);

            fake = false;

            GameMaster.caller.Call("nestTouched");
            GameMaster.caller.Call("BombExploded");
            GameMaster.caller.Call("GoatCarrierChanged0");
        }
        stopEffect();
    }

    /// <summary>
    /// Pools the object at once and detaches it from its owner and both areas, with no
    /// end-of-effect call to the owner.
    /// </summary>
    internal void getRemoved()
    {
        pool.pool();
        myMaster = null;
        if (myArea0)
        {
            myArea0.finishEffect();
            myArea0 = null;
        }

        if (myArea != null)
        {
            myArea.disappear();
            myArea = null;
        }
    }

    /// <summary>
    /// One coin pop. It flashes white and squashes while dropping 20 units below piggyPos. The
    /// scale tween's completion moves the bank back to piggyPos, and the move tweens' completion
    /// stretches it to 0.6×1.4.
    /// </summary>
    private void shootCoin()
    {
        spr.color = Color.white;
        spr.transform.position = piggyPos;
        pup.Tween(spr, 0.07f, new TweenParms().Prop("scale", new Vector3(1.4f, 0.5f, 1f)).Prop("color", Color.black).Ease(EaseType.EaseOutSine).OnComplete(piggyBackToNormalScale), "popCenneScale");
        pup.Tween(transform, 0.07f, new TweenParms().Prop("position", piggyPos + new Vector3(0f, -20f, 0f)).Ease(EaseType.EaseOutQuad).OnComplete(piggyBackToNormalMove), "popCenneMove");
    }

    private void piggyBackToNormalMove()
    {
        pup.Tween(spr, 0.09f, new TweenParms().Prop("scale", new Vector3(0.6f, 1.4f, 1f)).Prop("color", Color.black).Ease(EaseType.EaseOutBack), "popCenneScale");
    }

    private void piggyBackToNormalScale()
    {
        pup.Tween(transform, 0.09f, new TweenParms().Prop("position", piggyPos).Ease(EaseType.EaseOutBack).OnComplete(piggyBackToNormalMove), "popCenneMove");
    }

    /// <summary>
    /// Pays the owner the bank's 500 points. It restores the scale, drops 10 units, then shrinks to
    /// 0.01 and stops the effect.
    /// </summary>
    private void piggyDisappear()
    {
        pup.Tween(spr, 0.1f, new TweenParms().Prop("scale", new Vector3(1f, 1f, 1f)).Prop("color", Color.black).Ease(EaseType.EaseOutBack).OnComplete(piggyDisappear2), "popCenneScale");
        pup.Tween(transform, 0.1f, new TweenParms().Prop("position", piggyPos + new Vector3(0f, -10f, 0f)).Ease(EaseType.EaseOutBack), "popCenneMove");
        myMaster.getPoints(500, false);
    }

    private void piggyDisappear2()
    {
        pup.Tween(spr, 0.14f, new TweenParms().Prop("scale", new Vector3(0.01f, 0.01f, 1f)).Prop("color", Color.black).Ease(EaseType.EaseInBack).OnComplete(piggyDisappear3), "popCenneScale");
    }

    private void piggyDisappear3()
    {
        stopEffect();
    }

    /// <summary>
    /// A bomb flips through the sprite scale, not the transform, so the fuse and spark are scaled
    /// separately. Their stored positions are multiplied by the scale, so x = -1 mirrors them, and
    /// the fuse tilts -23° or 23° by facing.
    /// </summary>
    internal void goScale(Vector3 vector3)
    {
        if (type == "Bomb")
        {
            spr.scale = vector3;
            if (isPowerupBombFromBombMode)
            {
                meche.transform.localPosition = new Vector3(posOfMeche.x * vector3.x, posOfMeche.y * vector3.y, 0.01f);
                meche.transform.GetComponent<tk2dSprite>().scale = vector3;
                meche.transform.localRotation = vector3.x > 0 ? Quaternion.Euler(new Vector3(0, 0, -23)) : Quaternion.Euler(new Vector3(0, 0, 23));
            }
            psssh.transform.localPosition = new Vector3(posOfPsssh.x * vector3.x, posOfPsssh.y * vector3.y, 0.01f);
            psssh.transform.GetComponent<tk2dSprite>().scale = vector3;
        }
        else
        {
            transform.localScale = vector3;
        }
    }

    /// <summary>
    /// Spawn flash, skipped in the bomb modes. The power-up is reparented under a helper placed so
    /// the helper's origin falls on the sprite's visual centre. The helper then scales 0.5 → 2.5 →
    /// 1 about that centre, while the colour fades from white to black. Updates stay suspended
    /// until initForGood resumes them.
    /// </summary>
    internal void stopMeInitFlashAndStuff()
    {
        if(FPI.sessionStats.currentMode == "Explosive Goat" || FPI.sessionStats.currentMode == "Team Explosive Goat")
            return;

        if (centerer == null)
            centerer = new GameObject().transform;
        centerer.localScale = new Vector3(1f, 1f, 1f);
        centerer.localPosition = transform.localPosition;
        // The offset of the rendered centre from the pivot. Placing the child at -p0 puts that
        // centre on the helper's origin.
        Vector3 p0 = renderer.bounds.center - transform.position;
        transform.parent = centerer;
        transform.localPosition = -p0;
        spr.color = Color.white;
        centerer.localScale = new Vector3(0.5f, 0.5f, 1f);
        pup.Tween(spr, 0.2f, new TweenParms().Prop("color", Color.black).Delay(0.05f), "col");
        pup.Tween(centerer, 0.1f, new TweenParms().Prop("localScale", new Vector3(2.5f, 2.5f, 1f)).Ease(EaseType.EaseOutQuart).OnComplete(StopMeInitFlashAndStuff2), "col2");

        Pooled.instantiate("sparkle").transform.position = centerer.position + new Vector3(10f, 10f, -1);
        pup.SuspendUpdate();
    }

    private void StopMeInitFlashAndStuff2(TweenEvent p_callbackData)
    {
        pup.Tween(centerer, 0.23f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCubic).OnComplete(finishInit), "col2");
    }

    /// <summary>
    /// Unparents once the pop ends, keeping the current world position.
    /// </summary>
    private void finishInit(TweenEvent p_callbackData)
    {
        transform.parent = null;
    }

    /// <summary>
    /// Gives the power-up an upward vY of 10 and resumes the updates that stopMeInitFlashAndStuff
    /// suspended.
    /// </summary>
    internal void initForGood()
    {
        vY = 10f;
        transform.parent = null;
        pup.ResumeUpdate();
    }

    /// <summary>
    /// Recomputes the bomb-mode range from the current bomb and egg counts and resizes the live
    /// area. myArea must exist.
    /// </summary>
    internal void updateArea()
    {
        range = 0.9f + (MainChar.numBombs + myMaster.numEggs*1f) * 0.1f;
        myArea.updateRange(range);
    }
}
