using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads a scene (Level_1 unless named), steps frames at 60 per second and reads
/// typed commands from standard input:
///   press KEY / release KEY   a key by its binding name: w a s d, upArrow ..., shift, j, k, escape
///   wait SECONDS              runs the frames of that many seconds
///   click METHOD [ARG ...]    calls a GameManager method, as a UI button does
///   show                      the game state, the player, the enemies and the active UI
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Level_1");
        Host.Step();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine($"> {line}");
            try { Run(words); }
            catch (Exception e) { Console.WriteLine($"error: {(e is TargetInvocationException ? e.InnerException : e).Message}"); }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "press": Keyboard.Press(words[1]); break;
            case "release": Keyboard.Release(words[1]); break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(words[1]) / Host.FrameTime); i > 0 && !Host.QuitRequested; i--) Host.Step();
                break;
            case "click":
                MethodInfo method = typeof(GameManager).GetMethod(words[1]);
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    values[i] = i + 2 < words.Length || !parameters[i].HasDefaultValue ? Arg(i + 2 < words.Length ? words[i + 2] : "", parameters[i].ParameterType) : parameters[i].DefaultValue;
                Console.WriteLine($"= {method.Invoke(GameManager.instance, values)}");
                break;
            case "show": Show(); break;
            default: Console.WriteLine($"unknown command: {words[0]}"); break;
        }
    }

    /// <summary>An argument: a number or text, a vector as x,y,z, a rotation (identity) or an object by name.</summary>
    static object Arg(string word, Type type)
    {
        if (type == typeof(Quaternion)) return Quaternion.identity;
        if (type == typeof(GameObject))
            return Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(true), t => t.name == word).OrderBy(t => !t.gameObject.activeSelf).First().gameObject;
        if (type != typeof(Vector3)) return Convert.ChangeType(word, type);
        float[] xyz = Array.ConvertAll(word.Split(','), float.Parse);
        return new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0);
    }

    static string Clip(Component man)
    {
        try { return man.GetComponent<AnimationCollictiones>().CurrentAnimationName(); }
        catch (Exception) { return "-"; }
    }

    static void Show()
    {
        GameManager manager = GameManager.instance;
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:F2}, timeScale {Time.timeScale}, state {(manager ? manager.Game_State.ToString() : "-")}");
        foreach (Man man in UnityEngine.Object.FindObjectsOfType<Man>(true))
            Console.WriteLine($"{man.name}: at {man.m_Transform.position}, clip {Clip(man)}, Action {man.Action}, speed {man.moveSpeed}, Health {man.Health}, active {man.gameObject.activeSelf}");
        foreach (Fx fx in UnityEngine.Object.FindObjectsOfType<Fx>())
            Console.WriteLine($"effect {fx.name} at {fx.m_Transform.position}");
        if (!manager) return;
        Console.WriteLine($"pool: {string.Join(", ", Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(true), t => t.parent == manager.PoolTransform).Select(t => t.name + (t.gameObject.activeSelf ? " (out)" : " (in)")))}");
        foreach (GameObject ui in manager.UI_Init)
            if (ui.activeSelf) Console.WriteLine($"UI {ui.name}{(ui.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text text ? " \"" + text.text + "\"" : "")}");
    }
}
