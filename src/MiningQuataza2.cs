/*
 * Loads an XES event log when the component starts and parses each trace element into an
 * XES_trace, which holds its events in document order plus its own key/value attributes. The
 * traces then go to HeuristicMining, which gets nodes and edges from HeuristicMiner, copies event
 * attributes onto nodes with matching labels, registers every attribute key with the LoadXML
 * component and opens its argument selection. The nodes and edges stay in pubNodes and pubEdges
 * until drawGraph hands them to BasicLayout with the chosen manipulators, so HeuristicMining has
 * to finish before drawGraph runs. AlphaMining builds an alpha-algorithm Petri net from a
 * footprint table and a power-set search, and TestMining lays out a fixed net.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Linq;
using System.IO;
using System;
using System.Collections;
using System.Diagnostics;

public class MiningQuataza2 : MonoBehaviour
{
    //These nodes are for temporary storage only before given on to Layout class
    List<node> pubNodes = new List<node>();
    List<edge> pubEdges = new List<edge>();

    public XmlNodeList description;
    public XmlNode descriptionroot;
    public int nodebefore;
    /// <summary>
    /// Starts at 0 and is post-incremented for each node ID built in AlphaMining and TestMining, so
    /// IDs keep rising across calls on one component instance.
    /// </summary>
    public int uniqeID;

    /// <summary>
    /// Read by Load_XML through XmlReader.Create, so the log is fetched from this location every
    /// time the component starts.
    /// </summary>
    private string urlXML = "http://files.example/uploads/XES/running-example-just-two-cases.xes";

    public XmlDocument myXmlDocument;
    // Start is called before the first frame update
    void Start()
    {
        //load XML File into classes
        Load_XML();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs synchronously inside Start, so the frame waits until the whole document is read; if the
    /// fetch or parse throws, HeuristicMining is never reached.
    /// </summary>
    void Load_XML()
    {
        List<XES_trace> traces = new List<XES_trace>();

        myXmlDocument = new XmlDocument();
        XmlReaderSettings settings = new XmlReaderSettings();
        // With Ignore, a document that carries a DOCTYPE still loads and its DTD is skipped; the
        // default setting, Prohibit, would throw instead.
        settings.DtdProcessing = DtdProcessing.Ignore;
        using (XmlReader reader = XmlReader.Create(urlXML, settings))
        {
            myXmlDocument.Load(reader);
        }
        XmlNode rootNode = myXmlDocument.DocumentElement;

        // Only direct children of the root are scanned, and any child not named "trace" falls to
        // the default case and is dropped.
        if (rootNode.HasChildNodes)
        {
            for (int i = 0; i < rootNode.ChildNodes.Count; i++)
            {
                //switch case for XML Element names
                switch (rootNode.ChildNodes[i].Name)
                {
                    //trace
                    case "trace":
                        XES_trace t = new XES_trace();

                        // SelectNodes("*") returns child elements only, so text and comment nodes
                        // inside a trace never reach the switch.
                        foreach (XmlNode n in rootNode.ChildNodes[i].SelectNodes("*"))
                        {
                            switch (n.Name)
                            {
                                case "event":
                                    XES_event e = new XES_event();
                                    foreach (XmlNode o in n.SelectNodes("*"))
                                    {
                                        // Every child element of an event must carry "key" and
                                        // "value" attributes, or the indexer returns null and the
                                        // lookup throws; comments are skipped. A key repeated
                                        // within one event makes Dictionary.Add throw, which
                                        // aborts the whole load.
                                        e.strings.Add(o.Attributes["key"].Value, o.Attributes["value"].Value);
                                    }
                                    // Events are appended in document order, and FootprintTable
                                    // and AlphaMining read adjacent entries of this list as direct
                                    // succession.
                                    t.nodes.Add(e);
                                    break;
                                // Every non-event child of a trace counts as a trace attribute; a
                                // child missing its key or value attribute makes the lookup throw.
                                default:
                                    t.strings.Add(n.Attributes["key"].Value, n.Attributes["value"].Value);
                                    break;
                            }
                        }
                        traces.Add(t);
                        break;
                    default:
                        break;
                }

            }

        }

        HeuristicMining(traces);
    }

    /// <summary>
    /// Supplies the manipulator set for AlphaMining and TestMining: the front label shows Name, the
    /// top label shows ID, and every other slot is "None". The heuristic path takes its
    /// manipulators from LoadXML in drawGraph instead.
    /// </summary>
    MyDictonary getDefaultManipulators()
    {
        MyDictonary dict = new MyDictonary();
        dict.Add("PosY", "None", "");
        dict.Add("PosZ", "None", "");
        dict.Add("ScaleX", "None", "");
        dict.Add("ScaleY", "None", "");
        dict.Add("ScaleZ", "None", "");
        dict.Add("LabelFront", "Name", "");
        dict.Add("LabelTop", "ID", "");
        dict.Add("LabelBack", "None", "");
        dict.Add("LabelBottom", "None", "");
        return dict;
    }

    /// <summary>
    /// TL, TI and TO remove duplicates through XES_event's own equality, so repeated events
    /// collapse only as far as that type defines.
    /// </summary>
    void AlphaMining(List<XES_trace> traces)
    {
        List<node> nodes = new List<node>();
        List<edge> edges = new List<edge>();
        // Ignore e.Loop & e.duplicates to get a set of event nodes
        HashSet<XES_event> TL = new HashSet<XES_event>();
        // Init intial and end nodes
        HashSet<XES_event> TI = new HashSet<XES_event>();
        HashSet<XES_event> TO = new HashSet<XES_event>();

        // Calculate TL and the intial and final nodes of the graph
        foreach (XES_trace trace in traces)
        {
            for (int i = 0; i < trace.nodes.Count; i++)
            {
                 // The first event goes into TI and the last into TO; the event of a one-event
                 // trace goes into both.
                 if (i == 0)
                    TI.Add(trace.nodes[i]);
                if (i == trace.nodes.Count - 1)
                    TO.Add(trace.nodes[i]);
                TL.Add(trace.nodes[i]);
            }
        }

        // The footprint is derived only from directly adjacent events within each trace.
        FootprintTable footprintTable = new FootprintTable(traces, TL);

        // Steps 4 and 5 of the alpha miner
        IEnumerable<IEnumerable<XES_event>> powerSet = PowerSet(TL.ToList<XES_event>());
        var XL =
            (from A in powerSet
             from B in powerSet
             where A.Any() && B.Any()
             where MeetsRelationRequirements(A, B, footprintTable)
             select new { A, B })
            .ToList();

        // Keeps only maximal pairs: pair2 is dropped when another pair1's A and B each contain all
        // of its members.
        var YL = XL
                .Except(from pair1 in XL
                        from pair2 in XL
                        where pair1 != pair2 && pair1.A.ContainsAll(pair2.A) && pair1.B.ContainsAll(pair2.B)
                        select pair2)
                .ToList();

        print("XL Count: " + XL.Count);
        print("YL Count: " + YL.Count);

        // Writes each maximal pair to the Unity console as "(", the A events, ",", the B events,
        // ")".
        foreach (var p in YL)
        {
            print("(");
            p.A.ToList().ForEach(delegate (XES_event obj)
            {
                print(obj);
            });
            print(",");
            p.B.ToList().ForEach(delegate (XES_event obj)
            {
                print(obj);
            });
            print(")");
        }

        print("First: ");
        foreach (XES_event e in TI)
        {
            print(e);
        }
        print("Last: ");
        foreach (XES_event e in TO)
        {
            print(e);
        }


        // Mapping of event nodes to PN transitions
        Dictionary<XES_event, node> transitions = new Dictionary<XES_event, node>();

        // Each distinct event becomes one transition labelled with its "concept:name"; an event
        // without that key makes the indexer throw KeyNotFoundException.
        foreach (XES_event e in TL)
        {
            node tnode = new node("Transition", uniqeID++.ToString(), e.strings["concept:name"], ":post", 0, 0, 0, null, null);
            nodes.Add(tnode);
            transitions.Add(e, tnode);
        }
        int j = 1;

        // Each maximal pair (A, B) becomes a place labelled with a counter starting at 1, with
        // edges from every transition in A into it and from it to every transition in B.
        foreach (var p in YL)
        {
            node place = new node("Place", uniqeID++.ToString(), j.ToString(), ":post", 0, 0, 0, null, null);
            foreach (XES_event e in p.A)
            {
                edges.Add(new edge(transitions[e], place));
            }
            foreach (XES_event e in p.B)
            {
                edges.Add(new edge(place, transitions[e]));
            }
            j++;
        }

        // START feeds every transition of a first event, and every transition of a last event
        // feeds END.
        node start = new node("Place", uniqeID++.ToString(), "START", ":post", 0, 0, 0, null, null);
        node end = new node("Place", uniqeID++.ToString(), "END", ":post", 0, 0, 0, null, null);
        nodes.Add(start);
        nodes.Add(end);
        foreach (XES_event e in TI) {
            edges.Add(new edge(start, transitions[e]));
        }
        foreach (XES_event e in TO)
        {
            edges.Add(new edge(transitions[e], end));
        }

        foreach (edge edge in edges)
        {
            print("Edge von " + edge.a.label + " nach " + edge.b.label);
        }

        StartCoroutine(GetComponent<BasicLayout>().petriNetInitialize(nodes, new List<string>(), getDefaultManipulators(), 0, edges));
    }

    /// <summary>
    /// NOT is the default value 0, so a freshly allocated footprint matrix starts with every cell
    /// at NOT.
    /// </summary>
    public enum RelationType
    {
        NOT,
        FOLLOWS,
        PRECEDES,
        PARALLEL
    }

    /// <summary>
    /// Square matrix over TL, with each event's row and column given by the order in which TL
    /// enumerates it.
    /// </summary>
    public class FootprintTable
    {
        public RelationType[,] footprintTable;
        public Dictionary<XES_event, int> index;

        public FootprintTable(List<XES_trace> traces, HashSet<XES_event> TL)
        {
            footprintTable = new RelationType[TL.Count, TL.Count];
            index = new Dictionary<XES_event, int>();
            int i = 0;
            foreach (XES_event e in TL)
            {
                index.Add(e, i++);
            }
            foreach (XES_trace trace in traces)
            {
                // For each adjacent pair (x, y): a NOT cell becomes x PRECEDES y and y FOLLOWS x,
                // a FOLLOWS cell turns both cells PARALLEL, and PRECEDES or PARALLEL cells stay as
                // they are. With traces "a b" and "b a", the first trace sets [a,b]=PRECEDES, and
                // the second finds [b,a]=FOLLOWS and makes both PARALLEL. For "a a" both writes
                // hit the same cell, which ends at FOLLOWS, and a second "a a" turns it PARALLEL.
                for (int j = 0; j < trace.nodes.Count - 1; j++)
                {
                    int from = index[trace.nodes[j]];
                    int to = index[trace.nodes[j + 1]];
                    if (footprintTable[from, to] == RelationType.NOT)
                    {
                        footprintTable[from, to] = RelationType.PRECEDES;
                        footprintTable[to, from] = RelationType.FOLLOWS;
                    }
                    else if (footprintTable[from, to] == RelationType.FOLLOWS)
                    {
                        footprintTable[from, to] = footprintTable[to, from] = RelationType.PARALLEL;
                    }
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException if either event was not in the TL the table was built from.
        /// </summary>
        public RelationType GetRelationType(XES_event a, XES_event b)
        {
            return footprintTable[index[a], index[b]];
        }
    }

    /// <summary>
    /// Returns true only when every event in A PRECEDES every event in B, and no two events inside
    /// A, and no two inside B, have any relation but NOT. Each event is also checked against
    /// itself, so an event whose diagonal cell is not NOT can never appear in A or B. Example: with
    /// a before b and a before c, and b and c never adjacent, A={a}, B={b,c} passes; a single
    /// adjacency of b and c makes it fail.
    /// </summary>
    bool MeetsRelationRequirements(IEnumerable<XES_event> A, IEnumerable<XES_event> B, FootprintTable footprintTable)
    {
        if (A.All(arg =>
            {
                return B.All(arg2 =>
                {
                    return footprintTable.GetRelationType(arg, arg2) == RelationType.PRECEDES;
                });
            }))
        {
            if (A.Any(arg =>
            {
                return A.Any(arg2 =>
                {
                    return footprintTable.GetRelationType(arg, arg2) != RelationType.NOT;
                });
            }))
            {
                return false;
            }

            if (B.Any(arg =>
            {
                return B.Any(arg2 =>
                {
                    return footprintTable.GetRelationType(arg, arg2) != RelationType.NOT;
                });
            }))
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Equality compares both fields with == in order, so (a,b) and (b,a) are not equal; the summed
    /// hash gives both the same bucket, which is allowed.
    /// </summary>
    public class Tuple
    {
        public XES_event a;
        public XES_event b;

        public Tuple(XES_event a, XES_event b)
        {
            this.a = a;
            this.b = b;
        }

        public override bool Equals(System.Object obj)
        {
            Tuple tuple = obj as Tuple;

            return (this.a == tuple.a && this.b == tuple.b);
        }

        public override int GetHashCode()
        {
            return this.a.GetHashCode() + this.b.GetHashCode();
        }
    }

    HashSet<Tuple> follows = new HashSet<Tuple>();
    HashSet<Tuple> parallel = new HashSet<Tuple>();
    HashSet<Tuple> succession = new HashSet<Tuple>();



    /// <summary>
    /// Each mask m from 0 to 2^n−1 selects list[i] wherever bit i is set; for [a,b,c], m = 5
    /// (binary 101) gives {a,c}, and m = 0 gives the empty set that callers filter out. From 31
    /// elements upward, 1 &lt;&lt; n is no longer a positive count and Enumerable.Range throws.
    /// </summary>
    public IEnumerable<IEnumerable<XES_event>> PowerSet(List<XES_event> list)
    {
        return from m in Enumerable.Range(0, 1 << list.Count)
               select
                   from i in Enumerable.Range(0, list.Count)
                   where (m & (1 << i)) != 0
                   select list[i];
    }

    /// <summary>
    /// Eager version of the same enumeration: after element i is processed, slots 0 to 2^(i+1)−1
    /// hold every subset of the first i+1 elements, and slot len+j is slot j with s[i] appended.
    /// For [x,y] the result is [], [x], [y], [x,y], the same order PowerSet's bitmasks give.
    /// </summary>
    public static T[][] FastPowerSet<T>(IEnumerable<T> set)
    {
        var s = set.ToArray();
        var powerset = new T[1 << s.Length][];
        powerset[0] = new T[0]; // starting only with empty set

        for (var i = 0; i < s.Length; i++)
        {
            var cur = s[i];
            var len = 1 << i; // previous list length
            for (var j = 0; j < len; j++)
            {
                var previous = powerset[j];
                var next = powerset[len + j] = new T[previous.Length + 1];
                Array.Copy(previous, 0, next, 0, previous.Length);
                next[previous.Length] = cur;
            }
        }

        return powerset;
    }



    /// <summary>
    /// Builds a fixed net that does not depend on the log contents: START, END, fifteen unlabelled
    /// places, fifteen transitions labelled t1 to t15 and transitions A to F. Edges join START, A
    /// to F, places p1 to p4, p6 and p7, and END, including the loop B, C, D back to p1.
    /// </summary>
    void TestMining(List<XES_trace> traces)
    {
        List<node> nodes = new List<node>();
        List<edge> edges = new List<edge>();


        List<Tuple> footprint = new List<Tuple>();
        node start = new node("Place", uniqeID++.ToString(), "START", ":post", 0, 0, 0, null, null);
        node end = new node("Place", uniqeID++.ToString(), "END", ":post", 0, 0, 0, null, null);
        nodes.Add(start);
        nodes.Add(end);
        node p1 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p1);
        node p2 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p2);
        node p3 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p3);
        node p4 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p4);
        node p5 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p5);
        node p6 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p6);
        node p7 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p7);
        node p8 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p8);
        node p9 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p9);
        node p10 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p10);
        node p11 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p11);
        node p12 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p12);
        node p13 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p13);
        node p14 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p14);
        node p15 = new node("Place", uniqeID++.ToString(), "", ":post", 0, 0, 0, null, null);
        nodes.Add(p15);
        node t1 = new node("Transition", uniqeID++.ToString(), "t1", ":post", 0, 0, 0, null, null);
        nodes.Add(t1);
        node t2 = new node("Transition", uniqeID++.ToString(), "t4", ":post", 0, 0, 0, null, null);
        nodes.Add(t2);
        node t3 = new node("Transition", uniqeID++.ToString(), "t5", ":post", 0, 0, 0, null, null);
        nodes.Add(t3);
        node t4 = new node("Transition", uniqeID++.ToString(), "t2", ":post", 0, 0, 0, null, null);
        nodes.Add(t4);
        node t5 = new node("Transition", uniqeID++.ToString(), "t3", ":post", 0, 0, 0, null, null);
        nodes.Add(t5);
        node t6 = new node("Transition", uniqeID++.ToString(), "t6", ":post", 0, 0, 0, null, null);
        nodes.Add(t6);
        node t7 = new node("Transition", uniqeID++.ToString(), "t7", ":post", 0, 0, 0, null, null);
        nodes.Add(t7);
        node t8 = new node("Transition", uniqeID++.ToString(), "t8", ":post", 0, 0, 0, null, null);
        nodes.Add(t8);
        node t9 = new node("Transition", uniqeID++.ToString(), "t9", ":post", 0, 0, 0, null, null);
        nodes.Add(t9);
        node t10 = new node("Transition", uniqeID++.ToString(), "t10", ":post", 0, 0, 0, null, null);
        nodes.Add(t10);
        node t11 = new node("Transition", uniqeID++.ToString(), "t11", ":post", 0, 0, 0, null, null);
        nodes.Add(t11);
        node t12 = new node("Transition", uniqeID++.ToString(), "t12", ":post", 0, 0, 0, null, null);
        nodes.Add(t12);
        node t13 = new node("Transition", uniqeID++.ToString(), "t13", ":post", 0, 0, 0, null, null);
        nodes.Add(t13);
        node t14 = new node("Transition", uniqeID++.ToString(), "t14", ":post", 0, 0, 0, null, null);
        nodes.Add(t14);
        node t15 = new node("Transition", uniqeID++.ToString(), "t15", ":post", 0, 0, 0, null, null);
        nodes.Add(t15);
        node tA = new node("Transition", uniqeID++.ToString(), "A", ":post", 0, 0, 0, null, null);
        nodes.Add(tA);
        node tB = new node("Transition", uniqeID++.ToString(), "B", ":post", 0, 0, 0, null, null);
        nodes.Add(tB);
        node tC = new node("Transition", uniqeID++.ToString(), "C", ":post", 0, 0, 0, null, null);
        nodes.Add(tC);
        node tD = new node("Transition", uniqeID++.ToString(), "D", ":post", 0, 0, 0, null, null);
        nodes.Add(tD);
        node tE = new node("Transition", uniqeID++.ToString(), "E", ":post", 0, 0, 0, null, null);
        nodes.Add(tE);
        node tF = new node("Transition", uniqeID++.ToString(), "F", ":post", 0, 0, 0, null, null);
        nodes.Add(tF);

        edges.Add(new edge(start, tA));
        edges.Add(new edge(tA, p1));
        edges.Add(new edge(p1, tB));
        edges.Add(new edge(tB, p3));
        edges.Add(new edge(p3, tC));
        edges.Add(new edge(tC, p7));
        edges.Add(new edge(p7, tD));
        edges.Add(new edge(tD, p1));

        edges.Add(new edge(p4, tB));

        edges.Add(new edge(p3, tF));
        edges.Add(new edge(tF, end));

        edges.Add(new edge(tA, p2));
        edges.Add(new edge(p2, tE));
        edges.Add(new edge(tE, p6));
        edges.Add(new edge(p6, tF));


        StartCoroutine(GetComponent<BasicLayout>().petriNetInitialize(nodes, new List<string>(), getDefaultManipulators(), 0, edges));

    }

    void HeuristicMining(List<XES_trace> traces) {

        var stopwatch = Stopwatch.StartNew();

        // The three thresholds go to HeuristicMiner unchanged; their meaning is defined by that
        // class.
        HeuristicMiner heuristicMiner = new HeuristicMiner(traces, 0.5, 0.5, 0.5);
        // Prints at most a 3x3 block of DependencyMatrix.
        for (int i = 0; i < Math.Min(3, heuristicMiner.UniqueEvents.Count); i++){
            for (int j = 0; j < Math.Min(3, heuristicMiner.UniqueEvents.Count); j++){
                print("[" + i + "," + j + "]={" + heuristicMiner.DependencyMatrix[i,j] + "}");
            }
        }

        // Prints every entry of UniqueEvents; the loop just above prints at most its first three
        // rows and columns of DependencyMatrix.
        for (int i = 0; i  < heuristicMiner.UniqueEvents.Count; i++){
            print(heuristicMiner.UniqueEvents[i]);
        }

        List<edge> edges = heuristicMiner.GetEdges();
        List<node> nodes = heuristicMiner.GetNodes();

        foreach (edge edge in edges)
        {
            print("Edge von " + edge.a.label + " nach " + edge.b.label);
        }
        
        // The elapsed time covers building the miner, extracting edges and nodes, and the console
        // output in between.
        print("Draw Time Heuristics: " + stopwatch.ElapsedMilliseconds);

        //Add attributes from XML to nodes!
        nodes = addAttributes(nodes, traces);

        foreach (node no in nodes){
            print("Label " + no.label);
            foreach(KeyValuePair<string,string> ent in no.arguments){
                print("Key " + ent.Key + " value "  + ent.Value);
            }
        }

        // The LoadXML component on the same GameObject gets a fresh key set seeded with "None",
        // "Name" and "ID", then every argument key found on any node, so its selection covers the
        // built-in choices and every attribute in the log.
        LoadXML load = GetComponent(typeof(LoadXML)) as LoadXML;
        load.allArguments = new HashSet<string>();
        load.allArguments.Add("None");
        load.allArguments.Add("Name");
        load.allArguments.Add("ID");
        foreach (node no in nodes)
        {
            foreach (KeyValuePair<string, string> ent in no.arguments)
            {
                if (!load.allArguments.Contains(ent.Key)) {
                    load.allArguments.Add(ent.Key);
                }
            }
        }

        // Stored before selectArguments is called, so any route from that call to drawGraph finds
        // the mined graph ready.
        pubNodes = nodes;
        pubEdges = edges;
        
        load.selectArguments();
    }

    /// <summary>
    /// Reads the manipulators chosen in LoadXML, hides its menu and starts the layout coroutine.
    /// Called before HeuristicMining has stored its results, it lays out the initial empty lists.
    /// </summary>
    public void drawGraph() {
        LoadXML load = GetComponent(typeof(LoadXML)) as LoadXML;
        MyDictonary manip = load.getManipulators();

        load.menu.SetActive(false);

        StartCoroutine(GetComponent<BasicLayout>().petriNetInitialize(pubNodes, new List<string>(), manip, 0, pubEdges));
    }

    /// <summary>
    /// For every event of every trace, each node whose label equals the event's "concept:name" gets
    /// every attribute key it does not have yet, so the first occurrence wins. If event A has
    /// attribute X in the first trace and Y in the second, node A keeps X. The list is changed in
    /// place and returned; an event without "concept:name" makes the lookup throw.
    /// </summary>
    public List<node> addAttributes(List<node> nodes, List<XES_trace> traces) {
        foreach (XES_trace trace in traces)
        {
            foreach (XES_event e in trace.nodes)
            {
                for (int i = 0; i < nodes.Count; i++) {
                    if (nodes[i].label == e.strings["concept:name"]){
                        foreach (KeyValuePair<string, string> entry in e.strings)
                        {
                            if (!nodes[i].arguments.ContainsKey(entry.Key))
                            {
                                nodes[i].arguments.Add(entry.Key, entry.Value);
                            }
                        }
                    }

                }
            }
        }
        return nodes;
    }

}
