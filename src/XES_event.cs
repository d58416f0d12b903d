/*
 * Holds one event's attributes as a text map and a number map. Two events count as equal when
 * their concept:name strings match, whatever their other attributes, and the hash code uses the
 * same key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class XES_event : MonoBehaviour
{
    // DataDict: dict of all data
    public Dictionary<string, string> strings = new Dictionary<string, string>();
    public Dictionary<string, double> doubles = new Dictionary<string, double>();

    public XES_event()
    {
    }

    public XES_event(Dictionary<string, string> strings, Dictionary<string, double> doubles)
    {
        this.strings = strings;
        this.doubles = doubles;
    }

    public static bool operator ==(XES_event obj1, XES_event obj2)
    {
        if (object.ReferenceEquals(obj1, obj2))
        {
            return true;
        }
        if (((object)obj1 == null) || ((object)obj2 == null))
        {
            return false;
        }
       // Throws KeyNotFoundException if either event has no concept:name entry.
       return obj1.strings["concept:name"].Equals(obj2.strings["concept:name"]);
    }

    public static bool operator !=(XES_event obj1, XES_event obj2)
    {
        return !(obj1 == obj2);
    }

    public override string ToString()
    {
        return "[XES_event: " + string.Join(";", strings.Select(x => x.Key + "=" + x.Value).ToArray()) + "]";
    }
    /// <summary>
    /// Anything that is not an XES_event becomes null through the cast and so compares false, since
    /// this instance is not null.
    /// </summary>
    public override bool Equals(object obj)
    {
        return (this == obj as XES_event);
    }
    public override int GetHashCode()
    {
        if (strings == null)
        {
            return 0;
        }

        return strings["concept:name"].GetHashCode();
    }
}
