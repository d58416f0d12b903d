/*
 * Holds a trace's attributes and its ordered events, and counts runs of consecutive events matched
 * by concept:name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class XES_trace : MonoBehaviour
{
    // DataDict: dict of all data
    public Dictionary<string, string> strings = new Dictionary<string, string>();
    public List<XES_event> nodes = new List<XES_event>();

    public XES_trace()
    {
    }

    public XES_trace(Dictionary<string, string> strings, List<XES_event> nodes)
    {
        this.strings = strings;
        this.nodes = nodes;
    }

    public int CountEvents(XES_event event1, XES_event event2)
    {
        // Counts adjacent pairs; Max keeps the range empty for traces of 0 or 1 events. Example:
        // A,B,A,B with (A,B) gives 2.
        return Enumerable.Range(0, System.Math.Max(0, nodes.Count - 1)).Where(i => nodes[i] == event1 && nodes[i + 1] == event2).Count();
    }
    public int CountL2Events(XES_event event1, XES_event event2)
    {
        // Counts A,B,A runs: A,B,A,B,A with (A,B) matches at positions 0 and 2, giving 2.
        return Enumerable.Range(0, System.Math.Max(0, nodes.Count - 2)).Where(i => nodes[i] == event1 && nodes[i + 1] == event2 && nodes[i+2]==event1).Count();
    }
}
