// Tests of the rules BasicLayout's drawing rests on: paint's placement of branches, joins and loops,
// relative, discrete and direct mapping, breakText's line break and getAllAggregations' order.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LayoutTests
{
    static string Drawn()
    {
        Transform nodes = Play.Find("Nodes/Instance 1/Nodes").transform;
        List<string> drawn = new List<string>();
        for (int i = 0; i < nodes.childCount; i++)
        {
            Transform child = nodes.GetChild(i);
            drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1:F2} {2:F2}", child.name, child.position.x, child.position.y));
        }
        return string.Join("|", drawn);
    }

    /// <summary>
    /// Branches start 0.1 right of the split, each one row above the highest node since the split;
    /// the join sits one step right of the rightmost branch end, back on the split's row; a loop
    /// body runs one row up between Loop and LoopEnd. With Role as a discrete y (posY 3), rows come
    /// from the category only.
    /// </summary>
    [Theory]
    [InlineData("Alpha6", 0, "START 1.11 0.80|a1 1.22 0.80|Parallel 1.33 0.80|ParallelBranch 1.43 0.86|a2 1.54 0.86|a3 1.65 0.86|ParallelBranch 1.43 0.92|a4 1.54 0.92|ParallelJoin 1.76 0.80|a5 1.87 0.80|END 1.98 0.80")]
    [InlineData("Alpha2", 0, "START 1.11 0.80|a1 1.22 0.80|XOR 1.33 0.80|XORBranch 1.43 0.86|a2 1.54 0.86|a3 1.65 0.86|XORBranch 1.43 0.92|a4 1.54 0.92|XORJoin 1.76 0.80|a5 1.87 0.80|END 1.98 0.80")]
    [InlineData("Alpha4", 0, "START 1.11 0.80|a1 1.22 0.80|a2 1.33 0.80|Loop 1.44 0.80|a3 1.55 0.86|a4 1.66 0.86|LoopEnd 1.77 0.86|a5 1.88 0.80|a6 1.99 0.80|END 2.10 0.80")]
    [InlineData("Alpha6", 3, "START 1.11 0.80|a1 1.22 0.80|Parallel 1.33 0.80|ParallelBranch 1.43 0.80|a2 1.54 0.86|a3 1.65 0.86|ParallelBranch 1.43 0.86|a4 1.54 0.80|ParallelJoin 1.76 0.80|a5 1.87 0.92|END 1.98 0.92")]
    [InlineData("Alpha4", 3, "START 1.11 0.80|a1 1.22 0.80|a2 1.33 0.80|Loop 1.44 0.80|a3 1.55 0.86|a4 1.66 0.92|LoopEnd 1.77 0.92|a5 1.88 0.92|a6 1.99 0.80|END 2.10 0.80")]
    public void PaintPlacesBranchesJoinsAndLoops(string key, int posY, string expected)
    {
        Play.Scene("viewer");
        Play.Run("key " + key);
        if (posY > 0)
        {
            Play.Run("select Canvas/Menu/PosY = " + posY, "select Canvas/Menu/MethodPosY = 1");
        }
        Play.Run("click Canvas/Menu/Draw");
        Assert.Equal(expected, Drawn());
    }

    /// <summary>
    /// moveLNdF 3 on a1 hangs two LoopExe markers, 0.05 apart in z, under a1's object; the
    /// parallel block after a1 is placed as it is without them.
    /// </summary>
    [Fact]
    public void RepeatMarkersLeaveTheLayoutAsItIs()
    {
        Play.Scene("viewer");
        Play.Run("key U", "type Canvas/URLMenu/URLInput = http://process-files.example/uploads/XML_Files/ParallelRepeated.xml",
            "click Canvas/URLMenu/Load", "click Canvas/Menu/Draw");
        Assert.Equal("START 1.11 0.80|a1 1.22 0.80|Parallel 1.33 0.80|ParallelBranch 1.43 0.86|a2 1.54 0.86|a3 1.65 0.86|ParallelBranch 1.43 0.92|a4 1.54 0.92|ParallelJoin 1.76 0.80|a5 1.87 0.80|END 1.98 0.80", Drawn());
        Assert.Equal(-1.05f, Play.Find("Nodes/Instance 1/Nodes/a1/Loop1").transform.position.z, 3);
    }

    /// <summary>
    /// Log.xml's Cost (20, 35, 50, 25, 10) on z: relative spreads (v - 10) / 40 over 0.3,
    /// discrete steps 0.1 by first-seen index, direct adds a tenth of the value.
    /// </summary>
    [Theory]
    [InlineData(0, new[] { -1.025f, -0.9125f, -0.8f, -0.9875f, -1.1f })]
    [InlineData(1, new[] { -1.1f, -1f, -0.9f, -0.8f, -0.7f })]
    [InlineData(2, new[] { 0.9f, 2.4f, 3.9f, 1.4f, -0.1f })]
    public void MappingPlacesCostOnDepth(int method, float[] expected)
    {
        Play.Scene("viewer");
        Play.Run("key Alpha1", "select Canvas/Menu/PosZ = 4", "select Canvas/Menu/MethodPosZ = " + method, "click Canvas/Menu/Draw");
        for (int i = 0; i < expected.Length; i++)
        {
            Assert.Equal(expected[i], Play.Find("Nodes/Instance 1/Nodes/a" + (i + 1)).transform.position.z, 0.001);
        }
        Assert.Equal(-1.1f, Play.Find("Nodes/Instance 1/Nodes/END").transform.position.z, 0.001);
    }

    /// <summary>
    /// A Petri net whose split A holds a second split B in one branch: B's branches end at their
    /// join E, the walk from E stops at A's join F, and F is drawn once, right of A's longer
    /// branch and back on A's row. Drawn again and again on one component, each net is whole.
    /// </summary>
    [Fact]
    public void PetriNetClosesANestedSplitBeforeTheOuterJoin()
    {
        Play.Scene("viewer");
        BasicLayout layout = Play.Find("XMLLoader").GetComponent<BasicLayout>();
        Dictionary<string, node> net = new Dictionary<string, node>();
        foreach (string name in "START A p1 p2 B p3 p4 C D p5 p6 E p7 G p8 F END".Split(' '))
        {
            net[name] = new node(name.Length == 1 ? "Transition" : "Place", name, name, "");
        }
        List<edge> edges = "START>A A>p1 A>p2 p1>B B>p3 B>p4 p3>C p4>D C>p5 D>p6 p5>E p6>E E>p7 p7>F p2>G G>p8 p8>F F>END"
            .Split(' ').Select(e => new edge(net[e.Split('>')[0]], net[e.Split('>')[1]])).ToList();
        MyDictonary none = new MyDictonary();
        foreach (string key in "PosY PosZ ScaleX ScaleY ScaleZ LabelFront LabelTop LabelBack LabelBottom".Split(' '))
        {
            none.Add(key, "None", "");
        }
        for (int draw = 0; draw < 30; draw++)
        {
            layout.StartCoroutine(layout.petriNetInitialize(net.Values.ToList(), new List<string>(), none, 0, edges));
            Play.Run("wait 0.01");
        }

        Transform nodes = Play.Find("Nodes").transform.GetChild(Play.Find("Nodes").transform.childCount - 1).Find("Nodes");
        float start = nodes.Find("START").position.x;
        Assert.Equal("START A p1 B p3 C p5 p4 D p6 E p7 p2 G p8 F END", string.Join(" ", Enumerable.Range(0, nodes.childCount).Select(i => nodes.GetChild(i).name)));
        Assert.Equal(0.99f, nodes.Find("F").position.x - start, 3);
        Assert.Equal(nodes.Find("A").position.y, nodes.Find("F").position.y, 3);
    }

    [Fact]
    public void BreakTextBreaksLongLabelsAfterFourteenCharacters()
    {
        Play.Scene("viewer");
        BasicLayout layout = Play.Find("XMLLoader").GetComponent<BasicLayout>();
        GameObject cube = (GameObject)Object.Instantiate(Resources.Load("ModelElement/Node"), Vector3.zero, Quaternion.identity);

        layout.breakText(cube, 1, "Receive orders");
        Assert.Equal("Receive orders", cube.transform.GetChild(1).GetComponent<SimpleHelvetica>().Text);
        Assert.True(Vector3.zero == cube.transform.GetChild(1).position, cube.transform.GetChild(1).position.ToString());

        layout.breakText(cube, 1, "Receive request");
        Assert.Equal("Receive reques\nt", cube.transform.GetChild(1).GetComponent<SimpleHelvetica>().Text);
        Assert.True(new Vector3(0f, 0.006f, 0f) == cube.transform.GetChild(1).position, cube.transform.GetChild(1).position.ToString());

        layout.breakText(cube, 3, "Notify customers");
        Assert.Equal("Notify custome\nrs", cube.transform.GetChild(3).GetComponent<SimpleHelvetica>().Text);
        Assert.True(new Vector3(0f, 0f, 0.008f) == cube.transform.GetChild(3).position, cube.transform.GetChild(3).position.ToString());

        layout.breakText(cube, 2, "Decline request");
        Assert.Equal("Decline reques\nt", cube.transform.GetChild(2).GetComponent<SimpleHelvetica>().Text);
        Assert.True(Vector3.zero == cube.transform.GetChild(2).position, cube.transform.GetChild(2).position.ToString());
    }

    [Fact]
    public void AggregationsKeepFirstSeenOrderOfCallsAndTransitions()
    {
        List<node> nodes = new List<node>
        {
            new node("Call", "a1", "", "", 0, 0, 0, new Dictionary<string, string> { { "Role", "Clerk" } }),
            new node("Place", "p1", "", "", 0, 0, 0, new Dictionary<string, string> { { "Role", "Ignored" } }),
            new node("Call", "a2", "", "", 0, 0, 0, new Dictionary<string, string> { { "Cost", "5" } }),
            new node("Transition", "t1", "", "", 0, 0, 0, new Dictionary<string, string> { { "Role", "Manager" } }),
            new node("Call", "a3", "", "", 0, 0, 0, new Dictionary<string, string> { { "Role", "Clerk" } }),
            new node("Call", "a4", "", "", 0, 0, 0, new Dictionary<string, string> { { "Role", "Courier" } }),
        };
        Assert.Equal(new[] { "Clerk", "Manager", "Courier" }, new BasicLayout().getAllAggregations(nodes, "Role"));
    }
}
