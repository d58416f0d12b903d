/*
 * Builds a 3D process diagram in a Unity scene from an ordered list of nodes. Nodes become prefabs
 * loaded from Resources and parented under Nodesfolder, and edges become stretched "Lane" objects
 * under EdgesFolder. The coroutines paint, duration, printAll and role place nodes left to right
 * in steps of xabstand and lift loop bodies and branches by yabstand. They connect nodes with
 * right-angled edges through drawLine or drawLine3d, and role also sorts Call nodes into z lanes
 * by their distinct roles. positionLayout instead puts Calls at coordinates read from their
 * arguments and joins them with straight edges. Each coroutine stores its list in the shared nodes
 * field that getStart and getNodeBeforeLoopEnds read, and finally highlights the children whose
 * names are listed in currentPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class LorvoliaLayout : MonoBehaviour
{
    /// <summary>
    /// Set by each layout coroutine before it draws, and read by getStart, getNodeBeforeLoopEnds
    /// and getdifferencetoBefore, so those helpers work on whichever list was laid out last.
    /// </summary>
    List<node> nodes;
    /// <summary>
    /// Parent of every vertex made by drawVertex; the grid layouts read its children back by node
    /// index, and colorNodes scans them by name.
    /// </summary>
    public GameObject Nodesfolder;
    /// <summary>
    /// Lanes and arrows go here rather than under Nodesfolder, so edges never shift the node child
    /// indices.
    /// </summary>
    public GameObject EdgesFolder;
    public GameObject RolesFolder;
    /// <summary>
    /// Material that colorNodes puts on child 0 of each highlighted vertex.
    /// </summary>
    public Material activeNode;

    /// <summary>
    /// Horizontal step between consecutive vertices in the grid layouts, in world units.
    /// </summary>
    float xabstand = 0.1f;
    /// <summary>
    /// Vertical step that lifts loop bodies and branches above the row they start from; the back
    /// edge of a loop runs at half of it.
    /// </summary>
    float yabstand = 0.06f;
    /// <summary>
    /// Cross-section of every lane: the two axes a lane does not run along are scaled to this
    /// value.
    /// </summary>
    float linethicknes = 0.002f;

    /// <summary>
    /// Places only Call nodes that carry "x" at their given x/z on a fixed height, optionally
    /// adding a model at table height. Loop and LoopEnd markers sit at midpoints: a Loop between
    /// the last position and the next Call with "x", a LoopEnd between the last position and its
    /// Loop.
    /// Example: last (0,1.5,0) and next Call at x=2,z=4 give a Loop at (1,1.5,2). The first yield
    /// defers the work by one frame when run as a coroutine.
    /// </summary>
    public IEnumerator positionLayout(List<node> nodes, List<string> currentPosition)
    {
        yield return true;
        this.nodes = nodes;

        float x = 0;
        // Every vertex of this layout, Loop markers included, sits at this fixed height; only
        // models use tischhoehe.
        float y = 1.5f;
        float z = 0;
        

        
        // Height for models, below the node row at y = 1.5.
        float tischhoehe = 0.753f;

        bool first = true;
        Vector3 lastPosition = new Vector3(0, 0, 0);

        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].type == "Call")
            {
                if (nodes[i].arguments.ContainsKey("x"))
                {
                    x = 0;
                    // float.TryParse writes 0 when parsing fails, so an unparsable coordinate,
                    // like the reset above it, puts the node at 0 on that axis.
                    float.TryParse(nodes[i].arguments["x"], out x);
                    z = 0;
                    float.TryParse(nodes[i].arguments["z"], out z);
                    GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", nodes[i].id);
                    // Child 1 of the Node prefab receives the label and child 3 the type, as in
                    // every layout here.
                    newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = nodes[i].label;
                    newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = nodes[i].type;
                    // The model is an extra object under Nodesfolder carrying the same id as its
                    // node, so colorNodes tests it by that name as well.
                    if (nodes[i].arguments.ContainsKey("model"))
                    {
                        float rotation = 0;
                        // An unparsable rotation gives 0; the model only turns about the y axis.
                        float.TryParse(nodes[i].arguments["rotation"], out rotation);
                        drawVertex(new Vector3(x, tischhoehe, z), "Lego/" + nodes[i].arguments["model"], nodes[i].id, new Vector3(0, rotation, 0));
                    }

                    // The first placed Call has nothing to connect to; every later placed Call
                    // gets a straight edge from the previous position.
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        directLine(lastPosition, new Vector3(x, y, z));
                    }

                }
            }
            else if(nodes[i].type=="Loop")
            {
                // Starts at j = i, which is the Loop itself and never matches "Call"; Calls without
                // "x" are skipped as above, and if no placed Call follows, x and z keep their
                // previous values.
                for (int j = i; j < nodes.Count; j++)
                {
                    if(nodes[j].type=="Call" && nodes[j].arguments.ContainsKey("x"))
                    {
                        float x2 = 0;
                        float.TryParse(nodes[j].arguments["x"], out x2);
                        float z2 = 0;
                        float.TryParse(nodes[j].arguments["z"], out z2);
                        x = (lastPosition.x + x2) / 2;
                        z = (lastPosition.z + z2) / 2;
                        break;
                    }
                }
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "Loop");
                nodes[i].gObject = newNode;
                // The edge into a Loop marker is drawn whether or not a Call was placed before it.
                directLine(lastPosition, new Vector3(x, y, z)) ;
            }
            else if(nodes[i].type=="LoopEnd")
            {
                // getStart walks back from i-1 counting LoopEnd/Loop pairs, so nested loops are
                // skipped and the matching Loop index is returned; its drawn object is kept on the
                // node, as START, Calls without "x" and models keep node and child indices apart.
                Vector3 loopbegin = nodes[getStart(i-1, "Loop")].gObject.transform.position;
                
                // Example: last position (4,1.5,0) and its Loop at (1,1.5,2) put the LoopEnd at
                // (2.5,1.5,1), with edges to both.
                x = (lastPosition.x + loopbegin.x) / 2;
                z = (lastPosition.z + loopbegin.z) / 2;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "LoopEnd");
                directLine(lastPosition, new Vector3(x, y, z));
                directLine(loopbegin, new Vector3(x, y, z));
            }
            // Runs for every node, placed or not, so a skipped Call or an unhandled type leaves
            // the previous coordinates as the start of the next edge.
            lastPosition = new Vector3(x, y, z);
        }

        // Highlighting runs once all vertices exist, since colorNodes scans Nodesfolder's
        // children.
        colorNodes(currentPosition);
    }
    /// <summary>
    /// Lays nodes out on a left-to-right grid at z = -1.1 with right-angled edges from drawLine.
    /// Every handled type draws exactly one vertex, so with Nodesfolder empty at the start, child n
    /// is node n, which the GetChild(index) lookups below rely on. A node of any other type draws
    /// nothing and shifts all later indices.
    /// </summary>
    public IEnumerator paint(List<node> nodes, List<string> currentPosition)
    {
        yield return true;
        this.nodes = nodes;
        // Start point; the first node adds one step before drawing, so it sits at x = 0.9.
        float x = 0.8f;
        float y = 0.8f;
        //Gross van tisch beachten
        float z = -1.1f;

        
        // Start draws no edge, so this origin is only used when the first node is not a Start.
        Vector3 lastPosition = new Vector3(0, 0, 0);

        // Type of the previous node, used to reroute the next edge after a LoopEnd.
        string lastType = "";
        // Times the whole layout for the log line at the end.
        Stopwatch stopper = Stopwatch.StartNew();

        for (int i = 0; i < nodes.Count; i++)
        {
            // After a loop closes, the next edge starts at the matching Loop vertex, not at the
            // LoopEnd. getStart begins at i-2 because i-1 is the LoopEnd itself, which would
            // otherwise count as a second closing. The returned node index is used directly as a
            // child index.
            if(lastType=="LoopEnd")
            {
                lastPosition = Nodesfolder.transform.GetChild(getStart(i-2, "Loop")).position;
            }
            if (nodes[i].type == "Call")
            {
                // Every Call moves one step right; its row is whatever height y holds at this
                // point.
                x = x + xabstand;
                float time = 0;
                if (nodes[i].arguments.ContainsKey("time"))
                {
                    float.TryParse(nodes[i].arguments["time"], out time);
                }
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", nodes[i].id);
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = nodes[i].label;
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = nodes[i].type;

                // Draws from the previous position: the node before, the Loop after a LoopEnd, or
                // the Loop's own row right after a Loop.
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "ParallelBranch")
            {
                // nodesBefore holds 1-based node positions, hence the -1; the branch shares its
                // first predecessor's x, so it is drawn straight above it.
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                // Finds the highest row used so far in this block. getStart returns a 0-based
                // index but getMax subtracts 1 from each entry, so the children scanned run from
                // the one before the Parallel up to two before this branch. Example: Parallel at
                // node 4 and branch at node 9 scan children 3 to 7.
                y = getMax((getStart(i, "Parallel")), i, "y");
                // One step above that maximum, so the branch lands above the rows already used in
                // the block.
                y = y + yabstand;   
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Branch", "ParallelBranch");
                // The edge comes from the first predecessor rather than the previous node; since
                // both share x, drawLine gives a vertical rise plus a horizontal part of zero
                // length.
                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPosition, new Vector3(x, y, z));

            }
            else if(nodes[i].type=="ParallelJoin")
            {
                // The join returns to the row of its matching Parallel; starting at i-1 keeps this
                // join from counting itself as a closing.
                y = Nodesfolder.transform.GetChild(getStart(i-1, "Parallel")).position.y;
                // Takes the rightmost predecessor, 1-based as in nodesBefore, and steps one
                // further right, so every incoming edge runs left to right.
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand; 
                GameObject newNode = drawVertex(new Vector3(x, y, z), "ParallelJoin", "ParallelJoin");
                // One edge per predecessor; a predecessor that is a LoopEnd is replaced by its
                // Loop, matching the rerouting done after loops.
                for( int j =0;j<nodes[i].nodesBefore.Count;j++)
                {
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine(lastPosition, new Vector3(x, y, z));
                }
            }
            else if (nodes[i].type == "Parallel")
            {
                x = x + xabstand;                
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Parallel", "Parallel");
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if(nodes[i].type == "XOR")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XOR", "XOR");
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "XORBranch")
            {
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                y = getMax(getStart(i, "XOR"), i, "y");
                y = y + yabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORBranch", "XORBranch");

                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if(nodes[i].type == "XORJoin")
            {
                //steht nun start vor oder in xor-branches zwischen start xor oder in branches
                y = Nodesfolder.transform.GetChild(getStart(i-1, "XOR")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand;    
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORJoin", "XORJoin");
                for (int j = 0; j < nodes[i].nodesBefore.Count; j++)
                {   
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine(lastPosition, new Vector3(x, y, z));
                }
            }

            else if (nodes[i].type == "Loop")
            {
                // The Loop stays on the current row; raising y afterwards puts the loop body one
                // row higher.
                x = x + xabstand;               
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "Loop");
                drawLine(lastPosition, new Vector3(x, y, z));
                y = y + yabstand;
            }
            else if (nodes[i].type == "LoopEnd")
            {
                // The LoopEnd is drawn on the raised row; the second edge is the back edge from
                // its Loop, drawn by drawLine's loopendtobegin case.
                x = x + xabstand;               
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "LoopEnd");
                drawLine(lastPosition, new Vector3(x, y, z));
                drawLine(Nodesfolder.transform.GetChild(getStart(i-1, "Loop")).position, new Vector3(x, y, z), "loopendtobegin");
                // Lowers y back to the Loop's row so nodes after the loop continue there; nested
                // loops each add and remove one step.
                y = y - yabstand;
            }
            else if (nodes[i].type == "Start")
            {
                x = x + xabstand;
                // Start uses its own prefab, draws no incoming edge, and is named START for
                // colorNodes.
                GameObject newNode = drawVertex(new Vector3(x, y, z), "ModelElement/Start", "START");
            }
            else if (nodes[i].type == "End")
            {
                x = x + xabstand;
                // End reuses the Node prefab with both texts set to END.
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", "END");
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "END";
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = "END";
                drawLine(lastPosition, new Vector3(x, y, z));
            }
           
            lastPosition = new Vector3(x, y, z);
            lastType = nodes[i].type;
            // After a Loop, y is already raised, so the stored start point is put back on the
            // Loop's row. Example: a Loop at y = 0.8 leaves y = 0.86 and lastPosition at y = 0.8,
            // so the first body edge rises from the Loop.
            if (nodes[i].type == "Loop")
            {
                lastPosition = new Vector3(x, y-yabstand, z);
            }
        }

        print("Time elapsed: "+stopper.ElapsedMilliseconds);
        colorNodes(currentPosition);
    }

    /// <summary>
    /// Each direct child of Nodesfolder whose name equals an entry of currentPosition gets
    /// activeNode on its child 0's renderer. Names are node ids for Calls and fixed strings such as
    /// Loop, START or END otherwise, so one entry marks every vertex carrying that name. Nothing is
    /// reset first, and repeated entries only set the same material again.
    /// </summary>
    public void colorNodes(List<string> currentPosition)
    {
        foreach (Transform nodech in Nodesfolder.transform)
        {
            foreach (string pos in currentPosition)
            {
                if (nodech.name == pos)
                {
                    print(nodech.name + " gleich");
                    nodech.GetChild(0).gameObject.GetComponent<Renderer>().material = activeNode;
                }
            }
        }
    }
    /// <summary>
    /// Instantiates a Resources prefab by path with the given Euler angles, then moves, renames and
    /// parents it under Nodesfolder. Assigning transform.parent keeps the world position, so
    /// position is in world space. Each call appends one child, which is what keeps child indices
    /// equal to node indices in the grid layouts.
    /// </summary>
    public GameObject drawVertex(Vector3 position, string resourceToLoad, string name, Vector3 rotation = new Vector3())
    {
        GameObject vertex = (GameObject)Instantiate(Resources.Load(resourceToLoad), new Vector3(0, 0, 0), Quaternion.Euler(rotation));
        vertex.transform.position = position;
        vertex.name = name;
        vertex.transform.parent = Nodesfolder.transform;
        return vertex;
    }
    /// <summary>
    /// Same steps as drawVertex, but under RolesFolder, so objects made here are not among the
    /// Nodesfolder children that the index lookups and colorNodes scan.
    /// </summary>
    public GameObject drawRole(Vector3 position, string resourceToLoad, string name, Vector3 rotation = new Vector3())
    {
        GameObject vertex = (GameObject)Instantiate(Resources.Load(resourceToLoad), new Vector3(0, 0, 0), Quaternion.Euler(rotation));
        vertex.transform.position = position;
        vertex.name = name;
        vertex.transform.parent = RolesFolder.transform;
        return vertex;
    }
    /// <summary>
    /// Builds the half-open range [begin, end) and hands it to the list overload, which treats
    /// entries as 1-based. Example: begin 4, end 9 reads children 3 to 7. If begin is not below
    /// end, the list is empty and the list overload fails on its first entry.
    /// </summary>
    public float getMax(int begin, int end, string type)
    {
        List<int> l = new List<int>();
        for (; begin < end; begin++)
        {
            l.Add(begin);
        }
        return getMax(l, type);
    }
    /// <summary>
    /// Indices in the list are 1-based (each is reduced by 1 before GetChild) and must refer to
    /// already drawn children; an empty list throws on positions[0]. The x scan always runs, but
    /// for "y" the result starts over from the first entry's y and only then the y scan runs.
    /// </summary>
    public float getMax(List<int> positions, string type)
    {
        // For a type other than x or y, only the scan below runs: it starts from 0 and skips the
        // first entry, since only the x case seeds it.
        float returnvalue = 0;
        if(type == "x")
        {
            returnvalue = Nodesfolder.transform.GetChild(positions[0] - 1).position.x;
        }
        for (int i = 1; i < positions.Count; i++)
        {
            if (Nodesfolder.transform.GetChild(positions[i] - 1).position.x > returnvalue)
            {
                returnvalue = Nodesfolder.transform.GetChild(positions[i] - 1).position.x;
            }
        }
        if (type == "y")
        {
            returnvalue = Nodesfolder.transform.GetChild(positions[0] - 1).position.y;
            for (int i = 1; i < positions.Count; i++)
            {
                if (Nodesfolder.transform.GetChild(positions[i] - 1).position.y > returnvalue)
                {
                    returnvalue = Nodesfolder.transform.GetChild(positions[i] - 1).position.y;
                }
            }
        }
        return returnvalue;
    }

    /// <summary>
    /// Returns where an edge into node i from its k-th predecessor should start. The predecessor's
    /// 1-based position becomes a node index, and if that node is a LoopEnd, getStart jumps to its
    /// matching Loop, whose vertex is used instead, matching how the grid layouts route edges
    /// leaving a loop. The result is the Nodesfolder child at that index.
    /// </summary>
    public Vector3 getNodeBeforeLoopEnds(int i, int k)
    {
        int currentPosition = nodes[i].nodesBefore[k] - 1;
        while(nodes[currentPosition].type=="LoopEnd")
        {
            currentPosition = getStart(currentPosition-1, "Loop");
        }
        return Nodesfolder.transform.GetChild(currentPosition).position;
    }

    /// <summary>
    /// Walks back from the given index to the opening node that matches a closing one. A counter
    /// starts at 1; each closing type met (ParallelJoin, LoopEnd, XORJoin) adds 1, each opening
    /// type (Parallel, Loop, XOR) takes 1, and the index where it reaches 0 is returned. Example:
    /// Loop at 1, Loop at 3, LoopEnd at 5 and 6; starting at 5 for the end at 6 gives 2, then 1 at
    /// node 3 and 0 at node 1, so 1 is returned.
    /// </summary>
    public int getStart(int runterzahelenvon, string type)
    {
        int start = 1;
        if (type == "Parallel")
        {
            for (int i = runterzahelenvon; i > 0; i--)
            {
                if (nodes[i].type == "ParallelJoin")
                {
                    start++;
                }
                else if (nodes[i].type == "Parallel")
                {
                    start--;
                }
                if (start == 0)
                {
                    return i;
                }
            }
        }
        if (type == "Loop")
        {
            for (int i = runterzahelenvon; i > 0; i--)
            {
                if (nodes[i].type == "LoopEnd")
                {
                    start++;
                }
                if (nodes[i].type == "Loop")
                {
                    start--;
                }
                if (start == 0)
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
                    start++;
                }
                if (nodes[i].type == "XOR")
                {
                    start--;
                }
                if (start == 0)
                {
                    return i;
                }
            }
        }

        // Fallback when nothing matches or the type is unrecognised; index 0 itself is never
        // examined by the loops above, and callers use this 0 like any other index.
        return 0;
    }
    /// <summary>
    /// Places an Arrow prefab at the destination shifted right by linethicknes + 0.007 = 0.009,
    /// under EdgesFolder; Vector3 is a struct, so the caller's vector is unchanged.
    /// </summary>
    public void drawArrow(Vector3 destination)
    {
        GameObject Arrow = (GameObject)Instantiate(Resources.Load("Arrow"), new Vector3(0, 0, 0), Quaternion.identity);
        destination.x = destination.x + linethicknes + 0.007f;
        Arrow.transform.position = destination;
        Arrow.transform.parent = EdgesFolder.transform;
    }
    
    /// <summary>
    /// Draws one straight lane between two points: placed at the midpoint, turned to face the
    /// target and stretched along its local z to the distance. Example: (0,1.5,0) to (2,1.5,4)
    /// gives a lane centred at (1,1.5,2) about 4.47 long. positionLayout uses it for its diagonal
    /// edges.
    /// </summary>
    public void directLine(Vector3 lastPoint, Vector3 curentPosition)
    {
        GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
        newLane.transform.parent = EdgesFolder.transform;
        newLane.transform.LookAt(curentPosition);
        newLane.transform.localScale = new Vector3(linethicknes, linethicknes, Vector3.Distance(lastPoint, curentPosition));

    }
    /// <summary>
    /// Draws a right-angled edge in the x-y plane as one or two axis-aligned lanes, each centred on
    /// its segment and scaled to its signed length on its own axis; z is the midpoint of both ends.
    /// The parameters are struct copies, so the reassignments inside only steer which segment is
    /// built next.
    /// </summary>
    public void drawLine(Vector3 lastPoint, Vector3 curentPosition, string type = "type")
    {
        // Back edge of a loop, from the Loop (lastPoint) to the LoopEnd: a vertical lane at the
        // LoopEnd's x from half a row above the Loop up to the LoopEnd, then a horizontal lane at
        // that half-row height back to the Loop's x, ending in an arrow there.
        if("loopendtobegin"==type)
        {
            
            float tmp = lastPoint.x;
            lastPoint.x = curentPosition.x;
            // Example: Loop at (1.0,0.8) and LoopEnd at (1.5,0.86) give a 0.03 vertical lane at x
            // = 1.5, a 0.5 horizontal lane at y = 0.83, and an arrow at x = 1.009.
            lastPoint.y = lastPoint.y + yabstand/2;
            GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            newLane.transform.parent = EdgesFolder.transform;
            newLane.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
            lastPoint.x = tmp;
            curentPosition.y = lastPoint.y;

            GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            newLane2.transform.parent = EdgesFolder.transform;
            newLane2.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);

            //Arrow
            drawArrow(lastPoint);
        }
        else
        {
            // Same row: one horizontal lane.
            if (curentPosition.y == lastPoint.y)
            {
                GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                newLane.transform.parent = EdgesFolder.transform;
                newLane.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);
            }
            else if (curentPosition.y > lastPoint.y)
            {
                // Target higher: rise at the start's x, then run across at the target's height.
                // Example: (0.9,0.8) to (1.0,0.86) gives a 0.06 vertical lane at x = 0.9 and a 0.1
                // horizontal lane at y = 0.86.
                float tmp = curentPosition.x;
                curentPosition.x = lastPoint.x;
                GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                newLane.transform.parent = EdgesFolder.transform;
                newLane.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
                curentPosition.x = tmp;
                lastPoint.y = curentPosition.y;

                GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                newLane2.transform.parent = EdgesFolder.transform;
                newLane2.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);
            }
            else
            {
                // Target lower: the horizontal lane stays at the start's height and the drop sits
                // at the target's x, with a negative y scale. Example: (1.2,0.86) to (1.3,0.8)
                // gives a -0.06 vertical lane at x = 1.3 and a 0.1 horizontal lane at y = 0.86.
                float tmp = lastPoint.x;
                lastPoint.x = curentPosition.x;
                GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                newLane.transform.parent = EdgesFolder.transform;
                newLane.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
                lastPoint.x = tmp;
                curentPosition.y = lastPoint.y;

                GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                newLane2.transform.parent = EdgesFolder.transform;
                newLane2.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);
            }

        }
    }

    /// <summary>
    /// Counts nodes of type search from index i downward until the first node of type to and
    /// returns that count; if search equals to, that node is counted too. Returns 0 when no node of
    /// type to lies at or before i. Example: Loop, Call, Call at 0 to 2, searching Call down to
    /// Loop from 2, gives 2.
    /// </summary>
    public int getdifferencetoBefore(int i, string search, string to)
    {
        int start = 0;
        for(int j=i;j>=0;j--)
        {
            if (nodes[j].type == search)
            {
                start++;
            }
            if(nodes[j].type==to)
            {
                return start;
            }
        }
        return 0;
    }
    /// <summary>
    /// Returns how many steps back the nearest node of type search lies, counting i itself as 1: 1
    /// if nodes[i] matches, 3 if nodes[i-2] is the first match, 0 if none lies at or before i.
    /// </summary>
    public int getdifferencetoBefore(int i, string search)
    {
        int start = 0;
        for (int j = i; j >= 0; j--)
        {
            start++;
            if (nodes[j].type == search)
            {
                return start;
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Like drawLine, but also handles a change in z by adding lanes along z, so every segment
    /// stays parallel to one axis. The type argument selects the loop back edge as in drawLine, and
    /// role passes the previous node's type, so an edge leaving a Loop gets its own route.
    /// </summary>
    public void drawLine3d(Vector3 lastPoint, Vector3 curentPosition, string type = "type")
    {
        // Same back edge as in drawLine; role gives the LoopEnd its Loop's z, so both ends share z
        // here.
        if ("loopendtobegin" == type)
        {
            float tmp = lastPoint.x;
            lastPoint.x = curentPosition.x;
            lastPoint.y = lastPoint.y + yabstand / 2;
            GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            newLane.transform.parent = EdgesFolder.transform;
            newLane.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
            lastPoint.x = tmp;
            curentPosition.y = lastPoint.y;

            GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
            newLane2.transform.parent = EdgesFolder.transform;
            newLane2.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);

            //Arrow
            drawArrow(lastPoint);
        }
        else
        {
            if (curentPosition.y == lastPoint.y)//Same heigt
            {
                // Same height and z: one horizontal lane.
                if (curentPosition.z == lastPoint.z)// Same Z also all the same
                {
                    GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                    newLane.transform.parent = EdgesFolder.transform;
                    newLane.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);
                }
                else
                {
                    // Same height, different z: run half the x distance, cross over in z, then
                    // finish in x. Example: (0.9,0.8,-1.3) to (1.1,0.8,-1.1) gives x lanes 0.9 to
                    // 1.0 and 1.0 to 1.1, joined by a 0.2 z lane at x = 1.0.
                    Vector3 midPoint1 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, lastPoint.z);
                    Vector3 midPoint2 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, curentPosition.y, curentPosition.z);
                    GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, midPoint1, 0.5f), Quaternion.identity);
                    newLane.transform.parent = EdgesFolder.transform;
                    newLane.transform.localScale = new Vector3(midPoint1.x - lastPoint.x, linethicknes, linethicknes);

                    GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint1, midPoint2, 0.5f), Quaternion.identity);
                    newLane2.transform.parent = EdgesFolder.transform;
                    newLane2.transform.localScale = new Vector3(linethicknes, linethicknes, midPoint2.z - midPoint1.z);

                    GameObject newLane3 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint2, curentPosition, 0.5f), Quaternion.identity);
                    newLane3.transform.parent = EdgesFolder.transform;
                    newLane3.transform.localScale = new Vector3(curentPosition.x - midPoint2.x, linethicknes, linethicknes);
                }
            }
            else if (curentPosition.y > lastPoint.y) //Different heigt
            {
                if (curentPosition.z == lastPoint.z)// same Z
                {
                    // Higher target in the same z: rise, then run across, as in drawLine.
                    float tmp = curentPosition.x;
                    curentPosition.x = lastPoint.x;
                    GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                    newLane.transform.parent = EdgesFolder.transform;
                    newLane.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
                    curentPosition.x = tmp;
                    lastPoint.y = curentPosition.y;

                    GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                    newLane2.transform.parent = EdgesFolder.transform;
                    newLane2.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);
                }
                else
                {
                    if (type == "Loop")
                    {
                        // Edge leaving a Loop vertex: rise at the start's x to the target height,
                        // cross in z up there, then run across; the z lane sits at the Loop's x,
                        // not halfway.
                        Vector3 midPoint3 = new Vector3(lastPoint.x, curentPosition.y, lastPoint.z);
                        Vector3 midPoint4 = new Vector3(lastPoint.x, curentPosition.y, curentPosition.z);
                        GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, midPoint3, 0.5f), Quaternion.identity);
                        newLane.transform.parent = EdgesFolder.transform;
                        newLane.transform.localScale = new Vector3(linethicknes, midPoint3.y - lastPoint.y, linethicknes);

                        GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint3, midPoint4, 0.5f), Quaternion.identity);
                        newLane2.transform.parent = EdgesFolder.transform;
                        newLane2.transform.localScale = new Vector3(linethicknes, linethicknes, midPoint4.z - midPoint3.z);

                        GameObject newLane3 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint4, curentPosition, 0.5f), Quaternion.identity);
                        newLane3.transform.parent = EdgesFolder.transform;
                        newLane3.transform.localScale = new Vector3(curentPosition.x - midPoint4.x, linethicknes, linethicknes);
                    }
                    else
                    {
                        // Otherwise four lanes: half the x distance, the z crossing at the start
                        // height, the rise at that halfway x, then the rest in x.
                        Vector3 midPoint1 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, lastPoint.z);
                        Vector3 midPoint2 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, curentPosition.z);
                        Vector3 midPoint3 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, curentPosition.y, curentPosition.z);
                        GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, midPoint1, 0.5f), Quaternion.identity);
                        newLane.transform.parent = EdgesFolder.transform;
                        newLane.transform.localScale = new Vector3(midPoint1.x - lastPoint.x, linethicknes, linethicknes);

                        GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint1, midPoint2, 0.5f), Quaternion.identity);
                        newLane2.transform.parent = EdgesFolder.transform;
                        newLane2.transform.localScale = new Vector3(linethicknes, linethicknes, midPoint2.z - midPoint1.z);

                        GameObject newLane3 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint2, midPoint3, 0.5f), Quaternion.identity);
                        newLane3.transform.parent = EdgesFolder.transform;
                        newLane3.transform.localScale = new Vector3(linethicknes, midPoint3.y - midPoint2.y, linethicknes);

                        GameObject newLane4 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint3, curentPosition, 0.5f), Quaternion.identity);
                        newLane4.transform.parent = EdgesFolder.transform;
                        newLane4.transform.localScale = new Vector3(curentPosition.x - midPoint3.x, linethicknes, linethicknes);
                    }
                }
            }
            else//Lastpoint has higher height
            {
                if (curentPosition.z == lastPoint.z)// same Z
                {
                    // Lower target in the same z: across at the start height, then down at the
                    // target's x, as in drawLine.
                    float tmp = lastPoint.x;
                    lastPoint.x = curentPosition.x;
                    GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                    newLane.transform.parent = EdgesFolder.transform;
                    newLane.transform.localScale = new Vector3(linethicknes, curentPosition.y - lastPoint.y, linethicknes);
                    lastPoint.x = tmp;
                    curentPosition.y = lastPoint.y;

                    GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, curentPosition, 0.5f), Quaternion.identity);
                    newLane2.transform.parent = EdgesFolder.transform;
                    newLane2.transform.localScale = new Vector3(curentPosition.x - lastPoint.x, linethicknes, linethicknes);
                }
                else
                {
                    // Lower target in another z: half in x, the z crossing at the start height,
                    // the drop at the halfway x with a negative y scale, then the rest in x.
                    Vector3 midPoint1 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, lastPoint.z);
                    Vector3 midPoint2 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, lastPoint.y, curentPosition.z);
                    Vector3 midPoint3 = new Vector3(lastPoint.x + (curentPosition.x - lastPoint.x) / 2, curentPosition.y, curentPosition.z);
                    GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(lastPoint, midPoint1, 0.5f), Quaternion.identity);
                    newLane.transform.parent = EdgesFolder.transform;
                    newLane.transform.localScale = new Vector3(midPoint1.x - lastPoint.x, linethicknes, linethicknes);

                    GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint1, midPoint2, 0.5f), Quaternion.identity);
                    newLane2.transform.parent = EdgesFolder.transform;
                    newLane2.transform.localScale = new Vector3(linethicknes, linethicknes, midPoint2.z - midPoint1.z);

                    GameObject newLane3 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint2, midPoint3, 0.5f), Quaternion.identity);
                    newLane3.transform.parent = EdgesFolder.transform;
                    newLane3.transform.localScale = new Vector3(linethicknes, midPoint3.y - midPoint2.y, linethicknes);

                    GameObject newLane4 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(midPoint3, curentPosition, 0.5f), Quaternion.identity);
                    newLane4.transform.parent = EdgesFolder.transform;
                    newLane4.transform.localScale = new Vector3(curentPosition.x - midPoint3.x, linethicknes, linethicknes);
                }
            
            }

        }
    }



    ///Role
    public List<string> getAllRoles(List<node> nodes)
    {
        // Collects the distinct role arguments of Call nodes in order of first appearance; a
        // role's index here becomes its lane in role. Calls without a role are only logged, other
        // types are ignored, and the list is empty when no Call has a role.
        List<string> roles = new List<string>();
        for(int i=0;i< nodes.Count; i++)
        {
            if (nodes[i].type == "Call")
            {
                if (nodes[i].arguments.ContainsKey("role"))
                {
                    string role = nodes[i].arguments["role"];
                    if(!roles.Contains(role))
                    {
                        roles.Add(role);
                    }
                    print(nodes[i].id+" : Role "+ role);
                }
                else
                {
                    print(nodes[i].id + " : no Role");
                }
            }
        }
        
        return roles;

    }

    /// <summary>
    /// Walks the nodes like paint, but Call nodes are pushed into swim lanes along z by role. It
    /// first draws two black border lanes per role at height 0.77, then lays out nodes through
    /// drawLine3d. Other node types keep the z left by the node before, take their branch
    /// predecessor's z, or take their Loop's z.
    /// </summary>
    public IEnumerator role(List<node> nodes, List<string> currentPosition)
    {
        yield return true;
        this.nodes = nodes;
        // x starts at 0.9, so the first node sits at x = 1.0 and the lane borders begin at 0.9.
        float x = 0.9f;
        float y = 0.8f;
        //Gross van tisch beachten
        float z = -1.3f;

        // Lane borders end at x = 4.
        float zbegrenzung = 4f;
        float yBegrenztop = -1.3f;
        float yBegrenzben = -0.8f;
        // Width of the band shared by all lanes: -0.8 - (-1.3) = 0.5 in z.
        float zBegrenzung = yBegrenzben - yBegrenztop;
        List<string> roles = new List<string>();
        roles = getAllRoles(this.nodes);
        int zamount = roles.Count;
        // Spacing splits the band into one more part than there are roles. Example: 3 roles give
        // 0.5 / 4 = 0.125; with no roles it is 0.5 and no border lanes are drawn.
        float zabstand = zBegrenzung / (zamount+1);
        List<Color> colors = new List<Color>();
        colors.Add(new Color(255, 255, 0, 1));
        colors.Add(new Color(255, 0, 0, 1));
        colors.Add(new Color(0, 0, 255, 1));
        colors.Add(new Color(0, 153, 0, 1));
        colors.Add(new Color(255, 255, 0, 1));
        colors.Add(new Color(255, 0, 0, 1));
        colors.Add(new Color(0, 0, 255, 1));
        colors.Add(new Color(0, 153, 0, 1));

        for (int r = 0; r < roles.Count; r++)
        {
            string role = roles[r];
            //bekommen y Positionen
            float zpos = yBegrenztop + zabstand * r;
            // Role r is centred at -1.3 + zabstand * r, with borders half a spacing either side.
            // Example: 3 roles and r = 1 give centre -1.175 and borders at -1.2375 and -1.1125,
            // each from x = 0.9 to 4.
            Vector3 beginLine = new Vector3(x, 0.77f, zpos - (zabstand * 0.5f)); //Hypo level tisch.. 
            Vector3 endLine = new Vector3(zbegrenzung, 0.77f, zpos - (zabstand * 0.5f));
            Vector3 beginLine2 = new Vector3(x, 0.77f, zpos + (zabstand * 0.5f)); //Hypo level tisch.. 
            Vector3 endline2 = new Vector3(zbegrenzung, 0.77f, zpos + (zabstand * 0.5f));

            // Border lanes are black.
            Color colorline = new Color(0, 0, 0, 1);

            GameObject newLane = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(beginLine, endLine, 0.5f), Quaternion.identity);
            newLane.transform.parent = EdgesFolder.transform;
            newLane.transform.localScale = new Vector3(endLine.x - beginLine.x, linethicknes, linethicknes);
            GameObject newLane2 = (GameObject)Instantiate(Resources.Load("Lane"), Vector3.Lerp(beginLine2, endline2, 0.5f), Quaternion.identity);
            newLane2.transform.parent = EdgesFolder.transform;
            newLane2.transform.localScale = new Vector3(endline2.x - beginLine2.x, linethicknes, linethicknes);

            // A new Standard-shader material per role, shared by its two border lanes.
            Material newMat = new Material(Shader.Find("Standard"));
            newMat.color = colorline;
            newLane.GetComponent<Renderer>().material = newMat;
            newLane2.GetComponent<Renderer>().material = newMat;
        }





        Vector3 lastPosition = new Vector3(0, 0, 0);
        string lastType = "";
        Stopwatch stopper = Stopwatch.StartNew();

        for (int i = 0; i < nodes.Count; i++)
        {
            // As in paint, the next edge after a LoopEnd leaves from the matching Loop.
            if (lastType == "LoopEnd")
            {
                lastPosition = Nodesfolder.transform.GetChild(getStart(i - 2, "Loop")).position;
            }
            if (nodes[i].type == "Call")
            {
                x = x + xabstand;
                float time = 0;
                if (nodes[i].arguments.ContainsKey("time"))
                {
                    float.TryParse(nodes[i].arguments["time"], out time);
                }
                // Calls without a role go to z = -0.8, the far edge of the band; others go to
                // their lane's centre.
                z = yBegrenzben;
                if (nodes[i].arguments.ContainsKey("role"))
                {
                    string role = nodes[i].arguments["role"];
                    // Example: with 3 roles, index 2 gives -1.3 + 0.125 * 2 = -1.05.
                    z = yBegrenztop + zabstand * roles.IndexOf(role);
                    print("Role: "+role+" with z: "+z);

                }
                else
                {
                    print("no Role for Node ID "+nodes[i].id);
                }

                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", nodes[i].id);
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = nodes[i].label;
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = nodes[i].type;

                // Passing lastType lets drawLine3d route an edge leaving a Loop vertex through its
                // Loop case.
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
            }
            else if (nodes[i].type == "ParallelBranch")
            {
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                // A branch takes its first predecessor's x and z, so it rises straight above that
                // node even when later Calls moved z elsewhere.
                z = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.z;
                y = getMax((getStart(i, "Parallel")), i, "y");
                y = y + yabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Branch", "ParallelBranch");

                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);

            }
            else if (nodes[i].type == "ParallelJoin")
            {
                y = Nodesfolder.transform.GetChild(getStart(i - 1, "Parallel")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand;
                // The join keeps the z the previous node left and draws an edge from each
                // predecessor; drawLine3d adds z crossings where they differ.
                GameObject newNode = drawVertex(new Vector3(x, y, z), "ParallelJoin", "ParallelJoin");
                for (int j = 0; j < nodes[i].nodesBefore.Count; j++)
                {
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
                }
            }
            else if (nodes[i].type == "Parallel")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Parallel", "Parallel");
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
            }
            else if (nodes[i].type == "XOR")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XOR", "XOR");
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
            }
            else if (nodes[i].type == "XORBranch")
            {
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                z = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.z;
                y = getMax(getStart(i, "XOR"), i, "y");
                y = y + yabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORBranch", "XORBranch");

                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
            }
            else if (nodes[i].type == "XORJoin")
            {
                //steht nun start vor oder in xor-branches zwischen start xor oder in branches
                y = Nodesfolder.transform.GetChild(getStart(i - 1, "XOR")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORJoin", "XORJoin");
                for (int j = 0; j < nodes[i].nodesBefore.Count; j++)
                {
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
                }
            }

            else if (nodes[i].type == "Loop")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "Loop");
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
                y = y + yabstand;
            }
            else if (nodes[i].type == "LoopEnd")
            {
                x = x + xabstand;
                // The LoopEnd takes its Loop's z, so the back edge drawn next stays in one z
                // plane.
                z = Nodesfolder.transform.GetChild(getStart(i-1, "Loop")).position.z;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "LoopEnd");
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
                drawLine3d(Nodesfolder.transform.GetChild(getStart(i - 1, "Loop")).position, new Vector3(x, y, z), "loopendtobegin");
                y = y - yabstand;
            }
            else if (nodes[i].type == "Start")
            {
                x = x + xabstand;
                // Unlike paint, Start is a Node prefab labelled START; it draws no incoming edge
                // and sits at the current z, -1.3 if it comes first.
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", "START");
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "START";
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = "START";
            }
            else if (nodes[i].type == "End")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", "END");
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "END";
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = "END";
                drawLine3d(lastPosition, new Vector3(x, y, z), lastType);
            }
            lastPosition = new Vector3(x, y, z);
            lastType = nodes[i].type;
            if(nodes[i].type=="Loop")
            {
                // As in paint, the start point after a Loop goes back down to the Loop's row.
                lastPosition = new Vector3(x, y - yabstand, z);
            }
        }

        print("Time elapsed: " + stopper.ElapsedMilliseconds);
        colorNodes(currentPosition);
    }
    /// <summary>
    /// Repeats paint's grid layout at z = -1.1 with drawLine edges, except that Start is a Node
    /// prefab labelled START rather than its own prefab. The same precondition holds: Nodesfolder
    /// starts empty and every node has a handled type, so child n is node n.
    /// </summary>
    public IEnumerator duration(List<node> nodes, List<string> currentPosition)
    {
        yield return true;
        this.nodes = nodes;
        float x = 0.8f;
        float y = 0.8f;
        //Gross van tisch beachten
        float z = -1.1f;
  

        Vector3 lastPosition = new Vector3(0, 0, 0);
        string lastType = "";
        Stopwatch stopper = Stopwatch.StartNew();

        for (int i = 0; i < nodes.Count; i++)
        {
            if (lastType == "LoopEnd")
            {
                // Reroutes the edge after a loop to its Loop vertex; starting at i-2 skips the
                // LoopEnd at i-1.
                lastPosition = Nodesfolder.transform.GetChild(getStart(i - 2, "Loop")).position;
            }
            if (nodes[i].type == "Call")
            {
                x = x + xabstand;
                float time = 0;
                if (nodes[i].arguments.ContainsKey("time"))
                {
                    float.TryParse(nodes[i].arguments["time"], out time);
                    
                }

                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", nodes[i].id);
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = nodes[i].label;
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = nodes[i].type;

                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "ParallelBranch")
            {
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                // Branch height: one yabstand above the highest child in getMax's range, as in
                // paint.
                y = getMax((getStart(i, "Parallel")), i, "y");
                y = y + yabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Branch", "ParallelBranch");

                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPosition, new Vector3(x, y, z));

            }
            else if (nodes[i].type == "ParallelJoin")
            {
                // The join goes back to its Parallel's row, one step right of its rightmost
                // predecessor.
                y = Nodesfolder.transform.GetChild(getStart(i - 1, "Parallel")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "ParallelJoin", "ParallelJoin");
                for (int j = 0; j < nodes[i].nodesBefore.Count; j++)
                {
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine(lastPosition, new Vector3(x, y, z));
                }
            }
            else if (nodes[i].type == "Parallel")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Parallel", "Parallel");
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "XOR")

            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XOR", "XOR");
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "XORBranch")
            {
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                y = getMax(getStart(i, "XOR"), i, "y");
                y = y + yabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORBranch", "XORBranch");

                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "XORJoin")
            {
                //steht nun start vor oder in xor-branches zwischen start xor oder in branches
                y = Nodesfolder.transform.GetChild(getStart(i - 1, "XOR")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORJoin", "XORJoin");
                for (int j = 0; j < nodes[i].nodesBefore.Count; j++)
                {
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine(lastPosition, new Vector3(x, y, z));
                }
            }

            else if (nodes[i].type == "Loop")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "Loop");
                drawLine(lastPosition, new Vector3(x, y, z));
                // Loop body one row up; the LoopEnd takes the step back.
                y = y + yabstand;
            }
            else if (nodes[i].type == "LoopEnd")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "LoopEnd");
                drawLine(lastPosition, new Vector3(x, y, z));
                // Back edge from the matching Loop to this LoopEnd, with an arrow at the Loop end.
                drawLine(Nodesfolder.transform.GetChild(getStart(i - 1, "Loop")).position, new Vector3(x, y, z), "loopendtobegin");
                y = y - yabstand;
            }
            else if (nodes[i].type == "Start")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", "START");
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text ="START";
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = "START";
            }
            else if (nodes[i].type == "End")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", "END");
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "END";
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = "END";
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            lastPosition = new Vector3(x, y, z);
            lastType = nodes[i].type;
            if (nodes[i].type == "Loop")
            {
                // Put back on the Loop's own row for the first edge of the body.
                lastPosition = new Vector3(x, y - yabstand, z);
            }
        }

        print("Time elapsed: " + stopper.ElapsedMilliseconds);
        colorNodes(currentPosition);
    }
    /// <summary>
    /// Same layout as duration, but each node's myprint is called before that node is laid out.
    /// </summary>
    public IEnumerator printAll(List<node> nodes, List<string> currentPosition)
    {
        yield return true;
        this.nodes = nodes;
        float x = 0.8f;
        float y = 0.8f;
        //Gross van tisch beachten
        float z = -1.1f;

        Vector3 lastPosition = new Vector3(0, 0, 0);
        string lastType = "";
        Stopwatch stopper = Stopwatch.StartNew();

        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].myprint();
            if (lastType == "LoopEnd")
            {
                // The next edge after a LoopEnd leaves from the matching Loop vertex.
                lastPosition = Nodesfolder.transform.GetChild(getStart(i - 2, "Loop")).position;
            }
            if (nodes[i].type == "Call")
            {
                x = x + xabstand;
                float time = 0;
                if (nodes[i].arguments.ContainsKey("time"))
                {
                    float.TryParse(nodes[i].arguments["time"], out time);
                    
                }

                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", nodes[i].id);
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = nodes[i].label;
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = nodes[i].type;

                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "ParallelBranch")
            {
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                // Stacks the branch above the block's highest row, as in paint.
                y = getMax((getStart(i, "Parallel")), i, "y");
                y = y + yabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Branch", "ParallelBranch");

                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPosition, new Vector3(x, y, z));

            }
            else if (nodes[i].type == "ParallelJoin")
            {
                y = Nodesfolder.transform.GetChild(getStart(i - 1, "Parallel")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "ParallelJoin", "ParallelJoin");
                for (int j = 0; j < nodes[i].nodesBefore.Count; j++)
                {
                    // A LoopEnd predecessor is replaced by its Loop's position.
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine(lastPosition, new Vector3(x, y, z));
                }
            }
            else if (nodes[i].type == "Parallel")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Parallel", "Parallel");
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "XOR")

            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XOR", "XOR");
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "XORBranch")
            {
                x = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position.x;
                y = getMax(getStart(i, "XOR"), i, "y");
                y = y + yabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORBranch", "XORBranch");

                lastPosition = Nodesfolder.transform.GetChild(nodes[i].nodesBefore[0] - 1).position;
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            else if (nodes[i].type == "XORJoin")
            {
                //steht nun start vor oder in xor-branches zwischen start xor oder in branches
                y = Nodesfolder.transform.GetChild(getStart(i - 1, "XOR")).position.y;
                x = getMax(nodes[i].nodesBefore, "x");
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "XORJoin", "XORJoin");
                for (int j = 0; j < nodes[i].nodesBefore.Count; j++)
                {
                    lastPosition = getNodeBeforeLoopEnds(i, j);
                    drawLine(lastPosition, new Vector3(x, y, z));
                }
            }

            else if (nodes[i].type == "Loop")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "Loop");
                drawLine(lastPosition, new Vector3(x, y, z));
                // Raises the row for the loop body.
                y = y + yabstand;
            }
            else if (nodes[i].type == "LoopEnd")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Loop", "LoopEnd");
                drawLine(lastPosition, new Vector3(x, y, z));
                drawLine(Nodesfolder.transform.GetChild(getStart(i - 1, "Loop")).position, new Vector3(x, y, z), "loopendtobegin");
                // Lowers the row back after the loop closes.
                y = y - yabstand;
            }
            else if (nodes[i].type == "Start")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", "START");
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "START";
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = "START";
            }
            else if (nodes[i].type == "End")
            {
                x = x + xabstand;
                GameObject newNode = drawVertex(new Vector3(x, y, z), "Node", "END");
                newNode.transform.GetChild(1).gameObject.GetComponent<TextMesh>().text = "END";
                newNode.transform.GetChild(3).gameObject.GetComponent<TextMesh>().text = "END";
                drawLine(lastPosition, new Vector3(x, y, z));
            }
            lastPosition = new Vector3(x, y, z);
            lastType = nodes[i].type;
            if (nodes[i].type == "Loop")
            {
                // Back to the Loop's row for the first body edge.
                lastPosition = new Vector3(x, y - yabstand, z);
            }
        }

        print("Time elapsed: " + stopper.ElapsedMilliseconds);
        // Highlighting runs only after every vertex exists, since colorNodes scans Nodesfolder's
        // children.
        colorNodes(currentPosition);
    }


}
