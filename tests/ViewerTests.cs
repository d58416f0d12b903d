// Tests of the viewer's jobs through the viewer scenes: loading, drawing, the guided demo,
// following a CPEE instance, the social network, panels, circle view, camera, displays.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads a viewer scene, drives it with scripted keys, clicks, selections and waits, then
/// reads the state back from scene objects and from the nodes that XMLLoader parsed.
/// </summary>
public class ViewerTests
{
    /// <summary>
    /// This is the option list every loaded process offers in the mapping dropdowns. Processes with
    /// extra attributes append them after these six.
    /// </summary>
    const string Args = "None,Name,ID,Role,Cost,Time";

    static LoadXML Loader()
    {
        return Play.Find("XMLLoader").GetComponent<LoadXML>();
    }

    static string Options(string path)
    {
        // The option texts are joined with commas so a whole dropdown list compares as one string
        // against Args.
        return string.Join(",", Play.Find(path).GetComponent<Dropdown>().options.Select(o => o.text));
    }

    static string LoadedLabel(string id)
    {
        // Single throws when no node, or more than one, has the id, so a missing or duplicated id
        // fails the test.
        return Loader().nodes.Single(n => n.id == id).label;
    }

    static Vector3 Position(string id)
    {
        return Play.Find("Nodes/Instance 1/Nodes/" + id).transform.position;
    }

    static string Helvetica(string path)
    {
        return Play.Find(path).GetComponent<SimpleHelvetica>().Text;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares by distance with a 0.001 tolerance and reports both vectors on failure.
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void KeysLoadTheirProcessAndShowItsArguments()
    {
        Play.Scene("viewer");
        string[,] keys =
        {
            { "Alpha1", "Check stock", Args },
            { "Alpha2", "Make promise", Args },
            { "Alpha3", "Build base", Args + ",x,z,model,rotation" },
            { "Alpha4", "Balance rotor", Args },
            { "Alpha5", "Spin samples", Args },
            { "Alpha6", "Pick items", Args },
            { "Alpha7", "Hand to partner", Args },
            { "Alpha8", "Attempt delivery", Args },
        };
        for (int i = 0; i < keys.GetLength(0); i++)
        {
            // The menu is hidden before each key so the assertion shows that the key itself
            // reopens it.
            Play.Find("Canvas/Menu").SetActive(false);
            Play.Run("key " + keys[i, 0]);
            Assert.True(Play.Find("Canvas/Menu").activeSelf, keys[i, 0]);
            Assert.Equal(keys[i, 1], LoadedLabel("a2"));
            // PosZ and LabelBottom must list the same attributes; only the Alpha3 process adds x,
            // z, model and rotation.
            Assert.Equal(keys[i, 2], Options("Canvas/Menu/PosZ"));
            Assert.Equal(keys[i, 2], Options("Canvas/Menu/LabelBottom"));
        }
    }

    [Fact]
    public void UrlPanelLoadsTheTypedAddress()
    {
        Play.Scene("viewer");
        // U opens the URL panel. Load closes it and opens the mapping menu for the loaded file.
        Play.Run("key U", "type Canvas/URLMenu/URLInput = http://process-files.example/uploads/XML_Files/Promise.xml",
            "click Canvas/URLMenu/Load");
        Assert.False(Play.Find("Canvas/URLMenu").activeSelf);
        Assert.True(Play.Find("Canvas/Menu").activeSelf);
        Assert.Equal("Make promise", LoadedLabel("a2"));
        Assert.Equal(Args, Options("Canvas/Menu/PosY"));
    }

    [Fact]
    public void LangeNachtButtonLoadsOnceThenShowsAFadingViolation()
    {
        Play.Scene("viewer");
        // Deleting the saved preferences makes the exhibit counters start empty. After the first
        // click finishedinstances0 is 1 and finishedinstances1 is 0.
        if (File.Exists(PlayerPrefs.path))
        {
            File.Delete(PlayerPrefs.path);
        }
        Play.Run("click Canvas/Exhibit/Button1");
        Assert.True(Play.Find("Canvas/Menu").activeSelf);
        Assert.Equal("Cook pasta", LoadedLabel("a2"));
        Assert.Equal(1, PlayerPrefs.GetInt("finishedinstances0", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("finishedinstances1", -1));

        // A second click on the same button does not reload. It spawns a fully opaque violation
        // marker at a fixed spot, about half faded at 3.5 seconds and destroyed by 5.5 seconds.
        Play.Run("click Canvas/Exhibit/Button1");
        GameObject violation = Play.Find("Regelverletzung(Clone)");
        Near(new Vector3(1.07f, 0.93f, 0f), violation.transform.position);
        Assert.Equal(1f, violation.GetComponent<Renderer>().material.color.a);
        Play.Run("wait 3.5");
        Assert.InRange(violation.GetComponent<Renderer>().material.color.a, 0.4f, 0.6f);
        Play.Run("wait 2");
        Assert.DoesNotContain(Engine.RootObjects(), o => o.name == "Regelverletzung(Clone)");

        // A later button clears the drawn process and draws its own with every edge.
        Play.Run("click Canvas/Menu/Draw", "click Canvas/Exhibit/Button2", "click Canvas/Menu/Draw");
        // Only one instance container remains under Nodes, holding the nine edges of the new
        // process.
        Assert.Equal(1, Play.Find("Nodes").transform.childCount);
        Assert.Equal(9, Play.Find("Nodes/Instance 1/Edges").transform.childCount);
    }

    [Fact]
    public void DrawMapsAttributesOntoPositionScaleLabelsAndCaptions()
    {
        Play.Scene("viewer");
        // Attribute indices follow Args: 1 Name, 3 Role, 4 Cost, 5 Time. By the results checked
        // below, method 0 maps relatively, 1 discretely and 2 directly.
        Play.Run("key Alpha1",
            "select Canvas/Menu/PosZ = 3", "select Canvas/Menu/MethodPosZ = 1",
            "select Canvas/Menu/PosY = 4", "select Canvas/Menu/MethodPosY = 0",
            "select Canvas/Menu/ScaleX = 5", "select Canvas/Menu/MethodScaleX = 2",
            "select Canvas/Menu/ScaleY = 4", "select Canvas/Menu/MethodScaleY = 0",
            "select Canvas/Menu/LabelFront = 1", "select Canvas/Menu/LabelTop = 3",
            "click Canvas/Menu/Draw");
        Assert.False(Play.Find("Canvas/Menu").activeSelf);
        // ScaleX widens the column step to 0.15; Role is discrete on z, Cost relative on y
        // (min 10, max 50, 0.3 high).
        Near(new Vector3(1.15f, 0.8f, -1.1f), Position("START"));
        // Heights come from Cost relative to its range, 0.8 plus 0.3 times (cost minus 10) over
        // 40. Cost 20 gives 0.875 for a1, and 35 gives 0.9875 for a2. Role rows step 0.1 in depth
        // from -1.1.
        Near(new Vector3(1.3f, 0.875f, -1.1f), Position("a1"));
        Near(new Vector3(1.45f, 0.9875f, -1f), Position("a2"));
        Near(new Vector3(1.6f, 1.1f, -0.9f), Position("a3"));
        Near(new Vector3(1.9f, 0.8f, -1.1f), Position("a5"));
        Near(new Vector3(2.05f, 0.8f, -1.1f), Position("END"));
        // Time 15 direct on depth: 1 + 15; Cost at the maximum adds 0.04 to the height and lifts
        // the top label by half of that.
        Near(new Vector3(1f, 1.04f, 16f), Play.Find("Nodes/Instance 1/Nodes/a3/Box").transform.localScale);
        Near(new Vector3(1.6f, 1.12f, -0.9f), Play.Find("Nodes/Instance 1/Nodes/a3/LabelTop").transform.position);
        Assert.Equal("Approve order", Helvetica("Nodes/Instance 1/Nodes/a3/LabelFront"));
        Assert.Equal("Manager", Helvetica("Nodes/Instance 1/Nodes/a3/LabelTop"));

        // Scaling panel children 1, 3 and 5 name the attributes mapped to scale: Time, Cost and
        // none.
        Assert.True(Play.Find("Canvas/Scaling").activeSelf);
        Assert.Equal("Time", Play.Find("Canvas/Scaling").transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("Cost", Play.Find("Canvas/Scaling").transform.GetChild(3).GetComponent<Text>().text);
        Assert.Equal("", Play.Find("Canvas/Scaling").transform.GetChild(5).GetComponent<Text>().text);
        Assert.Equal("X: Time", Helvetica("XAchse/Caption"));
        Assert.Equal("Y: Cost", Helvetica("YAchse/Caption"));
        // The z mapping is discrete, so the z axis is hidden. The three roles are instead labelled
        // under Arguments, at depths -1.1, -1.0 and -0.9.
        Assert.False(Play.Find("ZAchse").activeSelf);
        Transform roles = Play.Find("Arguments").transform;
        Assert.Equal(3, roles.childCount);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(new[] { "Clerk", "Warehouse", "Manager" }[i], roles.GetChild(i).GetChild(1).GetComponent<SimpleHelvetica>().Text);
            Assert.Equal(-1.1f + 0.1f * i, roles.GetChild(i).position.z, 0.001);
        }
    }

    [Fact]
    public void DirectSceneDrawsLogAtStart()
    {
        Play.Scene("viewer-direct");
        // The direct scene loads and draws without the menu, and one short wait is enough.
        Play.Run("wait 0.1");
        Assert.False(Play.Find("Canvas/Menu").activeSelf);
        string[] labels = { "Receive order", "Check stock", "Approve order", "Pack goods", "Send invoice" };
        for (int i = 0; i < labels.Length; i++)
        {
            // Columns start at 1.22 and step 0.11, so a5 lies at 1.66, all at base height and
            // front depth.
            Near(new Vector3(1.22f + 0.11f * i, 0.8f, -1.1f), Position("a" + (i + 1)));
            Assert.Equal(labels[i], Helvetica("Nodes/Instance 1/Nodes/a" + (i + 1) + "/LabelFront"));
        }
    }

    [Fact]
    public void VRDemoStepsThroughProcessesAndScenesAndWraps()
    {
        Play.Scene("viewer");
        string[] switches = { "Scene", "BlackScene", "MiningPetriNet", "PetriNetWithAttributes", "RestartSession" };
        // Per step: the label of a3 (Demo01, Demo02, Centrifuge; none once cleared), which of the
        // switched objects are active, and a4's height (from step 3 on Role is a discrete y, so
        // a4, a Scientist, is two rows up instead of one loop row).
        string[,] steps =
        {
            { "Set limit", "10000", "0.80" },
            { "Check credit", "10000", "0.92" },
            { "Spin samples", "10000", "0.86" },
            { "Spin samples", "10000", "0.92" },
            { "Spin samples", "01000", "0.92" },
            { "", "10100", "" },
            { "", "10010", "" },
            { "", "10001", "" },
            { "Set limit", "10000", "0.80" },
        };
        for (int step = 0; step < steps.GetLength(0); step++)
        {
            Play.Run("click Canvas/Exhibit/VRDemo");
            // Builds a five-character mask of which objects are active, in the order of switches.
            // For example, 10100 means Scene and MiningPetriNet are on.
            string active = string.Concat(switches.Select(s => Play.Find(s).activeSelf ? "1" : "0"));
            Assert.Equal(steps[step, 1], active);
            if (steps[step, 0] == "")
            {
                Assert.Equal(0, Play.Find("Nodes").transform.childCount);
            }
            else
            {
                Assert.Equal(steps[step, 0], Helvetica("Nodes/Instance 1/Nodes/a3/LabelFront"));
                // Formatting with F2 in the invariant culture gives strings like "0.92" that
                // compare exactly with the table.
                Assert.Equal(steps[step, 2], Position("a4").y.ToString("F2", CultureInfo.InvariantCulture));
            }
        }
    }

    [Fact]
    public void NotificationOfTheFollowedInstanceReloadsTheProcess()
    {
        Play.Scene("viewer");
        LoadXML loader = Loader();
        // Reads the private subscriptions field through reflection. Key 102 is the followed
        // instance, and its value must be bare lowercase hex.
        Dictionary<int, string> subscriptions = (Dictionary<int, string>)typeof(LoadXML)
            .GetField("subscriptions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(loader);
        // The stand-in answers "key:" and 32 hex digits; the loader keeps only the digits.
        Assert.Matches(new Regex("^[0-9a-f]{32}$"), subscriptions[102]);
        Assert.False(Play.Find("Canvas/Menu").activeSelf);

        // A form-encoded PUT to instance 102's description on the test server is the notification
        // the loader reacts to.
        HttpWebRequest put = (HttpWebRequest)WebRequest.Create("http://" + Play.Server.Address + "/102/properties/values/description/");
        put.Method = "PUT";
        put.ContentType = "application/x-www-form-urlencoded";
        byte[] body = Encoding.ASCII.GetBytes("content=<description/>");
        using (Stream stream = put.GetRequestStream())
        {
            stream.Write(body, 0, body.Length);
        }
        put.GetResponse().Close();

        Stopwatch watch = Stopwatch.StartNew();
        // The reload does not finish within the request, so frames are pumped until the menu opens
        // or five seconds pass.
        while (!Play.Find("Canvas/Menu").activeSelf && watch.Elapsed.TotalSeconds < 5)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(10);
        }
        Assert.True(Play.Find("Canvas/Menu").activeSelf);
        // After the reload, the loaded process carries the x, z, model and rotation attributes and
        // labels a2 "Build base", as Alpha3's does.
        Assert.Equal(Args + ",x,z,model,rotation", Options("Canvas/Menu/PosZ"));
        Assert.Equal("Build base", LoadedLabel("a2"));
    }

    [Fact]
    public void SocialNetworkPlacesOneNodePerRow()
    {
        Play.Scene("viewer");
        Play.Run("key N");
        // N loads a table with its own attribute list instead of Args.
        Assert.Equal("None,Name,ID,Days,Mature,Views,Partner", Options("Canvas/Menu/PosZ"));
        Play.Run("click Canvas/Menu/Draw");
        Assert.Equal(6, Play.Find("Nodes/Instance 1/Nodes").transform.childCount);
        // x from Days (300..1600, 2 wide), y from Views (2100..17500, 3 high), z from Partner
        // (False, True in first-seen order).
        Near(new Vector3(2.3846f, 2.2416f, -1.1f), Position("0"));
        // Days 300 gives the left edge x 1, and Days 1600 gives 3. Node 0, at 1200 days, sits at 1
        // + 2 × 900 / 1300 = 2.3846. Heights run from 0.8 at 2100 views up to 3.8 at 17500 views.
        Near(new Vector3(1f, 1.0922f, -1.1f), Position("1"));
        Near(new Vector3(1.8462f, 0.8f, -1f), Position("2"));
        Near(new Vector3(3f, 3.8f, -1.1f), Position("3"));
        Near(new Vector3(1.3077f, 1.2091f, -1f), Position("4"));
        Near(new Vector3(2.2308f, 2.7286f, -1.1f), Position("5"));

        // A number key afterwards loads its process again, not the table.
        Play.Run("key Alpha1");
        Assert.Equal("Check stock", LoadedLabel("a2"));
    }

    [Fact]
    public void PanelsToggleAndEscapeQuits()
    {
        Play.Scene("viewer");
        // Q toggles the shortcut panel on and off.
        Play.Run("key Q");
        Assert.True(Play.Find("Canvas/Shortcuts").activeSelf);
        Play.Run("key Q");
        Assert.False(Play.Find("Canvas/Shortcuts").activeSelf);

        // U hides the mapping menu while opening the URL panel, and a second U closes the panel.
        Play.Run("key Alpha1", "key U");
        Assert.False(Play.Find("Canvas/Menu").activeSelf);
        Assert.True(Play.Find("Canvas/URLMenu").activeSelf);
        Play.Run("key U");
        Assert.False(Play.Find("Canvas/URLMenu").activeSelf);

        Assert.True(Play.Find("Canvas/Error").activeSelf);
        // The error panel is open at this point, and its Close button hides it.
        Play.Run("click Canvas/Error/Close");
        Assert.False(Play.Find("Canvas/Error").activeSelf);

        Assert.False(Engine.QuitRequested);
        // Quit is not requested until Escape is pressed.
        Play.Run("key Escape");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void CircleViewWrapsTheGraphOntoKreis()
    {
        Play.Scene("viewer");
        // Role is mapped discretely on depth before K switches to the circle view, so a2 lies one
        // row behind the others.
        Play.Run("key Alpha1", "select Canvas/Menu/PosZ = 3", "select Canvas/Menu/MethodPosZ = 1",
            "click Canvas/Menu/Draw", "key K");
        // START 1.11 to END 1.77: circumference 1.66, radius 1.66 / 2pi.
        float radius = 1.66f / (2f * Mathf.PI);
        Near(new Vector3(0f, 0f, -radius), Play.Find("Kreis").transform.position);
        // a2 lies 0.1 behind START and moves right by (1.33 - 1.11) * (r + 0.1 / r); a1 does not.
        Assert.Equal(1.33f + 0.22f * (radius + 0.1f / radius), Play.Find("Nodes/Instance 1/Nodes/a2").transform.localPosition.x, 0.001);
        Assert.Equal(1.22f, Play.Find("Nodes/Instance 1/Nodes/a1").transform.localPosition.x, 0.001);

        Play.Run("wait 2.5");
        // After 2.5 seconds the circle has turned about half a revolution, and START has been
        // moved under Kreis.
        Assert.InRange(Play.Find("Kreis").transform.eulerAngles.y, 177f, 181f);
        Assert.Equal(Play.Find("Kreis").transform, Play.Find("Kreis/START").transform.parent);

        Play.Run("wait 3");
        // By 5.5 seconds every node has moved under Kreis, leaving the instance's node and edge
        // lists empty. Nodes has shifted left by about the circumference, 1.66.
        Assert.Equal(0, Play.Find("Nodes/Instance 1/Nodes").transform.childCount);
        Assert.Equal(0, Play.Find("Nodes/Instance 1/Edges").transform.childCount);
        Assert.Equal(-1.66f, Play.Find("Nodes").transform.position.x, 0.02);
        foreach (string id in new[] { "START", "a1", "a2", "a3", "a4", "a5", "END" })
        {
            Assert.Equal("Kreis", Play.Find("Kreis/" + id).transform.parent.name);
        }
    }

    [Fact]
    public void CameraTurnsMovesAndGlidesToPresets()
    {
        Play.Scene("viewer");
        Transform camera = Play.Find("Camera").transform;
        // Holding mouse button 1 while Mouse X reads 2 for one frame turns the camera 2 degrees
        // about y.
        Play.Run("mouse 1 1", "axis Mouse X 2", "axis Mouse X 0", "mouse 1 0");
        Assert.Equal(2f, camera.eulerAngles.y, 0.001);

        Vector3 before = camera.position;
        Play.Run("axis Vertical 1", "axis Vertical 0");
        // One frame forward at 1.5 per second along the camera's own z, turned by 2 degrees.
        Near(before + Quaternion.Euler(0f, 2f, 0f) * new Vector3(0f, 0f, 1.5f / 60f), camera.position);

        Vector3[] presets =
        {
            new Vector3(1.332417f, 0.893434f, -1.960706f),
            new Vector3(1.812374f, 1.683943f, -1.183478f),
            new Vector3(0.6177535f, 0.8571215f, -1.108117f),
        };
        // Each keypad key glides the camera to its preset. Halfway, at 0.5 seconds, it must be
        // more than 30 % of the distance from both ends; by 1.1 seconds it must have arrived.
        for (int i = 0; i < presets.Length; i++)
        {
            Vector3 start = camera.position;
            Play.Run("key Keypad" + (i + 1), "wait 0.5");
            Assert.True(Vector3.Distance(start, camera.position) > 0.3f * Vector3.Distance(start, presets[i]));
            Assert.True(Vector3.Distance(camera.position, presets[i]) > 0.3f * Vector3.Distance(start, presets[i]));
            Play.Run("wait 0.6");
            Near(presets[i], camera.position);
        }
    }

    [Fact]
    public void DisplayScriptActivatesTheConnectedDisplays()
    {
        // Three displays are set before the scene loads. The finally block restores one display so
        // later tests are not affected.
        Engine.DisplayCount = 3;
        try
        {
            Play.Scene("viewer");
            Assert.Equal(3, Display.displays.Length);
            Assert.All(Display.displays, display => Assert.True(display.active));
        }
        finally
        {
            Engine.DisplayCount = 1;
        }
    }
}
