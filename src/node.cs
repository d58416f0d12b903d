/*
 * Describes one element of a process model as a scene component: its type, id, label, method,
 * arguments, grid position, source XML element and the ids of the nodes that lead into it. One
 * constructor takes a single predecessor id and the other takes a list of them. Identity is by id
 * for both == and the hash code.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class node : MonoBehaviour
{
    public string type; //Event, Gateway, Common_Action, Value_Setter
    public string id;
    public string label;
    public string method;
    public string model;
    public int rotation;

    //z.B.: variable: x, type: number, value: 5
    public Dictionary<string, string> arguments;

    // depth
    public int tiefe;
    // level
    public int hoehe;

    public XmlNode element;

    // if null -> start node
    // if more then 1 entry -> gateway
    public List<int> nodesBefore = new List<int>();

    public GameObject gObject;

    public node(string type, string id, string label, string method, int nodeBefore = 0, int tiefe = 0, int hoehe = 0, Dictionary<string, string> arguments = null, XmlNode element = null)
    {
        this.type = type;
        this.id = id;
        this.label = label;
        this.method = method;
        // Adds the single predecessor id, or 0 when none is given, so the list built here has
        // exactly one entry.
        this.nodesBefore.Add(nodeBefore);
        this.tiefe = tiefe;
        this.hoehe = hoehe;

        // A missing arguments map is replaced by an empty one, so lookups right after construction
        // find an empty map rather than null.
        if (arguments == null)
        {
            this.arguments = new Dictionary<string, string>();
        } else
        {
            this.arguments = arguments;
        }
        this.element = element; 
    }

    public node(string type, string id, string label, string method, List<int> nodesBefore, int tiefe = 0, int hoehe = 0, Dictionary<string, string> arguments = null, XmlNode element = null)
    {
        this.type = type;
        this.id = id;
        this.label = label;
        this.method = method;
        // Stores the caller's list itself, so later changes to that list show up in this node.
        this.nodesBefore = nodesBefore;
        this.tiefe = tiefe;
        this.hoehe = hoehe;

        if (arguments == null)
        {
            this.arguments = new Dictionary<string, string>();
        }
        else
        {
            this.arguments = arguments;
        }
        this.element = element;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void myprint()
    {
        string temp = "Type " + type + " ID " + id + " Label " + label + " Method " + method + " Before:";
        foreach (int n in nodesBefore) {
            temp += " Node " + n;
        }
        temp += " Tiefe: "+tiefe+" Hoehe: " + hoehe;
        print(temp);
    }

    public static bool operator ==(node x, node y)
    {
        if (object.ReferenceEquals(x, y))
        { 
            return true;
        }
        if (((object)x == null) || ((object)y == null))
        {
            return false;
        }
      // Two distinct nodes with the same id compare equal. GetHashCode below also uses id and
      // throws if id is null.
      return (x.id == y.id);
    }

    public static bool operator !=(node x, node y)
    {
        return !(x == y);
    }

    public override int GetHashCode()
    {
        return id.GetHashCode();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
