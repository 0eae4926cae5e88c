/*
 * Builds and drives the race scene for the host and the tests. Start stores the menu choices in
 * MenuManager's statics, hooks Loaded and loads scene 2. Loading first clears the engine's lists
 * and then calls Loaded, which builds a fresh JetSki with its JetSkiControls wired to blank
 * objects. Run steps engine frames, Hit fakes a collision, and Hud reads the state back as one
 * line. Ski is replaced on each load of scene 2, so callers must read it again after a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part for one race: the menu scene's choices, the race scene (build index 2) as its
/// scene file would build it, with blank objects for art, collisions and the HUD line.
/// </summary>
public static class Race
{
    public static JetSkiControls Ski;

    public static void Start(int mode, int level, int boat)
    {
        MenuManager.mode = mode;
        MenuManager.CurrentLevel = level;
        MenuManager.TexInt = boat;
        // This assigns rather than adds, so each Start replaces any earlier handler. It has to be
        // set before LoadScene, which calls it at once.
        SceneManager.sceneLoaded = Loaded;
        SceneManager.LoadScene(2);
    }

    static void Loaded(int scene)
    {
        // For any other scene, such as the menu at index 1, Ski keeps pointing at the old
        // controls, which the cleared engine no longer steps.
        if (scene == 2)
        {
            Ski = Build();
        }
        else
        {
            Console.WriteLine($"scene {scene} loaded");
        }
    }

    static GameObject Make(string name, bool active = true, Transform parent = null)
    {
        // A null parent leaves the object at the scene root. The active flag is set before the
        // object is attached to its parent.
        GameObject made = new GameObject(name) { activeSelf = active };
        made.transform.parent = parent;
        return made;
    }

    static GameObject[] Many(string name, int count, bool active = false)
    {
        // Names are the prefix plus an index, for example Hint0, Hint1 and Hint2. The objects
        // start inactive unless asked otherwise.
        return Enumerable.Range(0, count).Select(i => Make(name + i, active)).ToArray();
    }

    /// <summary>
    /// Ten spawn roots for a mode, one a level, each with three children at places of their own.
    /// </summary>
    static Transform[] SpawnRoots(int mode)
    {
        // There is one root for each level from 0 to 9. Roots start inactive and their children
        // active. Child j sits at local (level, mode, 10·(j+1)), so in mode 3, level 2, spawn 1 is
        // at (2, 3, 20).
        return Enumerable.Range(0, 10).Select(level =>
        {
            Transform root = Make($"Spawns{mode}-{level}", false).transform;
            for (int j = 0; j < 3; j++)
            {
                Make("Spawn" + j, true, root).transform.localPosition = new Vector3(level, mode, 10 * (j + 1));
            }
            return root;
        }).ToArray();
    }

    static JetSkiControls Build()
    {
        GameObject ski = Make("JetSki");
        Make("Body", true, ski.transform);
        ski.AddComponent<Rigidbody>();
        JetSkiControls controls = ski.AddComponent<JetSkiControls>();
        // All fields are filled before the first frame sends Awake and Start, so those calls find
        // every object wired.
        controls.Clock = Make("Clock").AddComponent<Text>();
        controls.Collectables = Make("Collectables").AddComponent<Text>();
        controls.speedoMeterNeedle = Make("Needle").transform;
        controls.Button1 = Make("TurnButton1");
        controls.Button2 = Make("TurnButton2");
        controls.MenuPanel = Many("MenuPanel", 6);
        // Of the six panels, only panel 0 starts shown.
        controls.MenuPanel[0].SetActive(true);
        controls.rewardDialog = Make("RewardDialog", false);
        controls.Hints = Many("Hint", 3);
        controls.Lights = Many("Light", 4);
        controls.Music = Make("Music");
        controls.Music.AddComponent<AudioSource>();
        controls.ButtonClick = Make("ButtonClick");
        controls.ButtonClick.AddComponent<AudioSource>();
        controls.Button = new AudioClip();
        controls.Ring = Make("Ring");
        // These are active originals named Env1-0 to Env3-9. Hud lists only their copies, for
        // example Env3-2(Clone).
        controls.EnvMod1 = Many("Env1-", 10, true);
        controls.EnvMod2 = Many("Env2-", 10, true);
        controls.EnvMod3 = Many("Env3-", 10, true);
        controls.InsPositions = SpawnRoots(1);
        controls.InsPositionsM2 = SpawnRoots(2);
        controls.InsPositionsM3 = SpawnRoots(3);
        controls.finishLine = Make("FinishLine", false);
        controls.selactedBoat = Many("Boat", 3);
        controls.InsPos = new List<Transform>();
        // This is only a starting value. After the first frame the tests expect 37 for mode 1,
        // level 1 and 88 for mode 3, level 2.
        controls.TimeLeft = 30;
        return controls;
    }

    /// <summary>
    /// The ski runs into a new object tagged tag, or into a child of one, as the physics engine
    /// would report it.
    /// </summary>
    public static GameObject Hit(string tag, bool child)
    {
        GameObject hit = Make("Obstacle");
        // The tag goes on the parent before any child is made. With child set, the collision
        // reports the untagged child under that tagged parent.
        hit.tag = tag;
        if (child)
        {
            hit = Make("Part", true, hit.transform);
        }
        hit.AddComponent<Collider>();
        // Send finds the method by reflection and does nothing if there is none. The object
        // returned is the one that got the Collider, which is the child when child is set.
        Engine.Send(Ski, "OnCollisionEnter", new Collision { gameObject = hit });
        return hit;
    }

    /// <summary>
    /// Frames for that many seconds at 50 a second, printing the HUD line after each whole second
    /// and at the end when hud is set.
    /// </summary>
    public static void Run(float seconds, bool hud = false)
    {
        // The frame count is rounded from seconds over the frame time. For example, 4.02 s gives
        // 201 frames, 0.98 s gives 49 and 0.1 s gives 5.
        int frames = (int)Math.Round(seconds / Engine.FrameTime);
        for (int frame = 1; frame <= frames && !Application.quitAsked; frame++)
        {
            Engine.Frame();
            // A 1.5 s run has 75 frames, so it prints at frame 50 (one second) and frame 75 (the
            // end).
            if (hud && (frame % 50 == 0 || frame == frames))
            {
                Console.WriteLine(Hud());
            }
        }
    }

    public static IEnumerable<GameObject> Clones(string prefix)
    {
        // Only Instantiate copies end in (Clone), so the originals are skipped. The prefix "Env"
        // matches copies of all three Env sets.
        return Engine.objects.Where(o => o.name.StartsWith(prefix) && o.name.EndsWith("(Clone)"));
    }

    static string On(GameObject[] all)
    {
        // This gives the indices of the active objects. For example, with only panel 2 shown it
        // returns "[2]".
        return "[" + string.Join(" ", Enumerable.Range(0, all.Length).Where(i => all[i].activeSelf)) + "]";
    }

    /// <summary>
    /// Degrees about the z axis, for the needle and the body's lean.
    /// </summary>
    public static double AngleZ(Quaternion rotation)
    {
        // For a pure z rotation, q is (0, 0, sin θ/2, cos θ/2), so 2·atan2(z, w) gives θ.
        // IEEERemainder then folds it into the range −180 to 180, so 350 becomes −10.
        return Math.IEEERemainder(2 * Math.Atan2(rotation.q.Z, rotation.q.W) * 180 / Math.PI, 360);
    }

    public static double Heading()
    {
        Vector3 forward = Ski.transform.forward;
        // 0 means facing +z, and positive means turned toward +x. For example, forward (0.5, 0,
        // 0.866) gives 30.
        return Math.Atan2(forward.x, forward.z) * 180 / Math.PI;
    }

    public static string Hud()
    {
        JetSkiControls s = Ski;
        string rings = string.Join(" ", Clones("Ring").Select(r => r.transform.position));
        // Trim removes the trailing space when only Music is muted.
        string muted = (s.Music.GetComponent<AudioSource>().mute ? "Music " : "") + (s.ButtonClick.GetComponent<AudioSource>().mute ? "ButtonClick" : "");
        return $"t {Time.time:F2} | clock {s.Clock.text} | collectables {s.Collectables.text} | speed {s.speed:F2} | pos {s.transform.position}"
            + $" | heading {Heading():F1} | lean {AngleZ(s.child0.localRotation):F1} | needle {AngleZ(s.speedoMeterNeedle.rotation):F1} | power {Hose.m_Power:F2}"
            + $" | panels {On(s.MenuPanel)} | revive {(s.rewardDialog.activeSelf ? "on" : "off")} | lights {On(s.Lights)} | hint {On(s.Hints)}"
            + $" | rings {s.count} {rings} | boat {On(s.selactedBoat)} | env {string.Join(" ", Clones("Env").Select(e => e.name))} | spawns {s.InsPos.Count}"
            + $" | finish {(s.finishLine.activeSelf ? "on" : "off")} | muted [{muted.Trim()}] | turn buttons {(s.Button1.activeSelf ? "shown" : "hidden")}"
            + $" | TiltCont {PlayerPrefs.GetInt("TiltCont")} | clicks {s.ButtonClick.GetComponent<AudioSource>().oneShots} | scene {Application.loadedLevel}"
            + $" | quit {(Application.quitAsked ? "asked" : "no")} | ads banner {AdsManager.Instance.banners} interstitial {AdsManager.Instance.interstitials} rewarded {Advertisement.shown}";
    }
}
