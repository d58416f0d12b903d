/*
 * Unity component that, on Start, reads an event log XML into a list of traces, then builds a
 * graph of place and transition nodes joined by edges and hands it to the BasicLayout component on
 * the same GameObject. Load_XML parses the document into XES_trace objects, each holding its own
 * key/value strings and a list of XES_event objects, and passes them straight to TestMining. The
 * graphs built by TestMining and alphaMining are fixed in code and do not vary with the parsed
 * traces. Both graph builders draw node IDs from the shared uniqeID counter, so IDs keep rising
 * across every node created on this instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;
using System;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Mining : MonoBehaviour
{
    private string urlXML = "http://files.example/uploads/XES/ABC_AC_ABC.xes";
    public XmlNodeList description;
    public XmlNode descriptionroot;
    public XmlDocument myXmlDocument;
    public int nodebefore;
    /// <summary>
    /// Incremented once for each node created and never reset; with a start of 0, TestMining's
    /// first place gets "0".
    /// </summary>
    public int uniqeID = 0;

  void Start()
    {
        Load_XML();
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Runs inside Start, so the whole load and parse finishes before Start returns.
    /// </summary>
    void Load_XML()
    {
        List<XES_trace> traces = new List<XES_trace>();
        myXmlDocument = new XmlDocument();

        XmlReaderSettings settings = new XmlReaderSettings();
        // Skips a DOCTYPE declaration instead of rejecting the document, which the default setting
        // would do.
        settings.DtdProcessing = DtdProcessing.Ignore;
        // Given a URI string, the reader fetches the document itself, synchronously, on the
        // calling thread.
        using (XmlReader reader = XmlReader.Create(urlXML, settings))
        {
            myXmlDocument.Load(reader);
        }

        XmlNode Node = myXmlDocument.DocumentElement;

        if (Node.HasChildNodes)
        {

            // Only direct children of the root are scanned, and only those named "trace" are kept;
            // other top-level elements are passed over.
            for (int i = 0; i < Node.ChildNodes.Count; i++)
            {

                if (Node.ChildNodes[i].Name == "trace")
                {
                    XES_trace trace = new XES_trace();
                    // Child elements named "event" become events; every other child element is
                    // stored as a trace-level key/value pair.
                    foreach (XmlNode node_trace in Node.ChildNodes[i].SelectNodes("*"))
                    {
                        if (node_trace.Name == "event")
                        {
                            XES_event eventt = new XES_event();
                            // Each child element must carry both key and value attributes, or the
                            // indexer yields null and this line throws; comments are skipped.
                            foreach(XmlNode node_list in node_trace.SelectNodes("*"))
                            {
                                eventt.strings.Add(node_list.Attributes["key"].Value, node_list.Attributes["value"].Value);
                            }
                            trace.nodes.Add(eventt);
                        }
                        else
                        {
                            // As with event attributes, a child element without both key and value
                            // attributes throws here.
                            trace.strings.Add(node_trace.Attributes["key"].Value, node_trace.Attributes["value"].Value);
                        }
                    }
                    traces.Add(trace);
                }
            }
        }

        TestMining(traces);
    }

    /// <summary>
    /// Built fresh on each call. Of the nine keys, only LabelFront ("Name") and LabelTop ("ID") get
    /// a second value other than "None"; every third value is empty.
    /// </summary>
    private MyDictonary getDefaultManipulators()
    {
        MyDictonary dictonary = new MyDictonary();
        dictonary.Add("PosY", "None", "");
        dictonary.Add("PosZ", "None", "");
        dictonary.Add("ScaleX", "None", "");
        dictonary.Add("ScaleY", "None", "");
        dictonary.Add("ScaleZ", "None", "");
        dictonary.Add("LabelFront", "Name", "");
        dictonary.Add("LabelTop", "ID", "");
        dictonary.Add("LabelBack", "None", "");
        dictonary.Add("LabelBottom", "None", "");
        return dictonary;
    }

    /// <summary>
    /// Inside Mining, the name Tuple resolves to this nested class rather than System.Tuple. It
    /// keeps the two event references it is given.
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
    }

    /// <summary>
    /// Builds a fixed net: a start place feeding transitions A and B, both of which lead to an end
    /// place. Its four nodes take the next four uniqeID values.
    /// </summary>
    private void alphaMining(List<XES_trace> traces)
    {
        List<node> listNodes = new List<node>();
        List<edge> listEdges = new List<edge>();


        // _______ Fill list of nodes ________

        // START
        node node_start = new node("Place", (uniqeID++).ToString(), "1", ":post");

        listNodes.Add(node_start);

        // A
        node node_a = new node("Transition", (uniqeID++).ToString(), "A", ":post");

        listNodes.Add(node_a);

        // B
        node node_b = new node("Transition", (uniqeID++).ToString(), "B", ":post");

        listNodes.Add(node_b);

        // END
        node node_end = new node("Place", (uniqeID++).ToString(), "2", ":post");

        listNodes.Add(node_end);


        // _____ Fill list edges ________

        // START -> A
        edge edgeSA = new edge(node_start, node_a);
        listEdges.Add(edgeSA);

        // START -> B
        edge edgeSB = new edge(node_start, node_b);
        listEdges.Add(edgeSB);

        // A -> END
        edge edgeAE = new edge(node_a, node_end);
        listEdges.Add(edgeAE);

        // B -> END
        edge edgeBE = new edge(node_b, node_end);
        listEdges.Add(edgeBE);

        foreach(edge e in listEdges)
        {
            Debug.Log("Edge von " + e.a.label + " nach " + e.b.label);
        }



        // GetComponent returns null when no BasicLayout is attached to this GameObject, and the
        // next line would then throw.
        BasicLayout layout = GetComponent<BasicLayout>();
        // paint is started as a coroutine, so the drawing can continue over later frames after
        // this method returns.
        StartCoroutine(layout.paint(listNodes, new List<String>(), getDefaultManipulators(), listEdges));
    }

    /// <summary>
    /// Builds 14 places and 15 transitions, but links only four of them plus one more transition.
    /// The edges form a loop START → t1 → n2 → t2 → START, with a second branch n2 → t3.
    /// </summary>
    private void TestMining(List<XES_trace> traces)
    {
        List<node> listNodes = new List<node>();
        List<edge> listEdges = new List<edge>();
        List<Tuple> tupleList = new List<Tuple>();
        

        // Only this place carries a label; the other thirteen places are labelled with an empty
        // string.
        node n1 = new node("Place", (uniqeID++).ToString(), "START", ":post");
        listNodes.Add(n1);

        node n2 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n2);

        node n3 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n3);

        node n4 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n4);

        node n5 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n5);

        node n6 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n6);

        node n7 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n7);

        node n8 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n8);

        node n9 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n9);

        node n10 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n10);

        node n11 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n11);

        node n12 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n12);

        node n13 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n13);

        node n14 = new node("Place", (uniqeID++).ToString(), "", ":post");
        listNodes.Add(n14);




        // Transitions are created in the order t1, t4, t5, t2, t3, t6…t15, so IDs do not follow
        // label numbers. Starting from 0, places take 0–13, then t1 = 14, t4 = 15, t5 = 16, t2 =
        // 17, t3 = 18 and t15 = 28.
        node node_t1 = new node("Transition", (uniqeID++).ToString(), "t1", ":post");
        listNodes.Add(node_t1);

        node node_t4 = new node("Transition", (uniqeID++).ToString(), "t4", ":post");
        listNodes.Add(node_t4);

        node node_t5 = new node("Transition", (uniqeID++).ToString(), "t5", ":post");
        listNodes.Add(node_t5);

        node node_t2 = new node("Transition", (uniqeID++).ToString(), "t2", ":post");
        listNodes.Add(node_t2);

        node node_t3 = new node("Transition", (uniqeID++).ToString(), "t3", ":post");
        listNodes.Add(node_t3);

        node node_t6 = new node("Transition", (uniqeID++).ToString(), "t6", ":post");
        listNodes.Add(node_t6);

        node node_t7 = new node("Transition", (uniqeID++).ToString(), "t7", ":post");
        listNodes.Add(node_t7);

        node node_t8 = new node("Transition", (uniqeID++).ToString(), "t8", ":post");
        listNodes.Add(node_t8);

        node node_t9 = new node("Transition", (uniqeID++).ToString(), "t9", ":post");
        listNodes.Add(node_t9);

        node node_t10 = new node("Transition", (uniqeID++).ToString(), "t10", ":post");
        listNodes.Add(node_t10);

        node node_t11 = new node("Transition", (uniqeID++).ToString(), "t11", ":post");
        listNodes.Add(node_t11);

        node node_t12 = new node("Transition", (uniqeID++).ToString(), "t12", ":post");
        listNodes.Add(node_t12);

        node node_t13 = new node("Transition", (uniqeID++).ToString(), "t13", ":post");
        listNodes.Add(node_t13);

        node node_t14 = new node("Transition", (uniqeID++).ToString(), "t14", ":post");
        listNodes.Add(node_t14);

        node node_t15 = new node("Transition", (uniqeID++).ToString(), "t15", ":post");
        listNodes.Add(node_t15);



        // ======== Fill List of Edges ========

        listEdges.Add(new edge(n1, node_t1));
        listEdges.Add(new edge(node_t1, n2));
        listEdges.Add(new edge(n2, node_t3));
        listEdges.Add(new edge(n2, node_t2));
        listEdges.Add(new edge(node_t2, n1));

        
        BasicLayout layout = GetComponent<BasicLayout>();
        // As in alphaMining, an empty string list and the default manipulators go along with the
        // nodes and edges, plus the argument 0.
        StartCoroutine(layout.petriNetInitialize(listNodes, new List<String>(), getDefaultManipulators(), 0, listEdges));
    }
}
