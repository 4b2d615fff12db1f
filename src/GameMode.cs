/*
 * One entry of the mode menu: it decides whether the mode can be chosen and shows the matching on,
 * off, lock or selected sprites. isAvailable checks the player-count range, whether CPU players
 * are allowed, an unlock key and demo mode. As a side effect it shows or hides the lock1 and lock2
 * children, so reading it also refreshes the lock icons. Awake must run before the other members,
 * because it caches the sprites and icon names they use.
 */
using System;
using UnityEngine;

/// <summary>
/// Game mode.
/// </summary>
public class GameMode : MonoBehaviour
{
    public int minimumPlayers;
    public int maximumPlayers;
    private tk2dBaseSprite spr;
    private tk2dBaseSprite icon1;
    private string icon1Name;
    private tk2dBaseSprite icon2;
    private string icon2Name;
    private TranslatorImage img;
    private int num;
    public bool cpuAllowed = true;
    public string key = string.Empty;
    public bool demoEnabled = false;

    public bool isAvailable
    {
        get
        {
            int players = PlayerManager.numPlayers;
            int numHumanPlayers = PlayerManager.numHumanPlayers;
            int cpuPlayers = players - numHumanPlayers;
            // A single CPU player that is a ghost is not counted, so cpuAllowed false still
            // accepts that setup.
            if (((cpuPlayers == 1) && PlayerManager.theCompPlayer.isGhost))
            {
                cpuPlayers = 0;
            }
            // Master.early skips the unlock check entirely; a keyed mode needs lock1 and lock2
            // children.
            if ((key != string.Empty) && !Master.early)
            {
                if (!Master.stats.progressionStats.unlockKeys.Contains(key))
                {
                    base.transform.FindChild("lock1").renderer.enabled = base.transform.FindChild("lock2").renderer.enabled = true;
                    return false;
                }
                base.transform.FindChild("lock1").renderer.enabled = base.transform.FindChild("lock2").renderer.enabled = false;
            }
            else if (base.transform.FindChild("lock2"))
            {
                // Unkeyed modes that have lock children keep them hidden.
                base.transform.FindChild("lock1").renderer.enabled = base.transform.FindChild("lock2").renderer.enabled = false;
            }
            return ((((players >= this.minimumPlayers)
                        && (players <= this.maximumPlayers))
                    && ((cpuPlayers == 0) || this.cpuAllowed))
                && (this.demoEnabled || (!FPI.sessionStats.demoMode)));
        }
    }

    private void Awake()
    {
        this.img          = base.GetComponentInChildren<TranslatorImage>();
        this.spr          = base.transform.FindChild("background").GetComponent<tk2dBaseSprite>();
        this.icon1        = base.transform.FindChild("icon1").GetComponent<tk2dBaseSprite>();
        this.icon1Name    = this.icon1.GetCurrentSpriteDef().name;
        this.icon2        = base.transform.FindChild("icon2").GetComponent<tk2dBaseSprite>();
        this.icon2Name    = this.icon2.GetCurrentSpriteDef().name;
        // num is the last character of the background sprite name, e.g. "mode_bg_03" gives 3;
        // select and unselect rebuild "mode_bg_0" plus that digit, so it must be a single digit.
        this.num          = int.Parse(this.spr.GetCurrentSpriteDef().name.Substring(this.spr.GetCurrentSpriteDef().name.Length - 1));
    }

    public void showAvailable()
    {
        if (this.isAvailable)
        {
            this.img.SetSprite("modes_" + base.name + "_on");
            this.icon1.SetSprite(this.icon1Name);
            this.icon2.SetSprite(this.icon2Name);
        }
        else
        {
            if (key != string.Empty)
            {
                // A locked mode shows the lock image; an unlocked mode that fails the other checks
                // falls through to the off image.
                if (!Master.stats.progressionStats.unlockKeys.Contains(key))
                {
                    this.img.SetSprite("modes_" + base.name + "_lock");
                    this.icon1.SetSprite(this.icon1Name + "_off");
                    this.icon2.SetSprite(this.icon2Name + "_off");
                    return;
                }
                this.icon1.SetSprite(this.icon1Name);
                this.icon2.SetSprite(this.icon2Name);
            }
            this.img.SetSprite("modes_" + base.name + "_off");
            this.icon1.SetSprite(this.icon1Name + "_off");
            this.icon2.SetSprite(this.icon2Name + "_off");
        }
    }

    public void select()
    {
        this.spr.SetSprite("mode_bg_0" + this.num + "_sel");
    }

    public void unselect()
    {
        this.spr.SetSprite("mode_bg_0" + this.num);
    }
}
