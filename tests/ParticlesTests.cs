/*
 * Tests explosion, firework and looping pattern components. explosion builds a pooled boom prefab
 * with two sprite children at local (-5, 0, 1) and (5, 0, 2) and a fixed strength of 6, then takes
 * an instance from the pool and calls init on it. The pattern tests set fields by name on a prefab
 * and copy it with Object.Instantiate, so a copy only carries values set before it was made.
 */
using UnityEngine;
using Xunit;

public class ParticlesTests : Scene
{
    NormalParticleExplosion explosion(bool preloaded)
    {
        GameObject p = prefab("boom", "Pooled", "Puppet", "NormalParticleExplosion");
        p.GetComponent<Pooled>().preloaded = preloaded;
        NormalParticleExplosion e = p.GetComponent<NormalParticleExplosion>();
        // Equal min and max give every throw the same strength.
        e.explosionStrengthMin = e.explosionStrengthMax = 6;
        make("a", p.transform, "tk2dSprite").transform.localPosition = new Vector3(-5, 0, 1);
        make("b", p.transform, "tk2dSprite").transform.localPosition = new Vector3(5, 0, 2);
        e = Pooled.instantiate("boom").GetComponent<NormalParticleExplosion>();
        // After init each child is expected to carry a NormalParticle.
        e.init();
        return e;
    }

    [Fact]
    public void NormalParticleExplosionThrowsItsChildrenThatFallThenPoolsItself()
    {
        NormalParticleExplosion e = explosion(false);
        Transform a = e.transform.GetChild(0);
        Assert.NotNull(a.GetComponent<NormalParticle>());
        Transform at = make("at").transform;
        at.position = new Vector3(100, 50, 0);
        e.explode(at, new Vector3(0, 10, 0));
        // a, at local (-5, 0, 1), starts at at.position + offset + its local position: (100 - 5,
        // 50 + 10, 0 + 1) = (95, 60, 1).
        Assert.Equal(new Vector3(95, 60, 1), a.position);
        Engine.frame(3);
        // Three frames in, a has moved left; 200 frames later it has fallen below -1000 and the
        // explosion is pooled.
        Assert.True(a.position.x < 95);
        Engine.frame(200);
        Assert.True(a.position.y < -1000);
        Assert.True(pooled(e));
        // The pool hands this same object back, and exploding from the origin puts a back at its
        // local offset.
        Assert.Same(e.gameObject, Pooled.instantiate("boom"));
        e.explode(new Vector3(0, 0, 0));
        Assert.Equal(new Vector3(-5, 0, 1), a.position);
    }

    [Fact]
    public void NormalParticleExplosionStopsEarlyMirrorsAndHidesPreloadedParts()
    {
        NormalParticleExplosion e = explosion(true);
        Transform b = e.transform.GetChild(1);
        // Clearing looksStraight turns the explosion 180 degrees about y and flips b's local z
        // from 2 to -2.
        e.looksStraight = false;
        Assert.Equal(180, e.transform.localRotation.eulerAngles.y, 3);
        Assert.Equal(-2, b.localPosition.z);
        e.explode(new Vector3(0, 0, 0));
        // endGameplay hides the preloaded parts, and the next explode shows them again.
        Master.caller.Call("endGameplay");
        Assert.False(b.GetComponent<Renderer>().enabled);
        e.explode(new Vector3(0, 0, 0));
        Assert.True(b.GetComponent<Renderer>().enabled);
        Engine.frame(3);
        // stop pools it early, and b's local x is back at 5.
        e.stop();
        Assert.True(pooled(e));
        Assert.Equal(5, b.localPosition.x, 3);
    }

    [Fact]
    public void FireworkParticleParticleFliesShrinksFadesAndPoolsItself()
    {
        prefab("spark", "Pooled", "tk2dSprite", "FireworkParticleParticle");
        FireworkParticle firework = make("firework", null, "FireworkParticle").GetComponent<FireworkParticle>();
        FireworkParticleParticle part = Pooled.instantiate("spark").GetComponent<FireworkParticleParticle>();
        // This spark drifts right, shrinks within one frame, fades below 0.8 alpha by frame 31 and
        // is pooled by frame 61, leaving firework.parts empty.
        part.init2(firework, 10, 10);
        Engine.frame();
        Assert.True(part.transform.position.x > 0);
        Assert.True(part.GetComponent<tk2dSprite>().scale.x < 1);
        Engine.frame(30);
        Assert.True(part.GetComponent<tk2dSprite>().color.a < 0.8f);
        Engine.frame(30);
        Assert.True(pooled(part));
        Assert.Empty(firework.parts);

        part = Pooled.instantiate("spark").GetComponent<FireworkParticleParticle>();
        part.transform.position = new Vector3();
        // With no firework this spark rises; endGameplay hides it at y -1000, and it is pooled
        // within 60 frames.
        part.init3(null, 0, 10);
        Engine.frame();
        Assert.True(part.transform.position.y > 0);
        Master.caller.Call("endGameplay");
        Assert.False(part.GetComponent<Renderer>().enabled);
        Assert.Equal(-1000, part.transform.position.y);
        Engine.frame(60);
        Assert.True(pooled(part));
    }

    [Fact]
    public void RotationAndTranslationPatternsLoopWhileEnabledAndPauseWhileDisabled()
    {
        GameObject p = prefab("pattern", "PatternRotationTween", "PatternTranslateTween");
        object rotation = p.GetComponent<PatternRotationTween>(), translation = p.GetComponent<PatternTranslateTween>();
        set(rotation, "rotation1", 90f);
        set(rotation, "time1", 0.5f);
        set(rotation, "time2", 0.5f);
        set(translation, "position1", new Vector3(100, 0, 0));
        set(translation, "time1", 0.5f);
        set(translation, "time2", 0.5f);
        Transform t = ((GameObject)Object.Instantiate(p)).transform;
        // Each 0.5 second leg takes 30 frames here: rotation and x reach 90 and 100, 30 more
        // frames bring x back to 0, and 15 more leave it midway.
        Engine.frame(30);
        Assert.Equal(90, t.localRotation.eulerAngles.z, 1);
        Assert.Equal(100, t.localPosition.x, 1);
        Engine.frame(30);
        Assert.Equal(0, t.localPosition.x, 1);
        Engine.frame(15);
        Assert.InRange(t.localPosition.x, 30, 70);
        float x = t.localPosition.x;
        // The 10 frames spent inactive are not counted: after re-enabling, 15 frames finish the
        // leg that was halfway.
        t.gameObject.SetActive(false);
        Engine.frame(10);
        t.gameObject.SetActive(true);
        Assert.Equal(x, t.localPosition.x);
        Engine.frame(15);
        Assert.Equal(100, t.localPosition.x, 1);
    }

    [Fact]
    public void PatternScalePatternFollowsItsPageOrPlaysAloneUntilDisabled()
    {
        GameObject p = prefab("scale", "PatternScalePattern");
        PatternScalePattern pattern = p.GetComponent<PatternScalePattern>();
        set(pattern, "scale1", new Vector3(2, 2, 2));
        set(pattern, "time1", 0.5f);
        set(pattern, "time2", 0.5f);
        Page page = make("page", null, "Page").GetComponent<Page>();
        Transform t = ((GameObject)Object.Instantiate(p)).transform;
        // This copy sits under the page and waits for it.
        t.parent = page.transform;
        set(pattern, "alone", true);
        // alone was set on the prefab after t was copied, so only this second copy plays alone.
        Transform alone = ((GameObject)Object.Instantiate(p)).transform;
        Engine.frame(10);
        // After 10 frames the page copy has not started, while the alone copy has grown.
        Assert.Equal(1, t.localScale.x);
        Assert.True(alone.localScale.x > 1);
        page.show(false, false);
        Engine.frame(15);
        // Fifteen frames after the page shows, the scale is about halfway to 2.
        Assert.InRange(t.localScale.x, 1.3f, 1.7f);
        // Hiding the page freezes the scale; after disable, showing the page again does not
        // restart it.
        page.hide();
        float x = t.localScale.x;
        Engine.frame(10);
        Assert.Equal(x, t.localScale.x);
        t.GetComponent<PatternScalePattern>().disable();
        page.show(false, false);
        Engine.frame(10);
        Assert.Equal(x, t.localScale.x);
    }
}
