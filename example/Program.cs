/*
 * Runs two scenes by hand and prints what they produce. The first builds a menu object with three
 * mode entries, each with sprite children and a GameMode. It adds a GameModeSelecter and prints
 * which modes it reports available, then the selected mode before and after selectNext and 60
 * frames. The second clears the scene, registers the bomb, explosion area, explosion and sparkle
 * prefabs, and places a player and a goat-carrying rival 60 units apart. It arms a bomb on the
 * player, runs 500 frames printing each sound as it is played, and then prints the catch results.
 */
using System;
using UnityEngine;

// The start: plays the host's part that the engine plays in the game. It builds what the mode menu and
// an arena would hold, sets them going as the game would, runs the frames and prints what happens.
static class Program
{
    static GameObject make(string name, Transform parent, params string[] components)
    {
        return add(new GameObject(name), parent, components);
    }

    /// <summary>
    /// Registers the object with Resources under its name through Engine.prefab, so
    /// Pooled.instantiate(name) can clone it later; each name must be registered before it is
    /// instantiated, or Resources.Load, which looks names up in a dictionary, throws.
    /// </summary>
    static GameObject prefab(string name, params string[] components)
    {
        return add(Engine.prefab(name), null, components);
    }

    static GameObject add(GameObject go, Transform parent, string[] components)
    {
        go.transform.parent = parent;
        foreach (string component in components)
        {
            go.AddComponent(component);
        }
        return go;
    }

    static void Main()
    {
        PlayerManager.numPlayers = PlayerManager.numHumanPlayers = 3;
        make("fpi", null, "FPI");
        make("backgroundMulti", null, "tk2dClippedSprite");
        make("vsBlock", make("vs", null).transform, "tk2dClippedSprite");
        make("pressStartMode", null, "Page");
        GameObject menu = make("menu", null);
        string[] modes = { "Goat Chase", "Team Goat", "Collector" };
        for (int i = 0; i < modes.Length; i++)
        {
            GameObject m = make(modes[i], menu.transform);
            // Entries stack 50 units apart going down: 0, -50 and -100.
            m.transform.localPosition = new Vector3(0, -50 * i, 0);
            // Background sprite names count from 1: i = 0 gives mode_bg_01 and i = 2 gives
            // mode_bg_03.
            make("background", m.transform, "tk2dSprite").GetComponent<tk2dSprite>().SetSprite("mode_bg_0" + (i + 1));
            make("icon1", m.transform, "tk2dSprite");
            make("icon2", m.transform, "tk2dSprite");
            make("lock1", m.transform, "tk2dSprite");
            make("lock2", m.transform, "tk2dSprite");
            make("image", m.transform, "TranslatorImage");
            GameMode mode = m.AddComponent<GameMode>();
            mode.minimumPlayers = 2;
            mode.maximumPlayers = 4;
            // Only the third mode, Collector, gets a non-empty key.
            mode.key = i == 2 ? "collector" : "";
        }
        menu.AddComponent<Puppet>();
        menu.AddComponent<Page>();
        GameModeSelecter selecter = menu.AddComponent<GameModeSelecter>();
        selecter.begin();
        foreach (string mode in modes)
        {
            Console.WriteLine("{0}: {1}", mode, selecter.modeIsAvailable(mode) ? "available" : "not available");
        }
        Console.WriteLine("selected: " + FPI.sessionStats.currentMode);
        // Registered before selectNext, so a beginTeamSelect call made during it or during the
        // following frames is printed.
        Master.caller.Listen("beginTeamSelect", delegate { Console.WriteLine("team select begins"); });
        selecter.selectNext();
        Engine.frame(60);
        Console.WriteLine("selected: " + FPI.sessionStats.currentMode);

        Engine.clear();
        FPI.sessionStats.currentMode = "Goat Chase";
        make("camera", null, "CamShaker");
        GameObject bombPrefab = prefab("bomb", "tk2dSprite", "Puppet", "Pooled", "BlinkingFlashInvisible", "Powerup");
        make("top", bombPrefab.transform);
        make("pssssh", bombPrefab.transform, "tk2dSprite");
        prefab("explosionArea", "Area");
        prefab("explosion", "Pooled", "MegaBoom");
        prefab("sparkle", "Pooled");
        MainChar player = make("player", null, "MainChar").GetComponent<MainChar>();
        MainChar rival = make("rival", null, "MainChar").GetComponent<MainChar>();
        rival.transform.position = new Vector3(60, 0, 0);
        rival.hasGoat = true;
        Powerup bomb = Pooled.instantiate("bomb").GetComponent<Powerup>();
        bomb.type = "Bomb";
        bomb.myMaster = player;
        bomb.transform.position = new Vector3(0, 80, 0);
        bomb.init2();
        bomb.beginFollow(player.transform);
        bomb.stopMeInitFlashAndStuff();
        bomb.initForGood();
        // heard is how many entries of AudioController.played are already printed, so each sound
        // is printed once, on the first frame after which it appears.
        int heard = 0;
        for (int frame = 1; frame <= 500; frame++)
        {
            Engine.frame();
            for (; heard < AudioController.played.Count; heard++)
            {
                AudioObject sound = AudioController.played[heard];
                Console.WriteLine("frame {0}: {1}, pitch {2:0.00}", frame, sound.name, sound.audio.pitch);
            }
        }
        Console.WriteLine("rival caught by the explosion: " + !rival.hasGoat);
        Console.WriteLine("caught with this bomb: " + player.myTeam.playerStats.caughtWithBombThisExpl);
        Console.WriteLine("bombs exploded: " + player.myTeam.playerStats.bombs);
    }
}
