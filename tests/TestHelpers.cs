// Shared fixture: a test class deriving from GameTest gets, per test, the statics reset, its own save
// folder, a fixed random seed, the example's scenes registered and "SceneGame" loaded. Helpers:
//   Frames(int n)            n engine frames of 1/60 s
//   Seconds(float s)         frames for s seconds of game time
//   Find<T>()                first active component of type T (null if none)
//   All<T>()                 components of type T (first per object), inactive objects included
//   Named(string name)       GameObject of that name, inactive ones included (null if none)
//   Tap<T>(Action<T> a)      a tap: pointer-down handlers of T's object, a(T), then one frame
//   Drag(float dx)           drags the active scroll view (and its snap) by dx, then one frame
//   Touch() / Release()      finger down / up, then one frame
//   StartRun()               touch + release, then the 4 s countdown: the run plays
//   CaptureConsole(Action)   what the action printed to Console.Out
//   Restart()                the app starts again on the same save (statics reset, SceneGame)
//   RestartWith(u => ...)    edits Game.User, saves it, then Restart()
//   LoadMinigame()           loads "SceneMinigame" and runs 2 frames
//   SavePath / SaveFolder    this test's save file and its folder
//   SavedJson()              the save file decrypted (null if none)
//   SetStatic(type, field, v) sets a static field (private ones too)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected const float Frame = 1f / 60f;
    protected readonly string SaveFolder;

    protected GameTest()
    {
        SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveFolder);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", SaveFolder);
        SetStatic(typeof(UserData), "_path", null);
        Restart();
    }

    protected static void Restart()
    {
        Engine.Reset();
        PoolManager.ClearAll();
        BoidFlocking.AllBoids.Clear();
        LeftRightMove._currentAngle = 0f;
        SetStatic(typeof(InfoStack), "_loopInfo", 0);
        SetStatic(typeof(AdSystem), "_loopAd", 0);
        SetStatic(typeof(LanguageManager), "_languageDictionary", null);
        SetStatic(typeof(Vungle), "onAdFinishedEvent", null);
        SetStatic(typeof(Promote), "_loopPromote", 0);
        SetStatic(typeof(IAPSystem), "m_StoreController", null);
        SetStatic(typeof(IAPSystem), "m_StoreExtensionProvider", null);
        LocalNotificationSystem.m_thresholdBackgroundReboot = 600;
        UnityEngine.Random.InitState(1234);
        Scenes.Register();
        SceneManager.LoadScene("SceneGame");
        Frames(2);
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
    }

    protected static void SetStatic(Type p_type, string p_field, object p_value)
    {
        p_type.GetField(p_field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, p_value);
    }

    protected static string SavePath { get { return UserData.Path; } }

    protected static string SavedJson()
    {
        return File.Exists(UserData.Path) ? CryptoSystem.Decryption(File.ReadAllText(UserData.Path)) : null;
    }

    protected static void Frames(int p_count)
    {
        for (int i = 0; i < p_count; i++)
        {
            Engine.Step(Frame);
        }
    }

    protected static void Seconds(float p_seconds) { Engine.Run(p_seconds); }

    protected static T Find<T>() where T : Component
    {
        return Object.FindObjectsOfType(typeof(T)).Cast<T>()
            .FirstOrDefault(c => !(c is Behaviour b) || b.isActiveAndEnabled);
    }

    protected static T[] All<T>() where T : Component
    {
        List<T> found = new List<T>();
        foreach (Transform root in Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null))
        {
            Collect(root, found);
        }
        return found.ToArray();
    }

    static void Collect<T>(Transform p_transform, List<T> p_found) where T : Component
    {
        T component = p_transform.GetComponent<T>();
        if (component != null)
        {
            p_found.Add(component);
        }
        for (int i = 0; i < p_transform.childCount; i++)
        {
            Collect(p_transform.GetChild(i), p_found);
        }
    }

    protected static GameObject Named(string p_name)
    {
        return All<Transform>().Where(t => t.name == p_name).Select(t => t.gameObject).FirstOrDefault();
    }

    protected static T Tap<T>(Action<T> p_action) where T : Component
    {
        T target = Find<T>();
        Assert.NotNull(target);
        foreach (Component c in Object.FindObjectsOfType(typeof(Component)).Cast<Component>().Where(c => c.gameObject == target.gameObject && c != target))
        {
            (c as IPointerDownHandler)?.OnPointerDown(new PointerEventData(null));
        }
        p_action(target);
        Frames(1);
        return target;
    }

    protected static void Drag(float p_dx)
    {
        ScrollRect scroll = Find<ScrollRect>();
        var data = new PointerEventData(null) { delta = new Vector2(p_dx, 0f) };
        HorizontalScrollSnap snap = scroll.GetComponent<HorizontalScrollSnap>();
        scroll.OnBeginDrag(data);
        snap.OnBeginDrag(data);
        scroll.OnDrag(data);
        snap.OnDrag(data);
        scroll.OnEndDrag(data);
        snap.OnEndDrag(data);
        Frames(1);
    }

    protected static void Touch() { Input.SetTouch(true); Frames(1); }

    protected static void Release() { Input.SetTouch(false); Frames(1); }

    protected static void StartRun() { Touch(); Release(); Seconds(4.5f); }

    protected static string CaptureConsole(Action p_action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try { p_action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }

    protected static void RestartWith(Action<UserData> p_edit)
    {
        p_edit(Game.User);
        Object.FindObjectsOfType(typeof(Game)).Cast<Game>().First().SaveUser();
        Restart();
    }

    protected static void LoadMinigame() { SceneManager.LoadScene("SceneMinigame"); Frames(2); }
}
