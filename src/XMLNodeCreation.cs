/*
 * Builds a detached call element in the shared LoadXML document. createCall makes a call element
 * with a fresh id and an empty endpoint attribute, then appends parameters, timing and notes
 * subtrees, each holding empty child elements, except method, which gets the text :post. Nodes are
 * only created against LoadXML.instance.myXmlDocument, never inserted, so the caller must attach
 * the result, and that document must exist before any call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Linq;

public class XMLNodeCreation : MonoBehaviour
{
    /// <summary>
    /// Static and never reset, so ids run a99, a100 and onward across all callers for the session.
    /// </summary>
    private static int id = 99;
    private static XmlNode createElement(string name, Dictionary<string,string> attributes = null, string innertext = "")
    {
        // CreateNode with the type string element and an empty namespace URI yields a plain
        // element owned by the shared document.
        var marker = LoadXML.instance.myXmlDocument.CreateNode("element", name, "");
        marker.InnerText = innertext;
        if (attributes != null) {foreach (KeyValuePair<string, string> attrib in attributes)
		    {	var a = LoadXML.instance.myXmlDocument.CreateAttribute(attrib.Key);
				a.Value = attrib.Value;
				marker.Attributes.Append(a);
            }
        }
        return marker;
    }

    private static void createElementAppendIt(ref XmlNode append, string name, Dictionary<string,string> attributes = null, string innertext = "")
    {
        var toAppend = createElement(name, attributes, innertext);
        append.AppendChild(toAppend);
    }

    public static XmlNode createCall(){
        var call = new Dictionary<string,string>();
        call.Add("id", "a"+id++);
        call.Add("endpoint", "");
        var marker = createElement("call", call, "");
        marker.AppendChild(createParameters());
        marker.AppendChild(createTiming());
        marker.AppendChild(createNotes());
        return marker;
    }

    public static XmlNode createParameters()
    {
        var markerParams = createElement("parameters");
        createElementAppendIt(ref markerParams, "label");
        createElementAppendIt(ref markerParams, "method", null, ":post");
        createElementAppendIt(ref markerParams, "arguments");
        createElementAppendIt(ref markerParams, "sensors");
        return markerParams;
    }

    public static XmlNode createTiming()
    {
        var markerTiming = createElement("_timing");
        createElementAppendIt(ref markerTiming, "_timing_min");
        createElementAppendIt(ref markerTiming, "_timing_max");
        createElementAppendIt(ref markerTiming, "_timing_avg");
        return markerTiming;
    }

    public static XmlNode createNotes()
    {
        var markerNotes = createElement("_notes");
        createElementAppendIt(ref markerNotes, "_notes_general");
        createElementAppendIt(ref markerNotes, "_notesAttachements");
        return markerNotes;
    }


}
