using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

using UnityEngine.UI;
/// <summary>
/// The public fields are scene references that the layouts parent objects under, toggle or label:
/// the folder roots, the scaling panel, the three axis objects and the highlight material.
/// </summary>
public class BasicLayout : MonoBehaviour
{
    /// <summary>
    /// Node list of the current layout. Each entry coroutine overwrites it, and helpers such as
    /// getStart, getClosing, getNodeBeforeLoopEnds and Dijkstra index into it, so it must be the
    /// same list whose objects are drawn under currentNodes.
    /// </summary>
    List<node> nodes= new List<node>();
    /// <summary>
    /// Directed edges read by the successor and predecessor counters, Dijkstra and drawedges. Only
    /// petriNetInitialize assigns it, so the other layouts leave it as the empty default or as the
    /// previous net's edges.
    /// </summary>
    List<edge> edges = new List<edge>();
    /// <summary>
    /// Node at which petriNet last stopped, either at a merge or at the closing node of a split;
    /// the split handler resumes the walk from it once all branches are drawn.
    /// </summary>
    node lastnode;
    /// <summary>
    /// Highest cursor y seen by petriNet so far; after each branch of a split, the next branch
    /// starts one yabstand above it.
    /// </summary>
    float ymax = 0;
    /// <summary>
    /// Resources path prefix for the prefabs loaded by drawVertex, the label helpers, the arrows
    /// and directLine; drawLine3d's Lane and paint's LoopExe marker are loaded from the Resources
    /// root instead.
    /// </summary>
    string ModelElementFolder = "ModelElement/";
    /// <summary>
    /// Horizontal step between consecutive elements. A ScaleX mapping widens it to 0.15, and
    /// petriNet flips its sign while drawing a loop's return path, then flips it back.
    /// </summary>
    float xabstand = 0.11f;
    /// <summary>
    /// Row step used for stacked branches, loop bodies and discrete PosY categories; half of it, or
    /// two thirds of it, is also the height of self-loop and loop-back brackets in drawLine3d.
    /// </summary>
    float yabstand = 0.06f;
    /// <summary>
    /// Spacing between discrete PosZ categories, used both for node z and for the matching Role
    /// labels, so labels and nodes line up.
    /// </summary>
    float zabstand = 0.1f;
    /// <summary>
    /// Cross-section of every lane piece on the two axes it does not span; drawArrow also adds it
    /// to its x offset.
    /// </summary>
    float linethicknes = 0.002f;
    /// <summary>
    /// Layout origin. paint and simpleGraph reset x, y and z to these three values before drawing,
    /// and every mapped position is an offset from them.
    /// </summary>
    float xstart=1;
    float ystart=0.8f;
    float zstart=-1.1f;
    /// <summary>
    /// Number written into the name of each Instance folder that createFolders makes.
    /// </summary>
    int instanceID=1;
    /// <summary>
    /// Scene object under which every Instance folder is created.
    /// </summary>
    public GameObject Nodesfolder;
    /// <summary>
    /// Folders of the current drawing, replaced on each createFolders call.
    /// </summary>
    GameObject currentFolder;
    /// <summary>
    /// Children of this folder are looked up by name (node id) in petriNet, drawedges,
    /// checkIfLoopMain and colorNodes, and by index in paint, getMax and getNodeBeforeLoopEnds, so
    /// anything else parented here shifts those indices.
    /// </summary>
    GameObject currentNodes;
    GameObject currentEdges;
    /// <summary>
    /// Feature mapping from keys such as PosX, ScaleY or LabelTop to a MyValue. Value1 names the
    /// node argument, or None, Name or ID for labels; Value2 names the mapping kind: Discrete,
    /// Relative or Direct Mapping.
    /// </summary>
    MyDictonary manipulators3D;
    /// <summary>
    /// Fixed parent of the lane pieces made by drawLine3d; directLine and the arrow helpers parent
    /// to currentEdges instead.
    /// </summary>
    public GameObject EdgesFolder;
    /// <summary>
    /// Parent of the per-category Role and AggregationLabel texts drawn beside the axes.
    /// </summary>
    public GameObject argumentFolder;
    /// <summary>
    /// Parent of the View and ViewMinMax axis titles.
    /// </summary>
    public GameObject clearFolder;
    /// <summary>
    /// Material that colorNodes puts on child 0 of each highlighted node.
    /// </summary>
    public Material activeNode;
    /// <summary>
    /// UI panel whose children 1, 3 and 5 show the ScaleX, ScaleY and ScaleZ argument names; every
    /// layout with a mapping hides it first and shows it only if some scale key is mapped.
    /// </summary>
    public GameObject scalingUI;
    public GameObject errorUI;
    /// <summary>
    /// Axis title objects; child 0 of each holds a SimpleHelvetica text set to X:, Y: or Z: plus
    /// the mapped argument name.
    /// </summary>
    public GameObject xAchse3D;
    public GameObject yAchse3D;
    public GameObject zAchse3D;
    /// <summary>
    /// Drawing cursor shared by all layouts and by petriNet's recursion; loop and split code saves
    /// and restores it around the recursive calls.
    /// </summary>
    public float x, y, z;
    /// <summary>
    /// Reference time for paint's colour highlight: nodes with a color argument are tinted only
    /// when paint reaches them within one second of this value.
    /// </summary>
    public float realtimesincestart;
    /// <summary>
    /// Category lists and ranges computed by drawAttributes, read by petriNet when it places and
    /// scales Transitions.
    /// </summary>
    public attributeReturn attrRet;

    /// <summary>
    /// Placeholder coroutine: it yields once and draws nothing.
    /// </summary>
    public System.Collections.IEnumerator role (List<node> nodes, List<string> currentPosition)
    {
        yield return true; 
    }
    /**
     * Creates Game Objects under the folders and Instance ID
     */
    public void createFolders()
    {

        // Each call adds a new Instance folder without removing earlier ones, so repeated layouts
        // stack in the scene; assigning transform.parent keeps each object's world position.
        currentFolder = new GameObject();
        currentFolder.name = "Instance " + instanceID;
        currentFolder.transform.parent = Nodesfolder.transform;


        // drawVertex parents every vertex here, so a layout must create this folder before its
        // first drawVertex call.
        currentNodes = new GameObject();
        currentNodes.name = "Nodes";
        currentNodes.transform.parent = currentFolder.transform;

        // directLine and the three arrow helpers parent their objects here.
        currentEdges = new GameObject();
        currentEdges.name = "Edges";
        currentEdges.transform.parent = currentFolder.transform;
    }
    /// <summary>
    /// Fixed-mapping variant of paint: it overwrites the caller's mapping with Days, Views and
    /// Partner as X, Y and Z, then places each node from its own arguments rather than stepping
    /// along x. It draws everything before its only yield, so StartCoroutine runs the whole layout
    /// at once.
    /// </summary>
    public System.Collections.IEnumerator simpleGraph(List<node> nodes, List<string> currentPosition, MyDictonary manipulators3D)
    {
        // The passed MyDictonary is cleared and refilled, so the caller's object holds this
        // mapping afterwards; every key the node loop reads with the indexer is added here.
        manipulators3D.Clear();
        manipulators3D.Add("PosX", "Days", "Relative Mapping");
        manipulators3D.Add("PosY", "Views", "Relative Mapping");
        manipulators3D.Add("PosZ", "Partner", "Discrete Mapping");
        manipulators3D.Add("ScaleX", "", "");
        manipulators3D.Add("ScaleY", "", "");
        manipulators3D.Add("ScaleZ", "", "");
        manipulators3D.Add("LabelFront","", "");
        manipulators3D.Add("LabelTop", "", "");
        manipulators3D.Add("LabelBack", "", "");
        manipulators3D.Add("LabelBottom", "", "");

        print("Painting ");
        this.nodes = nodes;
        this.manipulators3D = manipulators3D;
        // Folders are created after the mapping is set and before any vertex is drawn, since
        // drawVertex parents to currentNodes.
        createFolders();
        x = xstart;
        y = ystart;
        z = zstart;
        Vector3 lastPoint = new Vector3(0, 0, 0);

        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

        List<string> viewX = new List<string>();
        List<string> viewY = new List<string>();
        List<string> viewZ = new List<string>();

        MyDictonaryFloat minmax = new MyDictonaryFloat();
        // Scale UI and axis titles are hidden first and switched on only for mapped scale keys, so
        // a previous layout's titles do not remain visible.
        scalingUI.SetActive(false);
        xAchse3D.SetActive(false);
        yAchse3D.SetActive(false);
        zAchse3D.SetActive(false);
        // One pass over the mapping: scale keys update the UI, Discrete position keys collect
        // category lists, and every other key whose Value1 is not None gets a numeric range in
        // minmax under the mapping key.
        foreach (KeyValuePair<string, MyValue> featureMap in manipulators3D)
        {
            if (featureMap.Key == "ScaleX" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                // Child 1, 3 or 5 of scalingUI must hold a UI Text, and child 0 of each axis
                // object a SimpleHelvetica; Reset follows each Text change, as everywhere in this
                // class.
                scalingUI.transform.GetChild(1).GetComponent<Text>().text = featureMap.Value.Value1;
                xAchse3D.SetActive(true);
                xAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "X: " + featureMap.Value.Value1;
                xAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();

            }
            if (featureMap.Key == "ScaleY" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(3).GetComponent<Text>().text = featureMap.Value.Value1;
                yAchse3D.SetActive(true);
                yAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "Y: " + featureMap.Value.Value1;
                yAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }
            if (featureMap.Key == "ScaleZ" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(5).GetComponent<Text>().text = featureMap.Value.Value1;
                zAchse3D.SetActive(true);
                zAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "Z: " + featureMap.Value.Value1;
                zAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }

            // With Discrete Mapping on a position key, the node's index in the list of distinct
            // values becomes its slot along that axis instead of a numeric offset.
            if (featureMap.Value.Value2 == "Discrete Mapping" && featureMap.Key == "PosY")

            {
                viewY = getAllAggregations(nodes, featureMap.Value.Value1);

            }
            else if (featureMap.Value.Value2 == "Discrete Mapping" && featureMap.Key == "PosZ")


            {
                viewZ = getAllAggregations(nodes, featureMap.Value.Value1);


            }
            else if (featureMap.Value.Value2 == "Discrete Mapping" && featureMap.Key == "PosX")
            {
                viewX = getAllAggregations(nodes, featureMap.Value.Value1);
            }
  
            else if (featureMap.Value.Value1 != "None")
            {
                // min and max start at sentinels; the first loop then sets both to the value of
                // the last Call node carrying the argument, or to 0 where that value does not
                // parse.
                float min = 9999999f;
                float max = -9999999f;
                for (int m = 0; m < nodes.Count; m++)
                {
                    if (nodes[m].type == "Call" && nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                    {
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out min);
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out max);

                    }
                }
                // The second loop widens the range over every Call node, counting a Call without
                // the argument as 0. Example: values 4, 9, 2 start min and max at 2, then 4 and 9
                // raise max, ending with min 2 and max 9.
                for (int m = 0; m < nodes.Count; m++)
                {
                    if (nodes[m].type == "Call")
                    {
                        float current = 0;
                        if(nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                        {
                            float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out current);
                        }
                        if (current > max)
                        {
                            max = current;
                        }
                        else if (current < min)
                        {
                            min = current;
                        }
                    }
                }
                // A range of one value is widened to one, so its nodes sit at the start of the axis.
                minmax.Add(featureMap.Key, min, max == min ? min + 1 : max);
            }
        }
        // One Role label per Z category, each zabstand further along z from the cursor, the same
        // offsets nodes of that category get in the node loop.
        for (int m = 0; m < viewZ.Count; m++)
        {
            GameObject textViewZ = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "Role"), new Vector3(0, 0f, 0f), Quaternion.Euler(new Vector3()));
            textViewZ.transform.position = new Vector3(x + 0.1f, y - 0.045f, z + zabstand * m);
            // name here is the name of this component's own GameObject, so every category label
            // carries that same name.
            textViewZ.name = name;
            textViewZ.transform.parent = argumentFolder.transform;
            textViewZ.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = viewZ[m];
            textViewZ.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        // A discrete Z axis gets the View title; a numeric one gets the ViewMinMax prefab instead,
        // unless its mapping is None.
        if (viewZ.Count >= 1)
        {
            GameObject textViewZLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "View"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f,-90f,0f)));
            textViewZLine.transform.position = new Vector3(x + 0.025f, y - 0.045f, z);
            textViewZLine.name = "View: " + manipulators3D["PosZ"].Value1;
            textViewZLine.transform.parent = clearFolder.transform;
            textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosZ"].Value1;
            textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        else if (manipulators3D.ContainsKey("PosZ"))
        {
            if(manipulators3D["PosZ"].Value1 != "None")
            {
                GameObject textViewZLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "ViewMinMax"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 0f)));
                textViewZLine.transform.position = new Vector3(x + 0.025f, y - 0.045f, z);
                textViewZLine.name = "View: " + manipulators3D["PosZ"].Value1;
                textViewZLine.transform.parent = clearFolder.transform;
                textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosZ"].Value1;
                textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }
        }
        // One AggregationLabel per Y category, yabstand apart upward from the cursor; text
        // children 1 and 2 both receive the category value.
        for (int m = 0; m < viewY.Count; m++)
        {
            GameObject textViewY = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "AggregationLabel"), new Vector3(0, 0f, 0f), Quaternion.Euler(new Vector3()));
            textViewY.transform.position = new Vector3(x - 0.09f, y + yabstand * m, z);
            textViewY.name = name;
            textViewY.transform.parent = argumentFolder.transform;
            textViewY.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = viewY[m];
            textViewY.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
            textViewY.transform.GetChild(2).gameObject.GetComponent<SimpleHelvetica>().Text = viewY[m];
            textViewY.transform.GetChild(2).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        // The Y title uses the same two prefabs as Z, turned by (0, −90, 90) and placed left of
        // and above the cursor.
        if (viewY.Count >= 1)
        {
            GameObject textViewYLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "View"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 90f)));
            textViewYLine.transform.position = new Vector3(x - 0.15f, y + 0.08f, z - 0.05f);
            textViewYLine.name = "View: " + manipulators3D["PosY"].Value1;
            textViewYLine.transform.parent = clearFolder.transform;
            textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosY"].Value1;
            textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        else if (manipulators3D.ContainsKey("PosY"))
        {
            if (manipulators3D["PosY"].Value1 != "None")
            {
                GameObject textViewYLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "ViewMinMax"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 90f)));
                textViewYLine.transform.position = new Vector3(x - 0.15f, y + 0.08f, z - 0.05f);
                textViewYLine.name = "View: " + manipulators3D["PosY"].Value1;
                textViewYLine.transform.parent = clearFolder.transform;
                textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosY"].Value1;
                textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();

            }
        }


        // With a ScaleX mapping, boxes can grow along z, and the column step is widened from 0.11
        // to 0.15. This value stays in the field for later layouts. The empty name set above is
        // no mapping.
        if (manipulators3D["ScaleX"].Value1 != "None" && manipulators3D["ScaleX"].Value1 != "")
        {
            xabstand = 0.15f;
        }

        // Per-node placement. x, y and z carry over from the previous node whenever a node lacks
        // the mapped argument, except that a missing PosY argument resets y to ystart.
        for (int i = 0; i < nodes.Count; i++)
        {
            if (manipulators3D["PosX"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["PosX"].Value1))
            {
                // Discrete X: slot index times xabstand. List.IndexOf gives −1 for a value that
                // getAllAggregations did not collect, which puts the node one step before xstart.
                if(viewX.Count> 0)
                {
                    x = xstart + xabstand * viewX.IndexOf(nodes[i].arguments[manipulators3D["PosX"].Value1]);
                }
                else if(manipulators3D["PosX"].Value2 == "Relative Mapping")
                {
                    // Relative placement normalises to 0..1 and then stretches. Example: min 2,
                    // max 10, value 6 gives 0.5, so x = 1 + 0.5·2 = 2. float.Parse throws on text
                    // that is not a number.
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["PosX"].Value1]);
                    float min = minmax["PosX"].Value1;
                    float max = minmax["PosX"].Value2;
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    x = xstart + realtivePostion * 2;
                }
                else if (manipulators3D["PosX"].Value2 == "Direct Mapping")
                {
                    float directValue = float.Parse(nodes[i].arguments[manipulators3D["PosX"].Value1]);
                    x = xstart +(directValue/10);
                }
            }
            if (manipulators3D["PosZ"].Value1 != "None" &&nodes[i].arguments.ContainsKey(manipulators3D["PosZ"].Value1))
            {
                if(viewZ.Count> 0)
                {
                    // Discrete Z works like discrete X, with zabstand as the step.
                    z = zstart + zabstand * viewZ.IndexOf(nodes[i].arguments[manipulators3D["PosZ"].Value1]);
                }
                else if(manipulators3D["PosZ"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["PosZ"].Value1]);
                    float min = minmax["PosZ"].Value1;
                    float max = minmax["PosZ"].Value2;
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    // Relative z spans only 0.3, so the largest value in the range lands at zstart
                    // + 0.3.
                    z = zstart + realtivePostion * 0.3f;
                }
                else if (manipulators3D["PosZ"].Value2 == "Direct Mapping")
                {
                    float directValue = float.Parse(nodes[i].arguments[manipulators3D["PosZ"].Value1]);
                    z = zstart + (directValue/10);
                }
            }

            // PosY is only touched when it is mapped; with Value1 None, y keeps the value from the
            // previous node.
            if (manipulators3D["PosY"].Value1 != "None")
            {
                if(nodes[i].arguments.ContainsKey(manipulators3D["PosY"].Value1))
                {
                    if (viewY.Count > 0)
                    {
                        y = ystart + yabstand * viewY.IndexOf(nodes[i].arguments[manipulators3D["PosY"].Value1]);
                    }
                    else if (manipulators3D["PosY"].Value2 == "Relative Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["PosY"].Value1]);
                        float min = minmax["PosY"].Value1;
                        float max = minmax["PosY"].Value2;
                        float realtivePostion = (relaltiveValue - min) / (max - min);
                        // Relative y spans 3 units here, against 0.3 in paint and petriNet.
                        // Example: relative 0.5 gives y = 0.8 + 1.5 = 2.3.
                        y = ystart + realtivePostion * 3;
                    }
                    else if (manipulators3D["PosY"].Value2 == "Direct Mapping")
                    {
                        float directValue = float.Parse(nodes[i].arguments[manipulators3D["PosY"].Value1]);
                        y = ystart + (directValue/10);
                    }
                }
                else
                {
                    y = ystart;
                }
            }
            
            // The vertex is drawn before the scale steps so they can resize its child 0 (the box)
            // and move label children 1 to 4 on the drawn object.
            GameObject vertex = drawVertex(new Vector3(x, y, z), "Node", nodes[i].id);
            if (manipulators3D["ScaleX"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["ScaleX"].Value1))
            {
                if (manipulators3D["ScaleX"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleX"].Value1]);
                    float min = minmax["ScaleX"].Value1;
                    float max = minmax["ScaleX"].Value2;
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    // Relative ScaleX adds a fixed amount times the relative value to child 0's
                    // local z scale, so the range maximum gets the full amount and the minimum
                    // none.
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, 0, realtivePostion * (0.1f * 0.84027984f));
                }
                else if (manipulators3D["ScaleX"].Value2 == "Direct Mapping")
                {
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleX"].Value1]);
                    // Direct ScaleX multiplies the current z scale by one plus the value: a z
                    // scale of 0.1 with value 2 becomes 0.3.
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, 0, vertex.transform.GetChild(0).transform.localScale.z * relaltiveValue);
                }
            }
            if (manipulators3D["ScaleY"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["ScaleY"].Value1))
            {
                if (manipulators3D["ScaleY"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleY"].Value1]);
                    float min = minmax["ScaleY"].Value1;
                    float max = minmax["ScaleY"].Value2;
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    print("ScaleY " + realtivePostion);
                    // Relative ScaleY adds up to 0.04 to the box's y scale and moves the top label
                    // (child 3) up and the bottom label (child 4) down by half the added height
                    // each. Example: relative 0.5 adds 0.02 and moves each label 0.01.
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, realtivePostion*0.04f, 0);
                    vertex.transform.GetChild(3).transform.position += new Vector3(0, realtivePostion * 0.04f/2, 0);
                    vertex.transform.GetChild(4).transform.position += new Vector3(0, -realtivePostion * 0.04f / 2, 0);
                }
                else if (manipulators3D["ScaleY"].Value2 == "Direct Mapping")
                {
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleY"].Value1]);
                    // Direct ScaleY adds value/10 to the height: a value of 2 adds 0.2 and moves
                    // the top and bottom labels 0.1 each.
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, relaltiveValue/10, 0);
                    vertex.transform.GetChild(3).transform.position += new Vector3(0, relaltiveValue/10 / 2, 0);
                    vertex.transform.GetChild(4).transform.position += new Vector3(0, -relaltiveValue/10 / 2, 0);
                }
            }

            if (manipulators3D["ScaleZ"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["ScaleZ"].Value1))
            {
                if (manipulators3D["ScaleZ"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleZ"].Value1]);
                    float min = minmax["ScaleZ"].Value1;
                    float max = minmax["ScaleZ"].Value2;
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    // ScaleZ grows child 0's local x scale and pushes the front label (child 1)
                    // toward −z and the back label (child 2) toward +z by half the growth each.
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(realtivePostion * 0.04f, 0, 0);
                    vertex.transform.GetChild(1).transform.position += new Vector3(0, 0, -realtivePostion * 0.04f / 2);
                    vertex.transform.GetChild(2).transform.position += new Vector3(0, 0, realtivePostion * 0.04f / 2);

                }
                else if (manipulators3D["ScaleZ"].Value2 == "Direct Mapping")
                {
                    float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleZ"].Value1]);
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(relaltiveValue / 10, 0, 0);
                    vertex.transform.GetChild(1).transform.position += new Vector3(0, 0, -relaltiveValue / 10 / 2);
                    vertex.transform.GetChild(2).transform.position += new Vector3(0, 0, relaltiveValue / 10 / 2);
                }
            }


            // Label keys map to fixed label children: Front 1, Back 2, Top 3, Bottom 4;
            // breakText's extra offsets apply to children 1 and 3.
            nameVertex(vertex, "LabelFront", 1, nodes[i]);
            nameVertex(vertex, "LabelTop", 3, nodes[i]);
            nameVertex(vertex, "LabelBack", 2, nodes[i]);
            nameVertex(vertex, "LabelBottom", 4, nodes[i]);
        }
        // The single yield comes after all drawing, so the layout finishes in the coroutine's
        // first step.
        yield return true;
    }
    /// <summary>
    /// Places Call nodes at their own x and z arguments on a fixed height, with optional model
    /// prefabs below them, and joins the placed points in list order with straight lanes. Loop and
    /// LoopEnd markers go midway between neighbours. No feature mapping is used, and at the end the
    /// nodes named in currentPosition get the activeNode material.
    /// </summary>
    public System.Collections.IEnumerator positionLayout(List<node> nodes, List<string> currentPosition)
    {

        // Yielding before any drawing means the layout runs on the coroutine's second step, one
        // frame after StartCoroutine.
        yield return true;
        this.nodes = nodes;
        createFolders();
        float newx = 0;
        // Every marker sits at height 1.5, while model prefabs are placed lower, at modely.
        float newy = 1.5f;
        float newz = 0;
        float modely = 0.753f;
        Vector3 lastPoint = new Vector3(0, 0, 0);
        bool first = true;
        for (int i = 0; i < nodes.Count; i++)
        {
        
            // A Call without an x argument draws nothing and leaves newx and newz unchanged, so
            // lastPoint stays at the previous point.
            if (nodes[i].type == "Call")
            {
                if (nodes[i].arguments.ContainsKey("x"))
                {
                    // Both coordinates start at 0 before parsing. arguments["z"] is read without a
                    // ContainsKey check, so a Call that has x must also carry z.
                    newx = 0; float.TryParse(nodes[i].arguments["x"], out newx);
                    newz = 0; float.TryParse(nodes[i].arguments["z"], out newz);
                    GameObject vertex = drawVertex(new Vector3(newx, newy, newz), "Node", nodes[i].id);
                    // Here children 1 and 3 carry TextMesh components, unlike the SimpleHelvetica
                    // labels the other layouts fill.
                    vertex.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = nodes[i].label;
                    vertex.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = nodes[i].type;
                    if (nodes[i].arguments.ContainsKey("model"))
                    {
                        float rotation = 30;
                        float.TryParse(nodes[i].arguments["rotation"], out rotation);
                        // The model object is also parented under currentNodes and named with the
                        // same id, so colorNodes at the end matches it as well as the marker.
                        drawVertex(new Vector3(newx, modely, newz), "Lego/" + nodes[i].arguments["model"], nodes[i].id, new Vector3(0, rotation, 0));
                    }

                    //Devs --> im ersten Knoten angekommen?
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        // Only drawn Calls are joined to their predecessor; the first one gets no
                        // incoming lane.
                        directLine(lastPoint, new Vector3(newx, newy, newz));
                    }
                }
            }
            else if (nodes[i].type == "Loop")
            {
                // A Loop is placed halfway between the last point and the next Call with
                // coordinates found from here on. If there is none, newx and newz keep their
                // previous values.
                for(int m=i; m < nodes.Count; m++)
                {
                    // The search starts at the Loop itself, which is never a Call, and takes the
                    // first following Call with coordinates.
                    if (nodes[m].type == "Call" && nodes[m].arguments.ContainsKey("x"))
                    {
                        float x2 = 0; float.TryParse(nodes[m].arguments["x"], out x2);
                        float z2 = 0; float.TryParse(nodes[m].arguments["z"], out z2);

                        newx = (lastPoint.x + x2) / 2f;
                        newz = (lastPoint.z + z2) / 2f;

                        break;
                    }
                }
                // The Loop object is kept on its node so a later LoopEnd can reach it through
                // getStart.
                GameObject loopVertex = drawVertex(new Vector3(newx, newy, newz), "Loop", "Loop");
                nodes[i].gObject = loopVertex;
                directLine(lastPoint, new Vector3(newx, newy, newz));
            }
            else if (nodes[i].type == "LoopEnd")
            {

                // LoopEnd sits halfway between the last point and its matching Loop, and it is
                // joined to both. getStart returns the Loop's node-list index, and that node keeps
                // the object drawn for it.
                Vector3 getLoopBegin = nodes[getStart(i - 1, "Loop")].gObject.transform.position;
                newx = (lastPoint.x + getLoopBegin.x) / 2f;
                newz = (lastPoint.z + getLoopBegin.z) / 2f;
                drawVertex(new Vector3(newx, newy, newz), "Loop", "LoopEnd");

                directLine(lastPoint, new Vector3(newx, newy, newz));
                directLine(getLoopBegin, new Vector3(newx, newy, newz));

            }
            // lastPoint follows every node, including skipped Calls, whose newx and newz are still
            // the previous values.
            lastPoint = new Vector3(newx, newy, newz);
        }
        // Highlighting runs after all drawing because colorNodes only sees children that already
        // exist.
        colorNodes(currentPosition);

    }
    /// <summary>
    /// Entry point for graph-shaped nets: computes the mapping's categories and ranges, walks the
    /// net recursively from the START node with petriNet, then draws every edge between the placed
    /// objects. The walk and drawedges both read the edges list.
    /// </summary>
    public System.Collections.IEnumerator petriNetInitialize(List<node> nodes, List<string> currentPosition, MyDictonary manipulators3D,int current, List<edge> edges = null)
    {
        yield return true;
        this.nodes = nodes; this.edges = edges;
        // drawAttributes reads this.nodes, so the assignment above must come first. It also stores
        // the mapping, may widen xabstand, and draws the axis titles at the cursor as it stands,
        // since x, y and z are not reset here.
        attrRet= drawAttributes(manipulators3D);
        createFolders();
        int k = 0;
        print("NodesCount"+nodes.Count);
        // k ends at the first node labelled START; without such a node k equals nodes.Count and
        // nodes[k] below is out of range.
        for ( ; k < nodes.Count; k++)
        {
            print("Durchlauf" + k);
            if(nodes[k].label == "START")
            {
                print("START SHIT");
                break;
            }
        }

        abbruch = 0;
            petriNet(nodes[k],false);
        // Edges are drawn after the walk because drawedges finds each endpoint among the placed
        // objects.
        drawedges();

    }
    /// <summary>
    /// Draws each edge from the object named by its source id to the object named by its target id.
    /// An id with no drawn object leaves Vector3.zero and index 0. When the target is the child
    /// just before the source, the edge becomes a bracket over both points via the selfLoop route;
    /// otherwise an ordinary route without an arrow.
    /// </summary>
    void drawedges()
    {
        foreach(edge e in edges)
        {
            Vector3 lastpostion = Vector3.zero;
            Vector3 bifirstpostion = Vector3.zero;
            int firstPositionCount = 0;
            int secondPositionCount = 0;
            // If several children share an id, the last one found sets the position and index.
            for (int k = 0; k < currentNodes.transform.childCount; k++)
            {
                if (e.a.id == currentNodes.transform.GetChild(k).name)
                {
                    lastpostion = currentNodes.transform.GetChild(k).position;
                    firstPositionCount = k;
                }
                if (e.b.id == currentNodes.transform.GetChild(k).name)
                {
                    bifirstpostion = currentNodes.transform.GetChild(k).position;
                    secondPositionCount = k;
                }
            }
            // A difference of −1 means the target object was drawn directly before the source, so
            // the edge runs back to the previous element.
            if (secondPositionCount - firstPositionCount == -1)
            {
                print("Draw Line Self Loop");
                drawLine3d(bifirstpostion, lastpostion,"selfLoop");

            }
            else
            {
                drawLine(lastpostion, bifirstpostion);
            }
        }

    }
    /// <summary>
    /// Recursive depth-first placement of one node and its successors. Transitions become mapped
    /// boxes and Places become Place prefabs, each one xabstand further along. One successor
    /// continues the walk; a two-way split that leads back to a drawn node is laid out as a loop;
    /// any other split draws each branch on its own row until the branches meet at the node
    /// getClosing returns.
    /// </summary>
    public void petriNet(node current, bool mergeplace, bool drawone = false, node closingNode = null)
    {

        // This counter is reset for each net by petriNetInitialize. After 500 calls in one net,
        // every later call returns at once.
        abbruch++;
        if(abbruch > 500)
        {
            return;
        }
        // ausgehenderKnoten returns null once the index passes the last outgoing edge, which ends
        // that walk here.
        if(current == null)
        {
            return;
        }
        // A branch walk stops at the closing node of its split, matched by label, and records it
        // in lastnode so the split handler can continue from it.
        if (closingNode != null)
        {
            print("Clsoing != null");
            if (closingNode.label == current.label)
            {
                print("Nope nicht weiter222");
                lastnode = current;

                return;
            }

        }
        // With mergeplace set, a node with several incoming edges ends this walk unless drawone is
        // true; the caller then continues from lastnode.
        if (mergeplace&& anzahlReinkommenderKnoten(current) > 1 && !drawone)
        {
            print("Nope nicht weiter");
            lastnode = current;
            return;
        }

        // A node whose id already names a drawn object is not drawn again; this also ends walks
        // that come back around a cycle.
        foreach (Transform child in currentNodes.transform)
        {
            if (child.gameObject.name == current.id)
            {
                    return;
            }
        }

        // ymax is updated before this node moves the cursor, so it holds the highest y of the
        // nodes placed before it.
        if (y > ymax)
        {
            ymax = y;
        }

        if (current.type == "Transition")
        {

            // Transition placement mirrors paint's but reads categories and ranges from attrRet;
            // PosX is not mapped here, and x simply steps.
            if (manipulators3D["PosZ"].Value1 != "None" && current.arguments.ContainsKey(manipulators3D["PosZ"].Value1))
            {
                if (attrRet.posZAggregation.Count > 0)
                {
                    z = zstart + zabstand * attrRet.posZAggregation.IndexOf(current.arguments[manipulators3D["PosZ"].Value1]);
                }
                else if (manipulators3D["PosZ"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(current.arguments[manipulators3D["PosZ"].Value1]);
                    float min = attrRet.minMaxValues["PosZ"].Value1;
                    float max = attrRet.minMaxValues["PosZ"].Value2;
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    z = zstart + realtivePostion * 0.3f;
                }
                else if (manipulators3D["PosZ"].Value2 == "Direct Mapping")
                {
                    float directValue = float.Parse(current.arguments[manipulators3D["PosZ"].Value1]);
                    z = zstart + (directValue / 10);
                }
            }
            if (manipulators3D["PosY"].Value1 != "None")
            {
                if (current.arguments.ContainsKey(manipulators3D["PosY"].Value1))
                {
                    if (attrRet.posYAggregation.Count > 0)
                    {
                        y = ystart + yabstand * attrRet.posYAggregation.IndexOf(current.arguments[manipulators3D["PosY"].Value1]);
                    }
                    else if (manipulators3D["PosY"].Value2 == "Relative Mapping")
                    {
                        float relaltiveValue = float.Parse(current.arguments[manipulators3D["PosY"].Value1]);
                        float min = attrRet.minMaxValues["PosY"].Value1;
                        float max = attrRet.minMaxValues["PosY"].Value2;
                        float realtivePostion = (relaltiveValue - min) / (max - min);
                        // Relative y spans 0.3 here: the range maximum lands at ystart + 0.3.
                        y = ystart + realtivePostion * 0.3f;
                    }
                    else if (manipulators3D["PosY"].Value2 == "Direct Mapping")
                    {
                        float directValue = float.Parse(current.arguments[manipulators3D["PosY"].Value1]);
                        y = ystart + (directValue / 10);
                    }
                }
                else
                {
                    y = ystart;
                }
            }
            // x steps before drawing; while a loop's return path is drawn, xabstand is negative
            // and these nodes go leftward.
            x += xabstand;
            GameObject vertex = drawVertex(new Vector3(x, y, z), "Node", current.id);

            if (manipulators3D["ScaleX"].Value1 != "None" && current.arguments.ContainsKey(manipulators3D["ScaleX"].Value1))
            {
                if (manipulators3D["ScaleX"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(current.arguments[manipulators3D["ScaleX"].Value1]);
                    float min = attrRet.minMaxValues["ScaleX"].Value1;
                    float max = attrRet.minMaxValues["ScaleX"].Value2;
                    print("Min " + min + " Max " + max);

                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    print("ScaleX " + realtivePostion);
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, 0, realtivePostion * (0.1f * 0.84027984f));
                }
                else if (manipulators3D["ScaleX"].Value2 == "Direct Mapping")
                {
                    float relaltiveValue = float.Parse(current.arguments[manipulators3D["ScaleX"].Value1]);
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, 0, vertex.transform.GetChild(0).transform.localScale.z * relaltiveValue);
                }
            }
            if (manipulators3D["ScaleY"].Value1 != "None" && current.arguments.ContainsKey(manipulators3D["ScaleY"].Value1))
            {
                if (manipulators3D["ScaleY"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(current.arguments[manipulators3D["ScaleY"].Value1]);
                    float min = attrRet.minMaxValues["ScaleY"].Value1;
                    float max = attrRet.minMaxValues["ScaleY"].Value2;
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    print("ScaleY " + realtivePostion);
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, realtivePostion * 0.04f, 0);
                    vertex.transform.GetChild(3).transform.position += new Vector3(0, realtivePostion * 0.04f / 2, 0);
                    vertex.transform.GetChild(4).transform.position += new Vector3(0, -realtivePostion * 0.04f / 2, 0);
                }
                else if (manipulators3D["ScaleY"].Value2 == "Direct Mapping")
                {
                    float relaltiveValue = float.Parse(current.arguments[manipulators3D["ScaleY"].Value1]);
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(0, relaltiveValue / 10, 0);
                    vertex.transform.GetChild(3).transform.position += new Vector3(0, relaltiveValue / 10 / 2, 0);
                    vertex.transform.GetChild(4).transform.position += new Vector3(0, -relaltiveValue / 10 / 2, 0);
                }
            }
            if (manipulators3D["ScaleZ"].Value1 != "None" && current.arguments.ContainsKey(manipulators3D["ScaleZ"].Value1))
            {
                if (manipulators3D["ScaleZ"].Value2 == "Relative Mapping")
                {
                    float relaltiveValue = float.Parse(current.arguments[manipulators3D["ScaleZ"].Value1]);
                    float min = attrRet.minMaxValues["ScaleZ"].Value1;
                    float max = attrRet.minMaxValues["ScaleZ"].Value2;
                    print("Min " + min + " Max " + max);
                    float realtivePostion = (relaltiveValue - min) / (max - min);
                    print("ScaleY " + realtivePostion);
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(realtivePostion * 0.04f, 0, 0);
                    vertex.transform.GetChild(1).transform.position += new Vector3(0, 0, -realtivePostion * 0.04f / 2);
                    vertex.transform.GetChild(2).transform.position += new Vector3(0, 0, realtivePostion * 0.04f / 2);

                }
                else if (manipulators3D["ScaleZ"].Value2 == "Direct Mapping")
                {
                    float relaltiveValue = float.Parse(current.arguments[manipulators3D["ScaleZ"].Value1]);
                    vertex.transform.GetChild(0).transform.localScale += new Vector3(relaltiveValue / 10, 0, 0);
                    vertex.transform.GetChild(1).transform.position += new Vector3(0, 0, -relaltiveValue / 10 / 2);
                    vertex.transform.GetChild(2).transform.position += new Vector3(0, 0, relaltiveValue / 10 / 2);
                }
            }

            nameVertex(vertex, "LabelFront", 1, current);
            nameVertex(vertex, "LabelTop", 3, current);
            nameVertex(vertex, "LabelBack", 2, current);
            nameVertex(vertex, "LabelBottom", 4, current);

            // gObject keeps the drawn box so the loop handling below can move it after it is
            // placed.
            current.gObject = vertex;

          }
        // Places are drawn but not mapped, scaled or labelled; they still take one x step.
        if (current.type == "Place")
        {
            x += xabstand;
            GameObject vertex = drawVertex(new Vector3(x, y, z), "Place", current.id);
            current.gObject = vertex;

            print("Draw Place " + current.id);

        }
        // Nodes of other types draw nothing but are still walked through to their successors.
        int ausgehend = anzahlAnausgehendenKnoten(current);
        if (ausgehend == 1)
        {
            //Ausführung des Folgeknotens
            petriNet(ausgehenderKnoten(current, 0),mergeplace,false, closingNode);

        }
        if (ausgehend == 2)
        {
            // With two successors, checkIfLoop tests whether one of them leads back to an already
            // drawn node; if so, ret.loopPath names that successor and ret.endnode the id where it
            // arrives.
            loopReturn ret = checkIfLoop(current);
            if (ret.isLoop)
            {

                print("Loop gefunden, ende: " + ret.endnode+"longest path: "+ ret.countLongestPath);
                Transform endnode = null;
                // checkIfLoopMain reports a loop only at an id that already names a child here, so
                // this search finds endnode.
                foreach (Transform child in currentNodes.transform)
                {
                    if (child.gameObject.name == ret.endnode)
                    {
                        endnode = child;
                        break;
                    }
                }

                // deltadistance is the number of x steps between endnode and this node, less one.
                // Example: x 1.44, endnode at 1.11, xabstand 0.11 gives 2; with countLongestPath
                // 3, turn is 1 and both the cursor and this node's object move one more step
                // right.
                float deltadistance = (x - endnode.position.x-xabstand)/xabstand;

                if(ret.countLongestPath > deltadistance)
                {
                    float turn = (ret.countLongestPath - deltadistance);
                    x += xabstand*turn;
                    current.gObject.transform.position = new Vector3(current.gObject.transform.position.x + xabstand*turn, current.gObject.transform.position.y, current.gObject.transform.position.z);

                }

                // The return path is drawn right to left on a row one yabstand above the highest
                // object between endnode and this node. Example: this node at y 0.8, highest
                // object at 0.92, yabstand 0.06 gives 2 rows, so y becomes 0.8 + 0.06 + 0.12 =
                // 0.98.
                float xold = x, yold = y;
                if (xabstand > 0)
                {
                    xabstand *= -1;
                }
                // This local ymax shadows the field; it holds the height returned by getYMax and
                // is then turned into a count of rows above this node.
                float ymax = getYMax(ret.endnode, current.id);
                ymax = (ymax - current.gObject.transform.position.y) / yabstand;
                y = y + yabstand + ymax * yabstand;
                petriNet(ausgehenderKnoten(current, ret.loopPath),mergeplace,false,closingNode);
                // Cursor and step sign are restored so the other successor continues from this
                // node's own position, going right.
                x = xold;
                y = yold;
                if (xabstand < 0)
                {
                    xabstand *= -1;
                }


                // Whichever successor was not the loop path is walked next, on the original row.
                if (ret.loopPath == 0)
                {
                    petriNet(ausgehenderKnoten(current, 1),mergeplace,false,closingNode);
                }
                if (ret.loopPath == 1)
                {
                    petriNet(ausgehenderKnoten(current, 0),mergeplace,false,closingNode);
                }
                // Returning here skips the split handling below, which would otherwise walk both
                // successors again.
                return;

            }


        }
        // Covers every split with more than one successor, including a two-way split that did not
        // test as a loop.
        if (ausgehend > 1)
        {
            //Ausführung der Folgeknoten

            float xold = x, yold = y;
            float xleft = x;
            // closing is where the branches meet; each branch walk is started with mergeplace
            // false, so only the closing check ends it.
            node closing = getClosing(current);
            print("CLOSING NODE"+closing.label);

            for (int i = 0; i < ausgehend; i++)
            {
                print("DURCHLAUf"+i);
                petriNet(ausgehenderKnoten(current, i),false,false, closing);
                // Each next branch starts one row above the highest y drawn so far, and x goes
                // back to the split's position; xleft keeps the furthest x any branch reached.
                y = ymax+ yabstand;

                if (x > xleft)
                {
                    xleft = x;
                }
                x = xold;
            }
            // The walk continues one step past the rightmost branch end, back on the split's own
            // row, from the node where the last branch stopped.
            x = xleft;
            y = yold;
            // drawone=true lets the join node through the mergeplace check once, so the walk
            // continues past it, up to the closing node of an enclosing split.
            petriNet(lastnode, mergeplace,true, closingNode);
        }

    }
    /// <summary>
    /// Call counter for the current net, checked at the top of petriNet and reset by
    /// petriNetInitialize.
    /// </summary>
    int abbruch = 0;
    /// <summary>
    /// Debug hook: pressing D prints the ids on the shortest path from the first node labelled
    /// START to the first labelled END, using the current nodes and edges. Both labels must be
    /// present in nodes.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            int k = 0;
            for (; k < nodes.Count; k++)
            {
                if (nodes[k].label == "START")
                {
                    print("START SHIT");
                    break;
                }
            }

            int l = 0;
            for (; l < nodes.Count; l++)
            {
                if (nodes[l].label == "END")
                {
                    print("START SHIT");
                    break;
                }
            }

            List<node> ret = Dijkstra(nodes[k], nodes[l]);
            foreach (node n in ret)
            {
                print("DK "+ n.id);
            }
        }
    }
    /// <summary>
    /// Shortest path by edge count from start to end over the outgoing edges in edges. Candidates
    /// are all of nodes plus any edge endpoint missing from it, each starting at float.MaxValue,
    /// and every step costs 1. The result runs from start to end; an end that no edge reaches is
    /// returned alone, and an end outside the candidate set yields an empty list.
    /// </summary>
    public List<node> Dijkstra(node start, node end)
    {
        List<node> ret = new List<node>();
        // Identical endpoints need no search: the path is start alone.
        if (start == end)
        {
            ret.Add(start);
            return ret;
        }
        List<node> toCheck = new List<node>();
        Dictionary<node, node> pathing = new Dictionary<node, node>();
        Dictionary<node, float> distances = new Dictionary<node, float>();

        for (int i = 0; i < nodes.Count; i++)
        {
            node node = nodes[i];
            toCheck.Add(node);
            distances.Add(node, float.MaxValue);
        }


        for (int i = 0; i < edges.Count; i++)
        {
            node node = edges[i].a;
            if (!distances.ContainsKey(node))
            {
                toCheck.Add(node);
                distances.Add(node, float.MaxValue);
            }
            node nodeb = edges[i].b;
            if (!distances.ContainsKey(nodeb))
            {
                toCheck.Add(nodeb);
                distances.Add(nodeb, float.MaxValue);
            }
        }

        // Only start gets a finite distance, so it is the first node taken.
        distances[start] = 0;
        while (toCheck.Count != 0)
        {
            // Sorting by distance on every pass keeps the nearest unvisited node at index 0;
            // OrderBy is stable, so ties keep their previous order.
            toCheck = toCheck.OrderBy(node => distances[node]).ToList<node>();
            node current = toCheck[0];
            toCheck.Remove(current);
            // Reaching end stops the search: the path is rebuilt backwards through pathing, each
            // node inserted at the front, so it reads from start to end.
            if (current == end)
            {
                foreach (KeyValuePair<node, node> kp in pathing)
                {
                    print(kp.Key.id + " -> " + kp.Value.id);
                }
                while (pathing.ContainsKey(current))
                {
                    ret.Insert(0, current);
                    current = pathing[current];
                }
                ret.Insert(0, current);
                break;
            }

            for (int i=0;i<anzahlAnausgehendenKnoten(current); i++)
            {
                node neighbour = ausgehenderKnoten(current ,i);
                // Only nodes still in toCheck are relaxed; finished nodes keep their distance and
                // predecessor.
                if (toCheck.Contains(neighbour))
                {
                    // Every edge counts as one step, so this finds the path with the fewest edges.
                    float stepsize = 1;
                    float dist = distances[current] + stepsize;
                    if (dist < distances[neighbour])
                    {
                        distances[neighbour] = dist;
                        pathing[neighbour] = current;
                    }
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Returns the target of the i-th edge (0-based, in edges list order) whose source is current,
    /// or null when current has i or fewer outgoing edges. Successor numbers, and so loopPath and
    /// branch order, therefore follow the order of the edge list.
    /// </summary>
    public node ausgehenderKnoten(node current, int i = 0)
    {
        int runter = -1;
        foreach (edge e in edges)
        {
            if (e.a == current)
            {
                runter++;
                if (runter == i)
                {
                    return e.b;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Counts edges whose source is current with a full scan of edges; petriNet, checkIfLoopMain
    /// and Dijkstra call it inside their loops.
    /// </summary>
    public int anzahlAnausgehendenKnoten(node current)
    {
        int ausgehende = 0;
        foreach (edge e in edges)
        {
            if (e.a == current)
            {
                ausgehende++;
            }
        }
        return ausgehende;
    }
    /// <summary>
    /// Counts edges whose target is current; more than one marks a join for petriNet's merge check
    /// and checkIfLoopMain's opening count.
    /// </summary>
    public int anzahlReinkommenderKnoten(node current)
    {
        int eingehende = 0;
        foreach (edge e in edges)
        {
            if (e.b == current)
            {
                eingehende++;
            }
        }
        return eingehende;
    }
    /// <summary>
    /// Highest world y among the children of currentNodes from the one named start up to, but not
    /// including, the one named end, in child order. Returns −5000 when no such child is passed; if
    /// end does not come after start, the scan runs to the last child.
    /// </summary>
    public float getYMax(string start, string end)
    {
        float ymax = -5000;
        bool searching = false;
        foreach (Transform child in currentNodes.transform)
        {

            if (child.gameObject.name == start)
            {
                searching = true;
            }
            if (child.gameObject.name == end)
            {
                searching = false;
            }

            if (searching && ymax < child.gameObject.transform.position.y)
            {
                ymax = child.gameObject.transform.position.y;
            }
        }
        return ymax;
    }
    /// <summary>
    /// Finds where a split's branches meet: Dijkstra gives the shortest paths from the first and
    /// second successors to the first node labelled END, and the first node on the first path that
    /// also lies on the second is returned. Example: paths A, C, D, END and B, D, END give D. Only
    /// successors 0 and 1 are compared, and null is returned when the paths share nothing.
    /// </summary>
    public node getClosing(node current)
    {
        int ausgehend = anzahlAnausgehendenKnoten(current);
        List<List<node>> pathNodes = new List<List<node>>();
        pathNodes.Add(new List<node>());
        pathNodes.Add(new List<node>());
        int i = 0;
        // i ends at the first node labelled END; without one it equals nodes.Count and nodes[i]
        // below is out of range.
        for ( ; i < nodes.Count; i++)
        {
            if (nodes[i].label == "END")
            {
                break;
            }
        }

        print("Check Node "+current.id);
        for (int j = 0; j < 2; j++)
        {
            // The debug prints read both successors' ids, so current must have at least two
            // outgoing edges.
            print("Ausgehend " + ausgehenderKnoten(current, j).id);

            pathNodes[j] = Dijkstra(ausgehenderKnoten(current, j),
                nodes[i]);
            foreach(node d in pathNodes[j])
            {
                print("Footprint "+j+" "+d.id);

            }
        }

        foreach (node a in pathNodes[0])
        {
            foreach (node b in pathNodes[1])
            {
                if (b == a){
                    return a;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Tries each successor in turn with a fresh loopReturn and returns the first walk that reaches
    /// an already drawn node, with loopPath set to that successor's index. If none does, isLoop is
    /// false and loopPath stays 0.
    /// </summary>
    public loopReturn checkIfLoop(node current)
    {
        int ausgehend = anzahlAnausgehendenKnoten(current);
        loopReturn ret = new loopReturn();
        for (int i=0; i< ausgehend; i++)
        {
             ret = new loopReturn();
            ret = checkIfLoopMain(ausgehenderKnoten(current, i), ret);
            if (ret.isLoop)
            {
                print("Loop path " + i);
                ret.loopPath = i;
                return ret;
            }
        }
        ret.isLoop = false;
        return ret;
    }
    /// <summary>
    /// Follows one route forward from current without drawing anything. Reaching a node already
    /// drawn under currentNodes means the route leads back into the drawing, so the split is a loop
    /// ending there; a node with no successors ends the search with no loop.
    /// </summary>
    public loopReturn checkIfLoopMain(node current, loopReturn loopret)
    {
        foreach (Transform child in currentNodes.transform)
        {
            if (child.gameObject.name == current.id)
            {
                loopret.endnode = current.id;
                loopret.isLoop = true;
                return loopret;
            }
        }

        if (anzahlAnausgehendenKnoten(current) == 0) {
            loopret.isLoop = false;
            return loopret;
        }
        int ausgehend = anzahlAnausgehendenKnoten(current);
        // countOpenings tracks unmatched splits on the route, starting at 1 for the split being
        // tested: each further split adds one, and each node with several incoming edges removes
        // one. At 0 the route has reached the join of the tested split, so it is a forward branch,
        // not a loop.
        if (anzahlReinkommenderKnoten(current) > 1)
        {
            loopret.countOpenings -=1;
            if (loopret.countOpenings == 0)
            {
                loopret.isLoop = false;
                return loopret;
            }
        }
        if(ausgehend == 1)
        {
            // countLongestPath counts the single-successor nodes passed on the route; petriNet
            // uses it as the length of the loop's return path.
            loopret.countLongestPath += 1;
            return checkIfLoopMain(ausgehenderKnoten(current, 0), loopret);

        }
        else
        {
            loopret.countOpenings += 1;
            // At an inner split one successor is chosen at random (Range with int arguments
            // excludes the upper bound), so the loop verdict and the counts can differ between
            // runs.
            int rand = UnityEngine.Random.Range(0, ausgehend);
            print(("RAAAAAAAAANDOM: "+ rand));
            return checkIfLoopMain(ausgehenderKnoten(current, rand), loopret);
        }
        
    }
    /// <summary>
    /// Result of a loop check: whether a successor leads back, which successor it is (loopPath),
    /// the id it reaches (endnode), and the two counters kept by checkIfLoopMain.
    /// </summary>
    public class loopReturn
    {
        public bool isLoop;
        public int loopPath;
        public string endnode;
        public int countLongestPath;
        public int countOpenings;

        public loopReturn()
        {
            countLongestPath = 0;
            // The opening count starts at 1 to stand for the split whose successor is being
            // tested.
            countOpenings = 1;
        }
    }
    /// <summary>
    /// Attribute pass for petriNet: the same scale UI, category and range work as at the start of
    /// paint, but over Transition as well as Call nodes and without a PosX category list. It draws
    /// the axis labels at the cursor as it stands and returns the lists and ranges instead of
    /// placing nodes.
    /// </summary>
    public attributeReturn drawAttributes(MyDictonary manipulators3D)
    {
        
        // Stored on the field so petriNet and nameVertex read the same mapping afterwards.
        this.manipulators3D = manipulators3D;


        List<string> viewY = new List<string>();
        List<string> viewZ = new List<string>();

        MyDictonaryFloat minmax = new MyDictonaryFloat();
        scalingUI.SetActive(false);
        xAchse3D.SetActive(false);
        yAchse3D.SetActive(false);
        zAchse3D.SetActive(false);
        foreach (KeyValuePair<string, MyValue> featureMap in manipulators3D)
        {
            if (featureMap.Key == "ScaleX" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(1).GetComponent<Text>().text = featureMap.Value.Value1;

                xAchse3D.SetActive(true);
                xAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "X: " + featureMap.Value.Value1;
                xAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();

            }
            if (featureMap.Key == "ScaleY" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(3).GetComponent<Text>().text = featureMap.Value.Value1;
                yAchse3D.SetActive(true);
                yAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "Y: " + featureMap.Value.Value1;
                yAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }
            if (featureMap.Key == "ScaleZ" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(5).GetComponent<Text>().text = featureMap.Value.Value1;
                zAchse3D.SetActive(true);
                zAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "Z: " + featureMap.Value.Value1;
                zAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }

            if (featureMap.Value.Value2 == "Discrete Mapping" && featureMap.Key == "PosY")

            {
                viewY = getAllAggregations(nodes, featureMap.Value.Value1);

            }
            else if (featureMap.Value.Value2 == "Discrete Mapping" && featureMap.Key == "PosZ")


            {
                viewZ = getAllAggregations(nodes, featureMap.Value.Value1);


            }
            else if (featureMap.Value.Value1 != "None")
            {
                // Sentinel start values; the first loop then sets min and max to the value of the
                // last Call or Transition holding the argument.
                float min = 99999f;
                float max = -99999f;
                for (int m = 0; m < nodes.Count; m++)
                {
                    if (nodes[m].type == "Call" && nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                    {
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out min);
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out max);

                    } 
                    if (nodes[m].type == "Transition" && nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                    {
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out min);
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out max);

                    }
                }
                // Call and Transition nodes both widen the range, each counting as 0 when it lacks
                // the argument or the value does not parse.
                for (int m = 0; m < nodes.Count; m++)
                {
                    if (nodes[m].type == "Call")
                    {
                        print("FIRST");
                        float current = 0;
                        if (nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                        {
                            float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out current);
                        }
                        if (current > max)
                        {
                            max = current;
                        }
                        else if (current < min)
                        {
                            min = current;
                        }
                    }
                    if (nodes[m].type == "Transition")
                    {
                        print("FIRST");
                        float current = 0;
                        if (nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                        {
                            float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out current);
                        }
                        if (current > max)
                        {
                            max = current;
                        }
                        else if (current < min)
                        {
                            min = current;
                        }
                    }
                }
                // A range of one value is widened to one, so its nodes sit at the start of the axis.
                minmax.Add(featureMap.Key, min, max == min ? min + 1 : max);
            }
        }
        // Category labels and axis titles use the cursor as petriNetInitialize found it, since x,
        // y and z are not reset in this path.
        for (int m = 0; m < viewZ.Count; m++)
        {
            GameObject textViewZ = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "Role"), new Vector3(0, 0f, 0f), Quaternion.Euler(new Vector3()));
            textViewZ.transform.position = new Vector3(x + 0.1f, y - 0.045f, z + zabstand * m);
            textViewZ.name = name;
            textViewZ.transform.parent = argumentFolder.transform;
            textViewZ.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = viewZ[m];
            textViewZ.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        if (viewZ.Count >= 1)
        {
            GameObject textViewZLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "View"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 0f)));
            textViewZLine.transform.position = new Vector3(x + 0.025f, y - 0.045f, z);
            textViewZLine.name = "View: " + manipulators3D["PosZ"].Value1;
            textViewZLine.transform.parent = clearFolder.transform;
            textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosZ"].Value1;
            textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        else if (manipulators3D.ContainsKey("PosZ"))
        {
            if (manipulators3D["PosZ"].Value1 != "None")
            {
                GameObject textViewZLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "ViewMinMax"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 0f)));
                textViewZLine.transform.position = new Vector3(x + 0.025f, y - 0.045f, z);
                textViewZLine.name = "View: " + manipulators3D["PosZ"].Value1;
                textViewZLine.transform.parent = clearFolder.transform;
                textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosZ"].Value1;
                textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }
        }
        for (int m = 0; m < viewY.Count; m++)
        {
            GameObject textViewY = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "AggregationLabel"), new Vector3(0, 0f, 0f), Quaternion.Euler(new Vector3()));
            textViewY.transform.position = new Vector3(x - 0.09f, y + yabstand * m, z);
            textViewY.name = name;
            textViewY.transform.parent = argumentFolder.transform;
            textViewY.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = viewY[m];
            textViewY.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
            textViewY.transform.GetChild(2).gameObject.GetComponent<SimpleHelvetica>().Text = viewY[m];
            textViewY.transform.GetChild(2).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        if (viewY.Count >= 1)
        {
            GameObject textViewYLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "View"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 90f)));
            textViewYLine.transform.position = new Vector3(x - 0.15f, y + 0.08f, z - 0.05f);
            textViewYLine.name = "View: " + manipulators3D["PosY"].Value1;
            textViewYLine.transform.parent = clearFolder.transform;
            textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosY"].Value1;
            textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        else if (manipulators3D.ContainsKey("PosY"))
        {
            if (manipulators3D["PosY"].Value1 != "None")
            {
                GameObject textViewYLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "ViewMinMax"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 90f)));
                textViewYLine.transform.position = new Vector3(x - 0.15f, y + 0.08f, z - 0.05f);
                textViewYLine.name = "View: " + manipulators3D["PosY"].Value1;
                textViewYLine.transform.parent = clearFolder.transform;
                textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosY"].Value1;
                textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();

            }
        }

        // Here only None is excluded, so an empty argument name also widens xabstand to 0.15.
        if (manipulators3D["ScaleX"].Value1 != "None")
        {
            xabstand = 0.15f;
        }
        // The returned lists are empty rather than null when an axis is not discrete, which
        // petriNet's Count checks rely on.
        attributeReturn ret = new attributeReturn();
        ret.posYAggregation= viewY;
        ret.posZAggregation = viewZ;
        ret.minMaxValues = minmax;
        return ret;
    }
    /// <summary>
    /// Carrier for drawAttributes' output; the constructor starts with empty lists and an empty
    /// range dictionary.
    /// </summary>
    public class attributeReturn
    {
        public List<string> posYAggregation;
        public List<string> posZAggregation;
        public MyDictonaryFloat minMaxValues;


        public attributeReturn()
        {
            posYAggregation = new List<string>();
            posZAggregation = new List<string>();
            minMaxValues = new MyDictonaryFloat();
        }
    }
    /// <summary>
    /// Main sequential layout. Nodes are drawn in list order. nodesBefore holds 1-based node
    /// positions, and a node's drawn child sits at position minus one. Every branch below reads
    /// positions from earlier children, so one child per node in list order must hold.
    /// </summary>
    public System.Collections.IEnumerator paint(List<node> nodes, List<string> currentPosition, MyDictonary manipulators3D, List<edge>edges = null)
    {
        print("Painting ");
        // Yields once before drawing, so the layout begins on the coroutine's next step.
        yield return true;
        this.nodes = nodes;
        this.manipulators3D = manipulators3D;
        createFolders();
        x = xstart;
        y = ystart;
        z = zstart;
        Vector3 lastPoint = new Vector3(0, 0, 0);


        // Type of the previous node; after a LoopEnd, the next edge starts from the matching Loop
        // object instead of the LoopEnd.
        string lastNodeType = "";

        // Timer for the Draw Time message printed after the node loop.
        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();



        // Set when PosY is discrete: rows then come from categories, so the branch and loop code
        // below leaves y alone.
        bool aggregatedposY = false;

        List<string> viewY = new List<string>();
        List<string> viewZ = new List<string>();

        MyDictonaryFloat minmax = new MyDictonaryFloat();
        scalingUI.SetActive(false);
        xAchse3D.SetActive(false);
        yAchse3D.SetActive(false);
        zAchse3D.SetActive(false);
        // Same mapping pass as in simpleGraph, but without a PosX category list; paint has no PosX
        // placement, since x only steps.
        foreach (KeyValuePair<string, MyValue> featureMap in manipulators3D)
        {
            if (featureMap.Key == "ScaleX" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(1).GetComponent<Text>().text = featureMap.Value.Value1;
                xAchse3D.SetActive(true);
                xAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text ="X: "+ featureMap.Value.Value1;
                xAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();

            }
            if (featureMap.Key == "ScaleY" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(3).GetComponent<Text>().text = featureMap.Value.Value1;
                yAchse3D.SetActive(true);
                yAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "Y: " + featureMap.Value.Value1;
                yAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }
            if (featureMap.Key == "ScaleZ" && featureMap.Value.Value1 != "None" && featureMap.Value.Value1 != "")
            {
                scalingUI.SetActive(true);
                scalingUI.transform.GetChild(5).GetComponent<Text>().text = featureMap.Value.Value1;
                zAchse3D.SetActive(true);
                zAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Text = "Z: " + featureMap.Value.Value1;
                zAchse3D.transform.GetChild(0).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }

            if (featureMap.Value.Value2 == "Discrete Mapping" && featureMap.Key == "PosY")

            {
                viewY = getAllAggregations(nodes, featureMap.Value.Value1);
                aggregatedposY = true;

            }
            else if (featureMap.Value.Value2 == "Discrete Mapping" && featureMap.Key == "PosZ")


            {
                   viewZ = getAllAggregations(nodes, featureMap.Value.Value1);


            }
            else if (featureMap.Value.Value1 != "None")
            {
                // Sentinel start values, replaced by the first loop with the last Call node's
                // value, as in simpleGraph.
                float min = 99999f;
                float max = -99999f;
                for (int m = 0; m < nodes.Count; m++)
                {
                    if (nodes[m].type == "Call" && nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                    {
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out min);
                        float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out max);

                    }
                }
                for (int m = 0; m < nodes.Count; m++)
                {
                    if (nodes[m].type == "Call")
                    {
                        print("FIRST");
                        float current = 0;
                        if (nodes[m].arguments.ContainsKey(featureMap.Value.Value1))
                        {
                            float.TryParse(nodes[m].arguments[featureMap.Value.Value1], out current);

                           
                        }
                        if (current > max)
                        {
                            max = current;
                        }
                        else if (current < min)
                        {
                            min = current;
                        }
                    }
                }

                 // A range of one value is widened to one, so its nodes sit at the start of the axis.
                 minmax.Add(featureMap.Key, min, max == min ? min + 1 : max);
                

            }

        }

        // Category labels are drawn at the origin cursor set above, before any node moves it.
        for (int m = 0; m < viewZ.Count; m++)
        {
            GameObject textViewZ = (GameObject)Instantiate(Resources.Load(ModelElementFolder+ "Role"), new Vector3(0, 0f, 0f), Quaternion.Euler(new Vector3()));
            textViewZ.transform.position = new Vector3(x + 0.1f, y - 0.045f, z + zabstand * m);
            textViewZ.name = name;
            textViewZ.transform.parent = argumentFolder.transform;
            textViewZ.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = viewZ[m];
            textViewZ.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        if (viewZ.Count >= 1)
        {
            GameObject textViewZLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "View"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 0f)));
            textViewZLine.transform.position = new Vector3(x + 0.025f, y - 0.045f, z);
            textViewZLine.name ="View: " + manipulators3D["PosZ"].Value1;
            textViewZLine.transform.parent = clearFolder.transform;
            textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: "+ manipulators3D["PosZ"].Value1;
            textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        else if (manipulators3D.ContainsKey("PosZ"))
        {
            if (manipulators3D["PosZ"].Value1 != "None")
            {
                GameObject textViewZLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "ViewMinMax"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 0f)));
                textViewZLine.transform.position = new Vector3(x + 0.025f, y - 0.045f, z);
                textViewZLine.name = "View: " + manipulators3D["PosZ"].Value1;
                textViewZLine.transform.parent = clearFolder.transform;
                textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosZ"].Value1;
                textViewZLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
            }
        }
        for (int m=0;m<viewY.Count; m++)
        {
            GameObject textViewY = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "AggregationLabel"), new Vector3(0, 0f, 0f), Quaternion.Euler(new Vector3()));
            textViewY.transform.position = new Vector3(x -0.09f, y + yabstand * m, z);
            textViewY.name = name;
            textViewY.transform.parent = argumentFolder.transform;
            textViewY.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = viewY[m];
            textViewY.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
            textViewY.transform.GetChild(2).gameObject.GetComponent<SimpleHelvetica>().Text = viewY[m];
            textViewY.transform.GetChild(2).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        if (viewY.Count >= 1)
        {
            GameObject textViewYLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "View"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 90f)));
            textViewYLine.transform.position = new Vector3(x - 0.15f, y + 0.08f, z - 0.05f);
            textViewYLine.name = "View: " + manipulators3D["PosY"].Value1;
            textViewYLine.transform.parent = clearFolder.transform;
            textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosY"].Value1;
            textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();
        }
        else if (manipulators3D.ContainsKey("PosY"))
        {
            if (manipulators3D["PosY"].Value1 != "None")
            {
                GameObject textViewYLine = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "ViewMinMax"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3(0f, -90f, 90f)));
                textViewYLine.transform.position = new Vector3(x - 0.15f, y + 0.08f, z - 0.05f);
                textViewYLine.name = "View: " + manipulators3D["PosY"].Value1;
                textViewYLine.transform.parent = clearFolder.transform;
                textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Text = "View: " + manipulators3D["PosY"].Value1;
                textViewYLine.transform.GetChild(1).gameObject.GetComponent<SimpleHelvetica>().Reset();

            }
        }

        // Only None is excluded, so an empty ScaleX name also widens the column step to 0.15, and
        // the wider step stays on the field afterwards.
        if(manipulators3D["ScaleX"].Value1 != "None")
        {
            xabstand = 0.15f;
        }

        // Nodes are handled in list order by type, and each handled type adds exactly one child to
        // currentNodes, which keeps child index equal to list index.
        for (int i = 0; i < nodes.Count; i++)
        {
            if (lastNodeType == "LoopEnd")
            {
                // i − 2 starts below the LoopEnd at i − 1 so it is not counted; since child index
                // equals list index, the returned Loop index also selects its drawn object.
                lastPoint = currentNodes.transform.GetChild(getStart(i - 2, "Loop")).position;
            }
            // Call and Transition nodes become mapped, scaled and labelled boxes one xabstand
            // right of the previous element.
            if (nodes[i].type == "Call" || nodes[i].type == "Transition")
            {


                x += xabstand;

                float time = 0;
                if (nodes[i].arguments.ContainsKey("time"))
                {
                    float.TryParse(nodes[i].arguments["time"], out time);
                }
  


                


                // PosZ and PosY are mapped as in simpleGraph, except that relative y spans only
                // 0.3 here.
                if (manipulators3D["PosZ"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["PosZ"].Value1))
                {
                    if(viewZ.Count> 0)
                    {
                        z = zstart + zabstand * viewZ.IndexOf(nodes[i].arguments[manipulators3D["PosZ"].Value1]);
                    }
                    else if(manipulators3D["PosZ"].Value2 == "Relative Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["PosZ"].Value1]);
                        float min = minmax["PosZ"].Value1;
                        float max = minmax["PosZ"].Value2;
                        float realtivePostion = (relaltiveValue - min) / (max - min);
                        z = zstart + realtivePostion * 0.3f;
                    }
                    else if (manipulators3D["PosZ"].Value2 == "Direct Mapping")
                    {
                        float directValue = float.Parse(nodes[i].arguments[manipulators3D["PosZ"].Value1]);
                        z = zstart + (directValue/10);
                    }
                }
   
                if (manipulators3D["PosY"].Value1 != "None")
                {
                    if(nodes[i].arguments.ContainsKey(manipulators3D["PosY"].Value1))
                    {
                        if (viewY.Count > 0)
                        {
                            y = ystart + yabstand * viewY.IndexOf(nodes[i].arguments[manipulators3D["PosY"].Value1]);
                        }
                        else if (manipulators3D["PosY"].Value2 == "Relative Mapping")
                        {
                            float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["PosY"].Value1]);
                            float min = minmax["PosY"].Value1;
                            float max = minmax["PosY"].Value2;
                            float realtivePostion = (relaltiveValue - min) / (max - min);
                            y = ystart + realtivePostion * 0.3f;
                        }
                        else if (manipulators3D["PosY"].Value2 == "Direct Mapping")
                        {
                            float directValue = float.Parse(nodes[i].arguments[manipulators3D["PosY"].Value1]);
                            // Direct y example: a value of 4 gives y = 0.8 + 0.4 = 1.2.
                            y = ystart + (directValue/10);
                        }
                    }
                    else
                    {
                        y = ystart;
                    }
                }

                
                GameObject vertex = drawVertex(new Vector3(x, y, z), "Node", nodes[i].id);

                // The scale steps match simpleGraph's: ScaleX lengthens the box along local z,
                // ScaleY grows its height and moves the top and bottom labels, ScaleZ grows local
                // x and moves front and back labels.
                if (manipulators3D["ScaleX"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["ScaleX"].Value1))
                {
                    if (manipulators3D["ScaleX"].Value2 == "Relative Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleX"].Value1]);
                        float min = minmax["ScaleX"].Value1;
                        float max = minmax["ScaleX"].Value2;
                        print("Min "+ min+ " Max "+ max);

                        float realtivePostion = (relaltiveValue - min) / (max - min);
                        print("ScaleX " + realtivePostion);
                        vertex.transform.GetChild(0).transform.localScale += new Vector3(0, 0, realtivePostion * (0.1f*0.84027984f));
                    }
                    else if (manipulators3D["ScaleX"].Value2 == "Direct Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleX"].Value1]);
                        vertex.transform.GetChild(0).transform.localScale += new Vector3(0, 0, vertex.transform.GetChild(0).transform.localScale.z * relaltiveValue);
                    }
                }
                if (manipulators3D["ScaleY"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["ScaleY"].Value1))
                {
                    if (manipulators3D["ScaleY"].Value2 == "Relative Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleY"].Value1]);
                        float min = minmax["ScaleY"].Value1;
                        float max = minmax["ScaleY"].Value2;
                        float realtivePostion = (relaltiveValue - min) / (max - min);
                        print("ScaleY " + realtivePostion);
                        vertex.transform.GetChild(0).transform.localScale += new Vector3(0, realtivePostion*0.04f, 0);
                        vertex.transform.GetChild(3).transform.position += new Vector3(0, realtivePostion * 0.04f/2, 0);
                        vertex.transform.GetChild(4).transform.position += new Vector3(0, -realtivePostion * 0.04f / 2, 0);
                    }
                    else if (manipulators3D["ScaleY"].Value2 == "Direct Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleY"].Value1]);
                        vertex.transform.GetChild(0).transform.localScale += new Vector3(0, relaltiveValue/10, 0);
                        vertex.transform.GetChild(3).transform.position += new Vector3(0, relaltiveValue/10 / 2, 0);
                        vertex.transform.GetChild(4).transform.position += new Vector3(0, -relaltiveValue/10 / 2, 0);
                    }
                }

                if (manipulators3D["ScaleZ"].Value1 != "None" && nodes[i].arguments.ContainsKey(manipulators3D["ScaleZ"].Value1))
                {
                    if (manipulators3D["ScaleZ"].Value2 == "Relative Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleZ"].Value1]);
                        float min = minmax["ScaleZ"].Value1;
                        float max = minmax["ScaleZ"].Value2;
                        print("Min " + min + " Max " + max);
                        float realtivePostion = (relaltiveValue - min) / (max - min);
                        print("ScaleY " + realtivePostion);
                        vertex.transform.GetChild(0).transform.localScale += new Vector3(realtivePostion * 0.04f, 0, 0);
                        vertex.transform.GetChild(1).transform.position += new Vector3(0, 0, -realtivePostion * 0.04f / 2);
                        vertex.transform.GetChild(2).transform.position += new Vector3(0, 0, realtivePostion * 0.04f / 2);

                    }
                    else if (manipulators3D["ScaleZ"].Value2 == "Direct Mapping")
                    {
                        float relaltiveValue = float.Parse(nodes[i].arguments[manipulators3D["ScaleZ"].Value1]);
                        vertex.transform.GetChild(0).transform.localScale += new Vector3(relaltiveValue / 10, 0, 0);
                        vertex.transform.GetChild(1).transform.position += new Vector3(0, 0, -relaltiveValue / 10 / 2);
                        vertex.transform.GetChild(2).transform.position += new Vector3(0, 0, relaltiveValue / 10 / 2);
                    }
                }
                if (nodes[i].arguments.ContainsKey("color"))
                {
                    // A node carrying a color argument is tinted with the fixed colour only when
                    // this runs within one second of realtimesincestart; colorNodes matches by id
                    // among the children drawn so far.
                    if (Time.realtimeSinceStartup - realtimesincestart < 1)
                    {
                        List<string> current = new List<string>();
                        current.Add(nodes[i].id);
                        colorNodes(current,"#f44242");
                    }
                  

                }
                if (nodes[i].arguments.ContainsKey("moveLNdF"))
                {
                    int times = 0;
                    int.TryParse(nodes[i].arguments["moveLNdF"], out times);
                    // Draws times − 1 extra LoopExe markers behind the node, 0.05 apart in z.
                    // Example: moveLNdF 3 gives markers at z and z + 0.05. They hang under the
                    // node's object, so they add no child to currentNodes.
                    for(int k = 0; k < times-1; k++)
                    {
                        // LoopExe loads from the Resources root, without the ModelElementFolder
                        // prefix.
                        GameObject loopMarker = (GameObject)Instantiate(Resources.Load( "LoopExe"), new Vector3(0f, 0f, 0f), Quaternion.Euler(new Vector3()));
                        loopMarker.transform.position = new Vector3(x, y, z + (float)(k * 0.05));
                        loopMarker.name = "Loop"+k;
                        loopMarker.transform.parent = vertex.transform;
                       
                    }
                }

                // Labels are filled after scaling, so breakText's offsets add to any label moves
                // made by ScaleY or ScaleZ.
                nameVertex(vertex, "LabelFront", 1, nodes[i]);
                nameVertex(vertex, "LabelTop", 3, nodes[i]);
                nameVertex(vertex, "LabelBack", 2, nodes[i]);
                nameVertex(vertex, "LabelBottom", 4, nodes[i]);



                // The edge ends 0.04 left of the box centre, and after a Call lastPoint is set
                // 0.04 right of it, so edges meet the box sides.
                drawLine(lastPoint, new Vector3(x - 0.04f, y, z), "", true);

            }
            else if (nodes[i].type == "ParallelBranch")
            {
                // x is 0.1 right of the object at the branch's first predecessor position
                // (1-based, hence − 1); z comes from the element just before the enclosing
                // Parallel.
                x = currentNodes.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x + 0.1f;
                z = currentNodes.transform.GetChild(getStart(i, "Parallel") - 1).position.z;
                if (!aggregatedposY){
                    // Unless rows come from discrete PosY, the branch goes one row above the
                    // highest of the elements before it: getMax treats begin and end as 1-based
                    // positions, so it reads children getStart − 1 through i − 2.
                    y = getMax(getStart(i, "Parallel"), i, "y");
                    y += yabstand;
                }

                GameObject vertex = drawVertex(new Vector3(x, y, z), "Branch", "ParallelBranch");
                // The branch's edge starts at its first predecessor's object and is drawn without
                // an arrow.
                lastPoint = currentNodes.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPoint, new Vector3(x, y, z));



            }
            else if (nodes[i].type == "ParallelJoin")
            {
                // The join returns to the Parallel's own row, unless rows come from discrete PosY.
                if (!aggregatedposY)
                    y = currentNodes.transform.GetChild(getStart(i - 1, "Parallel")).position.y;
                // The join sits one xabstand right of the rightmost predecessor, so no branch runs
                // past it.
                x = getMax(nodes[i].nodesBefore, "x");
                x += xabstand;
                z = currentNodes.transform.GetChild(getStart(i - 1, "Parallel") - 1).position.z;

                GameObject vertex = drawVertex(new Vector3(x, y, z), "Parallel", "ParallelJoin");
                for (int k = 0; nodes[i].nodesBefore.Count > k; k++)
                {
                    // A LoopEnd predecessor is replaced by its Loop object, so the incoming edge
                    // leaves from the start of the loop.
                    lastPoint = getNodeBeforeLoopEnds(i,k);
                    drawLine(lastPoint, new Vector3(x - 0.013f, y, z), "", true);
                }
            }
            else if (nodes[i].type == "Parallel")
            {

                // A Parallel opener steps right and takes an arrowed edge from the previous
                // element; its branches are placed by the ParallelBranch case.
                x += xabstand;
                GameObject vertex = drawVertex(new Vector3(x, y, z), "Parallel", "Parallel");

                drawLine(lastPoint, new Vector3(x - 0.013f, y, z), "", true);
            }
            else if (nodes[i].type == "XOR")
            {
                // An XOR opener is drawn like a Parallel, with the XOR prefab.
                x += xabstand;
                GameObject vertex = drawVertex(new Vector3(x, y, z), "XOR", "XOR");
                drawLine(lastPoint, new Vector3(x - 0.013f, y, z), "", true);
            }
            else if (nodes[i].type == "XORBranch")
            {
               
                // XORBranch follows the ParallelBranch rules, matching its opener with getStart's
                // XOR counting.
                x = currentNodes.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x + 0.1f;
                z = currentNodes.transform.GetChild(getStart(i, "XOR") - 1).position.z;
                if (!aggregatedposY)
                {
                    y = getMax(getStart(i, "XOR"), i, "y");
                    y += yabstand;
                }
                GameObject vertex = drawVertex(new Vector3(x, y, z), "XORBranch", "XORBranch");
                lastPoint = currentNodes.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPoint, new Vector3(x, y, z));



            }
            else if (nodes[i].type == "XORJoin")
            {
               
                // XORJoin follows the ParallelJoin rules for its row, x and incoming edges.
                if (!aggregatedposY)
                    y = currentNodes.transform.GetChild(getStart(i - 1, "XOR")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x += xabstand;
                z = currentNodes.transform.GetChild(getStart(i - 1, "XOR") - 1).position.z;

                GameObject vertex = drawVertex(new Vector3(x, y, z), "XOR", "XORJoin");
                for (int k = 0; nodes[i].nodesBefore.Count > k; k++)
                {
                    lastPoint = getNodeBeforeLoopEnds(i, k);
                    drawLine(lastPoint, new Vector3(x - 0.013f, y, z), "", true);
                }

            }
            else if (nodes[i].type == "Loop")
            {

                // The loop body goes one row up; after the type chain, lastPoint is set back to
                // the Loop's own row.
                x += xabstand;
                GameObject vertex = drawVertex(new Vector3(x, y, z), "Loop", "Loop");
                drawLine(lastPoint, new Vector3(x - 0.013f, y, z));
                if (!aggregatedposY)
                {
                    y += yabstand;
                }

            }
            else if (nodes[i].type == "LoopEnd")
            {

                x += xabstand;
                // The LoopEnd takes its z from the element just before the matching Loop, the
                // level the loop was entered at.
                z = currentNodes.transform.GetChild(getStart(i - 1, "Loop") - 1).position.z;
                GameObject vertex = drawVertex(new Vector3(x, y, z), "Loop", "LoopEnd");
                drawLine(lastPoint, new Vector3(x, y, z));
                // A bracket from the Loop object over to the LoopEnd carries the loop-back arrow,
                // drawn with the loopendtobegin route.
                drawLine(currentNodes.transform.GetChild(getStart(i - 1, "Loop")).position, new Vector3(x , y, z), "loopendtobegin", true);
                if (!aggregatedposY)
                {
                    // y drops back by the row the Loop added, so the elements after the loop
                    // continue on the Loop's row.
                    y -= yabstand;
                }
            }
            else if (nodes[i].type == "Start")
            {


                // Start has no incoming edge; lastPoint is set from it after the type chain.
                x += xabstand;
                GameObject vertex = drawVertex(new Vector3(x, y, z), "Start", "START");


            }
            else if (nodes[i].type == "End")
            {


                x += xabstand;
                // End resets z to zstart, so the final edge may turn in z to reach it.
                z = zstart;
                GameObject vertex = drawVertex(new Vector3(x, y, z), "End", "END");
                drawLine(lastPoint, new Vector3(x - 0.013f, y, z), "", true);
            }
            else if (nodes[i].type == "Place")
            {
               

                // Places step right and are joined by a plain edge without an arrow; the object is
                // kept on the node.
                x += xabstand;
                GameObject vertex = drawVertex(new Vector3(x, y,z), "Place", "Place");


                drawLine(lastPoint, new Vector3(x, y, z));
                nodes[i].gObject = vertex;
            }


            // After a box, the next edge starts 0.04 right of its centre; other elements are left
            // from their centre.
            if (nodes[i].type == "Call" || nodes[i].type == "Transition")
            {
                lastPoint = new Vector3(x + 0.04f, y, z);
            }
            else
            {
                lastPoint = new Vector3(x, y, z);
            }
            lastNodeType = nodes[i].type;
            if (nodes[i].type == "Loop")
            {
                // A Loop raised y for its body, so lastPoint is taken one row lower, at the Loop
                // object's own height.
                lastPoint = new Vector3(x, y - yabstand, z);
            }

        }
         
        print("Draw Time: " + sw.ElapsedMilliseconds);

        print("Next");


    }
    /// <summary>
    /// Gives every child of currentNodes whose name is in currentPosition the activeNode material
    /// and then a colour parsed from the HTML colour string. Child 0 of each match must carry a
    /// Renderer.
    /// </summary>
    public void colorNodes(List<string> currentPosition, string colorhex)
    {
        foreach (Transform child in currentNodes.transform)
        {

            foreach (string currentNode in currentPosition)
            {
                if (child.name == currentNode)
                {
                    Color colorr = new Color();
                    ColorUtility.TryParseHtmlString(colorhex, out colorr);
                    child.transform.GetChild(0).gameObject.GetComponent<Renderer>().material = activeNode;
                    child.transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = colorr;

                }
            }

        }
    }
    /// <summary>
    /// Same match by name as the overload above, but only the activeNode material is applied.
    /// </summary>
    public void colorNodes(List<string> currentPosition)
    {
        foreach (Transform child in currentNodes.transform)
        {

            foreach (string currentNode in currentPosition)
            {
                if (child.name == currentNode)
                {
                    child.transform.GetChild(0).gameObject.GetComponent<Renderer>().material = activeNode;

                }
            }

        }
    }
    /// <summary>
    /// Instantiates ModelElementFolder + resourceToLoad at the origin with the given Euler
    /// rotation, then moves it, names it and parents it under currentNodes. The parent assignment
    /// keeps the world position, and the new object becomes the last child, which paint's index
    /// lookups depend on.
    /// </summary>
    public GameObject drawVertex(Vector3 position, string resourceToLoad, string name, Vector3 rotation = default)
    {
        GameObject vertex = (GameObject)Instantiate(Resources.Load(ModelElementFolder + resourceToLoad), new Vector3(0, 0, 0), Quaternion.Euler(rotation));

        vertex.transform.position = position;
        vertex.name = name;
        vertex.transform.parent = currentNodes.transform;
        return vertex;

    }
    /// <summary>
    /// Fills label child labelID from the mapping at labelPosition: None leaves it, Name uses the
    /// node label, ID the node id, and any other value the node argument of that name. A key
    /// missing from the mapping or an absent argument leaves the label untouched.
    /// </summary>
    public void nameVertex(GameObject cube, string labelPosition, int labelID, node currentnode)
    {
        if (manipulators3D.ContainsKey(labelPosition))
        {
            if (manipulators3D[labelPosition].Value1 == "None")
            {
                return;
            }
            else if (manipulators3D[labelPosition].Value1 == "Name")
            {
                breakText(cube, labelID, currentnode.label);
            }
            else if (manipulators3D[labelPosition].Value1 == "ID")
            {
                breakText(cube, labelID, currentnode.id);
            }
            else if (currentnode.arguments.ContainsKey(manipulators3D[labelPosition].Value1))
            {
                breakText(cube, labelID, currentnode.arguments[manipulators3D[labelPosition].Value1]);
            }
        }
    }
    /// <summary>
    /// Texts of 15 characters or more get one line break after the 14th character:
    /// ProcessCustomerOrder becomes ProcessCustome and rOrder. The top label (3) then moves 0.008
    /// in z and the front label (1) 0.006 up to make room for the second line; other labels stay
    /// put.
    /// </summary>
    public void breakText (GameObject cube, int labelID, string text)
    {
        string breakText = text;
        if (breakText.Length >= 15)
        {
            text = breakText.Insert(14, "\n");
        }
        cube.transform.GetChild(labelID).gameObject.GetComponent<SimpleHelvetica>().Text = text;
        cube.transform.GetChild(labelID).gameObject.GetComponent<SimpleHelvetica>().Reset();
        if (labelID == 3 && breakText.Length >= 15)
        {
          cube.transform.GetChild(labelID).gameObject.transform.position = new Vector3(cube.transform.GetChild(labelID).gameObject.transform.position.x, cube.transform.GetChild(labelID).gameObject.transform.position.y, cube.transform.GetChild(labelID).gameObject.transform.position.z+0.008f);
        }
        if (labelID == 1 && breakText.Length >= 15)
        {
            cube.transform.GetChild(labelID).gameObject.transform.position = new Vector3(cube.transform.GetChild(labelID).gameObject.transform.position.x, cube.transform.GetChild(labelID).gameObject.transform.position.y + 0.006f, cube.transform.GetChild(labelID).gameObject.transform.position.z);
        }

    }
    /// <summary>
    /// Collects positions begin through end − 1 and passes them to the list overload, which reads
    /// them as 1-based child positions; begin must be below end, since that overload needs at least
    /// one entry.
    /// </summary>
    public float getMax(int begin, int end, string type)
    {
        List<int> toCheck = new List<int>();
        for(; begin < end; begin++)
        {
            toCheck.Add(begin);
        }
        return getMax(toCheck, type);
    }
    /// <summary>
    /// Entries are 1-based positions, so child positions[i] − 1 is read. The list must not be empty.
    /// </summary>
    public float getMax(List<int> positions, string type)
    {
        // For x, the first position's x seeds the maximum and the loop below raises it over the
        // rest.
        float maxPos = 0;

        if (type == "x")
        {
            maxPos = currentNodes.transform.GetChild(positions[0] - 1).position.x;

        }
        for (int i = 1; i < positions.Count; i++)
        {
            if (currentNodes.transform.GetChild(positions[i] - 1).position.x > maxPos)
            {
                maxPos = currentNodes.transform.GetChild(positions[i] - 1).position.x;
            }
        }
        // For y, the maximum is reseeded from the first position's y and recomputed over y,
        // replacing what the x loop found.
        if (type == "y")
        {
            maxPos = currentNodes.transform.GetChild(positions[0] - 1).position.y;

            for (int i = 1; i < positions.Count; i++)
            {
                if (currentNodes.transform.GetChild(positions[i] - 1).position.y > maxPos)
                {
                    maxPos = currentNodes.transform.GetChild(positions[i] - 1).position.y;
                }
            }
        }

        return maxPos;

    }
    /// <summary>
    /// Position of the object drawn for the k-th predecessor of node i (1-based in nodesBefore); a
    /// LoopEnd predecessor is replaced by its matching Loop, so a join's edge from a loop leaves
    /// from the Loop object.
    /// </summary>
    public Vector3 getNodeBeforeLoopEnds(int i, int k)
    {
        int lastNode = nodes[i].nodesBefore[k] - 1;
        while (nodes[lastNode].type == "LoopEnd")
        {
            lastNode = getStart(lastNode - 1, "Loop") ;
        }
        return (currentNodes.transform.GetChild(lastNode).position);
    }
    /// <summary>
    /// Finds the opener matching a closer by scanning indices down from runterzahelenvon to 1, so
    /// callers pass an index below the closer. count starts at 1, each join adds one and each
    /// opener removes one, so nested pairs cancel. Example: ParallelJoin at 5, Parallel at 2 and 1,
    /// scanning from 6: count goes 2, 1, 0 and 1 is returned. Index 0 is never examined; with no
    /// match the result is 0.
    /// </summary>
    public int getStart(int runterzahelenvon, string type)
    {
        print("runter " + runterzahelenvon);
        int count = 1;
        if(type== "Parallel")
        {
            for(int i = runterzahelenvon; i > 0; i--)
            {
                if (nodes[i].type == "ParallelJoin")
                {
                    count++;
                }
                else if (nodes[i].type == "Parallel")
                {
                    count--;
                }
                if(count == 0)
                {
                    return i;
                }
            }
        }
        if(type == "Loop")
        {
            for (int i = runterzahelenvon; i > 0; i--)
            {
                if (nodes[i].type == "LoopEnd")
                {
                    count++;
                }
                if (nodes[i].type == "Loop")
                {
                    count--;
                }
                if (count == 0)
                {
                    return i;
                }
            }
        }
        if (type == "XOR")
        {
            for (int i = runterzahelenvon; i > 0; i--)
            {
                if (nodes[i].type == "XORJoin")
                {
                    count++;
                }
                if (nodes[i].type == "XOR")
                {
                    count--;
                }
                if (count == 0)
                {
                    return i;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Places an Arrow prefab at destination shifted right by linethicknes + 0.007, parented under
    /// currentEdges; marker enlarges its scale by (0.1, 2, 2).
    /// </summary>
    public void drawArrow(Vector3 destination, bool marker = false)
    {
        GameObject arrow = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "Arrow"), new Vector3(0f, 0f, 0f), Quaternion.identity);

        destination.x += linethicknes + 0.007f;
        arrow.transform.position = destination;
        arrow.transform.parent = currentEdges.transform;
        if (marker)
        {
            arrow.transform.localScale += new Vector3(0.1f, 2f, 2f);
        }
    }
    /// <summary>
    /// Arrow turned 90 degrees about z and raised 0.01; drawLine3d puts it at the first point of
    /// self-loop and loop-back brackets.
    /// </summary>
    public void drawArrowdown(Vector3 destination, bool marker = false)
    {
        GameObject arrow = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "Arrow"), new Vector3(0f, 0f, 0f), Quaternion.identity);
        arrow.transform.eulerAngles=new Vector3(arrow.transform.eulerAngles.x, arrow.transform.eulerAngles.y, 90);
        destination.y += 0.01f;
        arrow.transform.position = destination;
        arrow.transform.parent = currentEdges.transform;
        if (marker)
        {
            arrow.transform.localScale += new Vector3(0.1f, 2f, 2f);
        }
    }
    /// <summary>
    /// Arrow turned 180 degrees about y and moved 0.01 left of destination; drawLine3d adds it at
    /// the target end of ordinary routes.
    /// </summary>
    public void drawArrowRight(Vector3 destination, bool marker = false)
    {
        GameObject arrow = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "Arrow"), new Vector3(0f, 0f, 0f), Quaternion.identity);
        arrow.transform.eulerAngles = new Vector3(arrow.transform.eulerAngles.x, arrow.transform.eulerAngles.y+180, arrow.transform.eulerAngles.z);

        destination.x -= 0.01f;
        arrow.transform.position = destination;
        arrow.transform.parent = currentEdges.transform;
        if (marker)
        {
            arrow.transform.localScale += new Vector3(0.1f, 2f, 2f);
        }
    }
    /// <summary>
    /// Straight lane between two points: placed at their midpoint, turned with LookAt so its local
    /// z axis faces curentPosition, then scaled to their distance along z. positionLayout uses it,
    /// since its points are not axis-aligned.
    /// </summary>
    public void directLine(Vector3 lastPoint, Vector3 curentPosition)
    {
        GameObject lane = (GameObject)Instantiate(Resources.Load(ModelElementFolder + "Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
        lane.transform.parent = currentEdges.transform;
        lane.transform.LookAt(curentPosition);
        lane.transform.localScale = new Vector3(linethicknes, linethicknes, Vector3.Distance(lastPoint, curentPosition));
    }
    /// <summary>
    /// Forwards to drawLine3d; the default type matches none of its special names, so an ordinary
    /// orthogonal route is drawn, with an arrow only when asked.
    /// </summary>
    public void drawLine(Vector3 lastPoint, Vector3 curentPosition, string type = "type", bool arrow = false)
    {
        drawLine3d(lastPoint, curentPosition, type, arrow);
    }
    /// <summary>
    /// Scanning down from i, counts nodes of type search until the first node of type to and
    /// returns that count, which includes the to node when search equals to; 0 when no to node is
    /// found.
    /// </summary>
    public int getdifferencetoBefore(int i, string search, string to)
    {
        int count = 0;
        for (int k = i; k >= 0; k--)
        {

            if (nodes[k].type == search)
            {
                count++;
            }
            if (nodes[k].type == to)
            {
                return (count);
            }
        }
        return 0;
    }
    /// <summary>
    /// Distance back from i to the nearest node of type search, counting i itself as 1: with i at 5
    /// and the match at 3 it returns 3. Returns 0 when none is found.
    /// </summary>
    public int getdifferencetoBefore(int i, string search)
    {
        int count = 0;
        for (int k = i; k >= 0; k--)
        {
            count++;
            if (nodes[k].type == search)
            {
                return (count);
            }
        }
        return 0;
    }
    /// <summary>
    /// Builds a route from axis-aligned Lane pieces: each piece sits at the midpoint of its segment
    /// and is scaled to the segment's length on one axis and to linethicknes on the other two. The
    /// shape is chosen by type first (selfLoop, loopendtobegin), then by whether the two points
    /// share y and z.
    /// </summary>
    public void drawLine3d(Vector3 lastPoint, Vector3 curentPosition,  string type = "type", bool arrow = false)
    {
        // selfLoop draws a bracket half a row above lastPoint: up at curentPosition's x, across,
        // down at lastPoint's x. Example: points (1.0, 0.8) and (1.2, 0.8) with yabstand 0.06 give
        // two rises to 0.83 and a crossing from 1.0 to 1.2.
        if ("selfLoop" == type)
        {
            float x = lastPoint.x;
            lastPoint.x = curentPosition.x;
            lastPoint.y += yabstand / 2;
            GameObject laneh1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            laneh1.transform.parent = EdgesFolder.transform;
            laneh1.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
            lastPoint.x = x;

            curentPosition.y = lastPoint.y;

           
            GameObject lanev1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            lanev1.transform.parent = EdgesFolder.transform;
            lanev1.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);

            lastPoint.y -= yabstand / 2;

            curentPosition.x = x;
            GameObject laneh2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            laneh2.transform.parent = EdgesFolder.transform;
            laneh2.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
            lastPoint.x -=  0.009f;
            lastPoint.y += 0.02f;

            if (arrow)
            {
                drawArrowdown(lastPoint);
            }
        }
        else if ("loopendtobegin" == type)
        {
            // The loop-back bracket rises yabstand/1.5, 0.04 with the default step; the optional
            // down arrow sits over lastPoint, which in paint is the Loop object.
            float x = lastPoint.x  ;
            lastPoint.x = curentPosition.x;
            lastPoint.y += yabstand / 1.5f;
            GameObject laneh1 =  (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            laneh1.transform.parent = EdgesFolder.transform;
            laneh1.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
            lastPoint.x = x;

            curentPosition.y = lastPoint.y;

            GameObject lanev1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            lanev1.transform.parent = EdgesFolder.transform;
            lanev1.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);

            lastPoint.y -= yabstand / 1.5f;

            curentPosition.x = x;
            GameObject laneh2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            laneh2.transform.parent = EdgesFolder.transform;
            laneh2.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
            lastPoint.y += 0.015f;

            if (arrow)
            {
                drawArrowdown(lastPoint);
            }
        }
        else if (curentPosition.y == lastPoint.y)
        {
            // Same height and same depth: one horizontal piece, with the arrow at the target.
            if(curentPosition.z == lastPoint.z)
            {
                GameObject lane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                lane.transform.parent = EdgesFolder.transform;
                lane.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);
                if (arrow)
                {
                    drawArrowRight(curentPosition);
                }
            }
            else
            {
                // Same height, different depth: horizontal to the x midpoint, a z piece there,
                // then horizontal to the target.
                Vector3 lastPointOld = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, lastPoint.z);
                Vector3 curentPositionOld = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, curentPosition.y, curentPosition.z);
                GameObject laneh1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, lastPointOld, 0.5f), Quaternion.identity);
                laneh1.transform.parent = EdgesFolder.transform;
                laneh1.transform.localScale = new Vector3(lastPointOld.x - lastPoint.x, linethicknes, linethicknes);
                GameObject lanev1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPointOld, curentPositionOld, 0.5f), Quaternion.identity);
                lanev1.transform.parent = EdgesFolder.transform;
                lanev1.transform.localScale = new Vector3(linethicknes, linethicknes, (curentPositionOld.z - lastPointOld.z));
                GameObject laneh2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(curentPositionOld, curentPosition, 0.5f), Quaternion.identity);
                laneh2.transform.parent = EdgesFolder.transform;
                laneh2.transform.localScale = new Vector3(curentPosition.x - curentPositionOld.x, linethicknes, linethicknes);
                if (arrow)
                {
                    drawArrowRight(curentPosition);
                }
            }
        }
        else if (curentPosition.y != lastPoint.y)
        {

            if (curentPosition.z == lastPoint.z)
            {
                // Different height, same depth: horizontal to the x midpoint, a vertical piece
                // there, then horizontal to the target.
                Vector3 lastPointOld = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, lastPoint.z);
                Vector3 curentPositionOld = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, curentPosition.y, lastPoint.z);
                GameObject laneh1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, lastPointOld, 0.5f), Quaternion.identity);
                laneh1.transform.parent = EdgesFolder.transform;
                laneh1.transform.localScale = new Vector3(lastPointOld.x - lastPoint.x, linethicknes, linethicknes);
                GameObject lanev1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPointOld, curentPositionOld, 0.5f), Quaternion.identity);
                lanev1.transform.parent = EdgesFolder.transform;
                lanev1.transform.localScale = new Vector3(linethicknes, curentPositionOld.y - lastPointOld.y, linethicknes);
                GameObject laneh2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(curentPositionOld, curentPosition, 0.5f), Quaternion.identity);
                laneh2.transform.parent = EdgesFolder.transform;
                laneh2.transform.localScale = new Vector3(curentPositionOld.x - curentPosition.x, linethicknes, linethicknes);
                if (arrow)
                {
                    drawArrowRight(curentPosition);
                }
            }
            else
            {
                // Different height and depth: horizontal, vertical, a z piece, then horizontal,
                // all turning at the x midpoint; with type Loop this case draws nothing.
                if (!("Loop" == type))
                {
                    Vector3 lastPointOld1 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, lastPoint.z);
                    Vector3 curentPositionOld1 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, curentPosition.y, lastPoint.z);
                    Vector3 curentPositionOld2 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, curentPosition.y, curentPosition.z);
                    GameObject laneh1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, lastPointOld1, 0.5f), Quaternion.identity);
                    laneh1.transform.parent = EdgesFolder.transform;
                    laneh1.transform.localScale = new Vector3(lastPointOld1.x - lastPoint.x, linethicknes, linethicknes);
                    GameObject lanev1 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPointOld1, curentPositionOld1, 0.5f), Quaternion.identity);
                    lanev1.transform.parent = EdgesFolder.transform;
                    lanev1.transform.localScale = new Vector3(linethicknes, curentPositionOld1.y - lastPointOld1.y, linethicknes);
                    GameObject lanev2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(curentPositionOld1, curentPositionOld2, 0.5f), Quaternion.identity);
                    lanev2.transform.parent = EdgesFolder.transform;
                    lanev2.transform.localScale = new Vector3(linethicknes, linethicknes, curentPositionOld2.z - curentPositionOld1.z);
                    GameObject laneh2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(curentPositionOld2, curentPosition, 0.5f), Quaternion.identity);
                    laneh2.transform.parent = EdgesFolder.transform;
                    laneh2.transform.localScale = new Vector3(curentPositionOld1.x - curentPosition.x, linethicknes, linethicknes);
                    if (arrow)
                    {
                        drawArrowRight(curentPosition);
                    }
                }

            }
        }



    }
    /// <summary>
    /// Distinct values of argumentToSearch over Call and Transition nodes, in order of first
    /// appearance; that order fixes each category's slot. Example: values B, A, B, C give B, A, C,
    /// so A takes slot 1.
    /// </summary>
    public List<string> getAllAggregations(List<node> nodes, string argumentToSearch)
    {
        List<string> ret = new List<string>();

        for (int m = 0; m < nodes.Count; m++)
        {
            if (nodes[m].type == "Call" && nodes[m].arguments.ContainsKey(argumentToSearch))
            {
                string view = nodes[m].arguments[argumentToSearch];

                if (!ret.Contains(view))
                {
                    ret.Add(view);
                }
            }
            if (nodes[m].type == "Transition" && nodes[m].arguments.ContainsKey(argumentToSearch))
            {
                string view = nodes[m].arguments[argumentToSearch];

                if (!ret.Contains(view))
                {
                    ret.Add(view);
                }
            }
        }
        return ret;
    }
}
