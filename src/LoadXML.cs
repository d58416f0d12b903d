/*
 * Loads a process description from XML, or a social network from a bundled CSV, into the flat
 * nodes list. It offers the data attribute names it finds in dropdowns, then passes the list and
 * the chosen mappings to BasicLayout coroutines that draw it. The usual path begins with a
 * trigger: a number key, the URL button, a websocket notification or a demo step sets urlXML and
 * graphrenderer. removeNodesAndEdges then clears the shared state and scene folders, loadXML or
 * loadSocialNetwork fills nodes, currentPosition and allArguments, selectArguments opens the menu,
 * and drawGraph paints. StartFromScript skips the menu and paints with mappings from its caller.
 * The counters nodebefore, tiefe and hoehe are shared by the recursive load calls, so they must be
 * zeroed before each document.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.EventSystems;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.IO;
using System.Linq;
using WebSocketSharp;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadXML : MonoBehaviour
{
    /// <summary>
    /// Backing field of the instance property; Awake sets it to the first LoadXML that wakes and
    /// destroys the GameObject of any later one.
    /// </summary>
    private static LoadXML s_Instance = null;

    public GameObject menu;

    /// <summary>
    /// Each of these dropdowns picks a data attribute name from allArguments for one visual
    /// channel; selectArguments refills their options after every load and getManipulators reads
    /// the selected text.
    /// </summary>
    public Dropdown PosZ;
    public Dropdown PosY;

    public Dropdown ScaleX;
    public Dropdown ScaleY;
    public Dropdown ScaleZ;

    public Dropdown LabelFront;
    public Dropdown LabelTop;
    public Dropdown LabelBack;
    public Dropdown LabelBottom;

    /// <summary>
    /// Each Method dropdown pairs with the attribute dropdown of the same channel; this class never
    /// changes their options, so they keep the ones set in the scene.
    /// </summary>
    public Dropdown MethodPosZ;
    public Dropdown MethodPosY;

    public Dropdown MethodScaleX;
    public Dropdown MethodScaleY;
    public Dropdown MethodScaleZ;

    /// <summary>
    /// When set, Start loads a fixed log document at once through StartFromScript instead of
    /// subscribing for notifications.
    /// </summary>
    public bool loaddirectly;
    public string xml;

    /// <summary>
    /// Keys 1, 2, 3 and 4 in Update load indexes 0, 1, 5 and 6 of this array.
    /// </summary>
    string[] urls = {"http://process-files.example/uploads/XML_Files/Log.xml",
    "http://process-files.example/uploads/XML_Files/Promise.xml",
    "http://process-files.example/uploads/XML_Files/Worklist%20Parallel.xml",
    "http://process-files.example/uploads/XML_Files/ICSOC%20Testset.xml",
    "http://process-files.example/uploads/XML_Files/Mangler%201.xml",
    "http://process-files.example/uploads/XML_Files/Lego.xml",
    "http://process-files.example/uploads/XML_Files/Centrifuge.xml",
    "http://process-files.example/uploads/XML_Files/CentrifugeMini.xml",
    "http://process-files.example/ProzessGenerator/generator.php", 
    "http://process-files.example/uploads/XML_Files/Ordering.xml",
  };
    /// <summary>
    /// Source that every XML load reads; XmlDocument.Load takes either a URL or a path relative to
    /// the working directory, and the LangeNacht methods set the latter.
    /// </summary>
    string urlXML = "http://process-files.example/uploads/XML_Files/Lego.xml";
    string urlXML2 = "http://process-files.example/uploads/XML_Files/Lego.xml";

    /// <summary>
    /// Maps an instance number to the key the server returned; every clear replaces it with an
    /// empty map, so the next SubscripeToInstance call posts a new subscription.
    /// </summary>
    Dictionary<int, string> subscriptions = new Dictionary<int, string>();
    /// <summary>
    /// Instance that SubscripeToInstance addresses; createInstance overwrites it with the number
    /// the server sends back.
    /// </summary>
    public int instancenumber = 102;
    // host and port of the CPEE that the subscription, its websocket and the instance calls use
    public string cpeeAddress = "cpee.org:9298";

    /// <summary>
    /// Flat list built by load in document order, with gateway, branch and join nodes placed
    /// between the calls.
    /// </summary>
    public List<node> nodes = new List<node>();

    /// <summary>
    /// allPositions grows with each loadXML and is reset only by the two LangeNacht methods, while
    /// currentPosition is renewed on every clear; both take element names from the document's
    /// positions child.
    /// </summary>
    public List<string> allPositions = new List<string>();
    public List<string> currentPosition = new List<string>();

    /// <summary>
    /// Data attribute names offered in every dropdown; a set, so an argument found on many calls
    /// appears once.
    /// </summary>
    public HashSet<string> allArguments = new HashSet<string>();

    public GameObject Nodesfolder; //the folder with all nodes
    public GameObject EdgesFolder; //the folder with all edges
    public GameObject ArgumentsFolder;//the folder with all arguments connected to the nodes
    public GameObject AusfuehrungFolder;
    public GameObject clearFolder;//temporary folder with objects that get deleted on the next run
    public GameObject shortcuts;
    public GameObject menuUrl;


    /// <summary>
    /// Step order for startAusfuehrungLego: the entry at index i becomes the only entry of
    /// currentPosition at step i; the 13 entries cover steps 0 to 12, and names may repeat.
    /// </summary>
    string[] LegoAusfuehrung = { "START", "a1", "a2", "a3", "a4", "a5", "a8", "a9", "a8", "a10", "a8", "a7", "END" };
    //false if the lange nacht instance was not executed yet, true if it was already finished --> different layout
    public bool[] finishedinstances = new bool[3];
    private int suminstances = 1;

    public InputField URLInputField;

    /// <summary>
    /// Shared by recursive load calls: nodebefore is the number passed to each new node and then
    /// incremented, while tiefe and hoehe are the running values new nodes take.
    /// </summary>
    int nodebefore = 0;
    int tiefe = 0;
    int hoehe = 0;

    /// <summary>
    /// Set when a description element is found: descriptionroot is its first child and description
    /// holds that child's element children, the list load starts from.
    /// </summary>
    public XmlNodeList description;  //for some reassons I need this as class variables
    public XmlNode descriptionroot;

    public XmlDocument myXmlDocument;

    /// <summary>
    /// Selects the reload path in removeNodesAndEdges and the BasicLayout coroutine in drawGraph;
    /// as an unassigned field it starts at defaultRenderer.
    /// </summary>
    GraphRenderer graphrenderer;


    /// <summary>
    /// Both timers drop by the frame time in every Update without a lower bound, so they go
    /// negative; the callbutton methods set timeLeft to 25, 30 or 35.
    /// </summary>
    public float timeLeft;

    public float timesinceexecution = 0;

    public int durchlauefe = 0;

    /// <summary>
    /// Next step VRDemo runs, from 0 to 7; each call runs that step, advances, and wraps to 0 after
    /// 7.
    /// </summary>
    public int vrDemoInstance = 0;
    /// <summary>
    /// VRDemo loads only indexes 0 to 4 of this array; steps 5 to 7 switch scene objects instead.
    /// </summary>
    string[] vrDemoInstances = {   "http://process-files.example/uploads/XML_Files/Demo01.xml",
                                            "http://process-files.example/uploads/XML_Files/Demo02.xml",
                                            "http://process-files.example/uploads/XML_Files/Centrifuge.xml",
                                            "http://process-files.example/uploads/XML_Files/Centrifuge.xml",
                                            "http://process-files.example/uploads/XML_Files/Centrifuge.xml",
                                            "http://process-files.example/uploads/XML_Files/Centrifuge.xml",
                                            "http://process-files.example/uploads/XML_Files/Centrifuge.xml",
                                            "http://process-files.example/uploads/XML_Files/Centrifuge.xml"};

    /// <summary>
    /// Scene objects that VRDemo shows and hides in steps 4 to 7.
    /// </summary>
    public GameObject scene;
    public GameObject blackScene;
    public GameObject miningPetriNet;
    public GameObject petriNetWithAttributes;
    public GameObject restartSession;
    // --------------------
    // start

    void Start()
    {
        if (loaddirectly)
        {
            print("Load Directly");
            // The front label is fixed to Name, and the other channels take whatever the dropdowns
            // hold at startup, before any load has refilled them; a dropdown with no options
            // throws on options[value].
            MyDictonary manipulators3D = new MyDictonary();
            manipulators3D.Add("PosY", PosY.options[PosY.value].text, MethodPosY.options[MethodPosY.value].text);
            manipulators3D.Add("PosZ", PosZ.options[PosZ.value].text, MethodPosZ.options[MethodPosZ.value].text);
            manipulators3D.Add("ScaleX", ScaleX.options[ScaleX.value].text, MethodScaleX.options[MethodScaleX.value].text);
            manipulators3D.Add("ScaleY", ScaleY.options[ScaleY.value].text, MethodScaleY.options[MethodScaleY.value].text);
            manipulators3D.Add("ScaleZ", ScaleZ.options[ScaleZ.value].text, MethodScaleZ.options[MethodScaleZ.value].text);
            manipulators3D.Add("LabelFront", "Name", "");
            manipulators3D.Add("LabelTop", LabelTop.options[LabelTop.value].text, "");
            manipulators3D.Add("LabelBack", LabelBack.options[LabelBack.value].text, "");
            manipulators3D.Add("LabelBottom", LabelBottom.options[LabelBottom.value].text, "");

            string logURL = "http://process-files.example/uploads/XML_Files/Log.xml"; //useful for debugging and testing

            StartFromScript(logURL, manipulators3D);
        }
        else
        {
            // subscribes to the CPEE instance given by instancenumber
            SubscripeToInstance();
            // Runs only after SubscripeToInstance returns, and that call makes blocking HTTP
            // requests on the main thread, so the time is taken once the subscription exists.
            gameObject.GetComponent<BasicLayout>().realtimesincestart = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// The reload started here runs up to its first yield at once and opens the argument menu
    /// through selectArguments, so the menu is hidden again right after.
    /// </summary>
    public void clearAll()
    {
        StartCoroutine(removeNodesAndEdges());
        menu.SetActive(false);
    }

    /// <summary>
    /// Loads url and paints it straight away with the caller's manipulators3D, without waiting for
    /// the argument menu.
    /// </summary>
    public void StartFromScript(string url, MyDictonary manipulators3D)
    {
        urlXML = url;
        graphrenderer = GraphRenderer.defaultRenderer;
        // This coroutine runs synchronously up to its first yield, which already reloads urlXML
        // through loadXML and opens the argument menu; the next line closes that menu again.
        StartCoroutine(removeNodesAndEdges());
        menu.SetActive(false);

        //clear all lists and variables
        nodes = new List<node>();
        currentPosition = new List<string>();

        nodebefore = 0;
        tiefe = 0;
        hoehe = 0;

        subscriptions = new Dictionary<int, string>();

        allArguments = new HashSet<string>();

        // force destroy all left objects to avoid random crashes
        foreach (Transform childTransform in Nodesfolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in EdgesFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in ArgumentsFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }

        myXmlDocument = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the document are not fetched.
        myXmlDocument.XmlResolver = null;
        // Load throws on an unreachable source or malformed XML; nothing here catches it, so the
        // rest of the method does not run.
        myXmlDocument.Load(urlXML);

        var watch = System.Diagnostics.Stopwatch.StartNew();

        XmlNode dataNode = myXmlDocument.DocumentElement;
        // Only direct children of the root named positions or description are used; several
        // description children would each add their own Start, body and End.
        if (dataNode.HasChildNodes)
        {
            for (int i = 0; i < dataNode.ChildNodes.Count; i++)
            {
                if (dataNode.ChildNodes[i].Name == "positions")
                {
                    foreach (XmlNode activities in dataNode.ChildNodes[i].SelectNodes("*"))
                    {
                        allPositions.Add(activities.Name);
                        currentPosition.Add(activities.Name);
                    }
                }
                if (dataNode.ChildNodes[i].Name == "description")
                {
                    descriptionroot = dataNode.ChildNodes[i].ChildNodes[0];
                    description = dataNode.ChildNodes[i].ChildNodes[0].SelectNodes("*");
                    // Start and End wrap the body: Start takes the current counter value, 0 after
                    // a reset, and End takes whatever value load leaves.
                    nodes.Add(new node("Start", "", "", "", nodebefore++, 0, 0));
                    load(description);
                    nodes.Add(new node("End", "", "", "", nodebefore++, 0, 0));
                }
            }
        }
        print("Load Time: " + watch.ElapsedMilliseconds);

        // graphrenderer is set back at the top, so a process loaded from here uses the default
        // paint layout.
        switch (graphrenderer)
        {
            case GraphRenderer.defaultRenderer:
                print("def?");
                StartCoroutine(gameObject.GetComponent<BasicLayout>().paint(nodes, currentPosition, manipulators3D));
                break;
            case GraphRenderer.position:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().positionLayout(nodes, currentPosition));
                break;
            case GraphRenderer.role:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().role(nodes, currentPosition));
                break;
            case GraphRenderer.socialNetwork:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().simpleGraph(nodes, currentPosition, manipulators3D));
                break;
            default:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().paint(nodes, currentPosition, manipulators3D));
                break;
        }
    }

    /// <summary>
    /// Resets per-load state, destroys every object in the four scene folders, then reloads with
    /// the loader graphrenderer picks; both loaders end in selectArguments, so drawing waits for
    /// drawGraph.
    /// </summary>
    public IEnumerator removeNodesAndEdges()
    {
        nodes = new List<node>();
        currentPosition = new List<string>();

        nodebefore = 0;
        tiefe = 0;
        hoehe = 0;

        // An empty map makes the next SubscripeToInstance call post a fresh subscription for the
        // current instance.
        subscriptions = new Dictionary<int, string>();

        allArguments = new HashSet<string>();

        foreach (Transform childTransform in Nodesfolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in EdgesFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in ArgumentsFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in clearFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        // socialNetwork reloads rows from the bundled CSV; every other value parses urlXML as XML.
        if (graphrenderer == GraphRenderer.socialNetwork)
        {
            StartCoroutine(loadSocialNetwork());
        }
        else
        {
            StartCoroutine(loadXML());
        }
        // The chosen loader has already run to its own final yield by this point, because it
        // contains no earlier yield.
        yield return true;
    }

    /// <summary>
    /// Same clearing as removeNodesAndEdges, but without reloading. The demo uses it to leave an
    /// empty scene, and the Lange Nacht loads clear with it before loading.
    /// </summary>
    public IEnumerator onlyRemoveNodesAndEdges()
    {
        nodes = new List<node>();
        currentPosition = new List<string>();

        nodebefore = 0;
        tiefe = 0;
        hoehe = 0;

        subscriptions = new Dictionary<int, string>();

        allArguments = new HashSet<string>();

        foreach (Transform childTransform in Nodesfolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in EdgesFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in ArgumentsFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in clearFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        // just for the demo presentation
        yield return true;
    }

    //subscribes to an instance of the CPEE Browser Interface
    void SubscripeToInstance()
    {
        // Only the first call for a given instance number posts a subscription; later calls reuse
        // the stored key and just open another websocket.
        if (!subscriptions.ContainsKey(instancenumber))
        {
            String key = "";
            // Form-encoded body with repeated topic and events fields, one pair per topic; it is
            // plain ASCII, so the ASCII encoding below keeps it unchanged.
            string data = "topic=activity&events=calling,status,manipulating,failed,done&topic=position&events=change&topic=description&events=change,error&topic=state&events=change&topic=dataelements&events=change&topic=endpoints&events=change&topic=attributes&events=change&topic=transformation&events=change&topic=handlerwrapper&events=error,change&topic=handlers&events=change";

            // The request and the response read below both block the calling thread until the
            // server answers.
            HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create("http://" + cpeeAddress + "/" + instancenumber + "/notifications/subscriptions/");


            var encoding = new ASCIIEncoding();
            var convertedData = encoding.GetBytes(data);

            httpWReq.Method = "POST";
            httpWReq.ContentType = "application/x-www-form-urlencoded";
            httpWReq.ContentLength = convertedData.Length;

            using (Stream stream = httpWReq.GetRequestStream())
            {
                stream.Write(convertedData, 0, convertedData.Length);
            }
            //now get the key from the response
            string sr;
            using (HttpWebResponse response = (HttpWebResponse)httpWReq.GetResponse())
            {
                sr = new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
            // A reply starting with "key" yields the 32 characters after its first four; any other
            // reply leaves key empty, and that empty key is stored anyway. A reply shorter than
            // three characters, or a key reply shorter than 36, makes Substring throw.
            if (sr.Substring(0, 3) == "key")
            {
                key = sr.Substring(4, 32);
            }

            subscriptions.Add(instancenumber, key);
        }

        // The socket URL is the subscription path followed by the stored key and ws.
        WebSocket ws = new WebSocket("ws://" + cpeeAddress + "/" + instancenumber + "/notifications/subscriptions/" + subscriptions[instancenumber] + "/ws/");
        // Every message triggers a full clear and reload from urlXML, whatever it contains. The
        // handler runs outside Unity's main thread, so it queues the coroutine with
        // UnityMainThreadDispatcher instead of starting it here.
        ws.OnMessage += (sender, e) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(removeNodesAndEdges());
        };
        // Connect blocks until the handshake succeeds or fails.
        ws.Connect();
    }

    //Starts new instance of CPEE via posting the VRProcess to it
    IEnumerator createInstance()
    {
        //call browser interface of the cpee to create its xml description
        WWWForm form = new WWWForm();
        form.AddField("info", "VRProcess");

        using (UnityWebRequest www = UnityWebRequest.Post("http://" + cpeeAddress, form))
        {
            yield return www.SendWebRequest();

            // On a network or HTTP error it stops here, leaving instancenumber and urlXML
            // unchanged and opening no subscription.
            if (www.isNetworkError || www.isHttpError)
            {
                print(www.error);
                yield break;
            }
            else
            {
                print("Form upload complete!");
            }
            print("Created ID:!" + www.downloadHandler.text);
            // The reply body is read as the new instance number; a non-integer reply makes
            // TryParse set instancenumber to 0, and the steps below still run with 0.
            Int32.TryParse(www.downloadHandler.text, out instancenumber);
            // Later loads read the new instance's properties document from this path.
            urlXML = "http://" + cpeeAddress + "/" + instancenumber + "/properties/";


            //make sure to subscripe after creation of the instance
            SubscripeToInstance();
        }


    }

    //doesn't belong in this file, just for testing : sending put requests to the cpee
    void putData()
    {
        // The path uses fixed instance 186 rather than instancenumber, and descriptionroot must
        // have been set by an earlier load.
        HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create("http://" + cpeeAddress + "/186/properties/values/description/");

        // Wraps descriptionroot's inner XML in content and description elements; the ASCII
        // encoding below turns any non-ASCII character into a question mark.
        string data = "content=<content><description xmlns='http://cpee.org/ns/description/1.0'>" + descriptionroot.InnerXml + "</description></content>";

        var encoding = new ASCIIEncoding();
        var convertedData = encoding.GetBytes(data);

        httpWReq.Method = "PUT";
        httpWReq.ContentType = "application/x-www-form-urlencoded";
        httpWReq.ContentLength = convertedData.Length;

        using (Stream stream = httpWReq.GetRequestStream())
        {
            stream.Write(convertedData, 0, convertedData.Length);
        }

        HttpWebResponse response = (HttpWebResponse)httpWReq.GetResponse();
        var sr = new StreamReader(response.GetResponseStream()).ReadToEnd();
        UnityEngine.Debug.Log(sr);
    }

    // standard method to convert the xml loaded from urlXML into a list of graph nodes
    public IEnumerator loadXML()
    {
        // Appends to nodes, currentPosition and allPositions without clearing them, so callers
        // reset them first, as removeNodesAndEdges, LangeNacht and startAusfuehrungLego do.
        myXmlDocument = new XmlDocument();
        myXmlDocument.XmlResolver = null;
        myXmlDocument.Load(urlXML);

        var watch = System.Diagnostics.Stopwatch.StartNew();

        XmlNode dataNode = myXmlDocument.DocumentElement;
        if (dataNode.HasChildNodes)
        {
            for (int i = 0; i < dataNode.ChildNodes.Count; i++)
            {
                if (dataNode.ChildNodes[i].Name == "positions")
                {
                    foreach (XmlNode activities in dataNode.ChildNodes[i].SelectNodes("*"))
                    {
                        allPositions.Add(activities.Name);
                        currentPosition.Add(activities.Name);
                    }
                }
                if (dataNode.ChildNodes[i].Name == "description")
                {
                    descriptionroot = dataNode.ChildNodes[i].ChildNodes[0];
                    description = dataNode.ChildNodes[i].ChildNodes[0].SelectNodes("*");
                    nodes.Add(new node("Start", "", "", "", nodebefore++, 0, 0));
                    load(description);
                    nodes.Add(new node("End", "", "", "", nodebefore++, 0, 0));
                }
            }
        }
        print("Load Time: " + watch.ElapsedMilliseconds);
        // Loading ends at the argument menu; painting waits until drawGraph runs with the chosen
        // mappings.
        selectArguments();
        yield return true;
    }

    public IEnumerator loadSocialNetwork()
    {
        // These three names are always offered, the same ones load adds for XML processes.
        allArguments.Add("None");
        allArguments.Add("Name");
        allArguments.Add("ID");
        //generate actual nodes from the csv file
        String[] lines = Resources.Load<TextAsset>("Files/musae_DE_target").text.Split('\n');
        //Start one line below to skip the header, omit last line as well
        for (int i = 1; i < lines.Length - 1; i++)
        {
            // A plain comma split: a line with fewer than six fields throws, and a quoted field
            // that contains a comma shifts the columns.
            String[] nodeInformation = lines[i].Split(',');
            Dictionary<string, string> datadict = new Dictionary<string, string>();
            datadict.Add("Days", nodeInformation[1]);
            allArguments.Add("Days");
            datadict.Add("Mature", nodeInformation[2]);
            allArguments.Add("Mature");
            datadict.Add("Views", nodeInformation[3]);
            allArguments.Add("Views");
            datadict.Add("Partner", nodeInformation[4]);
            allArguments.Add("Partner");

            //use NodeId as ID and Username as Name for the name label
            nodes.Add(new node("Call", nodeInformation[5], nodeInformation[0], "", nodebefore++, 0, 0, datadict, null));
        }
        selectArguments();
        yield return true;
    }

    public void selectArguments()
    {
        print("Select Arguments");
        //Get Arguments for each Dropdown
        if (shortcuts != null)
        {
            shortcuts.SetActive(false);
        }
        if (menuUrl != null)
        {
            menuUrl.SetActive(false);
        }
        menu.SetActive(true);
        PosZ.ClearOptions();
        // A single snapshot of the set is passed to all nine dropdowns, so they share one option
        // order; the Method dropdowns keep their own options.
        List<string> argumentList = allArguments.ToList();
        PosZ.AddOptions(argumentList);

        PosY.ClearOptions();
        PosY.AddOptions(argumentList);

        ScaleX.ClearOptions();
        ScaleX.AddOptions(argumentList);
        ScaleY.ClearOptions();
        ScaleY.AddOptions(argumentList);
        ScaleZ.ClearOptions();
        ScaleZ.AddOptions(argumentList);

        LabelFront.ClearOptions();
        LabelFront.AddOptions(argumentList);
        LabelTop.ClearOptions();
        LabelTop.AddOptions(argumentList);
        LabelBack.ClearOptions();
        LabelBack.AddOptions(argumentList);
        LabelBottom.ClearOptions();
        LabelBottom.AddOptions(argumentList);
    }
    public MyDictonary getManipulators()
    {
        // Each entry holds a channel name, the selected attribute text and the chosen method text;
        // label channels get an empty method. A dropdown with no options throws on options[value].
        MyDictonary manipulators3D = new MyDictonary();
        manipulators3D.Add("PosY", PosY.options[PosY.value].text, MethodPosY.options[MethodPosY.value].text);
        manipulators3D.Add("PosZ", PosZ.options[PosZ.value].text, MethodPosZ.options[MethodPosZ.value].text);

        manipulators3D.Add("ScaleX", ScaleX.options[ScaleX.value].text, MethodScaleX.options[MethodScaleX.value].text);
        manipulators3D.Add("ScaleY", ScaleY.options[ScaleY.value].text, MethodScaleY.options[MethodScaleY.value].text);
        manipulators3D.Add("ScaleZ", ScaleZ.options[ScaleZ.value].text, MethodScaleZ.options[MethodScaleZ.value].text);

        manipulators3D.Add("LabelFront", LabelFront.options[LabelFront.value].text, "");
        manipulators3D.Add("LabelTop", LabelTop.options[LabelTop.value].text, "");
        manipulators3D.Add("LabelBack", LabelBack.options[LabelBack.value].text, "");
        manipulators3D.Add("LabelBottom", LabelBottom.options[LabelBottom.value].text, "");

        return manipulators3D;
    }
    public void drawGraph()
    {
        menu.SetActive(false);
        MyDictonary manipulators3D = getManipulators();
        // The position and role layouts take no mapping, so only paint and simpleGraph use
        // manipulators3D.
        switch (graphrenderer)
        {
            case GraphRenderer.defaultRenderer:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().paint(nodes, currentPosition, manipulators3D));
                break;
            case GraphRenderer.position:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().positionLayout(nodes, currentPosition));
                break;
            case GraphRenderer.role:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().role(nodes, currentPosition));
                break;
            case GraphRenderer.socialNetwork:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().simpleGraph(nodes, currentPosition, manipulators3D));
                break;
            default:
                StartCoroutine(gameObject.GetComponent<BasicLayout>().paint(nodes, currentPosition, manipulators3D));
                break;
        }
    }

    //give node and name of wanted childnode as paramater for this function
    XmlNode getchildnode(XmlNode node, String search)
    {
        // Returns the first element child whose name matches exactly, or null; only direct
        // children are searched.
        XmlNodeList childrenNodes = node.SelectNodes("*");
        foreach (XmlNode child in childrenNodes)
        {
            if (child.Name == search)
                return child;
        }
        return null;
    }

    //this function returns how many branches (ParallelBranch/XORBranch etc) are contained with the other activities. So if you are in Tiefe 2 and you start a new parallelbranch in the start, you don't
    //lose the Tiefe of the outer parallelbranch.
    int load(XmlNodeList calls)
    {

        // Counts the branch nodes added in this call and its nested calls; parallel and choose add
        // it to tiefe so that each new branch gets its own tiefe. The caller adds the returned
        // count to its own.
        int internalchange = 0;

        // The set keeps one copy, so repeating these adds on every recursive call changes nothing.
        allArguments.Add("None");
        allArguments.Add("Name");
        allArguments.Add("ID");

        foreach (XmlNode xmlNode in calls)
        {

            //activity
            if (xmlNode.Name == "call")
            {
                Dictionary<string, string> datadict = new Dictionary<string, string>();
                // Each child of the call's parameters/arguments element becomes one datadict
                // entry, mapping element name to inner text, and one offered name. If either
                // element is missing, getchildnode returns null and SelectNodes throws; a name
                // repeated within one call makes Add throw.
                foreach (XmlNode childs in getchildnode(getchildnode(xmlNode, "parameters"), "arguments").SelectNodes("*"))
                {
                    datadict.Add(childs.Name, childs.InnerText);
                    allArguments.Add(childs.Name);
                }

                // A call in an empty list gets 0 and 0. Otherwise it takes the tiefe of the node
                // before it and that node's hoehe plus one, and copies that tiefe into the shared
                // counter. Its texts come from the first two children of its first child, and it
                // must have an id attribute.
                if (nodes.Count == 0)
                    nodes.Add(new node("Call", xmlNode.Attributes["id"].Value, xmlNode.ChildNodes[0].ChildNodes[0].InnerText, xmlNode.ChildNodes[0].ChildNodes[1].InnerText, nodebefore++, 0, 0, datadict, xmlNode));
                else
                {
                    tiefe = nodes[nodes.Count - 1].tiefe;
                    nodes.Add(new node("Call", xmlNode.Attributes["id"].Value, xmlNode.ChildNodes[0].ChildNodes[0].InnerText, xmlNode.ChildNodes[0].ChildNodes[1].InnerText, nodebefore++, nodes[nodes.Count - 1].tiefe, nodes[nodes.Count - 1].hoehe + 1, datadict, xmlNode));
                    hoehe++;
                }
            }

            // Saved before a parallel, choose or loop is expanded, so tiefe can be restored once
            // its branches have raised it.
            int copytiefe = tiefe;

            //parallel branch


            if (xmlNode.Name == "parallel")
            {
                // The gateway takes the current number and tiefe and raises hoehe; all of its
                // branch nodes then share the next number and the next hoehe.
                nodes.Add(new node("Parallel", "", "", "", nodebefore++, tiefe, ++hoehe, null, xmlNode));
                int aktuelleknote = nodebefore;
                int ziehoehe = ++hoehe;

                List<int> allBranches = new List<int>();

                tiefe++;
                foreach (XmlNode branch in xmlNode.SelectNodes("*"))
                {
                    // Example right after Start (number 0, hoehe 0), with two branches of one call
                    // each: Parallel gets number 1 and hoehe 1, aktuelleknote is 2, ziehoehe is 2
                    // and tiefe is 1. The first branch node gets 2 and tiefe 1+0=1, its call gets
                    // 3, and 4 is recorded. The second branch node gets 2 and tiefe 1+1=2, its
                    // call gets 5, and allBranches becomes [4, 6].
                    nodes.Add(new node("ParallelBranch", "", "", "", aktuelleknote, tiefe + internalchange, ziehoehe, null));

                    nodebefore++;
                    // Adding both the branch node and the branch's inner count before the next
                    // sibling keeps nested branches from reusing tiefe values that later siblings
                    // take.
                    internalchange++;

                    internalchange += load(branch.SelectNodes("*"));

                    // Records the counter after the branch, one past the last number the branch
                    // used; the join takes these values.
                    allBranches.Add(nodebefore);
                }
                tiefe = copytiefe;
                // In the example above, the join gets [4, 6], tiefe 0 and hoehe 4 (each branch's
                // call raised it from 2 by one), and the counter then moves from 6 to 7.
                nodes.Add(new node("ParallelJoin", "", "", "", allBranches, tiefe, hoehe, null, null));
                nodebefore++;
            }

            //xorbranch
            if (xmlNode.Name == "choose")
            {
                // choose is expanded like parallel, with XOR, XORBranch and XORJoin nodes and the
                // same counting of numbers and tiefe.
                nodes.Add(new node("XOR", "", "", "", nodebefore++, tiefe, ++hoehe, null, xmlNode));
                int aktuelleknote = nodebefore;
                int ziehoehe = ++hoehe;

                List<int> allBranches = new List<int>();
                tiefe++;
                foreach (XmlNode branch in xmlNode.SelectNodes("*"))
                {
                    nodes.Add(new node("XORBranch", "", "", "", aktuelleknote, tiefe + internalchange, ziehoehe, null));
                    nodebefore++;
                    internalchange++;

                    internalchange += load(branch.SelectNodes("*"));

                    allBranches.Add(nodebefore);
                }

                tiefe = copytiefe;

                nodes.Add(new node("XORJoin", "", "", "", allBranches, tiefe, hoehe, null, null));
                nodebefore++;
            }


            if (xmlNode.Name == "loop")
            {
                // A loop has no branch nodes: its children are loaded in place between Loop and
                // LoopEnd, both of which take the next number and raise hoehe; the inner count
                // still passes up through internalchange.
                nodes.Add(new node("Loop", "", "", "", nodebefore++, tiefe, ++hoehe, null, xmlNode));
                internalchange += load(xmlNode.SelectNodes("*"));
                tiefe = copytiefe;
                nodes.Add(new node("LoopEnd", "", "", "", nodebefore++, tiefe, ++hoehe, null, null));
            }
        }
        return internalchange;
    }

    public void VRDemo()
    {
        // Steps 0 to 4 each load the vrDemoInstances entry at the step index through
        // StartFromScript with a fixed PosZ mapping, and from step 3 on a fixed PosY as well; the
        // other channels come from the dropdowns.
        if (vrDemoInstance == 0)
        {
            // Step 0 hides the restart prompt that step 7 shows, so the cycle can start over.
            restartSession.SetActive(false);

            MyDictonary manipulators3D = new MyDictonary();
            manipulators3D.Add("PosY", PosY.options[PosY.value].text, MethodPosY.options[MethodPosY.value].text);
            manipulators3D.Add("PosZ", "Role", "Discrete Mapping");
            manipulators3D.Add("ScaleX", ScaleX.options[ScaleX.value].text, MethodScaleX.options[MethodScaleX.value].text);
            manipulators3D.Add("ScaleY", ScaleY.options[ScaleY.value].text, MethodScaleY.options[MethodScaleY.value].text);
            manipulators3D.Add("ScaleZ", ScaleZ.options[ScaleZ.value].text, MethodScaleZ.options[MethodScaleZ.value].text);
            manipulators3D.Add("LabelFront", "Name", "");
            manipulators3D.Add("LabelTop", LabelTop.options[LabelTop.value].text, "");
            manipulators3D.Add("LabelBack", LabelBack.options[LabelBack.value].text, "");
            manipulators3D.Add("LabelBottom", LabelBottom.options[LabelBottom.value].text, "");

            StartFromScript(vrDemoInstances[vrDemoInstance], manipulators3D);
        }
        if (vrDemoInstance == 1)
        {
            MyDictonary manipulators3D = new MyDictonary();
            manipulators3D.Add("PosY", PosY.options[PosY.value].text, MethodPosY.options[MethodPosY.value].text);
            manipulators3D.Add("PosZ", "Role", "Discrete Mapping");
            manipulators3D.Add("ScaleX", ScaleX.options[ScaleX.value].text, MethodScaleX.options[MethodScaleX.value].text);
            manipulators3D.Add("ScaleY", ScaleY.options[ScaleY.value].text, MethodScaleY.options[MethodScaleY.value].text);
            manipulators3D.Add("ScaleZ", ScaleZ.options[ScaleZ.value].text, MethodScaleZ.options[MethodScaleZ.value].text);
            manipulators3D.Add("LabelFront", "Name", "");
            manipulators3D.Add("LabelTop", LabelTop.options[LabelTop.value].text, "");
            manipulators3D.Add("LabelBack", LabelBack.options[LabelBack.value].text, "");
            manipulators3D.Add("LabelBottom", LabelBottom.options[LabelBottom.value].text, "");

            StartFromScript(vrDemoInstances[vrDemoInstance], manipulators3D);
        }
        if (vrDemoInstance == 2)
        {
            MyDictonary manipulators3D = new MyDictonary();
            manipulators3D.Add("PosY", PosY.options[PosY.value].text, MethodPosY.options[MethodPosY.value].text);
            // From step 2 on, PosZ maps Cost with Relative Mapping instead of Role with Discrete
            // Mapping.
            manipulators3D.Add("PosZ", "Cost", "Relative Mapping");
            manipulators3D.Add("ScaleX", ScaleX.options[ScaleX.value].text, MethodScaleX.options[MethodScaleX.value].text);
            manipulators3D.Add("ScaleY", ScaleY.options[ScaleY.value].text, MethodScaleY.options[MethodScaleY.value].text);
            manipulators3D.Add("ScaleZ", ScaleZ.options[ScaleZ.value].text, MethodScaleZ.options[MethodScaleZ.value].text);
            manipulators3D.Add("LabelFront", "Name", "");
            manipulators3D.Add("LabelTop", LabelTop.options[LabelTop.value].text, "");
            manipulators3D.Add("LabelBack", LabelBack.options[LabelBack.value].text, "");
            manipulators3D.Add("LabelBottom", LabelBottom.options[LabelBottom.value].text, "");

            StartFromScript(vrDemoInstances[vrDemoInstance], manipulators3D);
        }
        if (vrDemoInstance == 3)
        {
            MyDictonary manipulators3D = new MyDictonary();
            manipulators3D.Add("PosY", "Role", "Discrete Mapping");
            manipulators3D.Add("PosZ", "Cost", "Relative Mapping");
            manipulators3D.Add("ScaleX", ScaleX.options[ScaleX.value].text, MethodScaleX.options[MethodScaleX.value].text);
            manipulators3D.Add("ScaleY", ScaleY.options[ScaleY.value].text, MethodScaleY.options[MethodScaleY.value].text);
            manipulators3D.Add("ScaleZ", ScaleZ.options[ScaleZ.value].text, MethodScaleZ.options[MethodScaleZ.value].text);
            manipulators3D.Add("LabelFront", "Name", "");
            manipulators3D.Add("LabelTop", LabelTop.options[LabelTop.value].text, "");
            manipulators3D.Add("LabelBack", LabelBack.options[LabelBack.value].text, "");
            manipulators3D.Add("LabelBottom", LabelBottom.options[LabelBottom.value].text, "");

            StartFromScript(vrDemoInstances[vrDemoInstance], manipulators3D);
        }
        if (vrDemoInstance == 4)
        {
            MyDictonary manipulators3D = new MyDictonary();
            manipulators3D.Add("PosY", "Role", "Discrete Mapping");
            manipulators3D.Add("PosZ", "Cost", "Relative Mapping");
            manipulators3D.Add("ScaleX", ScaleX.options[ScaleX.value].text, MethodScaleX.options[MethodScaleX.value].text);
            manipulators3D.Add("ScaleY", ScaleY.options[ScaleY.value].text, MethodScaleY.options[MethodScaleY.value].text);
            manipulators3D.Add("ScaleZ", ScaleZ.options[ScaleZ.value].text, MethodScaleZ.options[MethodScaleZ.value].text);
            manipulators3D.Add("LabelFront", "Name", "");
            manipulators3D.Add("LabelTop", LabelTop.options[LabelTop.value].text, "");
            manipulators3D.Add("LabelBack", LabelBack.options[LabelBack.value].text, "");
            manipulators3D.Add("LabelBottom", LabelBottom.options[LabelBottom.value].text, "");

            StartFromScript(vrDemoInstances[vrDemoInstance], manipulators3D);
            // After loading, step 4 also hides the scene and shows blackScene.
            scene.SetActive(false);
            blackScene.SetActive(true);
        }
        if (vrDemoInstance == 5)
        {
            // Step 5 clears the graph without reloading, then brings back the scene together with
            // miningPetriNet.
            StartCoroutine(onlyRemoveNodesAndEdges());
            scene.SetActive(true);
            blackScene.SetActive(false);
            miningPetriNet.SetActive(true);
        }
        if (vrDemoInstance == 6)
        {
            miningPetriNet.SetActive(false);
            petriNetWithAttributes.SetActive(true);
        }
        if (vrDemoInstance == 7)
        {
            petriNetWithAttributes.SetActive(false);
            restartSession.SetActive(true);
        }
        // After step 7 the counter reaches 8 and resets to 0.
        ++vrDemoInstance;
        if (vrDemoInstance >= 8)
            vrDemoInstance = 0;
    }

    // used to change between xml instances
    void Update()
    {
        //count down by the time since the last frame
        timeLeft -= Time.deltaTime;
        timesinceexecution -= Time.deltaTime;

        if (Input.GetKeyDown("escape"))
        {
            // Application.Quit ends a built player; the editor ignores it.
            Application.Quit();
        }


        //------- takes input labeled as 1 and paints the according instance of the process in case the according instance-URL is already written into urls[0]
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Every number key sets urlXML, resets graphrenderer and reloads; the process is
            // painted only after drawGraph is called from the menu.
            urlXML = urls[0];
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }

        //------- takes input labeled as 2 and paints the according instance of the process in case the according instance-URL is already written into urls[1]
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            urlXML = urls[1];
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }

        //------- takes input labeled as 3 and paints the according instance of the process in case the according instance-URL is already written into urls[5]
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            urlXML = urls[5];
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }

        //------- takes input labeled as 4 and paints the according instance of the process in case the according instance-URL is already written into urls[6]
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            urlXML = urls[6];
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }
        //------- takes input labeled as 5 and paints the CentrifugeMini process
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            urlXML = "http://process-files.example/uploads/XML_Files/CentrifugeMini.xml";
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }

        //-------  takes input labeled as 6 and paints the ParallelExample process
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            urlXML = "http://process-files.example/uploads/XML_Files/ParallelExample.xml";
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }
        //------- takes input labeled as 7 and paints the PartnerDelivery process
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            urlXML = "http://process-files.example/uploads/XML_Files/PartnerDelivery.xml";
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }
        //------- takes input labeled as 8 and paints the PostOfficeDelivery process
        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            urlXML = "http://process-files.example/uploads/XML_Files/PostOfficeDelivery.xml";
            graphrenderer = GraphRenderer.defaultRenderer;
            StartCoroutine(removeNodesAndEdges());
        }

        //------- takes input labeled as q and switches on or off the list with keyboard shortcuts
        if (Input.GetKeyDown(KeyCode.Q))
        {
            menu.SetActive(false);
            // Closes the argument menu and flips the shortcut list based on whether it is
            // currently active in the hierarchy.
            shortcuts.SetActive(!shortcuts.activeInHierarchy);
        }

        //------  takes input labeled as u and switches on or off the list with urls
        if (Input.GetKeyDown(KeyCode.U))
        {
            menu.SetActive(false);
            shortcuts.SetActive(false);
            menuUrl.SetActive(!menuUrl.activeInHierarchy);
        }

        //------  takes input labeled as n and paints a social network
        if (Input.GetKeyDown(KeyCode.N))
        {
            // With socialNetwork set, removeNodesAndEdges calls loadSocialNetwork, which reads a
            // Resources asset rather than urlXML; only the second assignment below is kept.
            graphrenderer = GraphRenderer.socialNetwork;
            urlXML = "http://process-files.example/uploads/socialNetwork/twitch/musae_DE_target.csv";

            urlXML = "http://process-files.example/uploads/socialNetwork/twitch/musae_DE_edges.csv"; //later on it could be a problem to load in more than one instance
            StartCoroutine(removeNodesAndEdges());
        }
    }

    public void callbutton1()
    {
        //first time this instance is executed: default graph, afterwards: regelverletzung
        if (!finishedinstances[0])
        {
            // The first press loads Folder1.xml, sets timeLeft to 25, and marks and saves the
            // flag, so every later press shows the fading marker instead.
            LangeNacht("Folder1.xml");
            timeLeft = 25;
            finishedinstances[0] = true;
            saveinstances();
        }
        else
        {
            // Spawns the Regelverletzung prefab at x 1.07, y 0.93 and BasicLayout's current z,
            // turned 180 degrees about y; fadeObject destroys it about five seconds later.
            GameObject crateRegelverletzung = Instantiate(Resources.Load("Regelverletzung"), new Vector3(1.07f, 0.93f, gameObject.GetComponent<BasicLayout>().z), Quaternion.Euler(new Vector3(0, 180, 0))) as GameObject;
            StartCoroutine(fadeObject(crateRegelverletzung));
        }
    }

    public void callbutton2()
    {
        //first time this instance is executed: default graph, afterwards: regelverletzung
        if (!finishedinstances[1])
        {
            // Same flow as callbutton1, for flag 1 with Folder2.xml and 30 seconds.
            LangeNacht("Folder2.xml");
            timeLeft = 30;
            finishedinstances[1] = true;
            saveinstances();
        }
        else
        {
            GameObject crateRegelverletzung = Instantiate(Resources.Load("Regelverletzung"), new Vector3(1.07f, 0.93f, gameObject.GetComponent<BasicLayout>().z), Quaternion.Euler(new Vector3(0, 180, 0))) as GameObject;
            StartCoroutine(fadeObject(crateRegelverletzung));
        }
    }

    public void callbutton3()
    {
        //first time this instance is executed: default graph, afterwards: regelverletzung
        if (!finishedinstances[2])
        {
            // Same flow as callbutton1, for flag 2 with Folder3.xml and 35 seconds.
            LangeNacht("Folder3.xml");
            timeLeft = 35;
            finishedinstances[2] = true;
            saveinstances();
        }
        else
        {
            GameObject crateRegelverletzung = Instantiate(Resources.Load("Regelverletzung"), new Vector3(1.07f, 0.93f, gameObject.GetComponent<BasicLayout>().z), Quaternion.Euler(new Vector3(0, 180, 0))) as GameObject;
            StartCoroutine(fadeObject(crateRegelverletzung));
        }
    }

    public void saveinstances()
    {
        //save bools to disk
        PlayerPrefs.SetInt("finishedinstances0", finishedinstances[0] ? 1 : 0);
        // Each flag is stored as 1 or 0 under its own key; PlayerPrefs writes to disk on Save or
        // when the application quits.
        PlayerPrefs.SetInt("finishedinstances1", finishedinstances[1] ? 1 : 0);
        PlayerPrefs.SetInt("finishedinstances2", finishedinstances[2] ? 1 : 0);
    }

    public IEnumerator fadeObject(GameObject cratedObject)
    {
        float targetOpacity = 0.0f;
        float duration = 3.0f;
        // Reading Renderer.material gives this renderer its own material instance, so the fade
        // leaves other objects that share the asset unchanged.
        Material material = cratedObject.GetComponent<Renderer>().material;
        Color color = material.color;
        float startOpacity = color.a;
        float t = 0f;

        // Holds full opacity for about two seconds before fading starts.
        while (t < 2)
        {
            t += Time.deltaTime;
            yield return null;
        }
        t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            // Halfway through, with t = 1.5 of 3, blend is 0.5 and alpha is halfway between its
            // start value and 0; Clamp01 keeps the last frame from passing 0.
            float blend = Mathf.Clamp01(t / duration);
            color.a = Mathf.Lerp(startOpacity, targetOpacity, blend);
            material.color = color;
            yield return null;
        }
        Destroy(cratedObject);
        yield return true; //avoid warnings of internet
    }

    public void LangeNacht(string file)
    {
        // The relative path resolves against the working directory.
        urlXML = "Assets/XML/" + file;
        graphrenderer = GraphRenderer.defaultRenderer;

        nodes = new List<node>();
        allPositions = new List<string>();
        currentPosition = new List<string>();

        // The clear coroutine runs synchronously to its yield before loadXML starts, so it cannot
        // wipe the nodes loadXML adds; swapping the two calls would leave the lists empty.
        StartCoroutine(onlyRemoveNodesAndEdges());
        StartCoroutine(loadXML());
    }

    public void LangeNachtWithoutCpee(string file)
    {
        // Same body as LangeNacht.
        urlXML = "Assets/XML/" + file;
        graphrenderer = GraphRenderer.defaultRenderer;

        nodes = new List<node>();
        allPositions = new List<string>();
        currentPosition = new List<string>();

        StartCoroutine(onlyRemoveNodesAndEdges());
        StartCoroutine(loadXML());
    }

    //this function should change the color of the nodes based on the incoming hex string
    public IEnumerator colorNodesForExecution(string nodeid, string colorhex)
    {
        yield return new WaitForSeconds(2);
        Color tochange;
        ColorUtility.TryParseHtmlString(colorhex, out tochange);

        Color originalColor;
        ColorUtility.TryParseHtmlString("#FFFFFF", out originalColor);

        Color doneColor;
        ColorUtility.TryParseHtmlString("#00CC00", out doneColor);


        Transform first;
        Transform second;
        Transform third;

        // In each of the last three children of Nodesfolder, looks inside its first child for a
        // child named nodeid and takes that child's first child; fewer than three children or a
        // missing name makes this throw.
        first = Nodesfolder.transform.GetChild(Nodesfolder.transform.childCount - 1).GetChild(0).Find(nodeid).GetChild(0);
        second = Nodesfolder.transform.GetChild(Nodesfolder.transform.childCount - 2).GetChild(0).Find(nodeid).GetChild(0);
        third = Nodesfolder.transform.GetChild(Nodesfolder.transform.childCount - 3).GetChild(0).Find(nodeid).GetChild(0);


        // The timeline is 2 seconds of waiting, the lookup, 17 seconds, green, 3 seconds, white,
        // then green at once for the a5 objects, 3 seconds, and white again: about 25 seconds in
        // all.
        yield return new WaitForSeconds(17);
        first.GetComponent<Renderer>().material.color = doneColor;
        second.GetComponent<Renderer>().material.color = doneColor;
        third.GetComponent<Renderer>().material.color = doneColor;

        yield return new WaitForSeconds(3);
        first.GetComponent<Renderer>().material.color = originalColor;
        second.GetComponent<Renderer>().material.color = originalColor;
        third.GetComponent<Renderer>().material.color = originalColor;


        // The same three Nodesfolder children are searched again, this time for a child named a5.
        first = Nodesfolder.transform.GetChild(Nodesfolder.transform.childCount - 1).GetChild(0).Find("a5").GetChild(0);
        second = Nodesfolder.transform.GetChild(Nodesfolder.transform.childCount - 2).GetChild(0).Find("a5").GetChild(0);
        third = Nodesfolder.transform.GetChild(Nodesfolder.transform.childCount - 3).GetChild(0).Find("a5").GetChild(0);

        first.GetComponent<Renderer>().material.color = doneColor;
        second.GetComponent<Renderer>().material.color = doneColor;
        third.GetComponent<Renderer>().material.color = doneColor;


        yield return new WaitForSeconds(3);
        first.GetComponent<Renderer>().material.color = originalColor;
        second.GetComponent<Renderer>().material.color = originalColor;
        third.GetComponent<Renderer>().material.color = originalColor;
    }

    public IEnumerator startAusfuehrungLego(int i)
    {

        nodes = new List<node>();
        currentPosition = new List<string>();
        // Each step shows only the LegoAusfuehrung entry for its index as the current position.
        currentPosition.Add(LegoAusfuehrung[i]);

        nodebefore = 0;
        tiefe = 0;
        hoehe = 0;

        foreach (Transform childTransform in Nodesfolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in EdgesFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        foreach (Transform childTransform in ArgumentsFolder.transform)
        {
            Destroy(childTransform.gameObject);
        }
        // loadXML reads urlXML and ends in selectArguments, so every step opens the argument menu;
        // clearFolder, subscriptions and allArguments are kept between steps.
        StartCoroutine(loadXML());
        yield return new WaitForSeconds(1);
        // ++i passes i+1, so starting from 0 gives 13 loads about one second apart; step 12 spawns
        // the trace prefab at z = 0.2 * durchlauefe (for example 0.6 when durchlauefe is 3) under
        // AusfuehrungFolder. A start above 12 runs one load and stops.
        if (i < 12)
            StartCoroutine(startAusfuehrungLego(++i));
        else if (i == 12)
        {
            GameObject ausfuehrung = Instantiate(Resources.Load("LegoAusfuehrungsSpur", typeof(GameObject)), new Vector3(0, 0, 0.2f * durchlauefe), Quaternion.Euler(new Vector3())) as GameObject;
            ausfuehrung.transform.parent = AusfuehrungFolder.transform;
        }

    }

    public string postXMLData(string destinationUrl, string requestXml)
    {
        HttpWebRequest request = WebRequest.Create(destinationUrl) as HttpWebRequest;
        // The body is ASCII-encoded while the header names utf-8, so any non-ASCII character is
        // sent as a question mark.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(requestXml);
        request.ContentType = "text/xml; encoding='utf-8'";
        request.ContentLength = bytes.Length;
        request.Method = "POST";
        using (Stream requestStream = request.GetRequestStream())
        {
            requestStream.Write(bytes, 0, bytes.Length);
        }
        using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
        {
            // GetResponse throws WebException for error statuses, so null is returned only for a
            // non-error status other than 200.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                StreamReader responseStream = new StreamReader(response.GetResponseStream());
                return responseStream.ReadToEnd();
            }
        }
        return null;
    }

    //file to string (necessary if we want to load from server)
    private string FileToString(string fileName)
    {
        // The path resolves against the working directory; a missing file makes ReadAllText throw.
        return File.ReadAllText("Assets/XML/" + fileName);
    }

    private void Awake()
    {
        // The first LoadXML to wake survives scene loads; any duplicate, such as one from a
        // reloaded scene, destroys its whole GameObject.
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static LoadXML instance
    {
        get
        {
            if (s_Instance == null)
            {
                // Lazily finds any LoadXML in the loaded scenes, and otherwise creates a
                // GameObject with one; AddComponent runs the new component's Awake, which also
                // sets s_Instance.
                s_Instance = FindObjectOfType(typeof(LoadXML)) as LoadXML;
            }
            if (s_Instance == null)
            {
                s_Instance = new GameObject("LoadXML").AddComponent(typeof(LoadXML)) as LoadXML;
                print("Could not locate an GameManager object. GameManager was Generated Automaticly.");
            }
            return s_Instance;
        }
    }
    private void OnApplicationQuit()
    {
        // Clearing the reference means any use of instance after quit begins searches or creates
        // afresh.
        s_Instance = null;
    }

    /// <summary>
    /// Chooses the reload path and the BasicLayout coroutine; StartFromScript, the URL methods and
    /// the number keys all reset it to defaultRenderer.
    /// </summary>
    private enum GraphRenderer { defaultRenderer, position, role, socialNetwork }

    public void URLButton()
    {
        menuUrl.SetActive(false);
        print("0");
        // Loads whatever text is in the input field as a URL or path.
        drawGraphFromUrl(URLInputField.text);

    }
    /// <summary>
    /// Unlike StartFromScript, this ends at the argument menu; the graph is drawn once drawGraph is
    /// called.
    /// </summary>
    public void drawGraphFromUrl(string url)
    {
        print("1");
        urlXML = url;
        graphrenderer = GraphRenderer.defaultRenderer;
        StartCoroutine(removeNodesAndEdges());
    }




}
