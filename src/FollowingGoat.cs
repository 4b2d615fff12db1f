/*
 * A carried object that jumps from where it is onto a followed transform, rides a fixed height
 * above it, and plays fall and landing animations. beginFollow registers one "follow" update on
 * the inherited pup that calls whatever upd holds. Switching upd from updateJump to update
 * therefore changes behaviour without registering again. updateJump eases x toward the target
 * while coef shrinks, then hands over to update, which keeps x on the target and lets gravity drop
 * the object to diff plus diff2 above it. The first landing in update starts the effect; disappear
 * pools or destroys the object.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class FollowingGoat : CoinsDistributor, IPoolable
{
    protected Transform toFollow;
    public float diff = 30;
    public float diff2;
    protected float vY;
    public static FollowingGoat instance;
    protected string currentAnim;
    public tk2dSprite spr;
    protected tk2dSpriteAnimator anim;
    public Action upd;
    protected bool overridedepth;
	public bool effectStarted;
	
	public bool fake;
	
	protected bool isPowerup;
	
	public bool supposedToFollow = true;
	
	public Transform topOfHead;
	
	public MainChar myMaster;
	
	public Action onLand;
	
	public Pooled pool;

    public bool team;
	
	protected int instanceID;
	
	/// <summary>
	/// Set while a landing squash tween runs, so the fall stretch in handleGoatAnim does not
	/// overwrite it.
	/// </summary>
	protected bool sprLanding;
	
	protected bool fullyAnimated;
	
	public bool isGoat;
    
    public override void Awake()
    {
        this.topOfHead = this.transform.FindChild("top");
		
		this.pool = this.GetComponent<Pooled>();
		
		this.spr = this.GetComponent<tk2dSprite>();
        this.anim = this.GetComponent<tk2dSpriteAnimator>();
		
        instanceID = this.gameObject.GetInstanceID();
		
		// When false, landings add a squash-and-stretch tween; the underwater level with the Goat
		// carry definition forces false.
		this.fullyAnimated = FPI.currentCameo.fullyAnimated;
		
		if (FPI.currentInfo.systemName == "level_05_underwater" && FPI.GetCarryDefinition(false) == "Goat")
		{
			fullyAnimated = false;
		}

        base.Awake();
    }

    private int spawnBubbleTimer = 120;
	
	private float coef = 5;

    public void beginFollow(Transform character, bool startTransfer = true)
    {
		if (this.anim != null)
		{
			this.currentAnim = "idle";
			this.anim.Play(this.currentAnim);
		}
		
		diff2 = 0;

        this.toFollow = character;
        this.vY = 12f;
		

        this.upd = this.updateJump;
        // The delegate reads upd on every call, so a later assignment to upd takes effect on the
        // next update.
        this.pup.SetUpdate(delegate { this.upd(); }, "follow", 0, true);
		
		this.coef = 5f;
		
		// With startTransfer false, effectStarted keeps its value, so a goat whose effect already
		// ran does not start it again on landing.
		if (startTransfer) 
		{	
			this.effectStarted = false;
		}
		
		Vector3 p = this.transform.position;
		
		Vector3 toF = this.toFollow.position;
		
		
		// A target more than 60 units away (z included) sends updateJump down the homing path
		// first.
		if ((p- toF).magnitude > 60)
		{
			this.specialFarUpdate = true;
		}

        if (this.team)
        {
			// Team copies take their sprite from the static instance, so that instance must be set
			// before a team goat begins following.
			this.setSpriteTeamOf(FollowingGoat.instance);
			this.fullyAnimated = false;
        }
    }

    public bool specialFarUpdate
    {
        get;
        set;
    }

    private void updateJump()
    {
        
        Vector3 p = this.transform.position;

        Vector3 toF = this.toFollow.position;
		


        if (this.specialFarUpdate)
        {
			// Far path: aim 60 units above the target, pull x by 0.4 of the gap over a coef that
			// shrinks 4% per frame, and pull y up only while it is below that point.
			toF.y += 60;
			
			this.coef *= 0.96f;
			
			p.x -= (p.x - toF.x)/this.coef*0.4f;
			
			if (p.y - toF.y < 0)
			{
				p.y -= (p.y - toF.y)/this.coef*0.5f;
			}
			
			p.y += this.vY;
			
			this.vY -= 0.8f;
			
			// The cast to Vector2 ignores z. Within 70 units, the pending upward pull is folded
			// into vY and the normal jump takes over with coef unchanged.
			if (((Vector2)(p - toF)).magnitude < 70)
			{
				this.vY = -((p.y - toF.y)/this.coef*0.5f) + this.vY;
				
				this.specialFarUpdate = false;
			}
			
            this.transform.position = p;
            
            return;
        }
		
        // Only a strong launch is damped, e.g. the initial 12 becomes 10.56, then 9.76 after
        // gravity; the next frame is below 10 and is not damped.
        if (this.vY > 10f && !this.effectStarted)
        {
            this.vY *= 0.88f;
        }
		
        this.vY -= 0.8f;
		
        // x closes 1/coef of the gap each frame, 20% at first. coef falls 0.2 per frame, so from 5
        // the landing clamp is allowed from the 9th frame (3.2), and upd switches to update after
        // about 15 frames.
        p.x -= (p.x - toF.x)/this.coef;
		
        p.z = 120f;
		
		this.coef -= 0.2f;
		
		if (this.coef <= 2f)
		{
			this.upd = this.update;
		}
		
		p.y += this.vY;

        float highestPossibleY = toF.y + this.diff + this.diff2;
        if (p.y < highestPossibleY && this.coef < 3.3f)
        {
            this.vY = 0f;
            // Snapping to the resting height stops the fall; onLand fires once and is then
            // cleared.
            p.y = highestPossibleY;
			
			if (this.onLand != null)
			{
				this.onLand.Invoke();
				this.onLand = null;
			}
        }
		
		handleGoatAnim();

        this.transform.position = p;
    }

    private void loseTheGoat()
    {
        if (this.toFollow != null)
        {
            this.toFollow.SendMessage("loseTheGoat", SendMessageOptions.DontRequireReceiver);
        }
    }

    virtual protected void startEffect()
    {
      
    }
	
    virtual protected void update()
    {
		// toFPos starts as the target's position so x follows it exactly; y is replaced by this
		// object's own y plus vY.
		Vector3 toFPos = this.toFollow.position;
		
		float highestPossibleY = toFPos.y + this.diff + this.diff2;
		
        toFPos.y = this.transform.position.y;
        toFPos.y += this.vY;

        // if effect not started same acceleration.
        // else slower acceleration.
		if (!this.effectStarted)
		{
			this.vY -= 0.8f;
		}
		else
		{
			this.vY -= 0.3f;
		}
        
        toFPos.z = 120;

        if (toFPos.y < highestPossibleY)
        {
            this.vY = 0;
            toFPos.y = highestPossibleY;
			
			if (this.onLand != null)
			{
				this.onLand.Invoke();
				this.onLand = null;
			}
			
            // effectStarted limits this block to the first landing. A powerup skips the carrier
            // notification; a fake goat instead makes its master lose it and then disappears.
            if (!this.effectStarted)
            {
                this.startEffect();
                this.effectStarted = true;
                if (!this.isPowerup)
                {
                    if (!this.fake)
                    {
                        GameMaster.caller.Call("GoatCarrierChanged");
                    }
                    else
                    {
                        if (this.toFollow != null) this.myMaster.SendMessage("loseTheGoat", SendMessageOptions.DontRequireReceiver);

                        this.disappear();
                    }
                }
            }
        }

		handleGoatAnim();
		
        this.transform.position = toFPos;
    }

    virtual public void handleGoatAnim()
    {
		// No fall or landing animation for powerups, team goats, Collector mode, or while pup is
		// in the Interface state.
		if (this.isPowerup || FPI.sessionStats.currentMode == "Collector" 
		|| this.pup.activeState == ActiveState.Interface || this.team)
		{
			return;
		}
		
		if (this.vY < -4.2f)
		{
			if (this.currentAnim != "fall")
			{
				this.currentAnim = "fall";
				this.anim.Play(this.currentAnim);
			}
			
			if (this.currentAnim == "fall" && !this.sprLanding)
			{
				Vector3 sc = this.spr.scale;

                // Stretch grows with fall speed past -4.2: at vY -10 the gap is 5.8, giving a y
                // scale of about 1.083 and an x scale of about 0.959; the caps are 1.2 and 0.9.
                sc.y = 1f + Mathf.Min(Mathf.Abs((this.vY + 4.2f)*0.0143f), 0.2f);

                sc.x = 1f - Mathf.Min(Mathf.Abs((this.vY + 4.2f) * 0.0071f), 0.1f);
				
				this.spr.scale = sc;
			}
		}
		else if (this.vY >= -0.3f && currentAnim == "fall")
		{
			// A landing is detected once the fall has nearly stopped (vY at least -0.3) while the
			// fall clip is current.
			this.currentAnim = "land";
			
			this.anim.Play(this.currentAnim);
			
			this.anim.AnimationCompleted = this.goBackToIdle;
			
			if (!this.fullyAnimated)
			{
				this.sprLanding = true;

				// The tween id includes instanceID so goats never share one; the squash goes to
				// 1.35 by 0.7, then goatLandingReturnToNormalStretch eases back to 1.
				this.pup.Tween(this.spr, 0.035f,
				new TweenParms().Prop("scale",
				new Vector3(1.35f, 0.7f, 
				this.spr.scale.z)).Ease(EaseType.EaseOutQuad).OnComplete(this.goatLandingReturnToNormalStretch), "goatLanding" + instanceID);
				
				this.pup.WaitToDo(this.goatLandingReturnToIdle, 6, "goatReturnToIdleNotFullyAnimated");
			}
			else
			{
				this.spr.scale = Vector3.one;
			}
		}
		
    }
	
	protected void goatLandingReturnToNormalStretch()
	{
		this.pup.Tween(this.spr, 0.55f,
		new TweenParms().Prop("scale",
		Vector3.one).Ease(EaseType.EaseOutBack, 1.88f), "goatLanding" + instanceID);
	}
	
	private void goatLandingReturnToIdle()
	{
		this.currentAnim = "idle";
		this.anim.Play(this.currentAnim);
	}
	
    private void goBackToIdle(tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2)
    {
        // It unhooks itself so that later completed clips do not restart idle.
        this.anim.AnimationCompleted = null;
        this.currentAnim = "idle";
        this.anim.Play(this.currentAnim);
    }

    virtual public void disappear()
    {
        this.toFollow = null;
		this.fake = true;
		
		// Without a Pooled component, the object is destroyed instead.
		if (this.pool)
		{
			this.pool.pool();
		}
		else
		{
			Destroy(this.gameObject);
		}
    }


    public void init()
    {
        similiInit();
    }

    public void similiInit()
    {
		if (GameMaster.helper == null)
		{
			return;
		}
		
        fullyAnimated = FPI.currentCameo.fullyAnimated;
		
        if (FPI.currentInfo.systemName == "level_05_underwater" && FPI.GetCarryDefinition(false) == "Goat")
        {
            fullyAnimated = false;
        }
    }

    internal void explodeInPoints()
    {
        
        FollowingGoat.instance = null;
		
		this.myMaster.loseTheGoat0();
		
		// The 500-point award and disappear are both scheduled with a delay of 60.
		this.distributeOverTime(500, 0, 60, this.myMaster);
		
		this.pup.WaitToDo(delegate()
		{
			this.myMaster.getPoints(500, false);
		}, 60);
        
        this.pup.WaitToDo(this.disappear, 60);
    }

    public virtual void resetAll()
    {
    }
	
	
    internal void setSpriteTeamOf(FollowingGoat goat)
    {
        string s = goat.spr.CurrentSprite.name;
		
		string def = FPI.GetCarryDefinition(false);
		
		if (def == "Goat" || def == "GoatBomb")
		{
			switch (FPI.sessionStats.currentMode)
            {
            case "Goat Chase":
                s = "goatTeam_lv1";
                break;
            case "Team Goat":
                s = "goatTeam_lv1";
                break;
            case "Collector":
                s = "goatTeam_lv1";
                break;
            case "Team Explosive Goat":
                s = "goatBombTeam";
                break;
            case "Explosive Goat":
                s = "goatBombTeam";
                break;
            default:
                s = "goatTeam_lv1";
                break;
            }
		}
		else
		{
			// For other carry definitions, the last character of the source sprite name becomes 4,
			// e.g. "name1" becomes "name4"; the name must be non-empty.
			s = s.Remove(s.Length-1);
			s = s.Insert(s.Length, "4");
		}

        this.spr.SetSprite(s);
    }
}
