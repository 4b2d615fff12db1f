/*
 * Checks the flash, tint, depth-layering, popup and particle-handler components by building
 * objects with make or prefab, advancing time with Engine.frame and asserting on sprite colours
 * and names, positions, renderer flags and pooling. The frame counts between asserts pin each
 * component's timing, so a change in timing shows up here as a failed colour or position check.
 */
using UnityEngine;
using Xunit;

public class EffectsTests : Scene
{
    /// <summary>
    /// Two plain colours that differ from the white default, so each swap and each restore is
    /// visible in the asserts.
    /// </summary>
    static readonly Color red = new Color(1, 0, 0, 1), blue = new Color(0, 0, 1, 1);

    [Fact]
    public void BlinkingFlashAlternatesThenLeavesTheSpriteWhiteAndLetsGoOfThePuppet()
    {
        GameObject go = make("flash", null, "Puppet", "tk2dSprite");
        tk2dSprite spr = go.GetComponent<tk2dSprite>();
        // The asserts read 10 as the whole run and 2 as the frames between swaps: red at frame 0,
        // blue at 2, red at 4, and white by frame 10.
        new BlinkingFlash(go, red, blue, 10, 2, true);
        Assert.Equal(red, spr.color);
        Engine.frame(2);
        Assert.Equal(blue, spr.color);
        Engine.frame(2);
        Assert.Equal(red, spr.color);
        Engine.frame(6);
        Assert.Equal(Color.white, spr.color);
        // Blue set after the run is still there 4 frames later, so the flash has stopped writing
        // the colour.
        spr.color = blue;
        Engine.frame(4);
        Assert.Equal(blue, spr.color);
    }

    [Fact]
    public void BlinkingFlashBakedSwapsToItsFlashStanceAndPutsAllBack()
    {
        GameObject go = make("baked", null, "Puppet", "tk2dSprite", "BlinkingFlashBaked");
        go.GetComponent<tk2dSprite>().SetSprite("hero");
        go.transform.localPosition = new Vector3(0, 0, 5);
        BlinkingFlashBaked baked = go.GetComponent<BlinkingFlashBaked>();
        baked.flashStance = "heroFlash";
        baked.Blink(10, 2, true, 0.5f);
        // Two frames in, the flash stance is shown one unit nearer in z (5 to 4) at the 0.5 alpha
        // passed to Blink; once the 10 frames end, the hero sprite, z 5 and blinking false are
        // back.
        Engine.frame(2);
        Assert.Equal("heroFlash", sprite(go.transform));
        Assert.Equal(4, go.transform.localPosition.z);
        Assert.Equal(0.5f, go.GetComponent<tk2dSprite>().color.a);
        Engine.frame(8);
        Assert.Equal("hero", sprite(go.transform));
        Assert.Equal(5, go.transform.localPosition.z);
        Assert.False(baked.blinking);
        // A second blink cut short by destroy must still put the hero sprite back.
        baked.Blink(10, 2);
        Engine.frame(2);
        Assert.Equal("heroFlash", sprite(go.transform));
        baked.destroy();
        Assert.Equal("hero", sprite(go.transform));
    }

    [Fact]
    public void BlinkingFlashInvisibleBlinksOneSpriteOrAllChildrenButTheShadow()
    {
        GameObject one = make("one", null, "Puppet", "tk2dSprite", "BlinkingFlashInvisible");
        BlinkingFlashInvisible blink = one.GetComponent<BlinkingFlashInvisible>();
        blink.upColor = red;
        blink.downColor = blue;
        blink.defaultColor = Color.white;
        blink.opaque = true;
        // With these settings upColor shows at frame 2, then downColor with the renderer off at
        // frame 4, and the renderer is still off at frame 7; stop puts back defaultColor and the
        // renderer at once.
        blink.Blink(20, 2, 4);
        Engine.frame(2);
        Assert.Equal(red, one.GetComponent<tk2dSprite>().color);
        Engine.frame(2);
        Assert.Equal(blue, one.GetComponent<tk2dSprite>().color);
        Assert.False(one.GetComponent<Renderer>().enabled);
        Engine.frame(3);
        Assert.False(one.GetComponent<Renderer>().enabled);
        blink.stop();
        Assert.Equal(Color.white, one.GetComponent<tk2dSprite>().color);
        Assert.True(one.GetComponent<Renderer>().enabled);

        // Here the blinking object has no sprite of its own: its children named a and b take
        // upColor while the one named shadow stays white.
        GameObject many = make("many", null, "Puppet");
        tk2dSprite a = make("a", many.transform, "tk2dSprite").GetComponent<tk2dSprite>();
        tk2dSprite b = make("b", many.transform, "tk2dSprite").GetComponent<tk2dSprite>();
        tk2dSprite shadow = make("shadow", many.transform, "tk2dSprite").GetComponent<tk2dSprite>();
        BlinkingFlashInvisible all = many.AddComponent<BlinkingFlashInvisible>();
        all.upColor = red;
        all.Blink();
        Engine.frame(2);
        Assert.Equal(new[] { red, red, Color.white }, new[] { a.color, b.color, shadow.color });
    }

    [Fact]
    public void ColorUnifierTintsEveryChildSpriteAndText()
    {
        GameObject root = make("root");
        tk2dSprite spr = make("spr", root.transform, "tk2dSprite").GetComponent<tk2dSprite>();
        tk2dTextMesh text = make("text", root.transform, "tk2dTextMesh").GetComponent<tk2dTextMesh>();
        // Setting color alone tints both the sprite and the text, with no frame advanced.
        root.AddComponent<ColorUnifier>().color = red;
        Assert.Equal(new[] { red, red }, new[] { spr.color, text.color });
    }

    [Fact]
    public void FlasherShowsTheColourAtOnceThenTweensBackToTheDefault()
    {
        Flasher one = make("one", null, "Puppet", "tk2dSprite", "Flasher").GetComponent<Flasher>();
        GameObject root = make("several", null, "Puppet");
        tk2dSprite a = make("a", root.transform, "tk2dSprite").GetComponent<tk2dSprite>();
        tk2dSprite b = make("b", root.transform, "tk2dSprite").GetComponent<tk2dSprite>();
        Flasher several = root.AddComponent<Flasher>();
        // One Flasher on a single sprite and one on a parent of two sprites get the same colours
        // and duration, so they are held to the same timing.
        one.defaultColor = several.defaultColor = blue;
        one.flash(red, 0.5f);
        several.flash(red, 0.5f);
        Assert.Equal(new[] { red, red, red }, new[] { one.GetComponent<tk2dSprite>().color, a.color, b.color });
        // At frame 15 a's red is only partly gone, and by frame 32 every sprite is back to
        // defaultColor.
        Engine.frame(15);
        Assert.InRange(a.color.r, 0.1f, 0.9f);
        Engine.frame(17);
        Assert.Equal(new[] { blue, blue, blue }, new[] { one.GetComponent<tk2dSprite>().color, a.color, b.color });
    }

    [Fact]
    public void GamePopupShowsItsTextAndHaltsAtStopMaybeWithAMultiplier()
    {
        GameObject p = prefab("popup", "Timeline", "GamePopup");
        tk2dTextMesh text = make("text", p.transform, "tk2dTextMesh").GetComponent<tk2dTextMesh>();
        Timeline timeline = p.GetComponent<Timeline>();
        timeline.length = 20;
        // A 20-frame timeline with stopMaybe at frame 5: a popup shown with true halts there and
        // waits for goOn, while one shown without it runs on and is pooled within 20 frames.
        timeline.eventNames = new[] { "stopMaybe" };
        timeline.eventFrames = new[] { 5 };
        // The instance comes from the pool by prefab name, so the text child made on the prefab
        // must be found on it.
        GamePopup popup = Pooled.instantiate("popup").GetComponent<GamePopup>();
        popup.show("x3", true);
        Engine.frame(30);
        Assert.Equal("x3", popup.GetComponentInChildren<tk2dTextMesh>().text);
        // After 30 frames the popup is stopped but not yet given back to the pool.
        Assert.True(popup.stopped);
        Assert.False(pooled(popup));
        popup.goOn();
        Engine.frame(14);
        Assert.True(pooled(popup));
        popup = Pooled.instantiate("popup").GetComponent<GamePopup>();
        popup.show("x1");
        Engine.frame(20);
        Assert.True(pooled(popup));
    }

    [Fact]
    public void OrdereredLayerGivesEachChildTheNextDepthAndReusesFreedOnes()
    {
        OrdereredLayer layer = make("layer", null, "OrdereredLayer").GetComponent<OrdereredLayer>();
        Transform a = make("a").transform, b = make("b").transform, c = make("c").transform;
        layer.addChild(a);
        // The asserts read the second argument as a base depth: a takes slot 1 at 0 + 0.1, b takes
        // slot 2 at 5 + 0.2 = 5.2, and once a is removed c gets the freed slot 1 at 0.1.
        layer.addChild(b, 5);
        Assert.Equal(0.1f, a.localPosition.z, 4);
        Assert.Equal(5.2f, b.localPosition.z, 4);
        // addChild also reparents the child under the layer.
        Assert.Same(layer.transform, b.parent);
        layer.removeChild(a);
        layer.addChild(c);
        Assert.Equal(0.1f, c.localPosition.z, 4);
    }

    [Fact]
    public void ParticlesHandlerAddsItsBehaviourToEachChild()
    {
        GameObject p = prefab("handler", "ParticlesHandler");
        p.GetComponent<ParticlesHandler>().behaviour = "NormalParticle";
        make("a", p.transform, "tk2dSprite");
        make("b", p.transform, "tk2dSprite");
        // The check is on the children of the copy made by Object.Instantiate, each of which must
        // carry the NormalParticle named by behaviour.
        GameObject go = (GameObject)Object.Instantiate(p);
        Assert.NotNull(go.transform.GetChild(0).GetComponent<NormalParticle>());
        Assert.NotNull(go.transform.GetChild(1).GetComponent<NormalParticle>());
    }
}
