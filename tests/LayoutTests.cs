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
