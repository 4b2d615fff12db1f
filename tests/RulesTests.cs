/*
 * Exercises three engine behaviours by stepping frames: per-frame updates and delayed actions on a
 * Puppet, event dispatch through a Caller, and pooled effects that return to their pool when
 * finished. Each test builds objects with the Scene helpers, advances Engine.frame, then checks
 * counters or pool state.
 */
using System;
using UnityEngine;
using Xunit;

public class RulesTests : Scene
{
    [Fact]
    public void PuppetRunsUpdatesAndWaitsUntilCancelledOrSuspended()
    {
        Puppet pup = make("pup", null, "Puppet").GetComponent<Puppet>();
        int self = 0, other = 0, waited = 0;
        // The self update runs first, clears itself by setting a null delegate under its own key
        // and cancels "other" before that one runs, so after two frames self is 1 and other is 0.
        pup.SetUpdate(delegate { self++; pup.SetUpdate(null, "self", 0, true); pup.CancelUpdate("other"); }, "self", 0, true);
        pup.SetUpdate(delegate { other++; }, "other", 0, true);
        pup.WaitToDo(delegate { waited++; }, 3);
        // This keyed wait is cancelled before any frame runs, so the 10 is never added.
        pup.WaitToDo(delegate { waited += 10; }, 3, "cancelled");
        pup.CancelWaitToDo("cancelled");
        Engine.frame(2);
        // Two frames are short of the three-frame wait, so waited is still 0.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { self, other, waited });
        pup.SuspendUpdate();
        Engine.frame(5);
        Assert.Equal(0, waited);
        pup.ResumeUpdate();
        Engine.frame();
        // Frames spent suspended don't count toward the wait: after 2 earlier frames plus this 1
        // the wait fires once.
        Assert.Equal(1, waited);
        pup.WaitToDo(delegate { waited++; }, 1, "any");
        // CancelWaitToDo with no key also removes the wait keyed "any", so waited stays at 1.
        pup.CancelWaitToDo();
        Engine.frame(2);
        Assert.Equal(1, waited);
    }

    [Fact]
    public void CallerListsAHandlerOnceAndSkipsOneCancelledDuringTheCall()
    {
        Caller caller = new Caller();
        int first = 0, second = 0;
        Action secondHandler = delegate { second++; };
        Action firstHandler = delegate { first++; caller.CancelListen("e", secondHandler); };
        caller.Listen("e", firstHandler);
        // Listening twice with the same handler registers it once, as first ends at 1.
        caller.Listen("e", firstHandler);
        caller.Listen("e", secondHandler);
        caller.Call("e");
        // Calling an event nobody listens to has no effect.
        caller.Call("nobody");
        Assert.Equal(1, first);
        // firstHandler removes secondHandler during the same Call, so it is skipped.
        Assert.Equal(0, second);
    }

    [Fact]
    public void FxAnimAndFxSpritePlayThenGoBackToThePoolForReuse()
    {
        prefab("fx", "Timeline", "Pooled", "FX_Anim").GetComponent<Timeline>().length = 10;
        GameObject first = Pooled.instantiate("fx");
        GameObject second = Pooled.instantiate("fx");
        Assert.NotSame(first, second);
        // With a timeline length of 10, the effect is still live after 9 frames, is pooled on the
        // 10th, and the next instantiate returns that same object.
        Engine.frame(9);
        Assert.False(pooled(first.transform));
        Engine.frame();
        Assert.True(pooled(first.transform));
        Assert.Same(first, Pooled.instantiate("fx"));

        tk2dSpriteAnimation anim = new tk2dSpriteAnimation();
        anim.clips = new[] { new tk2dSpriteAnimationClip { name = "puff", frames = new[] { "puff1", "puff2" }, fps = 60, once = true } };
        prefab("sprite", "tk2dAnimatedSprite", "FX_Sprite").GetComponent<tk2dAnimatedSprite>().anim = anim;
        GameObject puff = Pooled.instantiate("sprite");
        // At 60 fps one frame moves the two-frame clip to puff2; with once set, the next frame
        // ends it and returns the object to the pool.
        Engine.frame();
        Assert.Equal("puff2", sprite(puff.transform));
        Engine.frame();
        Assert.True(pooled(puff.transform));
        Assert.Same(puff, Pooled.instantiate("sprite"));
    }
}
