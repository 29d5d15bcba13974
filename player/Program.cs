using System;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

// The start: boots the game's first scene, then reads typed commands (the stand-in for the touch
// screen): tap PATH, type PATH TEXT, wait N, show, quit. With no more input it runs until the game quits.
public static class Program
{
    public static void Main()
    {
        // Labels are printed as UTF-8 so that text outside ASCII comes out as it is.
        Console.OutputEncoding = Encoding.UTF8;
        Scenes.Boot();
        string line;
        // QuitRequested is checked before the next read, so after a quit command no further line
        // is waited for or run.
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
        // When input ends (ReadLine gives null), frames keep running at their own pace. The sleep
        // is FrameStep in whole milliseconds, truncated: a step of 0.02 s sleeps 20 ms.
        while (!PlayerLoop.QuitRequested)
        {
            PlayerLoop.Frame();
            Thread.Sleep((int)(PlayerLoop.FrameStep * 1000));
        }
    }

    /// <summary>
    /// Runs one typed command. Command words are matched case-sensitively, and an empty or
    /// all-space line does nothing.
    /// </summary>
    public static void Run(string line)
    {
        // The split keeps at most three parts, so type's TEXT keeps its inner spaces: "type
        // /UI/Name hello world" gives "type", "/UI/Name", "hello world". Runs of spaces between
        // words count as one.
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        switch (parts[0])
        {
            case "wait":
                // With no number, wait is one second. The number is read in the invariant culture,
                // so "0.5" is half a second on any machine, and AllowThousands lets "1,000" read
                // as 1000. A bad number prints the usage and runs no frame.
                float waitSeconds = 1f;
                if (parts.Length > 1 && !float.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out waitSeconds)) { Console.WriteLine("wait SECONDS"); break; }
                Frames(waitSeconds);
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                Application.Quit();
                break;
            case "press":
            case "release":
                GameObject held = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
                // GameObject.Find returns active objects only, so an inactive object is reported
                // like a missing one.
                if (held == null) { Console.WriteLine("no active object at " + (parts.Length > 1 ? parts[1] : "")); break; }
                UICamera.Press(held, parts[0] == "press");
                // Frames(0f) runs exactly one frame, so the input's effect is in place before the
                // next command is read.
                Frames(0f);
                break;
            case "drag":
                // A third part holding more spaces, as in "drag 1 2 3", fails to parse as DY and
                // prints the usage.
                if (parts.Length != 3) { Console.WriteLine("drag DX DY"); break; }
                float dragX, dragY;
                if (!float.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dragX)
                    || !float.TryParse(parts[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dragY)) { Console.WriteLine("drag DX DY"); break; }
                UICamera.Drag(new Vector2(dragX, dragY));
                Frames(0f);
                break;
            case "tap":
            case "type":
                GameObject target = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
                if (target == null) { Console.WriteLine("no active object at " + (parts.Length > 1 ? parts[1] : "")); break; }
                // Type hands its text to the first UIInput only; with no TEXT it submits an empty
                // string.
                if (parts[0] == "tap") UICamera.Tap(target);
                else if (target.GetComponents<UIInput>().Length == 0) Console.WriteLine("no input at " + parts[1]);
                else target.GetComponents<UIInput>()[0].Submit(parts.Length > 2 ? parts[2] : "");
                // This frame also runs after a "no input" message.
                Frames(0f);
                break;
            default:
                Console.WriteLine("commands: tap PATH, press PATH, drag DX DY, release PATH, type PATH TEXT, wait SECONDS, show, quit");
                break;
        }
    }

    // Runs the frames of that many seconds (one at least) as fast as it can, but a frame that the network waits on takes its
    // real time, so the servers' answers come in the frames that they would on a device.
    static void Frames(float seconds)
    {
        // The frame count is ceil(seconds / FrameStep) and never less than one. With a step of
        // 0.02: 1 s gives 50 frames, 0.03 s gives 2, and 0 or a negative time gives 1.
        int frames = Math.Max(1, Mathf.CeilToInt(seconds / PlayerLoop.FrameStep));
        for (int i = 0; i < frames && !PlayerLoop.QuitRequested; i++)
        {
            // The clock starts before the frame, so the frame's own work counts toward its real
            // time. The sleep only fills the rest of the step while the network is busy, and it
            // ends as soon as the network is not.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            PlayerLoop.Frame();
            while (NetworkManager.Busy && clock.ElapsedMilliseconds < PlayerLoop.FrameStep * 1000) Thread.Sleep(1);
        }
    }

    // Each active object's path, with its label's text where it has one; an object of a scene's world (not of the screens under
    // the UI manager and the game manager) that holds a script, off the world's origin, also with its world place and heading, as
    // the screen shows them: the boat, and the items and boxes that the game puts in the treasure sea.
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        // Only root objects are taken here; each child is reached through its root, so every
        // object is listed once.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            if (go.transform.parent != null) continue;
            // The world flag holds only for a root that has neither a UI2_UIManager nor a GameMgr:
            // the sum of the two counts must be zero.
            Show(go.transform, "/" + go.name, go.GetComponents<UI2_UIManager>().Length + go.GetComponents<GameMgr>().Length == 0, text);
        }
        return text.ToString();
    }

    static void Show(Transform t, string path, bool world, StringBuilder text)
    {
        // An inactive or clipped object is left out together with all of its children.
        if (!t.gameObject.activeInHierarchy || Clipped(t)) return;
        UILabel[] labels = t.GetComponents<UILabel>();
        // Only the first label's text is shown, in quotes. An empty text shows nothing.
        text.Append(path).Append(labels.Length > 0 && !string.IsNullOrEmpty(labels[0].text) ? "  \"" + labels[0].text + "\"" : "");
        // The heading is the y angle rounded and is left out when it comes to a whole turn: 359.6
        // rounds to 360, which is 0 mod 360, so no heading is shown, while 90.2 shows "heading
        // 90".
        if (world && t.position != Vector3.zero && t.GetComponents<MonoBehaviour>().Length > 0)
            text.Append("  at ").Append(t.position).Append(Mathf.RoundToInt(t.eulerAngles.y) % 360 == 0 ? "" : " heading " + Mathf.RoundToInt(t.eulerAngles.y));
        text.Append('\n');
        foreach (Transform child in t) Show(child, path + "/" + child.gameObject.name, world, text);
    }

    // A list's line that the list's clipped area leaves out (scrolled past), which the screen does not draw: a drag shows the next.
    static bool Clipped(Transform t)
    {
        // Only a list line, the object holding cUIScrollListBase, can be clipped. It is measured
        // in its panel's own space.
        UIDraggablePanel2 list = t.GetComponents<cUIScrollListBase>().Length > 0 ? t.GetComponentInParent<UIDraggablePanel2>() : null;
        // A clip width of zero or less means the panel does not clip.
        if (list == null || list.panel.clipRange.z <= 0f) return false;
        Vector4 clip = list.panel.clipRange;
        Vector3 at = list.transform.InverseTransformPoint(t.position);
        // clipRange is the area's centre (x, y) and size (z, w), with one unit of slack. With
        // Template's (500, 0, 1000, 400), a line is left out when x < -1 or x > 1001, or when |y|
        // > 201.
        return Mathf.Abs(at.x - clip.x) > clip.z * 0.5f + 1f || Mathf.Abs(at.y - clip.y) > clip.w * 0.5f + 1f;
    }
}
