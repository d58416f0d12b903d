using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using System.Xml;

public class MiningQuataza  : MonoBehaviour
{

    string urlXML = "http://files.example/uploads/XES/Lego.xes";

    public class Tuple
    {
        public XES_event a;
        public XES_event b;

        public Tuple(XES_event a, XES_event b)
        {
            this.a = a;
            this.b = b;
        }

        public override bool Equals(object obj)
        {
            // A non-Tuple or null argument becomes null here and throws on t.a.
            Tuple t = (obj as Tuple);
            return this.a == t.a && this.b == t.b;
        }
        public override int GetHashCode()
        {
            // The hash is the sum of both members' hashes, so (a, b) and (b, a) share a hash while
            // Equals still tells them apart.
            return a.GetHashCode() + b.GetHashCode();
        }
    }

    HashSet<Tuple> follows = new HashSet<Tuple>();
    HashSet<Tuple> parallel = new HashSet<Tuple>();
    HashSet<Tuple> succession = new HashSet<Tuple>();

    // Start is called before the first frame update
    private Stopwatch watch;
    public XmlNodeList description;
    public XmlNode descriptionroot;
    public XmlDocument myXmlDocument;
    public int nodebefore;
    public int uniqeID;
    void Start()
    {
        watch = Stopwatch.StartNew();
        print("Start Time: " + watch.ElapsedMilliseconds);
        Load_XML();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private int counterDebug = 0;
    /// <summary>
    /// Gets the XML with the given URL and starts the mining Algorithm
    /// </summary>
    private void Load_XML()
    {
        List<XES_trace> traces = new List<XES_trace>();

        myXmlDocument = new XmlDocument();
        // With no resolver set, external DTDs and entities referenced by the downloaded log are
        // not fetched.
        myXmlDocument.XmlResolver = null;
        myXmlDocument.Load(urlXML);

        XmlNode root;
        root = myXmlDocument.DocumentElement;
        if (root.HasChildNodes)
        {
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                if (root.ChildNodes[i].Name == "trace")
                {
                    XES_trace trace = new XES_trace();

                    foreach (XmlNode item in root.ChildNodes[i].SelectNodes("*"))
                    {
                        if (item.Name == "event")
                        {
                            XES_event xes_event = new XES_event();
                            foreach (XmlNode item2 in item.SelectNodes("*"))
                            {
                                // Every child element of an event must carry key and value
                                // attributes, and keys must be unique within the event. A missing
                                // attribute or a repeated key throws; comments are skipped.
                                xes_event.strings.Add(item2.Attributes["key"].Value,item2.Attributes["value"].Value);
                            }
                            trace.nodes.Add(xes_event);
                        }
                        else
                        {
                            // Non-event children of a trace are stored as trace attributes under
                            // the same key/value rules.
                            trace.strings.Add(item.Attributes["key"].Value, item.Attributes["value"].Value);
                        }
                        
                    }
                    traces.Add(trace);

                }
            }
        }
        print("Load XML: " + watch.ElapsedMilliseconds);
        AlphaMining(traces);
    }

    private MyDictonary getDefaultManipulators()
    {
        MyDictonary myDictonary = new MyDictonary();

        myDictonary.Add("PosY", "None", "");
        myDictonary.Add("PosZ", "None", "");
        myDictonary.Add("ScaleX", "None", "");
        myDictonary.Add("ScaleY", "None", "");
        myDictonary.Add("ScaleZ", "None", "");
        myDictonary.Add("LabelFront", "Name", "");
        myDictonary.Add("LabelTop", "ID", "");
        myDictonary.Add("LabelBack", "None", "");
        myDictonary.Add("LabelBottom", "None", "");

        return myDictonary;
    }

    void AlphaMining(List<XES_trace> traces)
    {
        List<node> nodes = new List<node>();
        List<edge> edges = new List<edge>();

        // XES_event is equal by concept:name, so these hash sets hold one event per activity.
        HashSet<XES_event> tl = new HashSet<XES_event>();
        HashSet<XES_event> ti = new HashSet<XES_event>();
        //Create TL and TI using traces
        HashSet<XES_event> to = new HashSet<XES_event>();

        foreach (var item in traces)
        {
            for (int i = 0; i < item.nodes.Count; i++)
            {
                // The first event goes into ti and the last into to; the single event of a
                // one-event trace goes into both.
                if(i == 0)
                {
                    ti.Add(item.nodes[i]);
                }
                if(i == item.nodes.Count-1)
                {
                    to.Add(item.nodes[i]);
                }
                tl.Add(item.nodes[i]);
            }
        }
        print("Find First Last: " + watch.ElapsedMilliseconds);

        FootprintTable footprintTable = new FootprintTable(traces, tl);
        print("Footprint Table: " + watch.ElapsedMilliseconds);

        //SELECT transition pairs(A, B) such that A x B
        var powerS = PowerSet(tl.ToList());
        print("PowerS: " + watch.ElapsedMilliseconds);
        print("PowerS size: " + powerS.Count());
        // Candidate places: every pair of non-empty subsets (A, B) where each a in A directly
        // precedes each b in B, and no two members inside A, or inside B, ever stand in any
        // relation. The full power set is paired with itself, so work grows as 4^n over n distinct
        // events.
        var Xl = powerS.SelectMany(A => powerS, (A, B) => new { A, B }).Where(a => a.A.Any() && a.B.Any() && MeetsRelationRequirements(a.A, a.B, footprintTable)).Select(a => new { a.A, a.B }).ToList(); //all

        print("CounterDebug " + counterDebug);
        print("Xl size: " + Xl.Count());
        print("Pairs1: " + watch.ElapsedMilliseconds);

        // Keeps only maximal pairs: a pair is dropped when another pair's A and B each contain all
        // of its members. Two pairs with equal subsets are distinct objects, so each removes the
        // other unless reference equality holds.
        var pairs = Xl.Except(Xl.SelectMany(pair1 => Xl, (pair1, pair2) => new { pair1, pair2 }).Where(a => a.pair1 != a.pair2).Where(a => a.pair1.A.ContainsAll(a.pair2.A) && a.pair1.B.ContainsAll(a.pair2.B)).Select(a => a.pair2)).ToList();

        print("Pairs2: " + watch.ElapsedMilliseconds);

        foreach (var item in pairs)
        {
            item.A.ToList().ForEach(obj => print(obj));
            item.B.ToList().ForEach(obj => print(obj));
        }


        print("Pairs3: " + watch.ElapsedMilliseconds);

        print("Pairs: " + watch.ElapsedMilliseconds);
        Dictionary<XES_event, node> transitiondict = new Dictionary<XES_event, node>();

        //Create Transition node for each Transition in TL
        foreach (var item in tl)
        {
            // Each transition is labelled with its event's concept:name; an event without that key
            // throws here.
            node newNode = new node("Transition", uniqeID++.ToString(), item.strings["concept:name"], ":post", 0, 0, 0, null);
            nodes.Add(newNode);
            transitiondict.Add(item, newNode);
        }
        //Create a place for each Pair
        int i1 = 1;
        foreach (var pair in pairs)
        {
            // Places are numbered from 1 in pair order. Edges run from each transition in A into
            // the place and from the place to each transition in B. The place node itself is never
            // added to nodes.
            node place = new node("Place", uniqeID++.ToString(), i1.ToString(), ":post", 0, 0, 0, null);
            foreach (var fromPlaceToTransition in pair.A)
            {
                edges.Add(new edge(transitiondict[fromPlaceToTransition], place));
            }
            foreach (var fromTransitionToPlace in pair.B)
            {
                edges.Add(new edge(place, transitiondict[fromTransitionToPlace]));
            }
            i1++;
        }
        
        print("Node and Place Generation: " + watch.ElapsedMilliseconds);

        //Create start- and end-Place
        node startPlace, endPlace;

        // START and END get ids after all transitions and places. Unlike the pair places, they are
        // added to nodes: the layout starts its walk at START and looks for END.
        startPlace = new node("Place", uniqeID++.ToString(), "START", ":post", 0, 0, 0, null);
        endPlace = new node("Place", uniqeID++.ToString(), "END", ":post", 0, 0, 0, null);
        nodes.Add(startPlace);
        nodes.Add(endPlace);



        //Create flow realtions of Start- and End-Places
        foreach (var fromStartToTransition in ti)
        {
            edges.Add(new edge(startPlace, transitiondict[fromStartToTransition]));
        }
        foreach (var fromTransitionToEnd in to)
        {
            edges.Add(new edge(transitiondict[fromTransitionToEnd], endPlace));
        }

        print("Alpha Finished: " + watch.ElapsedMilliseconds);
        // The layout runs as a coroutine on a BasicLayout component that must sit on this same
        // GameObject; otherwise GetComponent returns null.
        StartCoroutine(GetComponent<BasicLayout>().petriNetInitialize(nodes, new List<string>(), getDefaultManipulators(), 0, edges));
    }

    private bool MeetsRelationRequirements(IEnumerable<XES_event> A, IEnumerable<XES_event> B, FootprintTable footprintTable)
    {
        counterDebug++;
        // For an empty A or B, All returns true and both Any checks return false, so the method
        // returns true; the caller filters out empty sets first.
        if (A.All(arg => 
            B.All(arg2 => footprintTable.GetRelationType(arg, arg2) == RelationType.PRECEDES)
        ))
        {
            // Self-pairs are checked too, so an event that directly follows itself in any trace
            // makes every set containing it fail.
            if (A.Any(arg => A.Any(arg2 => footprintTable.GetRelationType(arg, arg2) != RelationType.NOT)))
            {
                return false;
            }
            else if(B.Any(arg => B.Any(arg2 => footprintTable.GetRelationType(arg, arg2) != RelationType.NOT)))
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

    public IEnumerable<IEnumerable<XES_event>> PowerSet(List<XES_event> list)
    {
        // Each mask m from 0 to 2^n - 1 selects the elements whose bit is set. For list {x, y, z},
        // m = 5 (binary 101) yields {x, z}. The result is lazy and is enumerated again on every
        // pass, and a shift beyond 31 wraps, so the input must stay well under 31 elements.
        return from m in Enumerable.Range(0, 1 << list.Count)
               select
                   from i in Enumerable.Range(0, list.Count)
                   where (m & (1 << i)) != 0
                   select list[i];
    }

    public static T[][] FastPowerSet<T>(IEnumerable<T> set)
    {
        var s = set.ToArray();
        // This holds 2^n arrays; each round i copies the first 2^i subsets, appending s[i], into
        // the upper half. For s = {x, y}, the result is [], [x], [y], [x, y].
        var pset = new T[1 << s.Length][];
        pset[0] = new T[0]; // the empty set
        for (int i = 0; i < s.Length; i++)
        {
            T cur = s[i];
            int count = 1 << i; // always a power of 2
            for (int j = 0; j < count; j++)
            {
                var subset = pset[j];
                var target = pset[count + j] = new T[subset.Length + 1];
                for (int k = 0; k < subset.Length; k++)
                    target[k] = subset[k];
                target[subset.Length] = cur;
            }
        }
        return pset;
    }



    /// <summary>
    /// Eine Firstversion des später verwendeten Algorithmus, welche die Welt behütet hat. Hat gute Dienste geleistet aber wurde nun ausgetaushct.
    /// </summary>
    /// <param name="traces"></param>
    private void TestMining(List<XES_trace> traces)
    {
        List<node> nodes = new List<node>();
        List<edge> edges = new List<edge>();
        // X = Xsml = (P, T, F) with sets for plaes, transitions and flow relations
        List<Tuple> tuples = new List<Tuple>();


        nodes.Add(new node("Start", "", "", "", nodebefore++, 0, 0, null));
        for (int i = 0; i < traces.Count; i++)
        {
            if(i == 0)                                                      // assuming all traces start with the same event it is enough to check the first one
            {
                for (int i2 = 0; i2 < traces[i].nodes.Count; i2 ++)          // create a place and a transition for every event before connecting them
                {
                    node newPlace = new node("Place", uniqeID++.ToString(), "", ":post", nodebefore++, 0, 0, null);
                    nodes.Add(newPlace);

                    node newNode = new node("Transition", uniqeID++.ToString(), traces[i].nodes[i2].strings["concept:name"], ":post", nodebefore++, 0, 0, null);
                    nodes.Add(newNode);
                }
            }

            for (int i1 = 1; i1 < traces[i].nodes.Count; i1++)                    // iterate through all events, checking if a relation already existed
            {
                bool assert = false;
                foreach (Tuple tuple in tuples)
                {
                    if(traces[i].nodes[i1 - 1] == tuple.a && traces[i].nodes[i1] == tuple.b)
                    {
                        assert = true;
                        break;
                    }
                }

            }

        }
        nodes.Add(new node("End", "", "", "", nodebefore++, 0, 0, null));

        StartCoroutine(GetComponent<BasicLayout>().paint(nodes, new List<string>(), getDefaultManipulators(), edges));
    }

    public class FootprintTable
    {
        public RelationType[,] footprintTable;
        public Dictionary<XES_event, int> index;

        public FootprintTable(List<XES_trace> traces, HashSet<XES_event> tl)
        {
            footprintTable = new RelationType[tl.Count, tl.Count];
            index = new Dictionary<XES_event, int>();
            int cnt = 0;
            //Create Dictionary with a number from 0 to setlength as int pairs with XESEvents
            foreach (var item in tl)
            {
                index.Add(item, cnt++);
            }

            foreach (var item in traces)
            {
                //Get index for eventA and eventB within this trace
                for (int i1 = 0; i1 < item.nodes.Count-1; i1++)
                {
                    int eventA = index[item.nodes[i1 + 0]];
                    int eventB = index[item.nodes[i1 + 1]];
                    //check if Cell[a,b] has no relation yet
                    if (footprintTable[eventA, eventB] == 0)
                    {
                        footprintTable[eventA, eventB] = RelationType.PRECEDES;
                        footprintTable[eventB, eventA] = RelationType.FOLLOWS;
                    }
                    //if FOLLOWS then Cell[a,b] = PARALLEL and Cell[b,a] = PARALLEL
                    else if (footprintTable[eventA, eventB] == RelationType.FOLLOWS)
                    {
                        footprintTable[eventA, eventB] = footprintTable[eventB, eventA] = RelationType.PARALLEL;
                    }
                }
            }
        }
        //Function to get the RelationType of eventA to eventB
        public RelationType GetRelationType(XES_event a, XES_event b)
        {
            // Both events must belong to the set this table was built from; an unknown event
            // throws KeyNotFoundException.
            return footprintTable[index[a], index[b]];
        }

        public int actytoIndex(XES_event xes)
        {
            return 0;
        }
    }

    public enum RelationType
    {
        NOT = 0,
        FOLLOWS = 1,
        PRECEDES = 2,
        PARALLEL = 3
    }

}



public static class EnumerableExtensions
{
    // Realizes a powerset in the nicest way
    public static T[][] PowerSet<T>(this IEnumerable<T> set)
    {
        var s = set.ToArray();
        var pset = new T[1 << s.Length][];
        pset[0] = new T[0]; // the empty set
        for (int i = 0; i < s.Length; i++)
        {
            T cur = s[i];
            int count = 1 << i; // always a power of 2
            for (int j = 0; j < count; j++)
            {
                var subset = pset[j];
                var target = pset[count + j] = new T[subset.Length + 1];
                for (int k = 0; k < subset.Length; k++)
                    target[k] = subset[k];
                target[subset.Length] = cur;
            }
        }
        return pset;
    }

    public static bool ContainsAll<T>(this IEnumerable<T> enumerable, IEnumerable<T> collection)
    {
        // Each item is checked with a linear Contains, so the cost is |collection| × |enumerable|.
        // An empty collection always returns true.
        return collection.All(item => enumerable.Contains(item));
    }
}
