/*
 * Tests the game-mode menu. The constructor resets the static Master early flag and stats and sets
 * two players, both human, with the computer player not a ghost; each test then changes these
 * settings. mode builds one GameMode under menu with the background, icon, image and, for keyed
 * modes, lock children that its asserts read. look calls showAvailable and returns the image and
 * icon sprite names.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
    GameObject menu;

    public MenuTests()
    {
        menu = new GameObject("menu");
        Master.early = false;
        Master.stats = new Master.Stats();
        PlayerManager.numPlayers = PlayerManager.numHumanPlayers = 2;
        PlayerManager.theCompPlayer.isGhost = false;
    }

    GameMode mode(string name, int y, int max, string key = "")
    {
        GameObject m = make(name, menu.transform);
        m.transform.localPosition = new Vector3(0, y, 0);
        // The background follows the height: y 0, 50 and 100 give mode_bg_03, mode_bg_02 and
        // mode_bg_01.
        make("background", m.transform, "tk2dSprite").GetComponent<tk2dSprite>().SetSprite("mode_bg_0" + (3 - y / 50));
        make("icon1", m.transform, "tk2dSprite").GetComponent<tk2dSprite>().SetSprite("i1");
        make("icon2", m.transform, "tk2dSprite").GetComponent<tk2dSprite>().SetSprite("i2");
        make("image", m.transform, "TranslatorImage");
        // Only a mode with a key gets lock1 and lock2.
        if (key != "")
        {
            make("lock1", m.transform, "tk2dSprite");
            make("lock2", m.transform, "tk2dSprite");
        }
        GameMode gameMode = m.AddComponent<GameMode>();
        gameMode.minimumPlayers = 2;
        gameMode.maximumPlayers = max;
        gameMode.key = key;
        return gameMode;
    }

    static string[] look(GameMode m)
    {
        m.showAvailable();
        return new[] { sprite(m.transform.FindChild("image")), sprite(m.transform.FindChild("icon1")), sprite(m.transform.FindChild("icon2")) };
    }

    [Fact]
    public void GameModeIsAvailableByPlayersCpuKeyAndDemo()
    {
        GameMode chase = mode("Goat Chase", 100, 4), locked = mode("Collector", 0, 4, "collector");
        // An open mode shows modes_<name>_on with plain icons; a keyed one shows _lock, icons
        // ending in _off, and a rendered lock1.
        Assert.Equal(new[] { "modes_Goat Chase_on", "i1", "i2" }, look(chase));
        Assert.Equal(new[] { "modes_Collector_lock", "i1_off", "i2_off" }, look(locked));
        Assert.True(locked.transform.FindChild("lock1").renderer.enabled);
        // Master.early makes the keyed mode available and turns off lock2's renderer; with early
        // off, adding its key to unlockKeys makes it available as well.
        Master.early = true;
        Assert.True(locked.isAvailable);
        Assert.False(locked.transform.FindChild("lock2").renderer.enabled);
        Master.early = false;
        Master.stats.progressionStats.unlockKeys.Add("collector");
        Assert.True(locked.isAvailable);
        // Five players exceed chase's maximum of 4, so it shows _off.
        PlayerManager.numPlayers = 5;
        Assert.Equal(new[] { "modes_Goat Chase_off", "i1_off", "i2_off" }, look(chase));
        // With 3 players and cpuAllowed false, chase is closed until the computer player is a
        // ghost; demo mode closes it again unless demoEnabled is set.
        PlayerManager.numPlayers = 3;
        chase.cpuAllowed = false;
        Assert.False(chase.isAvailable);
        PlayerManager.theCompPlayer.isGhost = true;
        Assert.True(chase.isAvailable);
        FPI.sessionStats.demoMode = true;
        Assert.False(chase.isAvailable);
        chase.demoEnabled = true;
        Assert.True(chase.isAvailable);
        // Selecting adds _sel to the background sprite and unselecting takes it off.
        chase.select();
        Assert.Equal("mode_bg_01_sel", sprite(chase.transform.FindChild("background")));
        chase.unselect();
        Assert.Equal("mode_bg_01", sprite(chase.transform.FindChild("background")));
    }

    [Fact]
    public void GameModeSelecterBeginsOnTheTopModeAndSelectsNextIntoTeamModeAndOut()
    {
        FPI fpi = make("fpi", null, "FPI").GetComponent<FPI>();
        // The selecter's scene: a team background, a vs block, a press-start page and three modes
        // stacked at y 0, 50 and 100 on a menu with a Puppet and a Page.
        tk2dClippedSprite bgTeam = make("backgroundMulti", null, "tk2dClippedSprite").GetComponent<tk2dClippedSprite>();
        Transform vs = make("vs").transform;
        make("vsBlock", vs, "tk2dClippedSprite");
        Page pressStart = make("pressStartMode", null, "Page").GetComponent<Page>();
        mode("Collector", 0, 4, "collector");
        mode("Team Goat", 50, 4);
        mode("Goat Chase", 100, 4);
        menu.AddComponent<Puppet>();
        Page page = menu.AddComponent<Page>();
        GameModeSelecter selecter = menu.AddComponent<GameModeSelecter>();
        // Adding the component makes it GameModeSelecter.inst.
        Assert.Same(selecter, GameModeSelecter.inst);
        string calls = "";
        page.caller.Listen("show", delegate { calls += "page "; });
        pressStart.caller.Listen("show", delegate { calls += "pressStart "; });
        // Each listener appends its event name, so calls records the order in which events fire.
        foreach (string name in new[] { "changeBalloon", "beginTeamSelect", "endTeamSelect" })
        {
            Master.caller.Listen(name, delegate { calls += name + " "; });
        }
        // begin picks the top mode, Goat Chase at y 100, and clips the team background to zero
        // width at x 0.5.
        selecter.begin();
        Assert.Equal("Goat Chase", FPI.sessionStats.currentMode);
        Assert.Equal(new Rect(0.5f, 0, 0, 1), bgTeam.ClipRect);
        Engine.frame(120);
        // After 120 frames the page shows, team select ends, the balloon changes and press-start
        // shows, in that order; Collector has no key and stays closed.
        Assert.Equal("page endTeamSelect changeBalloon pressStart ", calls);
        Assert.False(selecter.modeIsAvailable("Collector"));

        calls = "";
        // The next mode down is Team Goat: feedback is set, team select begins, the team
        // background opens to full width and vs moves to y 302.
        selecter.selectNext();
        Assert.Equal("Team Goat", FPI.sessionStats.currentMode);
        Assert.True(PhysicalButton.feedback);
        Engine.frame(60);
        Assert.Equal("changeBalloon beginTeamSelect ", calls);
        Assert.False(fpi.teamsAreGood);
        Assert.Equal(new Rect(0, 0, 1, 1), bgTeam.ClipRect);
        Assert.Equal(302, vs.localPosition.y, 3);

        calls = "";
        // With Collector closed, the next selectNext comes back to Goat Chase, firing pressStart
        // before endTeamSelect this time, and vs goes to y 410.
        selecter.selectNext();
        Engine.frame(60);
        Assert.Equal("Goat Chase", FPI.sessionStats.currentMode);
        Assert.Equal("changeBalloon pressStart endTeamSelect ", calls);
        Assert.Equal(new Rect(0.5f, 0, 0, 1), bgTeam.ClipRect);
        Assert.Equal(410, vs.localPosition.y, 3);
    }
}
