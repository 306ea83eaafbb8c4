/*
 * Drives a loaded page scene from standard input as the engine would. Main installs the scene
 * builder, loads the scene named by the first argument, runs one frame, then reads commands a line
 * at a time. It echoes each command with "> ", dispatches it on its first word and runs one more
 * frame after it. Touch turns a tap or drag into NGUI press, drag and click messages with frames
 * between them, and Print writes the active scene's hierarchy depth-first.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: loads a page's scene and plays the engine's part, one frame every 1/30 s of engine
/// time, driven by input lines (wait, key, tap, drag, tree; see README.md).
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 30;

    public static void Main(string[] args)
    {
        // Must come before LoadScene, so that the sceneLoaded handler is in place when the scene
        // loads.
        SceneBuilder.Install();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "P101");
        EngineLoop.Step(FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1);
            // For drag the last four space-separated words are the two points and all before them
            // is the path, so a path may hold spaces: "drag UI Root/Btn 10 20 30 40" presses "UI
            // Root/Btn" at (10,20) and drags to (30,40).
            if (command == "wait")
                Run(float.Parse(rest, CultureInfo.InvariantCulture));
            else if (command == "key")
                Input.SetKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), rest));
            else if (command == "tap")
                Touch(rest, null);
            else if (command == "drag")
                Touch(rest.Substring(0, NthSpaceFromEnd(rest, 4)), rest.Substring(NthSpaceFromEnd(rest, 4) + 1).Split(' '));
            else if (command == "tree")
                foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    Print(root.transform, "");
            else
                Console.WriteLine("unknown command: " + command);
            // Every command, even an unknown one, ends with this frame.
            EngineLoop.Step(FrameTime);
        }
    }

    static void Run(float seconds)
    {
        // Runs one frame fewer than round(seconds / FrameTime), since Main steps the last one:
        // wait 1 gives 30 frames in all, 29 of them here, and any wait under 0.05 s gets only
        // Main's frame.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 1; i--)
            EngineLoop.Step(FrameTime);
    }

    /// <summary>
    /// Finds the nth space from the end by searching backwards from just before the previous hit;
    /// with fewer than n spaces the search runs out and the drag parsing throws.
    /// </summary>
    static int NthSpaceFromEnd(string text, int n)
    {
        int index = text.Length;
        for (int i = 0; i < n; i++)
            index = text.LastIndexOf(' ', index - 1);
        return index;
    }

    /// <summary>
    /// A tap, or with points a drag from the first to the second, sent as NGUI sends a touch. A
    /// full-screen collider, such as the event mask, or the object's own disabled collider takes
    /// the touch away.
    /// </summary>
    public static void Touch(string path, string[] points)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Console.WriteLine("no active object at " + path);
            return;
        }
        foreach (BoxCollider2D c in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>())
            if (c.enabled && c.size.x >= Screen.width || c.gameObject == go && !c.enabled)
            {
                Console.WriteLine("touch blocked by " + c.name);
                return;
            }
        float[] p = new float[4];
        // A tap leaves all four values at 0, so its press reports (0,0).
        for (int i = 0; points != null && i < 4; i++)
            p[i] = float.Parse(points[i], CultureInfo.InvariantCulture);
        UICamera.lastEventPosition = new Vector2(p[0], p[1]);
        UICamera.Notify(go, "OnPress", true);
        if (points != null)
        {
            EngineLoop.Step(FrameTime);
            UICamera.lastEventPosition = new Vector2(p[2], p[3]);
            UICamera.Notify(go, "OnDrag", new Vector2(p[2] - p[0], p[3] - p[1]));
            EngineLoop.Step(FrameTime);
        }
        UICamera.Notify(go, "OnPress", false);
        if (points == null)
            UICamera.Notify(go, "OnClick", null);
    }

    static void Print(Transform t, string indent)
    {
        string line = indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)");
        UILabel label = t.GetComponent<UILabel>();
        UISprite sprite = t.GetComponent<UISprite>();
        UIAnchor anchor = t.GetComponent<UIAnchor>();
        if (label != null)
            line += " label \"" + label.text + "\"";
        if (sprite != null && sprite.spriteName != null)
            line += " sprite " + sprite.spriteName;
        if (anchor != null)
            line += " offset " + anchor.pixelOffset;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            Print(t.GetChild(i), indent + "  ");
    }
}
