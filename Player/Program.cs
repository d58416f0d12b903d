// The start: starts the stand-in server, builds the chosen scene and runs its frames, driven by
// commands on standard input (one a line, each followed by one frame; end of input quits).
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using StubServer;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Fixed frame step handed to every Engine.Frame call; the "wait" command turns seconds into a
    /// count of frames of this length.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static int Main(string[] args)
    {
        // Exactly one argument is accepted, and it must be one of Scenes.Names; anything else
        // prints the usage and exits with code 2 before the server starts.
        if (args.Length != 1 || Array.IndexOf(Scenes.Names, args[0]) < 0)
        {
            Console.Error.WriteLine("usage: Player <scene>; scenes: " + string.Join(", ", Scenes.Names));
            return 2;
        }
        string studyLog = Path.Combine(Path.GetTempPath(), "processviewer", "study-log.txt");
        StandInServer server = StartServer(studyLog);
        Console.WriteLine("stand-in server on " + server.Address + ", study log " + studyLog);

        // The order matters: reset the engine, build the scene's objects, then run one frame, all
        // before the first input line is read.
        Engine.Reset();
        Scenes.Build(args[0], server);
        Engine.Frame(FrameTime);
        string line;
        // The loop stops on end of input or once Engine.QuitRequested is set. Blank lines and
        // lines starting with # are skipped and cost no frame.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                // An exception from Run (a bad path, an unparsable number, an unknown command) is
                // printed to standard output and does not end the loop.
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + line + ": " + e.Message);
                // Run throws before its own trailing frame, so this frame keeps one frame after a
                // failed command as well.
                Engine.Frame(FrameTime);
            }
        }
        // The engine is told to quit first, then the server is stopped, and the process exits with
        // 0.
        Engine.Quit();
        server.Stop();
        return 0;
    }

    /// <summary>
    /// Starts the stand-in for the remote servers and routes every http address the code names to
    /// it.
    /// </summary>
    public static StandInServer StartServer(string studyLog)
    {
        StandInServer server = StandInServer.Start(Path.Combine("stubs", "Server", "www"), studyLog);
        WebRequest.DefaultWebProxy = new WebProxy("http://" + server.Address);
        // All hosts now share the proxy's connections; the code leaves some responses open.
        ServicePointManager.DefaultConnectionLimit = 1000;
        return server;
    }

    public static void Run(string line)
    {
        // The command is the word before the first space and the rest is the trimmed remainder,
        // e.g. "click Canvas/Menu/Draw" gives "click" and "Canvas/Menu/Draw".
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "key":
                // The key name is matched case-insensitively against KeyCode, so "escape" works;
                // an unknown name makes Enum.Parse throw, and Main reports it.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                break;
            case "click":
                // A Button's onClick listeners are invoked directly. Any other object gets an
                // OnMouseDown message instead, as if it had been clicked in the world.
                Button button = Find(rest).GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    Find(rest).SendMessage("OnMouseDown");
                }
                break;
            case "hover":
                Find(rest).SendMessage("OnMouseEnter");
                break;
            case "leave":
                Find(rest).SendMessage("OnMouseExit");
                break;
            case "type":
                // The syntax is "type <path> = <value>". It sets the text of an InputField if the
                // object has one, otherwise the text of its Text component.
                string[] typed = Assignment(rest);
                InputField field = Find(typed[0]).GetComponent<InputField>();
                if (field != null)
                {
                    field.text = typed[1];
                }
                else
                {
                    Find(typed[0]).GetComponent<Text>().text = typed[1];
                }
                break;
            case "select":
                string[] selected = Assignment(rest);
                // The value is the option index, counted from 0; Dump later reads options[value]
                // to print the selected text.
                Find(selected[0]).GetComponent<Dropdown>().value = int.Parse(selected[1]);
                break;
            case "axis":
                // The axis name may contain spaces, because only the last space separates the
                // value: "axis Mouse X -0.5" sets axis "Mouse X" to -0.5. With no space at all,
                // Substring(0, -1) throws.
                int last = rest.LastIndexOf(' ');
                Input.SetAxis(rest.Substring(0, last), float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture));
                break;
            case "mouse":
                string[] mouse = rest.Split(' ');
                // The syntax is "mouse <button> <state>"; a state of "1" presses and any other
                // token releases.
                Input.SetMouseButton(int.Parse(mouse[0]), mouse[1] == "1");
                break;
            case "wait":
                float seconds = float.Parse(rest, CultureInfo.InvariantCulture);
                // t starts at one frame to count the frame Run adds at the end. "wait 1" runs 59
                // frames here, or 60 if float rounding keeps t just under 1, plus that trailing
                // frame. A wait of zero or less runs only the trailing frame.
                for (float t = FrameTime; t < seconds && !Engine.QuitRequested; t += FrameTime)
                {
                    Engine.Frame(FrameTime);
                }
                break;
            case "dump":
                // With no path every root object's tree is printed; with a path only that object's
                // subtree.
                if (rest.Length == 0)
                {
                    foreach (GameObject root in Engine.RootObjects())
                    {
                        Console.Write(Dump(root.transform, 0));
                    }
                }
                else
                {
                    Console.Write(Dump(Find(rest).transform, 0));
                }
                break;
            default:
                throw new ArgumentException("unknown command; commands: key, click, hover, leave, type, select, axis, mouse, wait, dump");
        }
        // Every command that returns normally is followed by exactly one frame.
        Engine.Frame(FrameTime);
    }

    static string[] Assignment(string rest)
    {
        // The line comes trimmed, so an empty value leaves "<path> =" with no space behind it.
        int equals = (rest + " ").IndexOf(" = ");
        if (equals < 0)
        {
            throw new ArgumentException("expected <path> = <value>");
        }
        // Math.Min keeps the start in range for an empty value: "A/B =" becomes "A/B = ", " = " is
        // found at 3, 3+3=6 is more than the length 5, so Substring(5) gives "".
        return new[] { rest.Substring(0, equals).Trim(), rest.Substring(Math.Min(equals + 3, rest.Length)) };
    }

    /// <summary>
    /// The object at a path "root/child/...", active or not.
    /// </summary>
    public static GameObject Find(string path)
    {
        // The path splits into at most two parts, the root name and everything after the first
        // slash, which goes to Transform.Find.
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in Engine.RootObjects())
        {
            // Roots are tried in Engine.RootObjects order. When several roots share a name, the
            // first one that also contains the rest of the path wins.
            if (root.name == parts[0])
            {
                // A path without a slash returns the root itself.
                Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
        }
        // The method throws rather than return null, so callers never get a missing object; Main
        // reports the message.
        throw new ArgumentException("no object at " + path);
    }

    /// <summary>
    /// One line an object: name, active state, world position, scale, its texts and its
    /// renderer's colour; children indented below.
    /// </summary>
    public static string Dump(Transform transform, int depth)
    {
        StringBuilder line = new StringBuilder();
        // Two spaces of indent per depth level show the nesting.
        line.Append(new string(' ', 2 * depth)).Append(transform.name);
        line.Append(transform.gameObject.activeSelf ? " active" : " inactive");
        line.Append(" pos=").Append(transform.position.ToString("F3"));
        line.Append(" scale=").Append(transform.localScale.ToString("F3"));
        SimpleHelvetica helvetica = transform.GetComponent<SimpleHelvetica>();
        if (helvetica != null)
        {
            // Line breaks in texts are written as \n so that each object stays on one output line.
            line.Append(" helvetica=\"").Append((helvetica.Text ?? "").Replace("\n", "\\n")).Append('"');
        }
        TextMesh textMesh = transform.GetComponent<TextMesh>();
        if (textMesh != null)
        {
            line.Append(" textmesh=\"").Append((textMesh.text ?? "").Replace("\n", "\\n")).Append('"');
        }
        Text text = transform.GetComponent<Text>();
        if (text != null)
        {
            line.Append(" text=\"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
        }
        Dropdown dropdown = transform.GetComponent<Dropdown>();
        // Objects with no options are skipped, since options[value] would index an empty list.
        if (dropdown != null && dropdown.options.Count > 0)
        {
            line.Append(" selected=\"").Append(dropdown.options[dropdown.value].text).Append('"');
        }
        Renderer renderer = transform.GetComponent<Renderer>();
        if (renderer != null)
        {
            line.Append(" color=").Append(renderer.material.color.ToString());
        }
        line.Append('\n');
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children are printed in index order, each one level deeper, by recursion.
            line.Append(Dump(transform.GetChild(i), depth + 1));
        }
        return line.ToString();
    }
}
