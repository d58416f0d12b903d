// Tests the three process miners (fixed test net, alpha miner, heuristic miner with its menu) and
// the shortest path that key D prints, through the mining scenes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiningTests
{
    const string Drawn = "Nodes/Instance 1/Nodes";

    static string[] Children(string path)
    {
        Transform parent = Play.Find(path).transform;
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray();
    }

    static string Label(string id, string label)
    {
        return Play.Find(Drawn + "/" + id + "/" + label).GetComponent<SimpleHelvetica>().Text;
    }

    static List<XES_trace> Log(string traces)
    {
        return traces.Split('|').Select(names => new XES_trace(new Dictionary<string, string>(),
            names.Split(' ').Select(name => new XES_event(new Dictionary<string, string> { { "concept:name", name } }, null)).ToList())).ToList();
    }

    static void AssertAt(string path, float x, float y, float z)
    {
        Vector3 position = Play.Find(path).transform.position;
        Assert.Equal(x, position.x, 3);
        Assert.Equal(y, position.y, 3);
        Assert.Equal(z, position.z, 3);
    }

    [Fact]
    public void TestNetIsDrawnFromStart()
    {
        Play.Scene("mining-test");
        Play.Run("wait 0.1");

        // The walk: START(0) -> t1(14) -> place 1 -> loop back over t2(17) one row up, then t3(18);
        // the 24 unconnected places and transitions are never reached.
        Assert.Equal(new[] { "0", "14", "1", "17", "18" }, Children(Drawn));
        AssertAt(Drawn + "/0", 0.11f, 0f, 0f);
        AssertAt(Drawn + "/14", 0.22f, 0f, 0f);
        AssertAt(Drawn + "/1", 0.33f, 0f, 0f);
        AssertAt(Drawn + "/17", 0.22f, 0.06f, 0f);
        AssertAt(Drawn + "/18", 0.44f, 0f, 0f);
        Assert.Equal("t1", Label("14", "LabelFront"));
        Assert.Equal("14", Label("14", "LabelTop"));
        Assert.Equal("t2", Label("17", "LabelFront"));
        Assert.Equal("t3", Label("18", "LabelFront"));

        // Three straight edges and two edges of three segments each.
        Transform edges = Play.Find("Edges").transform;
        Assert.Equal(9, edges.childCount);
        Assert.Equal("Lane(Clone)", edges.GetChild(0).name);
        AssertAt("Edges/Lane(Clone)", 0.165f, 0f, 0f);
        Assert.Equal(0.11f, edges.GetChild(0).localScale.x, 3);
    }

    [Fact]
    public void AlphaMinerDrawsLegoLog()
    {
        Play.Scene("mining-alpha");
        Play.Run("wait 0.1");

        // Transitions 0-5 in first-seen order, places 6-10 for the pairs, START 11 and END 12;
        // Base and Roof run in parallel, Pack and Discard are the two ends.
        Assert.Equal(new[] { "11", "0", "6", "1", "8", "7", "2", "9", "3", "10", "4", "5", "12" }, Children(Drawn));
        string[] activities = { "Sort", "Base", "Roof", "Check", "Pack", "Discard" };
        for (int i = 0; i < activities.Length; i++)
        {
            Assert.Equal(activities[i], Label(i.ToString(), "LabelFront"));
        }
        AssertAt(Drawn + "/11", 0.11f, 0f, 0f);
        AssertAt(Drawn + "/1", 0.44f, 0f, 0f);
        AssertAt(Drawn + "/2", 0.44f, 0.06f, 0f);
        AssertAt(Drawn + "/5", 0.88f, 0.12f, 0f);
        AssertAt(Drawn + "/12", 0.99f, 0f, 0f);
        // 14 arcs: 10 straight, 4 changing rows (three segments each).
        Assert.Equal(22, Play.Find("Edges").transform.childCount);
    }

    [Theory]
    [InlineData("mining-alpha", typeof(MiningQuataza), "a b d|a c d|e", "1>b 1>c 2>d START>a START>e a>1 b>2 c>2 d>END e>END")]
    [InlineData("mining-heuristic", typeof(MiningQuataza2), "a b d|a c d", "1>b 1>c 2>d START>a a>1 b>2 c>2 d>END")]
    public void AlphaMinersKeepMaximalPairsAndEndEveryTrace(string scene, System.Type miner, string log, string arcs)
    {
        // Places ({a}, {b, c}) and ({b, c}, {d}); a trace of one event runs from START to END.
        Play.Scene(scene);
        miner.GetMethod("AlphaMining", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Play.Find("XMLLoader").GetComponent(miner), new object[] { Log(log) });
        Play.Run("wait 0.1");

        List<edge> edges = (List<edge>)typeof(BasicLayout).GetField("edges", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.Find("XMLLoader").GetComponent<BasicLayout>());
        Assert.Equal(arcs, string.Join(" ", edges.Select(e => e.a.label + ">" + e.b.label).OrderBy(e => e, System.StringComparer.Ordinal)));
    }

    [Fact]
    public void HeuristicMinerDrawsWithChosenLabels()
    {
        // The miner's id counters are static; a fresh program starts them at 0.
        HeuristicMiner.uniqeID = 0;
        HeuristicMiner.placeLabel = 0;
        Play.Scene("mining-heuristic");
        Play.Run("wait 0.1");

        Assert.True(Play.Find("Canvas/Menu").activeSelf);
        Assert.Equal(0, Play.Find("Nodes").transform.childCount);
        List<string> options = Play.Find("Canvas/Menu/LabelFront").GetComponent<Dropdown>().options.Select(o => o.text).ToList();
        Assert.Equal(new[] { "ID", "Name", "None", "concept:name", "cost", "org:resource", "time:timestamp" }, options.OrderBy(o => o, System.StringComparer.Ordinal));
        Assert.Equal("None", options[0]);

        Play.Run("select Canvas/Menu/LabelFront = " + options.IndexOf("org:resource"),
            "select Canvas/Menu/LabelTop = " + options.IndexOf("cost"),
            "click Canvas/Menu/Draw", "wait 0.1");

        Assert.False(Play.Find("Canvas/Menu").activeSelf);
        Assert.Equal(13, Play.Find(Drawn).transform.childCount);
        // Each activity takes the values of its first event: register request (0) from case 1,
        // reject request (5) from case 2.
        Assert.Equal("Pia", Label("0", "LabelFront"));
        Assert.Equal("50", Label("0", "LabelTop"));
        Assert.Equal("Eva", Label("3", "LabelFront"));
        Assert.Equal("Pia", Label("5", "LabelFront"));
        Assert.Equal("150", Label("5", "LabelTop"));
        AssertAt(Drawn + "/5", 0.88f, 0.12f, 0f);
        Assert.Equal(22, Play.Find("Edges").transform.childCount);
    }

    [Fact]
    public void HeuristicMinerTakesLogOfTwoActivities()
    {
        Play.Scene("mining-heuristic");
        typeof(MiningQuataza2).GetMethod("HeuristicMining", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Play.Find("XMLLoader").GetComponent<MiningQuataza2>(), new object[] { Log("a b|a b") });
        Play.Run("click Canvas/Menu/Draw", "wait 0.1");

        // START, a, a place, b and END.
        Assert.Equal(5, Play.Find(Drawn).transform.childCount);
    }

    [Fact]
    public void KeyDPrintsShortestPathStartToEnd()
    {
        Play.Scene("mining-alpha");
        Play.Run("wait 0.1");

        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            Play.Run("key D");
        }
        finally
        {
            System.Console.SetOut(console);
        }

        // START, Sort, p6, Base, p8, Check, p10, Pack, END: eight arcs; ties go to the earlier node.
        string[] path = output.ToString().Split('\n').Where(l => l.StartsWith("DK ")).Select(l => l.Substring(3).Trim()).ToArray();
        Assert.Equal(new[] { "11", "0", "6", "1", "8", "3", "10", "4", "12" }, path);
    }

    [Fact]
    public void DijkstraHandlesSameAndUnreachableEnds()
    {
        Play.Scene("mining-test");
        Play.Run("wait 0.1");
        BasicLayout layout = Play.Find("XMLLoader").GetComponent<BasicLayout>();
        List<node> nodes = (List<node>)typeof(BasicLayout).GetField("nodes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layout);
        node start = nodes.Single(n => n.id == "0");
        node t3 = nodes.Single(n => n.id == "18");

        Assert.Equal(new[] { "0", "14", "1", "18" }, layout.Dijkstra(start, t3).Select(n => n.id));
        Assert.Equal(new[] { "0" }, layout.Dijkstra(start, start).Select(n => n.id));
        // t3 has no outgoing arc: only the end is returned.
        Assert.Equal(new[] { "0" }, layout.Dijkstra(t3, start).Select(n => n.id));
    }
}
