// The example host that does Unity's part: it starts the engine stand-in on the menu scene, takes
// typed commands (click, type, slide, drag, aim, wait, show, quit), runs the frames and prints the
// screen. It holds no game logic: it only delivers input and reads what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the game from text lines: Main calls Start once, then passes each input line to Run,
/// which turns any exception into an "error:" line so that one bad command does not end the
/// session. Execute strips a trailing # remark, splits the line on whitespace and dispatches it.
/// Each input command changes one thing and then advances one frame of FRAME_TIME, except wait,
/// which advances many. Objects are named by slash paths matched against the end of each active
/// object's parent chain. Show prints the same short paths, so printed names can be given back to
/// click, type, slide and aim. QuitRequested is the only state kept between calls.
/// </summary>
public static class ExampleHost
{
    /// <summary>
    /// One frame is a thirtieth of a second. The wait command converts seconds to frames with a
    /// literal 30, so changing this value also means changing that factor in Execute.
    /// </summary>
    public const float FRAME_TIME = 1f / 30f;

    /// <summary>
    /// Set once a quit command has run.
    /// </summary>
    public static bool QuitRequested { get; private set; }

    public static void Start()
    {
        // Clearing the flag lets a second call to Start begin a new session; without it, Execute
        // would ignore every line.
        QuitRequested = false;
        EngineHost.Reset();
        EngineHost.Platform = RuntimePlatform.Android;
        // Scenes and resources must be registered before LoadScene asks for the menu by name.
        GameScenes.Register();
        EngineHost.LoadScene("Menu");
        // Unity runs the first frame (Start) before any input can arrive.
        EngineHost.Frame(FRAME_TIME);
    }

    /// <summary>
    /// Runs one command line and returns what it prints; bad input gives "error: ...".
    /// </summary>
    public static string Run(string line)
    {
        try
        {
            // Argument checks and game code run inside a frame can both throw here; either way the
            // exception becomes a single line, so the loop in Main keeps reading.
            return Execute(line);
        }
        catch (Exception e)
        {
            return "error: " + e.Message + "\n";
        }
    }

    public static int Main()
    {
        Start();
        string line;
        // ReadLine returns null at the end of input, which leaves the loop and still reaches
        // EngineHost.Quit.
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
            Console.Out.Flush();
            // A quit command has already called EngineHost.Quit inside Execute, so this exit
            // returns without calling it a second time.
            if (QuitRequested)
            {
                return 0;
            }
        }
        EngineHost.Quit();
        return 0;
    }

    private static string Execute(string line)
    {
        // Everything from the first # onward is dropped, so "click btn_play # start" runs as
        // "click btn_play". Text given to the type command therefore cannot contain #.
        int hash = line.IndexOf('#');
        if (hash >= 0)
        {
            line = line.Substring(0, hash);
        }
        line = line.Trim();
        // Once quit has run, every later line prints nothing, whether or not it is valid.
        if (line.Length == 0 || QuitRequested)
        {
            return "";
        }
        // A null separator array splits on any whitespace, and removing empty entries makes a run
        // of spaces count as one separator.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string cmd = words[0];
        switch (cmd)
        {
            case "click":
                // Need counts the command word too, so a count of 2 means one argument.
                Need(words, 2, "click PATH");
                GameObject button = Resolve(words[1]);
                // Only objects whose UIEventListener has onClick set count as buttons; Show uses
                // the same test to list them.
                if (!IsButton(button))
                {
                    throw new ArgumentException(FullPath(button.transform) + " is not a button");
                }
                // The click is delivered as an "OnClick" message, then one frame lets the game
                // react before the next command.
                UICamera.Notify(button, "OnClick", null);
                EngineHost.Frame(FRAME_TIME);
                return "";
            case "type":
                Need(words, 2, "type PATH TEXT");
                UIInput input = Resolve(words[1]).GetComponent<UIInput>();
                if (input == null)
                {
                    throw new ArgumentException(words[1] + " has no UIInput");
                }
                // The text is cut from the trimmed line, not rebuilt from the split words, so
                // inner spacing survives. For "type a/b hello  world", the search starts after
                // "type" and finds "a/b" at 5, so at is 8 and the text is "hello  world". With
                // nothing after the path, at equals the line length and the field is emptied.
                int at = line.IndexOf(words[1], "type".Length, StringComparison.Ordinal) + words[1].Length;
                input.text = at < line.Length ? line.Substring(at + 1) : "";
                EngineHost.Frame(FRAME_TIME);
                return "";
            case "slide":
                Need(words, 3, "slide PATH VALUE");
                UISlider slider = Resolve(words[1]).GetComponent<UISlider>();
                if (slider == null)
                {
                    throw new ArgumentException(words[1] + " has no UISlider");
                }
                slider.sliderValue = ParseFloat(words[2]);
                EngineHost.Frame(FRAME_TIME);
                return "";
            case "drag":
                Need(words, 3, "drag DX DY");
                Drag(ParseFloat(words[1]), ParseFloat(words[2]));
                return "";
            case "aim":
                Need(words, 2, "aim PATH");
                Aim(Resolve(words[1]));
                return "";
            case "wait":
                Need(words, 2, "wait SECONDS");
                float seconds = ParseFloat(words[1]);
                if (seconds < 0)
                {
                    throw new ArgumentException("wait needs a time of zero or more");
                }
                // Seconds are rounded to whole frames: 0.5 gives 15 frames, while 0.01 gives 0 and
                // advances nothing.
                int frames = (int)Math.Round(seconds * 30);
                for (int i = 0; i < frames; i++)
                {
                    EngineHost.Frame(FRAME_TIME);
                }
                return "";
            case "show":
                return Show();
            case "quit":
                QuitRequested = true;
                EngineHost.Quit();
                return "";
            default:
                throw new ArgumentException("unknown command " + cmd
                    + " (click, type, slide, drag, aim, wait, show, quit)");
        }
    }

    /// <summary>
    /// Throws with the usage text when there are fewer than count words; extra words are not
    /// checked here.
    /// </summary>
    private static void Need(string[] words, int count, string usage)
    {
        if (words.Length < count)
        {
            throw new ArgumentException("usage: " + usage);
        }
    }

    private static float ParseFloat(string text)
    {
        float value;
        // The invariant culture makes "0.5" parse the same way in any locale, and
        // NumberStyles.Float also accepts exponents such as 1e-2.
        if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            throw new ArgumentException("not a number: " + text);
        }
        return value;
    }

    private static string Num(float value)
    {
        // The invariant culture keeps a dot as the decimal mark in the printed field of view.
        return value.ToString(CultureInfo.InvariantCulture);
    }

    // ---- input ----------------------------------------------------------------------------------

    private static void Drag(float dx, float dy)
    {
        // Each drag is a single touch with id 0 at the screen centre, moved by (dx, dy) within one
        // frame.
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        EngineHost.SetTouches(new Touch(0, centre, new Vector2(dx, dy), TouchPhase.Moved));
        EngineHost.Frame(FRAME_TIME);
    }

    /// <summary>
    /// A probe drag measures the degrees of yaw per pixel; one more drag then turns the main
    /// camera onto the centre of the object's first collider.
    /// </summary>
    private static void Aim(GameObject target)
    {
        // collider.bounds is in world space, so its centre can be compared with the camera
        // position directly.
        Collider collider = target.GetComponent<Collider>();
        if (collider == null)
        {
            throw new ArgumentException(FullPath(target.transform) + " has no collider");
        }
        if (Camera.main == null)
        {
            throw new InvalidOperationException("no main camera");
        }
        Transform cam = Camera.main.transform;
        // The probe really turns the view, so the final drag is computed from the camera's new
        // angles. For example, if yaw goes from 0 to 2 degrees after the 10-pixel probe, perPixel
        // is 0.2, and a further 45-degree turn needs 225 pixels.
        const float probe = 10f;
        float yawBefore = cam.eulerAngles.y;
        Drag(probe, 0);
        // DeltaAngle keeps this measure correct across the 0/360 wrap: a turn from 355 to 5
        // degrees reads as +10, not -350.
        float perPixel = DeltaAngle(yawBefore, cam.eulerAngles.y) / probe;
        if (Math.Abs(perPixel) < 1e-6f)
        {
            throw new InvalidOperationException("a drag does not turn the view");
        }
        Vector3 dir = collider.bounds.center - cam.position;
        // Yaw is measured from +z toward +x, the same sense as euler y, so a direction of (1, 0,
        // 1) gives 45 degrees. Pitch is the elevation above the horizontal plane.
        float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        float pitch = Mathf.Atan2(dir.y, Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z)) * Mathf.Rad2Deg;
        // Euler x is positive when the camera looks down and reads 350 for 10 degrees up.
        // DeltaAngle(0, 350) is -10, so curPitch becomes 10, an elevation in the same sense as
        // pitch.
        float curPitch = -DeltaAngle(0, cam.eulerAngles.x);
        // Both corrections go into one drag. The vertical part is scaled by the yaw rate, so it
        // reaches the target only if the game turns both axes by the same amount per pixel.
        Drag(DeltaAngle(cam.eulerAngles.y, yaw) / perPixel, (pitch - curPitch) / perPixel);
    }

    /// <summary>
    /// The shortest signed turn from a to b, in [-180, 180].
    /// </summary>
    private static float DeltaAngle(float a, float b)
    {
        // C#'s % keeps the sign of b - a, so d starts in (-360, 360) and one correction brings it
        // into range. With a = 10 and b = 350, d is 340 and becomes -20; with a = 350 and b = 10,
        // d is -340 and becomes 20.
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    // ---- objects and paths ----------------------------------------------------------------------

    /// <summary>
    /// Every active object, in creation order.
    /// </summary>
    private static List<Transform> ActiveObjects()
    {
        List<Transform> list = new List<Transform>();
        // FindObjectsOfType returns only objects in the active hierarchy, so children of a
        // deactivated parent can be neither resolved nor shown.
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            list.Add((Transform)o);
        }
        return list;
    }

    private static bool Matches(Transform t, string[] segs)
    {
        // Segments are checked from the last one upward through the parents, so a path matches any
        // object whose parent chain ends with it. For example, "Option/btn_close" matches Option's
        // own btn_close but not BuyBullets/btn_close, and a path need not start at a root.
        for (int i = segs.Length - 1; i >= 0; i--)
        {
            if (t == null || t.name != segs[i])
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }

    private static List<Transform> Find(List<Transform> all, string[] segs)
    {
        return all.FindAll(t => Matches(t, segs));
    }

    private static GameObject Resolve(string path)
    {
        List<Transform> all = ActiveObjects();
        List<Transform> found = Find(all, path.Split('/'));
        // Exactly one match is required. When there are several, the error lists each full path,
        // so the command can be retried with a longer suffix.
        if (found.Count == 1)
        {
            return found[0].gameObject;
        }
        if (found.Count == 0)
        {
            throw new ArgumentException("no active object " + path);
        }
        throw new ArgumentException(path + " is ambiguous: " + string.Join(", ", found.ConvertAll(FullPath)));
    }

    private static string FullPath(Transform t)
    {
        // Walks up to the root, putting each parent's name in front: a btn_close under Option
        // under UIMenuSelectLevel gives "UIMenuSelectLevel/Option/btn_close".
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            path = p.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// The shortest suffix path (name, parent/name, ...) that no other active object shares.
    /// </summary>
    private static string ShortPath(Transform t, List<Transform> all)
    {
        List<string> segs = new List<string>();
        // Adds one ancestor name at a time and stops at the first suffix that Resolve would
        // accept. If two objects share their whole chain, no suffix is unique, so the full path
        // comes back and Resolve reports it as ambiguous. Each step scans every active object.
        for (Transform p = t; p != null; p = p.parent)
        {
            segs.Insert(0, p.name);
            if (Find(all, segs.ToArray()).Count == 1)
            {
                break;
            }
        }
        return string.Join("/", segs);
    }

    private static bool IsButton(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null && listener.onClick != null;
    }

    // ---- screen ---------------------------------------------------------------------------------

    private static string Show()
    {
        StringBuilder sb = new StringBuilder();
        // Output order is fixed: the scene name, the field of view, then one line per object for a
        // label, a sliced sprite and a button. One object can therefore give up to three lines.
        sb.Append("scene ").Append(Application.loadedLevelName).Append('\n');
        Camera main = Camera.main;
        // A "-" is printed when Camera.main finds no camera.
        sb.Append("fov ").Append(main != null ? Num(main.fieldOfView) : "-").Append('\n');
        // The list is read once and shared with ShortPath, so every path is made unique against
        // the same set of objects.
        List<Transform> all = ActiveObjects();
        foreach (Transform t in all)
        {
            UILabel label = t.GetComponent<UILabel>();
            if (label != null)
            {
                sb.Append("label ").Append(ShortPath(t, all)).Append(": ").Append(label.text).Append('\n');
            }
            UISlicedSprite sprite = t.GetComponent<UISlicedSprite>();
            if (sprite != null)
            {
                sb.Append("sprite ").Append(ShortPath(t, all)).Append(": ").Append(sprite.spriteName).Append('\n');
            }
            if (IsButton(t.gameObject))
            {
                sb.Append("button ").Append(ShortPath(t, all)).Append('\n');
            }
        }
        return sb.ToString();
    }
}
