// Tests the rules of the heuristic miner and of XES traces and events that need no scene:
// dependency values, length-one loops, AND and XOR splits and joins, START and END places,
// directly-follows counts and event equality.
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Builds event logs from space-separated activity names and hands them to HeuristicMiner, always
/// with the thresholds 0.5, 0.5 and 0.9, to check the dependency matrix, each dependency node's
/// successors, predecessors and length-one loop flag, AND counting, and the places and arcs
/// GetEdges returns. Event, Trace and Traces turn names into XES events and traces, repeating each
/// variant the given number of times. Index looks an activity up in UniqueEvents, so assertions do
/// not depend on the order the miner found activities in. XES_trace's succession counts and
/// XES_event equality are tested on their own, with no scene loaded.
/// </summary>
public class MinerTests
{
    /// <summary>
    /// Resource defaults to empty; only the equality test passes one, to show that it is ignored.
    /// </summary>
    static XES_event Event(string name, string resource = "")
    {
        XES_event e = new XES_event();
        e.strings["concept:name"] = name;
        e.strings["org:resource"] = resource;
        return e;
    }

    static XES_trace Trace(string names)
    {
        XES_trace trace = new XES_trace();
        // RemoveEmptyEntries turns "" into a trace with no events, which gives the succession test
        // its zero case.
        foreach (string name in names.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            trace.nodes.Add(Event(name));
        }
        return trace;
    }

    static List<XES_trace> Traces(params (string names, int times)[] variants)
    {
        // Each (names, times) pair becomes that many identical traces, so ("a b", 9) gives nine
        // a-b traces.
        return variants.SelectMany(v => Enumerable.Range(0, v.times).Select(i => Trace(v.names))).ToList();
    }

    static int Index(HeuristicMiner miner, string name)
    {
        // Returns -1 for a name the log never contains.
        return miner.UniqueEvents.FindIndex(e => e.strings["concept:name"] == name);
    }

    [Fact]
    public void DependencyMatrixHoldsDependencyAndLoopValues()
    {
        // c appears only in its own trace and never next to a, so the a-c entry stays 0.
        HeuristicMiner miner = new HeuristicMiner(Traces(("a b", 9), ("b a", 1), ("c c c c c", 1)), 0.5, 0.5, 0.9);
        int a = Index(miner, "a");
        int b = Index(miner, "b");
        int c = Index(miner, "c");

        // (9 - 1) / (9 + 1 + 1) = 0.727..., rounded to 3 decimals; the lower triangle is its negation.
        Assert.Equal(0.727, miner.DependencyMatrix[a, b]);
        Assert.Equal(-0.727, miner.DependencyMatrix[b, a]);
        Assert.Equal(0.0, miner.DependencyMatrix[a, c]);
        // c follows c 4 times: 4 / 5.
        Assert.Equal(0.8, miner.DependencyMatrix[c, c]);
        // a never directly follows itself, so its diagonal entry is 0.
        Assert.Equal(0.0, miner.DependencyMatrix[a, a]);

        // Dependency nodes share UniqueEvents' indexes; b follows a strongly enough to be a's
        // successor, while the negative b-a value gives a no predecessor.
        HeuristicMiner.DependencyNode nodeA = miner.dependencyGraph.dependencyNodes[a];
        Assert.Equal(new List<int> { b }, nodeA.sucessor);
        Assert.Empty(nodeA.predecessor);
        Assert.False(nodeA.l1Loop);
        Assert.True(miner.dependencyGraph.dependencyNodes[c].l1Loop);
        // Before GetEdges runs, nodes holds only the mined transitions; the next test shows that
        // START and END appear after GetEdges.
        Assert.Equal(new[] { "a", "b", "c" }, miner.nodes.Select(n => n.label).OrderBy(l => l));
        Assert.All(miner.nodes, n => Assert.Equal("Transition", n.type));
    }

    [Theory]
    [InlineData(true, 1, 2, 10)]
    [InlineData(false, 0, 1, 8)]
    public void SplitAndJoinGetPlacesByKind(bool parallel, int andPairs, int placesPerGateway, int edgeCount)
    {
        // b and c both follow a and precede d; in the parallel log they also follow each other.
        List<XES_trace> traces = parallel ? Traces(("a b c d", 5), ("a c b d", 5)) : Traces(("a b d", 5), ("a c d", 5));
        // In the parallel log b follows c and c follows b five times each, which is what makes the
        // pair count as AND.
        HeuristicMiner miner = new HeuristicMiner(traces, 0.5, 0.5, 0.9);
        int a = Index(miner, "a");
        int d = Index(miner, "d");
        List<int> between = new List<int> { Index(miner, "b"), Index(miner, "c") };
        Assert.Equal(between.OrderBy(i => i), miner.dependencyGraph.dependencyNodes[a].sucessor.OrderBy(i => i));
        // The split is checked with false at a and the join with true at d; both must see the same
        // single pair or none.
        Assert.Equal(andPairs, miner.CountAND(a, between, false));
        Assert.Equal(andPairs, miner.CountAND(d, between, true));
        Assert.Equal(parallel, miner.IsAND(a, between[0], between[1]));

        List<edge> edges = miner.GetEdges();
        node transitionA = miner.nodes[a];
        node transitionD = miner.nodes[d];
        List<node> splitPlaces = edges.Where(e => e.a == transitionA).Select(e => e.b).ToList();
        List<node> joinPlaces = edges.Where(e => e.b == transitionD && e.a.type == "Place").Select(e => e.a).ToList();
        // A parallel split gives each branch its own place, while an exclusive split shares one
        // place between the branches.
        Assert.Equal(placesPerGateway, splitPlaces.Count);
        Assert.Equal(placesPerGateway, joinPlaces.Count);
        Assert.All(splitPlaces, p => Assert.Equal("Place", p.type));
        foreach (int successor in between)
        {
            // Every branch gets a token from a place of the split and gives one to a place of the join.
            Assert.Single(edges, e => splitPlaces.Contains(e.a) && e.b == miner.nodes[successor]);
            Assert.Single(edges, e => e.a == miner.nodes[successor] && joinPlaces.Contains(e.b));
        }

        node start = miner.nodes.Single(n => n.label == "START");
        node end = miner.nodes.Single(n => n.label == "END");
        Assert.Equal("Place", start.type);
        Assert.Equal(new[] { transitionA }, edges.Where(e => e.a == start).Select(e => e.b));
        Assert.Equal(new[] { transitionD }, edges.Where(e => e.b == end).Select(e => e.a));
        // Parallel: START>a, two places after a, b and c into two places, both into d, and d>END
        // makes 10 arcs. Exclusive: one place on each side makes 8.
        Assert.Equal(edgeCount, edges.Count);
    }

    [Fact]
    public void ChoiceFeedingJoinAndFourParallelBranchesAreLinked()
    {
        // a chooses b or d, and d also follows c: a place links a to d.
        HeuristicMiner miner = new HeuristicMiner(Traces(("a b", 5), ("a d", 5), ("c d", 5)), 0.5, 0.5, 0.9);
        List<edge> edges = miner.GetEdges();
        node a = miner.nodes[Index(miner, "a")];
        // Exactly one arc reaches d from a place that a also feeds.
        Assert.Single(edges, e => e.b == miner.nodes[Index(miner, "d")] && edges.Any(f => f.a == a && f.b == e.a));

        // Every order of b c d e between a and f: all six pairs are parallel, so each branch has a
        // place of its own at the split and at the join.
        string[] branches = { "b", "c", "d", "e" };
        // The 4! = 24 orders each become one trace.
        var orders = from w in branches from x in branches from y in branches from z in branches
                     where new[] { w, x, y, z }.Distinct().Count() == 4
                     select ("a " + w + " " + x + " " + y + " " + z + " f", 1);
        miner = new HeuristicMiner(Traces(orders.ToArray()), 0.5, 0.5, 0.9);
        edges = miner.GetEdges();
        Assert.Equal(4, edges.Count(e => e.a == miner.nodes[Index(miner, "a")]));
        Assert.Equal(4, edges.Count(e => e.b == miner.nodes[Index(miner, "f")]));
    }

    [Fact]
    public void LengthOneLoopFeedsItsOwnInputPlace()
    {
        // b follows b twice per trace, ten times in all.
        HeuristicMiner miner = new HeuristicMiner(Traces(("a b b b c", 5)), 0.5, 0.5, 0.9);
        List<edge> edges = miner.GetEdges();
        node b = miner.nodes[Index(miner, "b")];
        // b has one incoming arc, and its self-loop returns to that same place instead of creating
        // a new one.
        node input = edges.Single(e => e.b == b).a;
        Assert.Equal("Place", input.type);
        Assert.Single(edges, e => e.a == b && e.b == input);
        Assert.Single(edges, e => e.a == miner.nodes[Index(miner, "a")] && e.b == input);
    }

    [Theory]
    [InlineData("", 0, 0)]
    [InlineData("a", 0, 0)]
    [InlineData("a b", 1, 0)]
    [InlineData("b a b", 1, 0)]
    [InlineData("a b a b a", 2, 2)]
    public void TraceCountsDirectSuccessionsAndLengthTwoLoops(string names, int ab, int aba)
    {
        // CountEvents counts direct a-then-b steps; CountL2Events counts a-b-a windows,
        // overlapping ones included, so "a b a b a" gives 2.
        XES_trace trace = Trace(names);
        Assert.Equal(ab, trace.CountEvents(Event("a"), Event("b")));
        Assert.Equal(aba, trace.CountL2Events(Event("a"), Event("b")));
    }

    [Fact]
    public void EventsAreEqualByConceptName()
    {
        XES_event first = Event("a", "Anna");
        XES_event same = Event("a", "Bert");
        XES_event other = Event("b", "Anna");
        XES_event none = null;

        // The names match and the resources differ, so equality rests on concept:name alone.
        Assert.True(first == same);
        Assert.True(first.Equals(same));
        Assert.Equal(first.GetHashCode(), same.GetHashCode());
        Assert.True(first != other);
        Assert.False(first.Equals(other));
        // == with null on one side is false; only null compared with null is true.
        Assert.False(first == none);
        Assert.False(none == first);
        Assert.True(none == null);
        Assert.False(first.Equals(null));
        Assert.False(first.Equals("a"));
        // Three events named a collapse to one entry because hashing and Equals both use the name.
        Assert.Single(new HashSet<XES_event> { first, same, Event("a") });
    }
}
