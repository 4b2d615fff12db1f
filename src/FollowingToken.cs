/*
 * A FollowingGoat used as a medal token that trails a character, with a depth offset for each
 * slot.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
/// <summary>
/// Following token.
/// </summary>
public class FollowingToken : FollowingGoat
{

    private int ind;

    public void beginFollow2(Transform trans, string medal, int ind, MainChar chr)
    {
        Master.caller.Listen("transitEndExit", this.end);

        this.beginFollow(trans);

        // Skips the jump; effectStarted true keeps landing from starting the effect and applies
        // the gentler 0.3 gravity.
        this.upd = this.update;
        this.ind = ind;

        this.effectStarted = true;

        this.myMaster = chr;

        chr.AddFollow(this, ind);

        this.spr.SetSprite("tokenFol_" + medal);
        this.diff = 13.3f;
        this.vY = 0;
    }

    private void end()
    {
        this.pool.pool();
    }

    override protected void update()
    {
        base.update();

        Vector3 pos = this.transform.position;
        // Each slot sits 0.1 deeper than the one before, 40 in front of the master; slot 2 gets
        // master z minus 39.8.
        pos.z = this.myMaster.transform.position.z - 40 + ind*0.1f;

        this.transform.position = pos;
    }
}
