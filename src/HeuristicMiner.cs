/*
 * Mines a process graph from event traces. The constructor collects the distinct events and scores
 * every ordered pair with a dependency measure, giving an antisymmetric matrix. It turns strong
 * scores into a DependencyGraph of successors, predecessors and self-loops, and makes one
 * transition node per event. GetEdges then walks that graph and adds place nodes and edges for
 * sequences, AND and XOR splits and joins, three-way mixed cases, short loops, and the START and
 * END places. Position i means the same event in UniqueEvents, DependencyMatrix,
 * dependencyGraph.dependencyNodes and nodes. The static counters uniqeID and placeLabel number
 * every transition and place across all instances.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using System.Text;

public class HeuristicMiner : MonoBehaviour {
    public List<XES_trace> traces;
    /// <summary>
    /// DependencyThreshold selects successor links, L1Threshold marks self-loops from the diagonal,
    /// and L2Threshold lets a length-two loop score replace the plain dependency score.
    /// </summary>
    private readonly double DependencyThreshold;
    private readonly double L1Threshold;
    private readonly double L2Threshold;
    public List<XES_event> UniqueEvents;
    public double[,] DependencyMatrix;
    public DependencyGraph dependencyGraph;
    public List<node> nodes;
    /// <summary>
    /// These are static, so ids and place labels keep rising across miners and across calls, and
    /// nothing here resets them. Each new transition or place takes the next value.
    /// </summary>
    public static int uniqeID = 0;
    public static int placeLabel = 0;

    public HeuristicMiner(List<XES_trace> traces, double DependencyThreshold, double L1Threshold, double L2Threshold) {
        this.traces = traces;
        this.DependencyThreshold = DependencyThreshold;
        this.L1Threshold = L1Threshold;
        this.L2Threshold = L2Threshold;
        // The HashSet removes duplicate events using XES_event's own equality. The list order
        // taken from it fixes every index used later.
        HashSet<XES_event> HashEvents = new HashSet<XES_event>();
        foreach (XES_trace trace in traces) {
            for (int x = 0; x < trace.nodes.Count; x++) {
                HashEvents.Add(trace.nodes[x]);
            }
        }
        UniqueEvents = HashEvents.ToList();

        // The order matters: the matrix needs UniqueEvents, and the graph needs the matrix.
        DependencyMatrix = CreateDependencyMatrix();
        dependencyGraph = new DependencyGraph(DependencyMatrix, DependencyThreshold, L1Threshold);
        nodes = new List<node>();
        // Transitions are added in UniqueEvents order, so nodes[i] is the transition of event i.
        foreach (XES_event e in UniqueEvents) {
            nodes.Add(new node("Transition", (uniqeID++).ToString(), e.strings["concept:name"], ":post", 0, 0, 0, null, null));
        }
    }

    /// <summary>
    /// Computes only the diagonal and upper triangle from counts, and copies each upper cell
    /// negated into the lower triangle, so [y,x] = -[x,y]. Because x is the outer loop, row y (y
    /// &lt; x) is complete before row x reads [y,x]. Every value is rounded to three places.
    /// </summary>
    public double[,] CreateDependencyMatrix() {
        int size = UniqueEvents.Count;
        double[,] DependencyMatrix = new double[size, size];
        for (int x = 0; x < size; x++) {
            for (int y = 0; y < size; y++) {
                if (x > y) {
                    DependencyMatrix[x, y] = -DependencyMatrix[y, x];
                }
                else if (x == y) {
                    // The diagonal holds the self-loop score, found by pairing the event with
                    // itself.
                    XES_event eventA = UniqueEvents[x];
                    XES_event eventB = UniqueEvents[y];
                    DependencyMatrix[x, y] = Math.Round(CalculateL1MatrixValue(eventA, eventB), 3);
                }
                else {
                    XES_event eventA = UniqueEvents[x];
                    XES_event eventB = UniqueEvents[y];
                    DependencyMatrix[x, y] = Math.Round(CalculateMatrixValue(eventA, eventB), 3);
                    // A length-two loop score above L2Threshold replaces the plain score, and the
                    // negated copy then follows it into the lower triangle. For example, with
                    // L2Threshold 0.5, a plain score of 0.2 and an L2 score of 0.75, the code
                    // stores 0.75 at [x,y] and -0.75 at [y,x].
                    double value = Math.Round(CalculateL2MatrixValue(eventA, eventB), 3);
                    if (value > L2Threshold) {
                        DependencyMatrix[x, y] = value;
                    }
                }
            }
        }
        return DependencyMatrix;
    }

    /// <summary>
    /// Sums the ordered pair counts over all traces and returns (AB - BA) / (AB + BA + 1). For AB =
    /// 5 and BA = 1 that is 4 / 7 ≈ 0.571. Swapping the arguments negates the result, which is what
    /// lets the matrix mirror it. The +1 keeps the divisor at least 1 when neither order occurs.
    /// </summary>
    public double CalculateMatrixValue(XES_event eventA, XES_event eventB) {
        int TotalCountAB = CountAllEvents(eventA, eventB);
        int TotalCountBA = CountAllEvents(eventB, eventA);
        return (Convert.ToDouble(TotalCountAB - TotalCountBA) / Convert.ToDouble((TotalCountAB + TotalCountBA + 1)));
    }

    /// <summary>
    /// Called with the same event twice, so c counts the event paired with itself. c / (c + 1)
    /// grows toward 1 with more evidence: 0 gives 0, 3 gives 0.75, 9 gives 0.9.
    /// </summary>
    public double CalculateL1MatrixValue(XES_event eventA, XES_event eventB) {
        int TotalCountAA = CountAllEvents(eventA, eventB);
        return Convert.ToDouble(TotalCountAA) / Convert.ToDouble((TotalCountAA + 1));
    }

    /// <summary>
    /// Same form as CalculateMatrixValue but over the per-trace CountL2Events counts in each order.
    /// It is therefore also antisymmetric, and 0 when both arguments are the same event.
    /// </summary>
    public double CalculateL2MatrixValue(XES_event eventA, XES_event eventB) {
        int CountSigXYX = CountAllL2Events(eventA, eventB);
        int CountSigYXY = CountAllL2Events(eventB, eventA);
        return Convert.ToDouble(CountSigXYX - CountSigYXY) / Convert.ToDouble((CountSigXYX + CountSigYXY + 1));
    }

    /// <summary>
    /// Sums XES_trace.CountEvents over every trace. Each matrix cell and each parallelism test
    /// calls this, so every call iterates over all traces again.
    /// </summary>
    public int CountAllEvents(XES_event event1, XES_event event2) {
        return traces.Sum(trace => trace.CountEvents(event1, event2));
    }

    public int CountAllL2Events(XES_event event1, XES_event event2) {
        return traces.Sum(trace => trace.CountL2Events(event1, event2));
    }

    /// <summary>
    /// Returns the first column index whose entries, including the diagonal, are all zero or
    /// negative, meaning no event scores as leading into it. If every column has a positive entry,
    /// the result is 0, the same as when column 0 qualifies.
    /// </summary>
    public int GetStartIndex() {
        int IDstart = 0;
        for (int x = 0; x < DependencyMatrix.GetLength(0); x++) {
            int counter = 0;
            for (int y = 0; y < DependencyMatrix.GetLength(0); y++) {
                // Scans column x (reading [y, x]) and stops at the first positive score. counter
                // reaches the matrix size only if none was found.
                if (DependencyMatrix[y, x] > 0) {
                    break;
                }
                else {
                    counter++;
                }
            }
            if (counter == DependencyMatrix.GetLength(0)) {
                IDstart = x;
                break;
            }
        }
        return IDstart;
    }
    
    /// <summary>
    /// Each dependency node first wires its outgoing side by successor count, then its incoming
    /// side by predecessor count. The split and join helpers record nextPlace and prevPlace, which
    /// Loops then reads, so Loops must run after that pass. Loops also adds successors and
    /// predecessors, so it must run before the START and END pass. Each call creates fresh places
    /// and appends START and END to nodes again.
    /// </summary>
    public List<edge> GetEdges() {
        List<edge> edges = new List<edge>();
        foreach (DependencyNode node in dependencyGraph.dependencyNodes) {
            int SucOut = node.sucessor.Count;
            int PreIn = node.predecessor.Count;
            if (SucOut > 1) {
                // Counts the pairs of successors that look parallel relative to this node.
                int AND_rise = CountAND(node.nodeID, node.sucessor, false);
                // AND when all n(n-1)/2 pairs of successors are parallel: with two successors,
                // one parallel pair.
                if (AND_rise == SucOut * (SucOut - 1) / 2) {
                    edges.AddRange(ANDRelationSplit(node));
                }
                else if (AND_rise == 0 || SucOut > 3) { 
                    edges.AddRange(XORRelationSplit(node));
                }
                else if (SucOut == 3) {
                    int a = node.nodeID;
                    int b = node.sucessor[0];
                    int c = node.sucessor[1];
                    int d = node.sucessor[2];
                    // Two of three pairs are parallel. The one pair that is not parallel becomes
                    // the exclusive choice, passed as the last two arguments, and the remaining
                    // successor runs in parallel with it.
                    if (AND_rise == 2) {
                        if (!IsAND(a, b, c))
                            edges.AddRange(AAND_BXORCSplit(
                                a,
                                d,
                                b,
                                c
                            ));
                        else if (!IsAND(a, b, d))
                            edges.AddRange(AAND_BXORCSplit(
                                a,
                                c,
                                b,
                                d
                            ));
                        else
                            edges.AddRange(AAND_BXORCSplit(
                                a,
                                b,
                                c,
                                d
                            ));
                    }
                    else {
                        // One of three pairs is parallel. That pair goes last as the AND branch,
                        // and the remaining successor, passed second, is the exclusive alternative
                        // to it.
                        if (IsAND(a, b, c))
                            edges.AddRange(AXOR_BANDCSplit(
                                a,
                                d,
                                b,
                                c
                            ));
                        else if (IsAND(a, b, d))
                            edges.AddRange(AXOR_BANDCSplit(
                                a,
                                c,
                                b,
                                d
                            ));
                        else
                            edges.AddRange(AXOR_BANDCSplit(
                                a,
                                b,
                                c,
                                d
                            ));
                    }
                }
            }
            else if (SucOut == 1 && dependencyGraph.dependencyNodes[node.sucessor[0]].predecessor.Count == 1) {
                // A plain sequence gets its own place only when the single successor also has a
                // single predecessor; otherwise the successor's join builds the place and links
                // this node to it. global:: is needed because the loop variable named node hides
                // the node type inside this foreach.
                global::node p = new global::node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
                placeLabel++;
                // Writes a debug line to the Unity console for each such sequence.
                print("1 Count suc:" + dependencyGraph.dependencyNodes[node.sucessor[0]].predecessor.Count);
                edges.Add(new edge(nodes[node.nodeID], p));
                edges.Add(new edge(p, nodes[node.sucessor[0]]));
                // A self-looping successor returns its token to the same place, so it can fire
                // again.
                if (dependencyGraph.dependencyNodes[node.sucessor[0]].l1Loop) {
                    edges.Add(new edge(nodes[node.sucessor[0]], p));
                }
                node.nextPlace = p;
                dependencyGraph.dependencyNodes[node.sucessor[0]].prevPlace = p;
            }
            if (PreIn > 1) {
                // Same classification as the split side, with counts taken toward this node (pre
                // is true).
                int AND_join = CountAND(node.nodeID, node.predecessor, true);
                if (AND_join == PreIn * (PreIn - 1) / 2) {
                    edges.AddRange(ANDRelationJoin(node));
                }
                else if (AND_join == 0 || PreIn > 3) {
                    edges.AddRange(XORRelationJoin(node));
                }
                else if (PreIn == 3) {
                    int a = node.nodeID;
                    int b = node.predecessor[0];
                    int c = node.predecessor[1];
                    int d = node.predecessor[2];
                    // Mirrors the split cases. With AND_join 2, the non-parallel pair of
                    // predecessors becomes the exclusive part; with 1, the parallel pair goes
                    // last.
                    if (AND_join == 2) {
                        if (!IsAND(a, b, c))
                            edges.AddRange(AAND_BXORCJoin(
                                a,
                                d,
                                b,
                                c
                            ));
                        else if (!IsAND(a, b, d))
                            edges.AddRange(AAND_BXORCJoin(
                                a,
                                c,
                                b,
                                d
                            ));
                        else
                            edges.AddRange(AAND_BXORCJoin(
                                a,
                                b,
                                c,
                                d
                            ));
                    }
                    else {
                        if (IsAND(a,b,c))
                            edges.AddRange(AXOR_BANDCJoin(
                                a,
                                d,
                                b,
                                c
                            ));
                        else if (IsAND(a,b,d))
                            edges.AddRange(AXOR_BANDCJoin(
                                a,
                                c,
                                b,
                                d
                            ));
                        else
                            edges.AddRange(AXOR_BANDCJoin(
                                a,
                                b,
                                c,
                                d
                            ));
                    }
                }
            }
        }
        // Loops adds length-two loop edges using the places just recorded. It also gives the
        // looping events an extra successor and predecessor, which keeps them out of the START and
        // END links below.
        edges.AddRange(Loops());
        node end = new node("Place", (uniqeID++).ToString(), "END", ":post", 0, 0, 0, null, null); 
        node start = new node("Place", (uniqeID++).ToString(), "START", ":post", 0, 0, 0, null, null);
        // Only START and END are appended to nodes. Every other place exists only as an endpoint
        // in the returned edges.
        nodes.Add(start);
        nodes.Add(end);
        foreach (DependencyNode node in dependencyGraph.dependencyNodes) {
            // Events with no successor lead to END and events with no predecessor come from START;
            // an event with neither is linked to both.
            if(node.sucessor.Count == 0) {
                edges.Add(new edge(nodes[node.nodeID], end));
            }
            if(node.predecessor.Count == 0) {
                edges.Add(new edge(start, nodes[node.nodeID]));
            }
        }
        return edges;
    }
    /// <summary>
    /// Holds the transitions, plus START and END once GetEdges has run.
    /// </summary>
    public List<node> GetNodes() {
        return nodes;
    }

    /// <summary>
    /// For each unordered pair of the listed neighbours, compares how often the two follow each
    /// other in either order with how often each follows the current node (or precedes it when pre
    /// is true). The pair counts as parallel when (AB + BA) / (CA + CB + 1) exceeds 0.1. With AB 2,
    /// BA 1 and 10 from the current node to each, 3 / 21 ≈ 0.143 counts. n neighbours give n(n-1)/2
    /// pairs, the most this can return.
    /// </summary>
    public int CountAND(int nodeID, List<int> vs, bool pre) {
        int rises = 0;
        int count = vs.Count;
        XES_event curNode = UniqueEvents[nodeID];
        for (int i = 0; i < count; i++) {
            for (int j = i + 1; j < count; j++) {
                XES_event nodeA = UniqueEvents[vs[i]];
                XES_event nodeB = UniqueEvents[vs[j]];
                int AB_Following = CountAllEvents(nodeA, nodeB);
                int BA_Following = CountAllEvents(nodeB, nodeA);
                int AC_Following = CountAllEvents(curNode, nodeA);
                int BC_Following = CountAllEvents(curNode, nodeB);
                if(pre) {
                    AC_Following = CountAllEvents(nodeA, curNode);
                    BC_Following = CountAllEvents(nodeB, curNode);
                }
                double val = Convert.ToDouble(AB_Following + BA_Following) / Convert.ToDouble((AC_Following + BC_Following + 1));
                if (val > .1) {
                    rises++;
                }
            }
        }
        return rises;
    }

    /// <summary>
    /// Single-pair form of the CountAND test for second and third. It always counts pairs starting
    /// at first, whether called for a split or a join.
    /// </summary>
    public bool IsAND(int first, int second, int third) {
        XES_event a = UniqueEvents[first];
        XES_event b = UniqueEvents[second];
        XES_event c = UniqueEvents[third];
        int BCF = CountAllEvents(b, c);
        int CBF = CountAllEvents(c, b);
        int AB_F = CountAllEvents(a, b);
        int AC_F = CountAllEvents(a, c);
        return (Convert.ToDouble((BCF + CBF)) / Convert.ToDouble((AB_F + AC_F + 1)) > .1);
    }

    /// <summary>
    /// One place per successor, so each successor needs its own token and all of them follow this
    /// node. nextPlace ends as the last successor's place, which is the one Loops will read.
    /// </summary>
    public List<edge> ANDRelationSplit(DependencyNode depNode) {
        List<edge> ret = new List<edge>();
        foreach (int suc in depNode.sucessor) {
            node NodePlace = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
            placeLabel++;
            ret.Add(new edge(nodes[depNode.nodeID], NodePlace));
            ret.Add(new edge(NodePlace, nodes[suc]));
            if (dependencyGraph.dependencyNodes[suc].l1Loop) {
                ret.Add(new edge(nodes[suc], NodePlace));
            }
            depNode.nextPlace = NodePlace;
            dependencyGraph.dependencyNodes[suc].prevPlace = NodePlace;
        }
        return ret;
    }

    /// <summary>
    /// One place per predecessor, so this node waits for all of them. A predecessor with two or
    /// more successors is not wired here, since its own split links its places to its successors;
    /// the place is still created and numbered.
    /// </summary>
    public List<edge> ANDRelationJoin(DependencyNode depNode) {
        List<edge> ret = new List<edge>();
        foreach (int preNode in depNode.predecessor) {
            node NodePlace = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
            placeLabel++;
            if (dependencyGraph.dependencyNodes[preNode].sucessor.Count < 2) {
                ret.Add(new edge(nodes[preNode], NodePlace));
                ret.Add(new edge(NodePlace, nodes[depNode.nodeID]));
                depNode.prevPlace = NodePlace;
                dependencyGraph.dependencyNodes[preNode].nextPlace = NodePlace;
            }
            if (depNode.l1Loop) {
                ret.Add(new edge(nodes[depNode.nodeID], NodePlace));
            }
        }
        return ret;
    }
    
    /// <summary>
    /// One shared place feeds this node, so a token from any one predecessor enables it.
    /// Predecessors that split are left to their own split places, as in ANDRelationJoin.
    /// </summary>
    public List<edge> XORRelationJoin(DependencyNode depNode) {
        List<edge> ret = new List<edge>();
        node NodePlace = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        ret.Add(new edge(NodePlace, nodes[depNode.nodeID]));
        foreach (int preNode in depNode.predecessor) {
            if (dependencyGraph.dependencyNodes[preNode].sucessor.Count < 2) {
                ret.Add(new edge(nodes[preNode], NodePlace));
                dependencyGraph.dependencyNodes[preNode].nextPlace = NodePlace;
            }
        }
        if (depNode.l1Loop) {
            ret.Add(new edge(nodes[depNode.nodeID], NodePlace));
        }
        depNode.prevPlace = NodePlace;
        return ret;
    }
    
    /// <summary>
    /// One place from this node is shared by all successors, so exactly one of them takes the
    /// token. A successor with several predecessors keeps the prevPlace set by its own join.
    /// </summary>
    public List<edge> XORRelationSplit(DependencyNode depNode) {
        List<edge> ret = new List<edge>();
        node NodePlace = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        ret.Add(new edge(nodes[depNode.nodeID], NodePlace));
        foreach (int suc in depNode.sucessor) {
            // Every successor takes its token from this place, as in the other splits, since a
            // join links no predecessor that splits.
            ret.Add(new edge(NodePlace, nodes[suc]));
            if (dependencyGraph.dependencyNodes[suc].predecessor.Count < 2) {
                dependencyGraph.dependencyNodes[suc].prevPlace = NodePlace;
            }
            if (dependencyGraph.dependencyNodes[suc].l1Loop) {
                ret.Add(new edge(nodes[suc], NodePlace));
            }
        }
        depNode.nextPlace = NodePlace;
        return ret;
    }
    
    /// <summary>
    /// A split where b alone is the alternative to c and d running together: b consumes from both
    /// places, c only from C and d only from B. A self-looping b returns a token to both places so
    /// it can repeat.
    /// </summary>
    public List<edge> AXOR_BANDCSplit(int a, int b, int c, int d) {
        List<edge> ret = new List<edge>();
        node NodePlaceC = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        node NodePlaceB = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        
        ret.Add(new edge(nodes[a], NodePlaceC));
        ret.Add(new edge(nodes[a], NodePlaceB));
        ret.Add(new edge(NodePlaceC, nodes[b]));
        ret.Add(new edge(NodePlaceB, nodes[b]));
        ret.Add(new edge(NodePlaceC, nodes[c]));
        ret.Add(new edge(NodePlaceB, nodes[d]));
        
        dependencyGraph.dependencyNodes[a].nextPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[b].prevPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[c].prevPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[d].prevPlace = NodePlaceB;

        if (dependencyGraph.dependencyNodes[b].l1Loop) {
            ret.Add(new edge(nodes[b], NodePlaceC));
            ret.Add(new edge(nodes[b], NodePlaceB));
        }
        if (dependencyGraph.dependencyNodes[c].l1Loop) {
            ret.Add(new edge(nodes[c], NodePlaceC));
        }
        if (dependencyGraph.dependencyNodes[d].l1Loop) {
            ret.Add(new edge(nodes[d], NodePlaceB));
        }
        return ret;
    }

    /// <summary>
    /// Mirrors AXOR_BANDCSplit on the input side: a is enabled either by b, which fills both
    /// places, or by c and d together, each filling one.
    /// </summary>
    public List<edge> AXOR_BANDCJoin(int a, int b, int c, int d) {
        List<edge> ret = new List<edge>();
        node NodePlaceC = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        node NodePlaceB = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        ret.Add(new edge(NodePlaceC, nodes[a]));
        ret.Add(new edge(NodePlaceB, nodes[a]));
        ret.Add(new edge(nodes[b], NodePlaceC));
        ret.Add(new edge(nodes[b], NodePlaceB));
        ret.Add(new edge(nodes[c], NodePlaceC));
        ret.Add(new edge(nodes[d], NodePlaceB));
        dependencyGraph.dependencyNodes[a].prevPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[b].nextPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[c].nextPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[d].nextPlace = NodePlaceB;
        if (dependencyGraph.dependencyNodes[a].l1Loop) {
            ret.Add(new edge(nodes[a], NodePlaceC));
            ret.Add(new edge(nodes[a], NodePlaceB));
        }
        return ret;
    }
    
    /// <summary>
    /// A split where b runs in parallel with an exclusive choice between c and d: place B feeds
    /// only b, and place C is shared by c and d.
    /// </summary>
    public List<edge> AAND_BXORCSplit(int a, int b, int c, int d) {
        List<edge> ret = new List<edge>();
        node NodePlaceC = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        node NodePlaceB = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        ret.Add(new edge(nodes[a], NodePlaceC));
        ret.Add(new edge(nodes[a], NodePlaceB));
        ret.Add(new edge(NodePlaceC, nodes[c]));
        ret.Add(new edge(NodePlaceC, nodes[d]));
        ret.Add(new edge(NodePlaceB, nodes[b]));
        dependencyGraph.dependencyNodes[a].nextPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[b].prevPlace = NodePlaceB;
        dependencyGraph.dependencyNodes[c].prevPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[d].prevPlace = NodePlaceC;
        if (dependencyGraph.dependencyNodes[b].l1Loop) {
            ret.Add(new edge(nodes[b], NodePlaceB));
        }
        if (dependencyGraph.dependencyNodes[c].l1Loop) {
            ret.Add(new edge(nodes[c], NodePlaceC));
        }
        if (dependencyGraph.dependencyNodes[d].l1Loop) {
            ret.Add(new edge(nodes[d], NodePlaceC));
        }
        return ret;
    }

    /// <summary>
    /// Join mirror: a takes one token from C, filled by c or d, and one from B, filled by b. B is
    /// wired to b and a only when b has fewer than two successors.
    /// </summary>
    public List<edge> AAND_BXORCJoin(int a, int b, int c, int d) {
        List<edge> ret = new List<edge>();
        node NodePlaceC = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        node NodePlaceB = new node("Place", (uniqeID++).ToString(), placeLabel.ToString(), ":post", 0, 0, 0, null, null);
        placeLabel++;
        ret.Add(new edge(NodePlaceC, nodes[a]));
        ret.Add(new edge(nodes[c], NodePlaceC));
        ret.Add(new edge(nodes[d], NodePlaceC));
        if (dependencyGraph.dependencyNodes[b].sucessor.Count < 2) {
            ret.Add(new edge(nodes[b], NodePlaceB));
            ret.Add(new edge(NodePlaceB, nodes[a]));
        }
        dependencyGraph.dependencyNodes[a].prevPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[b].nextPlace = NodePlaceB;
        dependencyGraph.dependencyNodes[c].nextPlace = NodePlaceC;
        dependencyGraph.dependencyNodes[d].nextPlace = NodePlaceC;
        if (dependencyGraph.dependencyNodes[a].l1Loop) {
            ret.Add(new edge(nodes[a], NodePlaceC));
            ret.Add(new edge(nodes[a], NodePlaceB));
        }
        return ret;
    }

    /// <summary>
    /// Checks every ordered pair for a length-two loop score above L2Threshold, skipping pairs
    /// where either event has a self-loop. For a match, x is added as both a successor and a
    /// predecessor of y. y is also placed between x's output place and its input place, so x fires,
    /// y returns the token, and x can fire again.
    /// </summary>
    public List<edge> Loops() {
        List<edge> ret = new List<edge>();
        for (int x = 0; x < UniqueEvents.Count; x++) {
            for (int y = 0; y < UniqueEvents.Count; y++) {
                XES_event nodeA = UniqueEvents[x];
                XES_event nodeB = UniqueEvents[y];
                if (Math.Round(CalculateL2MatrixValue(nodeA, nodeB), 3) > L2Threshold) {
                    if (dependencyGraph.dependencyNodes[x].l1Loop == true || dependencyGraph.dependencyNodes[y].l1Loop == true) {
                        continue;
                    }
                    dependencyGraph.dependencyNodes[y].sucessor.Add(x);
                    dependencyGraph.dependencyNodes[y].predecessor.Add(x);
                    edge e = new edge(dependencyGraph.dependencyNodes[x].nextPlace, nodes[y]);
                    edge f = new edge(nodes[y], dependencyGraph.dependencyNodes[x].prevPlace);
                    ret.Add(e);
                    ret.Add(f);

    }
            }
        }
        return ret;
    }

    /// <summary>
    /// Turns the matrix into adjacency lists: y is a successor of x when [x,y] reaches
    /// DependencyThreshold, and a predecessor when [y,x] does; the diagonal only sets l1Loop. With
    /// threshold 0.9, counts AB 10 and BA 0 give 10/11 ≈ 0.909, so B becomes a successor of A and A
    /// a predecessor of B. Node x sits at list index x.
    /// </summary>
    public class DependencyGraph {
        public List<DependencyNode> dependencyNodes;
        public DependencyGraph(double[,] dependenyMatrix, double DependencyThreshold, double L1Threshold) {
            dependencyNodes = new List<DependencyNode>();
            for (int x = 0; x < dependenyMatrix.GetLength(0); x++) {
                DependencyNode node = new DependencyNode(x);
                for (int y = 0; y < dependenyMatrix.GetLength(0); y++) {
                    if (dependenyMatrix[x, y] >= DependencyThreshold && y != x) {
                        node.sucessor.Add(y);
                    }
                    if (dependenyMatrix[y, x] >= DependencyThreshold && y != x) {
                        node.predecessor.Add(y);
                    }
                    if (y == x && dependenyMatrix[y, x] >= L1Threshold) {
                        node.l1Loop = true;
                    }
                }
                dependencyNodes.Add(node);
            }
        }
        /// <summary>
        /// Writes each node's ToString to the Unity console.
        /// </summary>
        public void Print() {
            foreach (DependencyNode node in dependencyNodes) {
                print(node);
            }
        }
    }

    /// <summary>
    /// Per-event record of neighbours by index, the self-loop flag, and the places chosen by the
    /// edge builders: nextPlace after this event and prevPlace before it. Both stay null until
    /// GetEdges sets them.
    /// </summary>
    public class DependencyNode {
        public List<int> predecessor;
        public List<int> sucessor;
        public readonly int nodeID;
        public bool l1Loop;
        public node nextPlace;
        public node prevPlace;
        public DependencyNode(int nodeID) {
            predecessor = new List<int>();
            sucessor = new List<int>();
            this.nodeID = nodeID;
            l1Loop = false;
        }
        /// <summary>
        /// Lists neighbours, each followed by a comma; l1Loop and the places are not included.
        /// </summary>
        public override string ToString() {
            StringBuilder pre = new StringBuilder();
            predecessor.ForEach(obj => pre.Append(obj).Append(","));
            StringBuilder suc = new StringBuilder();
            sucessor.ForEach(obj => suc.Append(obj).Append(","));
            return string.Format("[DependencyNode: predecessor={0}, sucessor={1}, nodeID={2}]", pre, suc, nodeID);
        }
    }
}
