// Tests the public calls that no code calls: LorvoliaLayout's layouts, BasicLayout's
// positionLayout, LoadXML's colorNodesForExecution, startAusfuehrungLego, postXMLData,
// LangeNachtWithoutCpee and clearAll, XMLNodeCreation.createCall and ContentEquals.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads a scene or builds a component itself, starts one public call, lets the Player's
/// frames run, and then compares names, positions, colors or returned values with fixed numbers.
/// </summary>
public class PublicCallTests
{
    /// <summary>
    /// Builds the viewer scene and presses the key that loads a process. It returns the loader,
    /// whose nodes and currentPosition the layouts take as input.
    /// </summary>
    static LoadXML Load(string key)
    {
        Play.Scene("viewer");
        Play.Run("key " + key);
        return Play.Find("XMLLoader").GetComponent<LoadXML>();
    }

    /// <summary>
    /// A LorvoliaLayout on a fresh GameObject has its three folders and active-node material set
    /// before any layout runs. Its drawing is then found under these folders, not under the scene's
    /// Nodes and Edges. The green material is what AssertColor expects on the current call.
    /// </summary>
    static LorvoliaLayout Lorvolia()
    {
        LorvoliaLayout layout = new GameObject("Lorvolia").AddComponent<LorvoliaLayout>();
        layout.Nodesfolder = new GameObject("LorvoliaNodes");
        layout.EdgesFolder = new GameObject("LorvoliaEdges");
        layout.RolesFolder = new GameObject("LorvoliaRoles");
        layout.activeNode = new Material(Shader.Find("Standard"));
        layout.activeNode.color = Color.green;
        return layout;
    }

    /// <summary>
    /// The layouts are coroutines, so starting one draws nothing yet; the 0.1 wait runs the frames
    /// that finish it.
    /// </summary>
    static void Draw(MonoBehaviour layout, IEnumerator coroutine)
    {
        layout.StartCoroutine(coroutine);
        Play.Run("wait 0.1");
    }

    /// <summary>
    /// Each axis is compared with a tolerance of 0.0001, so float sums such as 0.8 + 3 × 0.1 still
    /// match.
    /// </summary>
    static void AssertAt(float x, float y, float z, Transform transform)
    {
        Assert.Equal(x, transform.position.x, 0.0001f);
        Assert.Equal(y, transform.position.y, 0.0001f);
        Assert.Equal(z, transform.position.z, 0.0001f);
    }

    /// <summary>
    /// Red, green and blue are compared to three decimals; alpha is not checked.
    /// </summary>
    static void AssertColor(Color expected, Transform box)
    {
        Color actual = box.GetComponent<Renderer>().material.color;
        Assert.Equal(expected.r, actual.r, 3);
        Assert.Equal(expected.g, actual.g, 3);
        Assert.Equal(expected.b, actual.b, 3);
    }

    /// <summary>
    /// Lego.xml drawn from its x/z arguments: calls at height 1.5, bricks at table height with
    /// their rotation, the loop halfway between a5 and a8 and its end between a10 and the loop,
    /// straight lanes between the points.
    /// </summary>
    static void AssertLegoByPosition(Transform nodes, Transform edges)
    {
        // Each of a2, a3 and a4 appears twice because its brick is drawn under the call's name.
        // START is in the node list but has no child here, so node and child indices differ.
        Assert.Equal(new[] { "a1", "a2", "a2", "a3", "a3", "a4", "a4", "a5", "Loop", "a8", "a9", "a10", "LoopEnd", "a7" },
            Enumerable.Range(0, nodes.childCount).Select(i => nodes.GetChild(i).name));
        AssertAt(0.6f, 1.5f, -0.6f, nodes.GetChild(0));
        Assert.Equal("Sort bricks", nodes.GetChild(0).GetChild(1).GetComponent<TextMesh>().text);
        Assert.Equal("Call", nodes.GetChild(0).GetChild(3).GetComponent<TextMesh>().text);
        AssertColor(Color.green, nodes.GetChild(0).GetChild(0));
        // Child 2 is a2's brick: at table height 0.753 instead of the call height 1.5, and 0.3
        // right of a1.
        AssertAt(0.9f, 0.753f, -0.6f, nodes.GetChild(2));
        Assert.Equal(90f, nodes.GetChild(4).eulerAngles.y, 3);
        AssertAt(1.8f, 1.5f, -0.4f, nodes.GetChild(8));
        AssertAt(1.5f, 1.5f, 0.1f, nodes.GetChild(10));
        AssertAt(2.1f, 1.5f, -0.2f, nodes.GetChild(13));
        // LoopEnd halfway between a10 and its Loop, though START and the bricks make node and
        // child indices differ.
        AssertAt(1.8f, 1.5f, -0.1f, nodes.GetChild(12));

        // Eight lanes to calls after the first, one into the loop, two into its end.
        Assert.Equal(11, edges.childCount);
        // The first lane runs from a1 at x 0.6 to a2 at x 0.9, so it sits at the midpoint 0.75.
        // Its z scale is the 0.3 gap between them.
        AssertAt(0.75f, 1.5f, -0.6f, edges.GetChild(0));
        Assert.Equal(0.3f, edges.GetChild(0).localScale.z, 3);
    }

    /// <summary>
    /// The three layouts are expected to place Lego.xml identically, so one set of names and
    /// coordinates checks them all.
    /// </summary>
    [Theory]
    [InlineData("paint")]
    [InlineData("duration")]
    [InlineData("printAll")]
    public void LorvoliaLayoutsDrawLegoLeftToRight(string layoutName)
    {
        LoadXML loader = Load("Alpha3");
        LorvoliaLayout layout = Lorvolia();
        // Each layout coroutine gets the same nodes and currentPosition, so only the layout method
        // differs between cases.
        IEnumerator coroutine = layoutName == "paint" ? layout.paint(loader.nodes, loader.currentPosition)
            : layoutName == "duration" ? layout.duration(loader.nodes, loader.currentPosition)
            : layout.printAll(loader.nodes, loader.currentPosition);
        Draw(layout, coroutine);

        Transform nodes = layout.Nodesfolder.transform;
        string[] names = { "START", "a1", "a2", "a3", "a4", "a5", "Loop", "a8", "XOR", "XORBranch", "a9", "XORBranch", "a10", "XORJoin", "LoopEnd", "a7", "END" };
        // x advances by 0.1 from 0.8; the loop body is raised by 0.06, each XOR branch by another 0.06.
        float[] xs = { 0.9f, 1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.7f, 1.8f, 1.7f, 1.8f, 1.9f, 2.0f, 2.1f, 2.2f };
        // Trace: the loop body a8 and the XOR rise to 0.86, the first branch to 0.92 and the
        // second to 0.98. XORJoin and LoopEnd return to 0.86, and a7 and END return to 0.8.
        float[] ys = { 0.8f, 0.8f, 0.8f, 0.8f, 0.8f, 0.8f, 0.8f, 0.86f, 0.86f, 0.92f, 0.92f, 0.98f, 0.98f, 0.86f, 0.86f, 0.8f, 0.8f };
        Assert.Equal(names, Enumerable.Range(0, nodes.childCount).Select(i => nodes.GetChild(i).name));
        for (int i = 0; i < names.Length; i++)
        {
            // Every node in this layout is expected at depth -1.1.
            AssertAt(xs[i], ys[i], -1.1f, nodes.GetChild(i));
        }
        // On a drawn node, child 1 carries the label text and child 3 the node type.
        Assert.Equal("Build base", nodes.GetChild(2).GetChild(1).GetComponent<TextMesh>().text);
        Assert.Equal("Call", nodes.GetChild(2).GetChild(3).GetComponent<TextMesh>().text);
        // END has no label of its own and shows its type name.
        Assert.Equal("END", nodes.GetChild(16).GetChild(1).GetComponent<TextMesh>().text);
        // Child 1 is a1, the current position, and only it is expected to take the green active
        // material.
        AssertColor(Color.green, nodes.GetChild(1).GetChild(0));

        Transform edges = layout.EdgesFolder.transform;
        // The first edge joins START at x 0.9 and a1 at x 1.0, giving midpoint 0.95 and length
        // scale 0.1.
        AssertAt(0.95f, 0.8f, -1.1f, edges.GetChild(0));
        Assert.Equal(0.1f, edges.GetChild(0).localScale.x, 3);
        // The back edge of the loop ends in the one arrow, beside the loop node, half a step up.
        Transform arrow = Enumerable.Range(0, edges.childCount).Select(i => edges.GetChild(i)).Single(t => t.name.StartsWith("Arrow"));
        // The arrow is 0.009 right of Loop at x 1.5, and its y of 0.83 is half of the 0.06 rise
        // above 0.8.
        AssertAt(1.509f, 0.83f, -1.1f, arrow);
    }

    [Fact]
    public void LorvoliaRoleLayoutPutsCallsIntoRoleLanes()
    {
        LoadXML loader = Load("Alpha6");
        // Each Role value is copied under a lower-case role key before drawing; nodes without Role
        // get no such key.
        foreach (node n in loader.nodes.Where(n => n.arguments.ContainsKey("Role")))
        {
            n.arguments["role"] = n.arguments["Role"];
        }
        LorvoliaLayout layout = Lorvolia();
        Draw(layout, layout.role(loader.nodes, loader.currentPosition));

        Transform nodes = layout.Nodesfolder.transform;
        Assert.Equal(new[] { "START", "a1", "Parallel", "ParallelBranch", "a2", "a3", "ParallelBranch", "a4", "ParallelJoin", "a5", "END" },
            Enumerable.Range(0, nodes.childCount).Select(i => nodes.GetChild(i).name));
        // Roles Clerk, Warehouse, Courier share 0.5 in four parts: lanes at z -1.3, -1.175, -1.05.
        AssertAt(1.1f, 0.8f, -1.3f, nodes.GetChild(1));
        // The branch node sits in the Clerk lane with a1, while a2 moves to the second lane at
        // -1.175.
        AssertAt(1.2f, 0.86f, -1.3f, nodes.GetChild(3));
        AssertAt(1.3f, 0.86f, -1.175f, nodes.GetChild(4));
        AssertAt(1.2f, 0.92f, -1.3f, nodes.GetChild(6));
        AssertAt(1.5f, 0.8f, -1.3f, nodes.GetChild(8));
        // a5 lands in the third lane, -1.3 + 2 × 0.125 = -1.05.
        AssertAt(1.6f, 0.8f, -1.05f, nodes.GetChild(9));

        // Two black bounding lines per role at table height, from x 0.9 to 4.
        Transform firstLane = layout.EdgesFolder.transform.GetChild(0);
        // The lower line of the first lane lies half a lane, 0.0625, below -1.3. Its x of 2.45 is
        // midway between 0.9 and 4, and its length is 4 - 0.9 = 3.1.
        AssertAt(2.45f, 0.77f, -1.3625f, firstLane);
        Assert.Equal(3.1f, firstLane.localScale.x, 3);
        AssertColor(new Color(0f, 0f, 0f), firstLane);
        // With two lines per role, child 5 is the Courier's upper line: -1.05 + 0.0625 = -0.9875.
        AssertAt(2.45f, 0.77f, -0.9875f, layout.EdgesFolder.transform.GetChild(5));
    }

    [Fact]
    public void LorvoliaPositionLayoutDrawsFromCoordinates()
    {
        LoadXML loader = Load("Alpha3");
        LorvoliaLayout layout = Lorvolia();
        Draw(layout, layout.positionLayout(loader.nodes, loader.currentPosition));
        AssertLegoByPosition(layout.Nodesfolder.transform, layout.EdgesFolder.transform);
    }

    [Fact]
    public void LorvoliaPositionLayoutSkipsACallWithoutCoordinatesAfterALoop()
    {
        LoadXML loader = Load("Alpha3");
        // Without its x argument, a8 can no longer be placed.
        loader.nodes.Single(n => n.id == "a8").arguments.Remove("x");
        LorvoliaLayout layout = Lorvolia();
        Draw(layout, layout.positionLayout(loader.nodes, loader.currentPosition));
        // The loop sits halfway between a5 and a9, the next placed call, its end halfway between
        // a10 and the loop.
        AssertAt(1.65f, 1.5f, -0.25f, layout.Nodesfolder.transform.Find("Loop"));
        // a5 is at (1.8, -0.6) and a9 at (1.5, 0.1), so Loop lands at (1.65, -0.25). a10 is at
        // (1.8, 0.2), so LoopEnd lands at (1.725, -0.025).
        AssertAt(1.725f, 1.5f, -0.025f, layout.Nodesfolder.transform.Find("LoopEnd"));
    }

    [Fact]
    public void LorvoliaJoinSitsRightOfItsFurthestBranch()
    {
        // Each ParallelBranch is given 2, and each call is given nodes.Count read right after its
        // branch was added. ends records the count after each call.
        List<node> nodes = new List<node> { new node("Start", "", "", ""), new node("Parallel", "", "", "", 1) };
        List<int> ends = new List<int>();
        for (int b = 0; b < 6; b++)
        {
            nodes.Add(new node("ParallelBranch", "", "", "", 2));
            nodes.Add(new node("Call", "c" + b, "", "", nodes.Count));
            ends.Add(nodes.Count);
        }
        // The join is given all six recorded counts, one for each branch end.
        nodes.Add(new node("ParallelJoin", "", "", "", ends));
        Play.Scene("viewer");
        LorvoliaLayout layout = Lorvolia();
        // The scene is built before Lorvolia is called, so the component and its folders are made
        // in a fresh scene.
        Draw(layout, layout.paint(nodes, new List<string>()));
        // Six stacked branches rise to y 1.16, above the calls' x 1.1; the join still goes 0.1
        // right of the calls, at the split's height.
        AssertAt(1.2f, 0.8f, -1.1f, layout.Nodesfolder.transform.Find("ParallelJoin"));
    }

    [Fact]
    public void BasicPositionLayoutDrawsFromCoordinates()
    {
        LoadXML loader = Load("Alpha3");
        // This is the loader's own BasicLayout. It draws into Nodes/Instance 1, and the same Lego
        // assertions are expected to hold there.
        BasicLayout layout = loader.GetComponent<BasicLayout>();
        // A Call without coordinates right after the Loop is passed over.
        loader.nodes.Insert(loader.nodes.FindIndex(n => n.type == "Loop") + 1, new node("Call", "a0", "No place", ""));
        Draw(layout, layout.positionLayout(loader.nodes, loader.currentPosition));
        Transform instance = Play.Find("Nodes/Instance 1").transform;
        AssertLegoByPosition(instance.Find("Nodes"), instance.Find("Edges"));
    }

    [Fact]
    public void ColorNodesForExecutionMarksTheNodeInTheLastThreeInstances()
    {
        LoadXML loader = Load("Alpha3");
        // Each Draw click adds one instance under Nodes, so three instances are marked at once.
        Play.Run("click Canvas/Menu/Draw", "click Canvas/Menu/Draw", "click Canvas/Menu/Draw");
        Transform folder = Play.Find("Nodes").transform;
        Assert.Equal(3, folder.childCount);
        Transform[] a2 = Enumerable.Range(0, 3).Select(i => folder.GetChild(i).Find("Nodes/a2/Box")).ToArray();
        Transform[] a5 = Enumerable.Range(0, 3).Select(i => folder.GetChild(i).Find("Nodes/a5/Box")).ToArray();
        Color done = new Color(0f, 0.8f, 0f);

        // Marking is timed. a2 stays white until 18.5 s, is green by 19.5 s and white again by
        // 22.5 s. At 22.5 s a5 is green, and it is white again by 25.5 s.
        loader.StartCoroutine(loader.colorNodesForExecution("a2", "#FF0000"));
        Play.Run("wait 18.5");
        Assert.All(a2, box => AssertColor(Color.white, box));
        Play.Run("wait 1");
        Assert.All(a2, box => AssertColor(done, box));
        Play.Run("wait 3");
        Assert.All(a2, box => AssertColor(Color.white, box));
        Assert.All(a5, box => AssertColor(done, box));
        Play.Run("wait 3");
        Assert.All(a5, box => AssertColor(Color.white, box));
    }

    [Fact]
    public void StartAusfuehrungLegoWalksTheTraceAndPlacesIt()
    {
        Play.Scene("viewer");
        LoadXML loader = Play.Find("XMLLoader").GetComponent<LoadXML>();
        Transform trace = Play.Find("Ausfuehrung").transform;
        // No key was pressed, so the coroutine fills the loader's 17 nodes itself and then walks
        // them from index 0.
        loader.StartCoroutine(loader.startAusfuehrungLego(0));
        Play.Run("wait 3.5");
        Assert.Equal("a3", loader.currentPosition[0]);
        Assert.Equal(17, loader.nodes.Count);
        Assert.Equal(0, trace.childCount);
        Play.Run("wait 10");
        // By 13.5 s the walk reaches END and exactly one trace object exists, at the origin. Two
        // more seconds add no second one.
        Assert.Equal("END", loader.currentPosition[0]);
        Assert.Equal(1, trace.childCount);
        Assert.StartsWith("LegoAusfuehrungsSpur", trace.GetChild(0).name);
        AssertAt(0f, 0f, 0f, trace.GetChild(0));
        Play.Run("wait 2");
        Assert.Equal(1, trace.childCount);
    }

    [Fact]
    public void PostXMLDataReturnsTheAnswer()
    {
        Play.Scene("viewer");
        LoadXML loader = Play.Find("XMLLoader").GetComponent<LoadXML>();
        // The server started by Play answers ok to this request, and postXMLData returns the body
        // as a string.
        Assert.Equal("ok", loader.postXMLData("http://" + Play.Server.Address + "/anything", "<call id=\"a1\"/>"));
    }

    [Fact]
    public void LangeNachtWithoutCpeeLoadsTheFolderFile()
    {
        LoadXML loader = Load("Alpha1");
        // The folder file replaces the process loaded by Alpha1; the wait lets the reload finish.
        loader.LangeNachtWithoutCpee("Folder1.xml");
        Play.Run("wait 0.1");

        Assert.Equal(new[] { "Start", "Call", "Parallel", "ParallelBranch", "Call", "Call", "ParallelBranch", "Call", "ParallelJoin", "Call", "End" },
            loader.nodes.Select(n => n.type));
        Assert.Equal("Cook pasta", loader.nodes[4].label);
        // Numbered from 0 again after the earlier load.
        Assert.Equal(new[] { 6, 8 }, loader.nodes[8].nodesBefore);
        Assert.Equal(new[] { "a2" }, loader.currentPosition);
        Assert.True(Play.Find("Canvas/Menu").activeSelf);
        // The options are sorted ordinally, so the check does not depend on the dropdown's order.
        Assert.Equal(new[] { "Cost", "ID", "Name", "None", "Role", "Time" },
            loader.PosY.options.Select(o => o.text).OrderBy(t => t, System.StringComparer.Ordinal));
    }

    [Fact]
    public void ClearAllEmptiesTheFoldersAndHidesTheMenu()
    {
        LoadXML loader = Load("Alpha1");
        BasicLayout layout = loader.GetComponent<BasicLayout>();
        // paint is given the loader's manipulators and draws one instance directly, which also
        // shows the menu.
        Draw(layout, layout.paint(loader.nodes, loader.currentPosition, loader.getManipulators()));
        Assert.True(Play.Find("Canvas/Menu").activeSelf);
        Assert.Equal(1, Play.Find("Nodes").transform.childCount);

        // Unity destroys objects at the end of the frame, so the folders are only empty after the
        // wait.
        loader.clearAll();
        Play.Run("wait 0.1");
        Assert.Equal(0, Play.Find("Nodes").transform.childCount);
        Assert.Equal(0, Play.Find("Edges").transform.childCount);
        Assert.False(Play.Find("Canvas/Menu").activeSelf);
    }

    [Fact]
    public void CreateCallBuildsAnEmptyCallWithRisingIds()
    {
        LoadXML loader = Load("Alpha1");
        // Loading Alpha1 sets the document, so each createCall continues the id count from a99 and
        // builds its node in that document.
        XmlNode first = XMLNodeCreation.createCall();
        XmlNode second = XMLNodeCreation.createCall();

        Assert.Equal("a99", first.Attributes["id"].Value);
        Assert.Equal("a100", second.Attributes["id"].Value);
        Assert.Same(loader.myXmlDocument, first.OwnerDocument);
        // Setting the empty inner text leaves an empty text node, which writes as an open and close tag.
        Assert.Equal("<call id=\"a99\" endpoint=\"\"><parameters><label></label><method>:post</method><arguments></arguments>"
            + "<sensors></sensors></parameters><_timing><_timing_min></_timing_min><_timing_max></_timing_max>"
            + "<_timing_avg></_timing_avg></_timing><_notes><_notes_general></_notes_general>"
            + "<_notesAttachements></_notesAttachements></_notes></call>", first.OuterXml);
    }

    [Fact]
    public void ContentEqualsComparesContentInAnyOrder()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string> { { "x", "1" }, { "y", "2" } };
        Dictionary<string, string> empty = new Dictionary<string, string>();
        Dictionary<string, string> none = null;

        // Pairs are compared by key and value, so insertion order does not matter.
        Assert.True(dictionary.ContentEquals(new Dictionary<string, string> { { "y", "2" }, { "x", "1" } }));
        Assert.False(dictionary.ContentEquals(new Dictionary<string, string> { { "x", "1" }, { "y", "3" } }));
        // A subset of matching pairs is not equal; the key counts must match too.
        Assert.False(dictionary.ContentEquals(new Dictionary<string, string> { { "x", "1" } }));
        // A null dictionary equals an empty one in either direction but never equals a non-empty
        // one.
        Assert.True(none.ContentEquals(empty));
        Assert.True(empty.ContentEquals(none));
        Assert.False(dictionary.ContentEquals(none));
    }
}
