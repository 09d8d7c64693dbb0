// The example does the engine's part: it registers the scenes built in code, loads "SceneGame",
// runs frames of 1/60 s and turns typed lines into the touches and taps a player makes.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// One frame is 1/60 s, about 0.0167 s; every single-step command advances by this much.
    /// </summary>
    const float Frame = 1f / 60f;

    public static void Main()
    {
        Scenes.Register();
        // After loading, one frame runs so the scene has stepped once before the first command is
        // read.
        SceneManager.LoadScene("SceneGame");
        Engine.Step(Frame);
        Console.WriteLine("> SceneGame loaded; commands: wait S, touch, release, tap Target.Method [args], drag Type DX, key Name, pause, resume, sleep S, seed N, screen, quit");
        string line;
        // The loop ends when the game asks to quit, when input runs out, or on the "quit" command.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Words are split on spaces and tabs with empties dropped. Blank lines and lines
            // starting with "#" are skipped without running a frame.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Console.WriteLine("> " + Execute(words));
            }
            catch (Exception e)
            {
                // Tap calls methods through reflection, which wraps their exceptions; unwrapping
                // shows the game's own error. Any failure is printed and the loop goes on.
                Console.WriteLine("> error: " + (e is TargetInvocationException ? e.InnerException : e));
            }
        }
        if (!Engine.QuitRequested)
        {
            // The player leaves the app: it goes to the background first, as on a phone.
            Engine.SetPaused(true);
        }
        Console.WriteLine(Engine.QuitRequested ? "> the game quit" : "> app in the background; quit");
    }

    static string Execute(string[] p_words)
    {
        // Commands without a second word get "" as their argument.
        string arg = p_words.Length > 1 ? p_words[1] : "";
        switch (p_words[0])
        {
            case "wait":
                // The seconds are parsed with the invariant culture, so "wait 2.5" works whatever
                // the system locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return "waited " + arg + " s; " + State();
            case "touch":
            case "release":
                // The touch state is set first, then one frame runs so the scripts read it.
                Input.SetTouch(p_words[0] == "touch");
                Engine.Step(Frame);
                return p_words[0] == "touch" ? "finger down" : "finger up";
            case "tap":
                return Tap(arg, p_words.Skip(2).ToArray());
            case "drag":
                // The third word is DX; "drag" with fewer words throws, and Main reports it as an
                // error.
                return Drag(arg, float.Parse(p_words[2], CultureInfo.InvariantCulture));
            case "key":
                // Key names are case-insensitive: "key escape" resolves to KeyCode.Escape.
                Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Engine.Step(Frame);
                return "key " + arg + " released";
            case "pause":
            case "resume":
                Engine.SetPaused(p_words[0] == "pause");
                // Only resume runs a frame; pause just sends the app to the background.
                if (p_words[0] == "resume")
                {
                    Engine.Step(Frame);
                }
                return p_words[0] == "pause" ? "app in the background" : "app in the foreground";
            case "seed":
                UnityEngine.Random.InitState(int.Parse(arg));
                return "random seed " + arg;
            case "sleep":
                // The game's clocks (gift, mission, background time) are the wall clock.
                System.Threading.Thread.Sleep((int)(float.Parse(arg, CultureInfo.InvariantCulture) * 1000f));
                return "slept " + arg + " s of wall-clock time";
            case "screen":
                // "screen" lists active, non-empty texts, the blur effects and whether each is on,
                // layout widths, scroll positions and the clickable buttons, then the state line.
                foreach (Text text in Object.FindObjectsOfType(typeof(Text)))
                {
                    if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
                    {
                        Console.WriteLine("  " + text.name + ": " + text.text);
                    }
                }
                Console.WriteLine("  blur: " + string.Join(", ", Object.FindObjectsOfType(typeof(BlurOptimized)).Concat(Object.FindObjectsOfType(typeof(BlurBrightness)))
                    .Cast<Behaviour>().Select(b => b.name + " " + b.GetType().Name + (b.enabled ? " on" : " off"))));
                foreach (CopyWidthLayout copy in Object.FindObjectsOfType(typeof(CopyWidthLayout)))
                {
                    Console.WriteLine("  " + copy.name + " width " + ((RectTransform)copy.transform).rect.width.ToString("0.##", CultureInfo.InvariantCulture));
                }
                foreach (ScrollRect scroll in Object.FindObjectsOfType(typeof(ScrollRect)))
                {
                    Console.WriteLine("  " + scroll.name + " content at x " + scroll.content.localPosition.x.ToString("0.##", CultureInfo.InvariantCulture));
                }
                Console.WriteLine("  buttons: " + string.Join(", ", Object.FindObjectsOfType(typeof(AudioClick)).Select(b => b.name)));
                return State();
            default:
                return "error: unknown command " + p_words[0];
        }
    }

    /// A short state line: what a player sees besides the texts.
    static string State()
    {
        BoidController school = BoidController.m_playerBoidController;
        // Only fish whose parent is the player's controller count as the school; it is 0 when
        // there is no player controller.
        int fish = school == null ? 0 : Object.FindObjectsOfType(typeof(BoidFlocking)).Count(b => ((BoidFlocking)b).transform.parent == school.transform);
        return string.Format(CultureInfo.InvariantCulture, "time {0:0.0} s, started {1}, game over {2}, score {3}, school {4}, currency {5}, best {6}",
            Time.time, GameController.Started, GameController.IsGameOver, GameController.Score, fish,
            Game.User == null ? 0 : Game.User.m_currency, Game.User == null ? 0 : Game.User.m_bestScore);
    }

    /// What a button or pointer event does: the public method on the first active component of that
    /// type, or on the named GameObject (or its first component that has the method).
    static string Tap(string p_target, string[] p_args)
    {
        // The target splits at the last dot: "GameController.Resume" looks up "GameController" and
        // calls "Resume". With no dot, or a dot at the start, nothing is looked up and an error is
        // returned.
        int dot = p_target.LastIndexOf('.');
        string name = p_target.Substring(dot + 1);
        object target = dot > 0 ? Find(p_target.Substring(0, dot), name) : null;
        if (target == null)
        {
            return "error: nothing active found for " + p_target;
        }
        // The first public method of that name is taken whose required non-pointer parameters are
        // at most the given arguments, and whose non-pointer parameters in all are at least as
        // many. A method taking only PointerEventData thus matches zero arguments.
        MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name
            && m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData) && !p.IsOptional) <= p_args.Length
            && m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) >= p_args.Length);
        if (method == null)
        {
            return "error: " + target.GetType().Name + " has no public " + name + " taking " + p_args.Length + " argument(s)";
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        // Here `a` counts the words used. Pointer parameters get a fresh event and leave the words
        // alone; parameters past the given words take their defaults. Enums parse
        // case-insensitively, and everything else converts with the invariant culture.
        for (int i = 0, a = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            values[i] = type == typeof(PointerEventData) ? new PointerEventData(null)
                : a >= p_args.Length ? parameters[i].DefaultValue
                : type.IsEnum ? Enum.Parse(type, p_args[a++], true)
                : Convert.ChangeType(p_args[a++], type, CultureInfo.InvariantCulture);
        }
        // The press itself: click sounds and other pointer-down handlers of the pressed object.
        GameObject pressed = Of(target);
        // The other pointer-down handlers on the pressed object run before the method, as a real
        // press comes before its click. The target itself is skipped so it does not receive the
        // press twice.
        foreach (IPointerDownHandler handler in On(pressed).OfType<IPointerDownHandler>())
        {
            if (handler != target)
            {
                handler.OnPointerDown(new PointerEventData(null));
            }
        }
        object result = method.Invoke(target, values);
        Engine.Step(Frame);
        return "tapped " + pressed.name + "." + name + "(" + string.Join(", ", p_args) + ")" + (result == null ? "" : " = " + result);
    }

    /// Drags the scroll view on the object of that component by DX: begin, drag and end.
    static string Drag(string p_target, float p_dx)
    {
        // Find is passed an empty method name, so a named object resolves to its GameObject rather
        // than to one of its components.
        object target = Find(p_target, "");
        ScrollRect scroll = target == null ? null : Of(target).GetComponent<ScrollRect>();
        if (scroll == null)
        {
            return "error: no active scroll view on " + p_target;
        }
        // Begin, drag and end all receive this same event, so the content moves by DX once in
        // total.
        PointerEventData data = new PointerEventData(null) { delta = new Vector2(p_dx, 0f) };
        Component[] handlers = On(scroll.gameObject);
        foreach (IBeginDragHandler handler in handlers.OfType<IBeginDragHandler>())
        {
            handler.OnBeginDrag(data);
        }
        foreach (IDragHandler handler in handlers.OfType<IDragHandler>())
        {
            handler.OnDrag(data);
        }
        foreach (IEndDragHandler handler in handlers.OfType<IEndDragHandler>())
        {
            handler.OnEndDrag(data);
        }
        Engine.Step(Frame);
        return "dragged " + scroll.name + " by " + p_dx;
    }

    static GameObject Of(object p_target)
    {
        return p_target is Component ? ((Component)p_target).gameObject : (GameObject)p_target;
    }

    static Component[] On(GameObject p_object)
    {
        // Every component returned by FindObjectsOfType is checked, and those on the given object
        // are kept.
        return Object.FindObjectsOfType(typeof(Component)).Cast<Component>().Where(c => c.gameObject == p_object).ToArray();
    }

    static object Find(string p_target, string p_method)
    {
        // The type is looked up by simple name in the game's assembly and in UnityEngine's, and
        // must be a Component.
        Type type = new[] { typeof(Game).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == p_target && typeof(Component).IsAssignableFrom(t));
        if (type != null)
        {
            // Components that are not Behaviours count as active. A type that matches but has no
            // active instance gives null, without trying a name search.
            return Object.FindObjectsOfType(type).FirstOrDefault(o => !(o is Behaviour) || ((Behaviour)o).isActiveAndEnabled);
        }
        // Named objects, inactive ones included, found from the roots of the active ones.
        GameObject found = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>()
            .Select(t => { while (t.parent != null) { t = t.parent; } return t; }).Distinct()
            .Select(r => Named(r, p_target)).FirstOrDefault(g => g != null);
        // When GameObject itself has the method (for example "tap PauseScreen.SetActive true"),
        // the GameObject is the target. Otherwise the first component on it with that method is
        // used, falling back to the GameObject.
        if (found == null || typeof(GameObject).GetMethods().Any(m => m.Name == p_method))
        {
            return found;
        }
        return On(found).FirstOrDefault(c => c.GetType().GetMethods().Any(m => m.Name == p_method)) ?? (object)found;
    }

    static GameObject Named(Transform p_transform, string p_name)
    {
        // Depth-first and in child order, so the first match found in the hierarchy wins.
        if (p_transform.name == p_name)
        {
            return p_transform.gameObject;
        }
        for (int i = 0; i < p_transform.childCount; i++)
        {
            GameObject found = Named(p_transform.GetChild(i), p_name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
