/*
 * Drives the mode menu: it orders the GameMode children top to bottom, lists the available ones,
 * moves the selection among them, and slides the team panel in or out for team modes. begin must
 * be called before changeMode or selectNext, because it builds availableModes. changeMode stores
 * the chosen child's name in FPI.sessionStats.currentMode, which decideIfTeam then reads. With
 * instant true the panels snap into place; otherwise they are tweened after a delay of 33.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Game mode selecter.
/// </summary>
public class GameModeSelecter : MonoBehaviour
{
    private string currentMode;
    private List<string> availableModes;
    private GameMode[] allModes;
    private int current;
    private Puppet pup;
    public static GameModeSelecter inst;
    private Vector3 origPos;
    private bool inTeamMode;
    private tk2dClippedSprite bgTeam;
    private tk2dClippedSprite vsBlock;

    private void Awake()
    {
        this.origPos    = base.transform.localPosition;
        this.pup        = base.GetComponent<Puppet>();
        this.allModes   = base.GetComponentsInChildren<GameMode>();
        // Sorts by descending local y, so index 0 is the topmost mode.
        Array.Sort(this.allModes, this.comparer);
        this.bgTeam     = GameObject.Find("backgroundMulti").GetComponent<tk2dClippedSprite>();
        this.vsBlock    = GameObject.Find("vsBlock").GetComponent<tk2dClippedSprite>();
    }

    private void OnEnable()
    {
        inst = this;
    }

    private int comparer(GameMode x, GameMode y)
    {
        // The difference is truncated to int, e.g. x at y 100 against y at 50 gives -50, so x
        // comes first; positions less than 1 apart compare as equal.
        return (int)(y.transform.localPosition.y - x.transform.localPosition.y);
    }

    public bool modeIsAvailable(string mode)
    {
        return base.transform.FindChild(mode).GetComponent<GameMode>().isAvailable;
    }

    public void begin()
    {
        base.GetComponent<Page>().show(false, false);
        this.availableModes = new List<string>();
        foreach (GameMode gameMode in this.allModes)
        {
            gameMode.showAvailable();
            if (gameMode.isAvailable)
            {
                this.availableModes.Add(gameMode.name);
            }
        }
        // Assumes at least one mode is available, since index 0 is read.
        this.changeMode(0, true);
    }

    public void changeMode(int mode, bool instant = false)
    {
        FPI.sessionStats.newSession(false);

        // mode indexes availableModes, not allModes, and must be within its range.
        Transform transform = base.transform.FindChild(this.availableModes[mode]);
        if (instant)
        {
            foreach(GameMode theMode in this.allModes)
            {
                theMode.unselect();
            }

            transform.GetComponent<GameMode>().select();

			this.pup.WaitToDo(delegate()
			{
				Master.caller.Call("changeBalloon");
			}, 20);

        }
        else
        {
            foreach (GameMode gameMode2 in this.allModes)
            {
                gameMode2.unselect();
            }
            transform.GetComponent<GameMode>().select();

            // The delayed call reads currentMode when it fires, and that value is set a few lines
            // below.
            this.pup.WaitToDo(this.decideIfTeam, 33, "decideIfTeam");
        }
        this.current = mode;
        FPI.sessionStats.currentMode = transform.name;

		if (instant)
		{
			this.decideIfTeam(true);
		}
    }
	
	private void decideIfTeam()
	{
		Master.caller.Call("changeBalloon");

		this.decideIfTeam(false);
	}
	
	private void decideIfTeam(bool instant)
	{
        if (FPI.sessionStats.currentMode == "Team Goat" || FPI.sessionStats.currentMode == "Goat" || FPI.sessionStats.currentMode == "Team Explosive Goat")
        {
			// inTeamMode keeps the enter animation from replaying when moving between two team
			// modes; instant forces it to run.
			if (!this.inTeamMode || instant)
			{
            	this.enterTeamMode(instant);
            	this.inTeamMode = true;
			}
        }
        else if (this.inTeamMode || instant)
        {
			this.inTeamMode = false;

            this.exitTeamMode(instant);
        }
	}
	
	private void enterTeamMode(bool instant)
	{
		if (instant)
		{
			// Full clip rects show both panels; the vs block's parent sits at y 302 when shown and
			// at 410 when hidden.
			this.bgTeam.ClipRect = new Rect(0, 0, 1, 1);
			this.vsBlock.ClipRect = new Rect(0, 0.015f, 1, 1);
			
			this.vsBlock.transform.parent.localPosition = new Vector3(132, 302, -1014);
		}
		else
		{
			
			this.pup.Tween(this.bgTeam, 0.2f,
			new TweenParms().Prop("ClipRect", new Rect(0, 0, 1, 1)).Delay(0.1f).Ease(EaseType.EaseOutQuart),

			"bgShow");
			
			// beginTeamSelect is raised only when this move finishes; the instant path does not
			// call callTeam.
			this.pup.Tween(this.vsBlock.transform.parent, 0.2f,
			new TweenParms().Prop("localPosition", new Vector3(132, 302, -1014)).Ease(EaseType.EaseOutQuart).OnComplete(callTeam),

			"vsShow1");
			
			this.pup.Tween(this.vsBlock, 0.2f,
			new TweenParms().Prop("ClipRect", new Rect(0, 0.015f, 1, 1)).Ease(EaseType.EaseOutQuart),

			"vsShow2");
		}
	}
	
	private void callTeam()
	{
		FPI.instance.teamsAreNotGood();
		
		Master.caller.Call("beginTeamSelect");
	}
	
	private void exitTeamMode(bool instant)
	{
		if (instant)
		{
			// A zero-width rect at x 0.5 collapses the background toward its centre, and zero
			// height hides the vs block.
			this.bgTeam.ClipRect = new Rect(0.5f, 0f, 0f, 1f);
			this.vsBlock.ClipRect = new Rect(0, 0.015f, 1, 0);
			
			this.vsBlock.transform.parent.localPosition = new Vector3(132, 410, -1014);
			
			this.callUnteam(true);
		}
		else
		{
			this.callUnteam(false);
			
			this.pup.Tween(this.bgTeam, 0.2f,
			new TweenParms().Prop("ClipRect", new Rect(0.5f, 0f, 0f, 1f)).Ease(EaseType.EaseInQuart),

			"bgShow");
			
			this.pup.Tween(this.vsBlock.transform.parent, 0.2f,
			new TweenParms().Prop("localPosition", new Vector3(132, 410, -1014)).Ease(EaseType.EaseInQuart),

			"vsShow1");
			
			this.pup.Tween(this.vsBlock, 0.2f,
			new TweenParms().Prop("ClipRect", new Rect(0, 0.015f, 1, 0)).Ease(EaseType.EaseInQuart),

			"vsShow2");
		}
	}
	
	private void callUnteam(bool instant = false)
	{
		if (instant)
		{
			// In the instant case the page is shown after a delay of 120, while endTeamSelect is
			// raised straight away.
			PuppetMaster.WaitToDo(delegate()
			{
				UI.getPage("pressStartMode").show(false, false);
			}, 120);
		}
		else
		{
			UI.getPage("pressStartMode").show(false, false);
		}
		Master.caller.Call("endTeamSelect");
	}
	
	private void comeback()
	{
		this.pup.Tween(this.transform, 0.1f,
		new TweenParms().Prop("localPosition", this.origPos).Ease(EaseType.EaseInQuad),

		"tap");
	}

    internal void selectNext()
    {
        // Cycles through the available modes with wrap-around, e.g. with three modes index 2 goes
        // back to 0; nothing happens with only one mode.
        if (this.availableModes.Count > 1)
        {
            int num = this.current;
            num++;
            if (num >= this.availableModes.Count)
            {
                num = 0;
            }
            this.changeMode(num, false);
			
            PhysicalButton.feedback = true;
        }
    }
}
