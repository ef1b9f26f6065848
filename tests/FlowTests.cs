/*
 * Checks the flow of a level through the GameManager singleton: the intro and the run clock,
 * finishing and keeping the best time, pausing, scene changes, hit stop, named sounds, the object
 * pool and named clips. Text reads a TMP_Text found by name, and Shown tells whether a named
 * object is active. Tests that need the intro start with Play.Load, and the rest start after it.
 */
using System.IO;
using Animancer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowTests
{
    static string Text(string name) => Play.Find<TMPro.TMP_Text>(name).text;
    static bool Shown(string name) => Play.Find<Transform>(name).gameObject.activeSelf;

    [Fact]
    public void TheIntroBallKnocksThePlayerAndTheClockStarts()
    {
        Play.Load();
        story_football ball = Play.Find<story_football>("story_football");
        Play.Wait(2.5f);
        // After 2.5 s the intro ball has rolled to an x between -4 and -3.5, and the clock already
        // shows more than 2 s.
        Assert.InRange(ball.m_Transform.position.x, -4, -3.5f);
        Assert.True(float.Parse(Text("curenttime")) > 2);
        Play.Wait(0.55f);
        Assert.Equal("getattack", Play.Clip(Play.Player));
        // Setting run starts the clock over.
        Assert.InRange(float.Parse(Text("curenttime")), 0, 0.1f);
        Play.Wait(1);
        // Precision 2 means the ball must come to rest at x -13.63, to two decimals.
        Assert.Equal(-13.63f, ball.m_Transform.position.x, 2);
    }

    [Fact]
    public void FinishingShowsTheTimeAndKeepsTheBest()
    {
        Play.AfterIntro();
        float running = float.Parse(Text("curenttime"));
        Assert.InRange(running, 1.3f, 1.6f);
        // At x 103.5 the player reaches the finish: within 0.1 s the state is complete and he is
        // moved to the ending spot.
        Play.Place(Play.Player, 103.5f);
        Play.Wait(0.1f);
        Assert.Equal(game_state.complete, GameManager.instance.Game_State);
        Assert.Equal(new Vector3(278.51f, -3.26f, -0.326f), Play.Player.m_Transform.position);
        Assert.Equal("sleep", Play.Clip(Play.Player));
        Assert.True(Shown("GamePass"));
        string best = Text("nowtime");
        // On the first finish the time shown is also the best time, and the save file at
        // ES3.FilePath holds a Score entry.
        Assert.Equal(best, Text("historytime"));
        Assert.Contains("Score", File.ReadAllText(ES3.FilePath));

        GameManager.instance.UIFUNCTION_GameRestart();
        Play.Wait(6);
        Play.Place(Play.Player, 103.5f);
        Play.Wait(0.1f);
        // The second run includes the 6 s wait, so its time is larger, and the best time shown
        // stays the first run's.
        Assert.True(float.Parse(Text("nowtime")) > float.Parse(best));
        Assert.Equal(best, Text("historytime"));
    }

    [Fact]
    public void EscapePausesAndResumesUntilTheLevelIsPassed()
    {
        Play.AfterIntro();
        Play.Tap("escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("ESC"));
        float clock = Time.time;
        Play.Wait(1);
        Assert.Equal(clock, Time.time);
        Play.Tap("escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("ESC"));
        Play.Tap("escape");
        // Continue, called while the pause is open, closes it the same way a second escape does.
        GameManager.instance.UIFUNCTION_Continue();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("ESC"));
        // After Continue a hit stop ends as it does unpaused.
        GameManager.instance.Lagframe(0.2f, 0.1f);
        Play.Wait(2.5f);
        Assert.Equal(1, Time.timeScale);
        Play.Place(Play.Player, 103.5f);
        Play.Wait(0.1f);
        Play.Tap("escape");
        // Once the level is complete, escape leaves timeScale at 1 and the pause panel hidden.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("ESC"));
    }

    [Fact]
    public void ScenesGameOverQuitAndTheLink()
    {
        Play.Load();
        GameManager first = GameManager.instance;
        // Each scene call is followed by Host.Step inside Printed, and the new scene's line is
        // looked for in that output; the restart also replaces GameManager.instance.
        Assert.Contains("[scene] Level_1", Play.Printed(() => { first.UIFUNCTION_GameRestart(); Host.Step(); }));
        Assert.NotSame(first, GameManager.instance);
        Assert.Contains("[scene] Level_2", Play.Printed(() => { GameManager.instance.UIFUNCTION_NextLevel(); Host.Step(); }));
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);
        GameManager.instance.UIFUNCTION_GameOver();
        Assert.True(Shown("GameOver"));
        Assert.Contains("[scene] Menu", Play.Printed(() => { GameManager.instance.UIFUNCTION_GotoMenu(); Host.Step(); }));
        // Escape reaches the menu's manager alone.
        Play.Tap("escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("ESC"));
        Assert.Contains("[scene] Level_1", Play.Printed(() => { GameManager.instance.UIFUNCTION_LoadLevel("Level_1"); Host.Step(); }));
        Assert.Contains("[url] https://space.bilibili.com/00000000", Play.Printed(() => GameManager.instance.UIFUNCTION_GotoPelbevexSpace()));
        GameManager.instance.UIFUNCTION_QuitGame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void HitStopSlowsTimeAndNamedSoundsPlay()
    {
        Play.AfterIntro();
        GameManager.instance.Lagframe(0.2f, 0.1f);
        Play.Wait(1);
        // One second in, timeScale equals 0.1, the value passed second; 2.1 s in, it is back at 1.
        Assert.Equal(0.1f, Time.timeScale);
        Play.Wait(1.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("[sound] 胜利", Play.Printed(() => GameManager.instance.FUNCTION_PlayAudio("胜利")));
    }

    [Fact]
    public void ThePoolHandsOutAndTakesBackObjects()
    {
        Play.Load();
        GameManager manager = GameManager.instance;
        GameObject star = manager.GetObject_Path("Prefabs/star", Vector3.one, Quaternion.identity);
        Assert.True(star.activeSelf);
        Assert.Equal("star", star.name);
        // The delay of 1 keeps the star active at 0.5 s, and by 1.1 s it is inactive and under
        // PoolTransform.
        manager.PutObject(star, 1);
        Play.Wait(0.5f);
        Assert.True(star.activeSelf);
        Play.Wait(0.6f);
        Assert.False(star.activeSelf);
        Assert.Same(manager.PoolTransform, star.transform.parent);

        manager.Preload(Resources.Load<GameObject>("Prefabs/star"), 2);
        List<GameObject> all = new List<GameObject>();
        for (int i = 0; i < 4; i++) all.Add(manager.GetObject_Preload_Name("star", Vector3.zero, Quaternion.identity));
        // Once four takes have emptied the named queue, a fifth take throws
        // InvalidOperationException instead of growing the queue.
        Assert.Throws<System.InvalidOperationException>(() => manager.GetObject_Preload_Name("star", Vector3.zero, Quaternion.identity));
        // An empty queue grows by one.
        for (int i = 0; i < 2; i++) all.Add(manager.GetObject(Resources.Load<GameObject>("Prefabs/star"), Vector3.zero, Quaternion.identity));
        Assert.Equal(6, new HashSet<GameObject>(all).Count);
        foreach (GameObject go in all)
        {
            manager.PutObject(go);
            Host.Step();
        }
        Host.Step();
        // Five fit in the pool; the sixth is destroyed.
        Assert.Equal(5, all.FindAll(go => go && !go.activeSelf).Count);
        Assert.Single(all.FindAll(go => !go));
    }

    [Fact]
    public void NamedClipsEventsCallbacksAndDeletingALayer()
    {
        Play.Load();
        AnimationCollictiones clips = Play.Player.GetComponent<AnimationCollictiones>();
        Assert.False(clips.GotoAnimtion("nothing"));
        List<string> calls = new List<string>();
        Assert.True(clips.GotoAnimtion("belch", 0, 0.15f, FadeMode.FromStart, () => calls.Add("end"), () => calls.Add("exit"),
            new List<AnimancerEvent> { new AnimancerEvent(0.5f, () => calls.Add("event")) }));
        Assert.Equal("belch", clips.CurrentAnimationName());
        Assert.Equal("belch", clips.GetCurrentClipName());
        Play.Wait(0.6f);
        // At 0.6 s only the 0.5 event has fired, so the end of belch lies past that point.
        Assert.Equal(new[] { "event" }, calls);
        // The end callback comes on every frame past the end while belch stays current.
        Play.Wait(0.5f);
        int ends = calls.FindAll(c => c == "end").Count;
        Assert.True(ends > 1);
        // The total is every end call plus the single event.
        Assert.Equal(ends + 1, calls.Count);
        clips.GotoAnimtion("idle");
        Assert.Equal("exit", calls[^1]);
        Play.Wait(0.1f);
        // Only one more entry, the exit, shows that end calls stop once belch is no longer
        // current.
        Assert.Equal(ends + 2, calls.Count);
        clips.DeleteAnimationLayer(0);
        // With layer 0 deleted, no clip is current, and this is reported as none.
        Assert.Equal("none", clips.CurrentAnimationName());
        Assert.Contains("[clip] Player: idle", Play.Printed(() => clips.GotoAnimtion("idle")));
    }
}
