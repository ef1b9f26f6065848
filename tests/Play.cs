using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene of the example's scene data and plays it as the start does: keys and frames.
/// </summary>
static class Play
{
    public static void Load(string scene = "Level_1")
    {
        if (GameManager.instance) GameManager.instance.playerinput?.Dispose();
        ES3.FilePath = Path.Combine(Path.GetTempPath(), "brawler-tests.es3");
        File.Delete(ES3.FilePath);
        Time.timeScale = 1;
        Host.QuitRequested = false;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    /// <summary>Loads Level_1 and lets the intro knock the player down and get him up again.</summary>
    public static void AfterIntro()
    {
        Load();
        Wait(4.5f);
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Host.FrameTime); i > 0; i--) Host.Step();
    }

    /// <summary>Plays frames until the condition holds; fails past the given seconds.</summary>
    public static void Until(Func<bool> done, float seconds)
    {
        for (int i = (int)Math.Round(seconds / Host.FrameTime); !done(); i--)
        {
            Assert.True(i > 0, $"still waiting after {seconds} s");
            Host.Step();
        }
    }

    public static void Tap(string key)
    {
        Keyboard.Press(key);
        Keyboard.Release(key);
    }

    /// <summary>Taps the keys in turn, the given seconds apart.</summary>
    public static void Combo(string keys, float gap = 0.2f)
    {
        foreach (char key in keys)
        {
            Tap(key.ToString());
            Wait(gap);
        }
    }

    public static void Hold(string key, float seconds)
    {
        Keyboard.Press(key);
        Wait(seconds);
        Keyboard.Release(key);
    }

    public static Player Player => GameManager.instance.player;

    public static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);

    public static string Clip(Component man) => man.GetComponent<AnimationCollictiones>().CurrentAnimationName();

    /// <summary>Puts a man (or any object) at x on the player's row.</summary>
    public static void Place(Component thing, float x, float y = -2) { thing.transform.position = new Vector3(x, y); }

    /// <summary>What the stand-ins print (sounds, clips, scenes) while the action runs.</summary>
    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }
}
